/*
 * Server reply that a studio renewal failed, carrying one error-type byte; CreateMsg returns an
 * empty instance for doDecode, and doEncode writes the byte in the same layout.
 */
using UnityEngine;
using PrideLor.Client.Common;


namespace PrideLor.Client.Network.Studio

{
	//通知 玩家 演播室 续订失败
	public class GameMsg_S2C_StudioRenewFail : GameMsgBase
	{
		public byte m_ErrorType;

		//-- constructor
		public GameMsg_S2C_StudioRenewFail():base((ushort)GameMsgI.S2C_StudioRenewFail)
		{
			
		}
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_ErrorType = DataIn.GetByte();
			
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_ErrorType);
			return true;
		}
		
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_StudioRenewFail();
		}
		
		

	}
}

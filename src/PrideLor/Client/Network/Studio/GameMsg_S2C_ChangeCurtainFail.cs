/*
 * Server reply that a curtain change failed, carrying one error-type byte; CreateMsg supplies an
 * empty instance for doDecode to fill, and doEncode writes the byte back in the same layout.
 */
using UnityEngine;
using PrideLor.Client.Common;


namespace PrideLor.Client.Network.Studio

{
	//---幕布切换失败
	public class GameMsg_S2C_ChangeCurtainFail : GameMsgBase
	{
		public byte m_ErrorType;

		//-- constructor
		public GameMsg_S2C_ChangeCurtainFail():base((ushort)GameMsgI.S2C_ChangeCurtainFail)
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
			return new GameMsg_S2C_ChangeCurtainFail();
		}
		
		

	}
}

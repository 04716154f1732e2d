/*
 * Server reply that a studio state change failed, holding one error-type byte; CreateMsg gives
 * doDecode a blank instance, and doEncode writes the byte in the identical position.
 */
using UnityEngine;
using PrideLor.Client.Common;


namespace PrideLor.Client.Network.Studio

{
	//---状态切换失败
	public class GameMsg_S2C_StudioChangeStateFail : GameMsgBase
	{
		public byte m_ErrorType;

		//-- constructor
		public GameMsg_S2C_StudioChangeStateFail():base((ushort)GameMsgI.S2C_StudioChangeStateFail)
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
			return new GameMsg_S2C_StudioChangeStateFail();
		}
		
		

	}
}

/*
 * Server reply that the studio-info request failed, carrying only an error-type byte; CreateMsg
 * yields a fresh instance for doDecode, and doEncode writes the byte in the same single-field
 * layout.
 */
using UnityEngine;
using PrideLor.Client.Common;


namespace PrideLor.Client.Network.Studio

{
	//---获取演播室信息失败
	public class GameMsg_S2C_GetMyStudioInfoFail : GameMsgBase
	{
		public byte m_ErrorType;

		//-- constructor
		public GameMsg_S2C_GetMyStudioInfoFail():base((ushort)GameMsgI.S2C_GetMyStudioInfoFail)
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
			return new GameMsg_S2C_GetMyStudioInfoFail();
		}
		
		

	}
}

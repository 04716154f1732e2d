/*
 * Server reply that changing the player's studio state failed; the single error-type byte is the
 * whole body, decoded into a fresh instance from CreateMsg and re-encoded in the same layout.
 */
using UnityEngine;
using PrideLor.Client.Common;


namespace PrideLor.Client.Network.Studio

{
	//---通知玩家演播室状态变更错误
	public class GameMsg_S2C_StudioChangePlayerStateFail : GameMsgBase
	{
		public byte m_ErrorType;

		//-- constructor
		public GameMsg_S2C_StudioChangePlayerStateFail():base((ushort)GameMsgI.S2C_StudioChangePlayerStateFail)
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
			return new GameMsg_S2C_StudioChangePlayerStateFail();
		}
		
		

	}
}

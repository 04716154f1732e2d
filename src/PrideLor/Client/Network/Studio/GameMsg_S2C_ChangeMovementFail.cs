/*
 * Server reply that a movement change failed, holding one error-type byte; CreateMsg returns a
 * blank instance for doDecode to fill, and doEncode writes the same single byte back.
 */
using UnityEngine;
using PrideLor.Client.Common;


namespace PrideLor.Client.Network.Studio

{
	//---动作切换失败
	public class GameMsg_S2C_ChangeMovementFail : GameMsgBase
	{
		public byte m_ErrorType;

		//-- constructor
		public GameMsg_S2C_ChangeMovementFail():base((ushort)GameMsgI.S2C_ChangeMovementFail)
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
			return new GameMsg_S2C_ChangeMovementFail();
		}
		
		

	}
}

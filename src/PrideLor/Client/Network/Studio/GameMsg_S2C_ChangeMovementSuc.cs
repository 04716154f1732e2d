/*
 * Server confirmation of a movement change that echoes the one-byte movement ID; CreateMsg returns
 * an empty instance, and doDecode and doEncode read and write that byte symmetrically.
 */
using UnityEngine;
using PrideLor.Client.Common;


namespace PrideLor.Client.Network.Studio

{
//change movement suc 
	public class GameMsg_S2C_ChangeMovementSuc : GameMsgBase
	{
		public byte  m_bMovementID;

		//-- constructor
		public GameMsg_S2C_ChangeMovementSuc():base((ushort)GameMsgI.S2C_ChangeMovementSuc)
		{
			
		}
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_bMovementID = DataIn.GetByte();
			
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_bMovementID);
			return true;
		}
		
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_ChangeMovementSuc();
		}


	
	}
}

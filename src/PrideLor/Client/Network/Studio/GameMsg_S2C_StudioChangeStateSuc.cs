/*
 * Server confirmation of a studio state change that echoes the applied state as one byte, matching
 * the byte the request sent; CreateMsg returns an empty instance for doDecode, and doEncode
 * mirrors it.
 */
using UnityEngine;
using PrideLor.Client.Common;


namespace PrideLor.Client.Network.Studio

{
//change room state suc 
	public class GameMsg_S2C_StudioChangeStateSuc : GameMsgBase
	{
		public byte  m_StudioState;

		//-- constructor
		public GameMsg_S2C_StudioChangeStateSuc():base((ushort)GameMsgI.S2C_StudioChangeStateSuc)
		{
			
		}
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_StudioState = DataIn.GetByte();
			
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_StudioState);
			return true;
		}
		
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_StudioChangeStateSuc();
		}


	
	}
}

/*
 * Client request for a studio state change; the requested state travels as one byte that doEncode
 * writes and doDecode reads back in the same position.
 */
using UnityEngine;
using PrideLor.Client.Common;

namespace PrideLor.Client.Network.Studio
{
	//change room state
	public class GameMsg_C2S_StudioChangeState : GameMsgBase
	{
		public byte  m_StudioState;
		
		//-- constructor
		public GameMsg_C2S_StudioChangeState():base((ushort)GameMsgI.C2S_StudioChangeState)
		{
			
		}
		
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_StudioState);
			
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_StudioState = DataIn.GetByte();
			return true;
		}
		
	}
}

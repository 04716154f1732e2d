/*
 * Client request that carries the chosen curtain index for the studio; both doEncode and doDecode
 * handle the ushort field as one 32-bit unsigned value on the wire.
 */
using UnityEngine;
using PrideLor.Client.Common;

namespace PrideLor.Client.Network.Studio
{
//change curtain
	public class GameMsg_C2S_ChangeCurtain : GameMsgBase
	{
		public ushort  m_CurtainIndex;
		
		//-- constructor
		public GameMsg_C2S_ChangeCurtain():base((ushort)GameMsgI.C2S_ChangeCurtain)
		{
			
		}
		
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_CurtainIndex);
			
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_CurtainIndex = (ushort)DataIn.GetUInt();
			return true;
		}
		
	}
}

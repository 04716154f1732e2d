/*
 * Client request that names the movement to switch to in the studio; the one-byte ID is the whole
 * payload, and the same byte accessors write it and read it.
 */
using UnityEngine;
using PrideLor.Client.Common;

namespace PrideLor.Client.Network.Studio
{
	//change movement
	public class GameMsg_C2S_ChangeMovement : GameMsgBase
	{
		public byte  m_bMovementID;
		
		//-- constructor
		public GameMsg_C2S_ChangeMovement():base((ushort)GameMsgI.C2S_ChangeMovement)
		{
			
		}
		
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_bMovementID);
			
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_bMovementID = DataIn.GetByte();
			return true;
		}
		
	}
}

/*
 * Server confirmation of a curtain change that carries the applied index in a single byte, where
 * the request sends it in four; CreateMsg gives doDecode an empty instance and doEncode mirrors
 * the layout.
 */
using UnityEngine;
using PrideLor.Client.Common;


namespace PrideLor.Client.Network.Studio

{
	//change	curtain suc 
	public class GameMsg_S2C_ChangeCurtainSuc : GameMsgBase
	{
		public byte m_CurtainIndex;

		//-- constructor
		public GameMsg_S2C_ChangeCurtainSuc():base((ushort)GameMsgI.S2C_ChangeCurtainSuc)
		{
			
		}
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_CurtainIndex = DataIn.GetByte();
			
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_CurtainIndex);
			return true;
		}
		
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_ChangeCurtainSuc();
		}
		
		

	}
}

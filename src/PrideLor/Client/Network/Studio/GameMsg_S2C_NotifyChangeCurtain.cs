/*
 * Server broadcast that the studio curtain changed, carrying the new index as one byte; CreateMsg
 * creates the empty instance that doDecode fills, and doEncode mirrors the single-byte layout.
 */
using UnityEngine;
using PrideLor.Client.Common;


namespace PrideLor.Client.Network.Studio

{
	//通知其它角色演播室幕布改变
	public class GameMsg_S2C_NotifyChangeCurtain : GameMsgBase
	{
		public byte m_CurtainIndex;

		//-- constructor
		public GameMsg_S2C_NotifyChangeCurtain():base((ushort)GameMsgI.S2C_NotifyChangeCurtain)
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
			return new GameMsg_S2C_NotifyChangeCurtain();
		}
		
		

	}
}

/*
 * Server broadcast that the studio state changed, carrying the new state as one byte; CreateMsg
 * creates the instance that doDecode fills, and doEncode mirrors the single-byte layout.
 */
using UnityEngine;
using PrideLor.Client.Common;


namespace PrideLor.Client.Network.Studio

{
	//通知其它角色演播室状态改变
	public class GameMsg_S2C_NotifyChangeStudioState : GameMsgBase
	{
		public byte m_StudioState;

		//-- constructor
		public GameMsg_S2C_NotifyChangeStudioState():base((ushort)GameMsgI.S2C_NotifyChangeStudioState)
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
			return new GameMsg_S2C_NotifyChangeStudioState();
		}
		
		

	}
}

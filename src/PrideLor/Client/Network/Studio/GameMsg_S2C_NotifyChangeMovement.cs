/*
 * Server broadcast that the studio movement changed, carrying the movement ID as one byte;
 * CreateMsg provides a blank instance for doDecode, and doEncode writes the same byte back.
 */
using UnityEngine;
using PrideLor.Client.Common;


namespace PrideLor.Client.Network.Studio

{
	//通知其它角色演播室动作改变
	public class GameMsg_S2C_NotifyChangeMovement : GameMsgBase
	{
		public byte m_bMovementID;

		//-- constructor
		public GameMsg_S2C_NotifyChangeMovement():base((ushort)GameMsgI.S2C_NotifyChangeMovement)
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
			return new GameMsg_S2C_NotifyChangeMovement();
		}
		
		

	}
}

/*
 * Server notice to the studio owner that carries an int time followed by a notify-type byte;
 * doDecode and doEncode handle the two fields in that same order, and CreateMsg supplies the empty
 * instance that gets decoded.
 */
using UnityEngine;
using PrideLor.Client.Common;


namespace PrideLor.Client.Network.Studio

{
//通知房主 	演播室即将关闭 
	public class GameMsg_S2C_NotifyStudioSoonClose : GameMsgBase
	{
		public int m_Time;
		public byte m_NotifyType;	//0 即将关闭 1 重新计时

		//-- constructor
		public GameMsg_S2C_NotifyStudioSoonClose():base((ushort)GameMsgI.S2C_NotifyStudioSoonClose)
		{
		}
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_Time = DataIn.GetInt();
			m_NotifyType = DataIn.GetByte();
			
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutInt(m_Time);
			DataOut.PutByte(m_NotifyType);
			return true;
		}
		
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_NotifyStudioSoonClose();
		}
		
		
	}
}

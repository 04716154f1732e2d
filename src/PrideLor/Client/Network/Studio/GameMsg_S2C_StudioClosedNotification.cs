/*
 * Server notice that the studio was closed, with the close reason as the only byte; CreateMsg
 * returns a blank instance for doDecode to fill, and doEncode writes the reason back.
 */
using UnityEngine;
using PrideLor.Client.Common;


namespace PrideLor.Client.Network.Studio

{
//关闭演播室通知
	public class GameMsg_S2C_StudioClosedNotification : GameMsgBase
	{
		public byte m_CloseType;	//0代表时间超时，1代表主动关闭

		//-- constructor
		public GameMsg_S2C_StudioClosedNotification():base((ushort)GameMsgI.S2C_StudioClosedNotification)
		{
			
		}
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_CloseType = DataIn.GetByte();
			
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_CloseType);
			return true;
		}
		
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_StudioClosedNotification();
		}

	}
}

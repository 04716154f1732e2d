/*
 * Server confirmation of a studio renewal, carrying a single int time; CreateMsg supplies the
 * instance that doDecode fills, and doEncode writes the int back unchanged.
 */
using UnityEngine;
using PrideLor.Client.Common;


namespace PrideLor.Client.Network.Studio

{
//通知 玩家 演播室 续订成功
	public class GameMsg_S2C_StudioRenewSuc : GameMsgBase
	{
		public int m_Time;

		//-- constructor
		public GameMsg_S2C_StudioRenewSuc():base((ushort)GameMsgI.S2C_StudioRenewSuc)
		{
			
		}
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_Time = DataIn.GetInt();
			
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutInt(m_Time);
			return true;
		}
		
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_StudioRenewSuc();
		}

	}
}

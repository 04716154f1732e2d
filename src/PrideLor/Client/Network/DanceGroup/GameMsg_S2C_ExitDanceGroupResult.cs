/*
 * Server result for leaving the group. It holds a single unsigned short result code, handled the
 * same way by both codec methods, and CreateMsg creates each instance.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{

	/// <summary>
	/// 属    性:退出舞团下行；
	/// </summary>
	public class GameMsg_S2C_ExitDanceGroupResult : GameMsgBase
	{
		public UInt16 m_nResult;

		
		public GameMsg_S2C_ExitDanceGroupResult()
			: base((int)MsgId.MSGID_S2C_EXIT_DANCE_GROUP_RESULT)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nResult = DataIn.GetUShort();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUShort(m_nResult);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_ExitDanceGroupResult();
		}
	}
}

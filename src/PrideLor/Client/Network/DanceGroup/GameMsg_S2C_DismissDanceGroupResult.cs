/*
 * Server result for a request to dismiss the group. The payload is one unsigned short result code,
 * read by doDecode and written by doEncode; CreateMsg supplies a fresh instance.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:请求解散舞团； 下行信息，收到此信息的处理结果后，显示提示信息；
	/// </summary>
	public class GameMsg_S2C_DismissDanceGroupResult : GameMsgBase
	{
		public UInt16 m_nResult;


		public GameMsg_S2C_DismissDanceGroupResult()
			: base((int)MsgId.MSGID_S2C_DISMISS_DANCE_GROUP_RESULT)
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
			return new GameMsg_S2C_DismissDanceGroupResult();
		}
	}
}

/*
 * Server result for cancelling a group dismissal. The payload is a single unsigned short result
 * code, read by doDecode and written back by doEncode; CreateMsg gives a new instance to fill.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:取消解散舞团；下行信息，收到此信息的处理结果后，显示提示信息；
	/// </summary>
	public class GameMsg_S2C_CancelDismissDanceGroupResult : GameMsgBase
	{
		public UInt16 m_nResult;


		public GameMsg_S2C_CancelDismissDanceGroupResult()
			: base((int)MsgId.MSGID_S2C_CANCEL_DISMISS_DANCE_GROUP_RESULT)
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
			return new GameMsg_S2C_CancelDismissDanceGroupResult();
		}
	}
}

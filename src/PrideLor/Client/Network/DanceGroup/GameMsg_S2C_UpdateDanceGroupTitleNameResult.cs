/*
 * Server result for renaming a group title. It carries one unsigned short result code, read and
 * written symmetrically, and CreateMsg builds a fresh instance per message.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{

	/// <summary>
	/// 属    性:修改舞团职位名称的结果;
	/// </summary>
	public class GameMsg_S2C_UpdateDanceGroupTitleNameResult : GameMsgBase
	{
		public UInt16 m_nResult;

		public GameMsg_S2C_UpdateDanceGroupTitleNameResult()
			: base((int)MsgId.MSGID_S2C_UPDATE_DANCE_GROUP_RESULT)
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
			return new GameMsg_S2C_UpdateDanceGroupTitleNameResult();
		}

	}
}

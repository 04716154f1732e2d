/*
 * Server result for changing the group badge. It carries only an unsigned short result code,
 * handled symmetrically by both methods, and CreateMsg creates each instance.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{

	/// <summary>
	/// 属    性:修改舞团徽章的结果;
	/// </summary>
	public class GameMsg_S2C_UpdateDanceGroupBadgeResult : GameMsgBase
	{
		public UInt16 m_nResult;

		public GameMsg_S2C_UpdateDanceGroupBadgeResult()
			: base((int)MsgId.MSGID_S2C_GROUP_UPDATE_BADGE_RESULT)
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
			return new GameMsg_S2C_UpdateDanceGroupBadgeResult();
		}
	}
}

/*
 * Server result for answering join requests in a batch. Each message covers one applicant. The
 * wire order is role id, current allowed count, result code and the allow flag, with the two
 * counts as unsigned 32-bit values and the result as an unsigned short.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{

	/// <summary>
	/// 属    性:回复加入舞团的申请(批量)；
	/// </summary>
	public class GameMsg_S2C_ReplyRequestListEnterDanceGroupResult : GameMsgBase
	{
		public UInt32 m_nRoleId;
		public UInt32 m_nAllowCount;	//目前允许的人数[现在加入舞团的人数]
		public UInt16 m_nResult;
		public Boolean m_bAllow;		//是否已经允许[false已经拒绝过了]

		public GameMsg_S2C_ReplyRequestListEnterDanceGroupResult()
			: base((int)MsgId.MSGID_S2C_REPLY_REQUEST_ENTER_GROUP_LIST)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			// Decode reads by position in the same order encode writes, so the field declaration
			// order is irrelevant but these two method bodies must always match.
			m_nRoleId = DataIn.GetUInt();
			m_nAllowCount = DataIn.GetUInt();
			m_nResult = DataIn.GetUShort();
			m_bAllow = DataIn.GetBool();

			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nRoleId);
			DataOut.PutUInt(m_nAllowCount);
			DataOut.PutUShort(m_nResult);
			DataOut.PutBool(m_bAllow);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_ReplyRequestListEnterDanceGroupResult();
		}
	}
}

/*
 * Server result for answering one join request. The applicant's role id, an unsigned 32-bit value,
 * comes first and the unsigned short result code second. Both methods keep that order, and
 * CreateMsg supplies new instances.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{

	/// <summary>
	/// 属    性:回复加入舞团的申请；
	/// </summary>
	public class GameMsg_S2C_ReplyRequestEnterDanceGroupResult : GameMsgBase
	{
		public UInt32 m_nRoleID;
		public UInt16 m_nResult;

		public GameMsg_S2C_ReplyRequestEnterDanceGroupResult()
			: base((int)MsgId.MSGID_S2C_REPLY_REQUEST_ENTER_GROUP_RESULT)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nRoleID = DataIn.GetUInt();
			m_nResult = DataIn.GetUShort();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nRoleID);
			DataOut.PutUShort(m_nResult);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_ReplyRequestEnterDanceGroupResult();
		}
	}
}

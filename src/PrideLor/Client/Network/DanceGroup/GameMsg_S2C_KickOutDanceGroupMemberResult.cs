/*
 * Server result for kicking a member out of the group. It carries one unsigned short result code,
 * decoded and encoded symmetrically; CreateMsg builds a fresh message per receipt.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:从舞团中踢出某个成员(会长、团长)；
	/// </summary>
	public class GameMsg_S2C_KickOutDanceGroupMemberResult : GameMsgBase
	{
		public UInt16 m_nResult;


		public GameMsg_S2C_KickOutDanceGroupMemberResult()
			: base((int)MsgId.MSGID_S2C_KICK_OUT_DANCE_GROUP_MEMBER_RESULT)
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
			return new GameMsg_S2C_KickOutDanceGroupMemberResult();
		}
	}
}

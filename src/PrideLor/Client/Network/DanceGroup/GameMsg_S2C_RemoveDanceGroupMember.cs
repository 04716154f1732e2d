/*
 * Server notice that a member left the group. It carries only that member's role id as an unsigned
 * 32-bit value, read and written the same way, and CreateMsg creates each instance.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{
	public class GameMsg_S2C_RemoveDanceGroupMember : GameMsgBase
	{
		public UInt32 m_nRoleID;

		public GameMsg_S2C_RemoveDanceGroupMember()
			: base((int)MsgId.MSGID_S2C_REMOVE_DANCE_GROUP_MEMBER)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nRoleID = DataIn.GetUInt();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nRoleID);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_RemoveDanceGroupMember();
		}
	}
}

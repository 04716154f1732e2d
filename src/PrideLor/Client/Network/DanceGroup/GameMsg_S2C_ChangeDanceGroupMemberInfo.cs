/*
 * Server notice that one member's info changed. It carries the member's role id as an unsigned
 * 32-bit value, then the position as a single byte. Both methods keep that order.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:修改舞团中某个成员的信息；
	/// </summary>
	public class GameMsg_S2C_ChangeDanceGroupMemberInfo : GameMsgBase
	{
		public UInt32 m_nRoleID;
		public Byte m_nPosition;

		public GameMsg_S2C_ChangeDanceGroupMemberInfo()
			: base((int)MsgId.MSGID_S2C_CHANGE_DANCE_GROUP_MEMBER)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nRoleID = DataIn.GetUInt();
			m_nPosition = DataIn.GetByte();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nRoleID);
			DataOut.PutByte(m_nPosition);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_ChangeDanceGroupMemberInfo();
		}
	}
}

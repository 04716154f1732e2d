/*
 * Server notice that the group was renamed. It carries the role id first and then the new name;
 * the name is read with GetPerfixString and written with PutString, so those calls must stay
 * paired.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:舞团改名通知；
	/// </summary>
	public class GameMsg_S2C_ChangeDanceGroupName : GameMsgBase
	{
		public UInt32 m_nRoleID;
		public string m_strDanceGroup = string.Empty;

		public GameMsg_S2C_ChangeDanceGroupName()
			: base((int)MsgId.MSGID_S2C_NOTIFY_CHANGE_GROUP_NAME)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nRoleID = DataIn.GetUInt();
			m_strDanceGroup = DataIn.GetPerfixString();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nRoleID);
			DataOut.PutString(m_strDanceGroup);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_ChangeDanceGroupName();
		}
		
	}
}

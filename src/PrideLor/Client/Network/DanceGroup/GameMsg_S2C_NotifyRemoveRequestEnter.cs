/*
 * Server notice that a join request was removed. It names the applicant by role id, an unsigned
 * 32-bit value, and CreateMsg provides the instance that doDecode fills.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{
	public class GameMsg_S2C_NotifyRemoveRequestEnter : GameMsgBase
	{
		public UInt32 m_nRoleID;


		public GameMsg_S2C_NotifyRemoveRequestEnter()
			: base((int)MsgId.MSGID_S2C_NOTIFY_REMOVE_REQUEST_ENTER)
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
			return new GameMsg_S2C_NotifyRemoveRequestEnter();
		}
	}
}

/*
 * Server notice that the player entered a group. It carries only the group id as an unsigned
 * 32-bit value, and CreateMsg gives a new instance to decode into.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 进入舞团，下行消息；
	/// </summary>
	public class GameMsg_S2C_EnterDanceGroupSuccess : GameMsgBase
	{
		public UInt32 m_nGroupID;

		
		public GameMsg_S2C_EnterDanceGroupSuccess()
			: base((int)MsgId.MSGID_S2C_ENTER_GROUP_SUCCESS)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nGroupID = DataIn.GetUInt();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nGroupID);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_EnterDanceGroupSuccess();
		}
	}
}

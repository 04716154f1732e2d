/*
 * Server result for changing the group leader. The only field is an unsigned short result code,
 * decoded and encoded symmetrically; CreateMsg returns a fresh message for each receipt.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{

	/// <summary>
	/// 属    性:修改“舞团”的长；
	/// </summary>
	public class GameMsg_S2C_ChangeDanceGroupLeaderResult : GameMsgBase
	{
		public UInt16 m_nResult;
		
		public GameMsg_S2C_ChangeDanceGroupLeaderResult()
			: base((int)MsgId.MSGID_S2C_CHANGE_GROUP_LEADER_RESULT)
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
			return new GameMsg_S2C_ChangeDanceGroupLeaderResult();
		}
		
	}
}

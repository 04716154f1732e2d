/*
 * Server result for changing a member's group title. The payload is a single unsigned short result
 * code; CreateMsg supplies the instance that doDecode fills.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{

	/// <summary>
	/// 属    性:修改舞团职位；
	/// </summary>
	public class GameMsg_S2C_ChangeDanceGroupTitleResult : GameMsgBase
	{
		public UInt16 m_nResult;

		public GameMsg_S2C_ChangeDanceGroupTitleResult()
			: base((int)MsgId.MSGID_S2C_DANCE_GROUP_CHANGE_TITLE_RESULT)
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
			return new GameMsg_S2C_ChangeDanceGroupTitleResult();
		}
	}
}

/*
 * Server result for changing the group colour. The payload is one unsigned short result code,
 * decoded and encoded the same way, and CreateMsg supplies a new instance.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{

	/// <summary>
	/// 属    性:修改舞团颜色的结果;
	/// </summary>
	public class GameMsg_S2C_UpdateDanceGroupColorResult : GameMsgBase
	{
		public UInt16 m_nResult;

		public GameMsg_S2C_UpdateDanceGroupColorResult()
			: base((int)MsgId.MSGID_S2C_GROUP_UPDATE_COLOR_RESULT)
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
			return new GameMsg_S2C_UpdateDanceGroupColorResult();
		}
		
	}
}

/*
 * Server result for a request for detailed group info. The payload is just an unsigned short
 * result code, and CreateMsg returns the empty instance that doDecode fills.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 请求获取舞团详细信息，下行信息；
	/// </summary>
	public class GameMsg_S2C_GetDanceGroupInfoResult : GameMsgBase
	{
		public UInt16 m_nResult;


		public GameMsg_S2C_GetDanceGroupInfoResult()
			: base((int)MsgId.MSGID_S2C_GET_GROUP_INFO_RESULT)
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
			return new GameMsg_S2C_GetDanceGroupInfoResult();
		}
	}
}

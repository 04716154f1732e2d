/*
 * Server result for donating the three upgrade resources. The payload is a single unsigned short
 * result code, and CreateMsg supplies the instance that doDecode fills.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{

	/// <summary>
	/// 属    性:请求升级“三种资源”捐赠；
	/// </summary>
	public class GameMsg_S2C_RequestContributeResult : GameMsgBase
	{
		public UInt16 m_nResult;

		public GameMsg_S2C_RequestContributeResult()
			: base((int)MsgId.MSGID_S2C_REQUEST_CONTRIBUTE_RESULT)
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
			return new GameMsg_S2C_RequestContributeResult();
		}
	}
}

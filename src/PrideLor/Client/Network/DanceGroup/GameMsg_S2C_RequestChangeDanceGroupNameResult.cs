/*
 * Server result for a group rename request. It returns a result code, the new name and a relative
 * cooldown until the next rename is allowed.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:请求改名下行；
	/// </summary>
	public class GameMsg_S2C_RequestChangeDanceGroupNameResult : GameMsgBase
	{
		public UInt16 m_nResult;
		public UInt32 m_nCdTime;            //下次可以改名相对时间
		public string m_strNewName = string.Empty;

		public GameMsg_S2C_RequestChangeDanceGroupNameResult()
			: base((int)MsgId.MSGID_S2C_REQUEST_CHANGE_GROUP_NAME_RESULT)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			// The wire order is result, name, then cooldown, which differs from the field
			// declaration order; encode follows the same order.
			m_nResult = DataIn.GetUShort();
			m_strNewName = DataIn.GetPerfixString();
			m_nCdTime = DataIn.GetUInt();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUShort(m_nResult);
			DataOut.PutString(m_strNewName);
			DataOut.PutUInt(m_nCdTime);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_RequestChangeDanceGroupNameResult();
		}
	}
}

/*
 * Server result for updating the group profile. The only field is an unsigned short result code,
 * and CreateMsg returns the instance that doDecode fills.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{

	/// <summary>
	/// 属    性:修改舞团简介的结果;
	/// </summary>
	public class GameMsg_S2C_UpdateDanceGroupProfileResult : GameMsgBase
	{
		public UInt16 m_nResult;

		public GameMsg_S2C_UpdateDanceGroupProfileResult()
			: base((int)MsgId.MSGID_S2C_UPDATE_PROFILE_RESULT)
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
			return new GameMsg_S2C_UpdateDanceGroupProfileResult();
		}
	}
}

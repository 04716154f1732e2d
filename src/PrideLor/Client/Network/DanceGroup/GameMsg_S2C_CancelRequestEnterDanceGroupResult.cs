/*
 * Server result for cancelling a request to join a group. It carries one unsigned short result
 * code, and CreateMsg produces the empty instance that doDecode fills.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{

	/// <summary>
	/// 属    性:取消申请加入舞团；
	/// </summary>
	public class GameMsg_S2C_CancelRequestEnterDanceGroupResult : GameMsgBase
	{
		public UInt16 m_nResult;

		
		public GameMsg_S2C_CancelRequestEnterDanceGroupResult()
			: base((int)MsgId.MSGID_S2C_CANCEL_REQUEST_ENTER_GROUP_RESULT)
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
			return new GameMsg_S2C_CancelRequestEnterDanceGroupResult();
		}
	}
}

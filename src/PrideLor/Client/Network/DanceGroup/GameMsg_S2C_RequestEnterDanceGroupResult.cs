/*
 * Server result for a request to join a group. It carries an unsigned short result code followed
 * by the relative cooldown before the next application, sent as a float that defaults to 0. Both
 * methods keep that order.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{

	/// <summary>
	/// 属    性:申请加入舞团；
	/// </summary>
	public class GameMsg_S2C_RequestEnterDanceGroupResult : GameMsgBase
	{
		public UInt16 m_nResult;
		public float m_nApplyCDTime = 0;	//服务器下次可以申请加入舞团的CD时间[相对时间]
		public GameMsg_S2C_RequestEnterDanceGroupResult()
			: base((int)MsgId.MSGID_S2C_REQUEST_ENTER_GROUP_RESULT)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nResult = DataIn.GetUShort();
			m_nApplyCDTime = DataIn.GetFloat();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUShort(m_nResult);
			DataOut.PutFloat(m_nApplyCDTime);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_RequestEnterDanceGroupResult();
		}
		
	}
}

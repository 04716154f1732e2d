/*
 * Server result for unlocking a badge item. It carries three unsigned shorts in this order: error
 * code, type and the unlocked id. The type starts at 1 until decode overwrites it, and encode
 * writes the same three fields in the same order.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{

	/// <summary>
	/// 属    性:解锁团徽结果；
	///	参    数:none;
	/// </summary>
	public class GameMsg_S2C_UnlockDanceGroupTuanhuiResult : GameMsgBase
	{
		public UInt16 m_nErrorCode;
		public UInt16 m_nType = 1;
		public UInt16 m_nLockId;

		public GameMsg_S2C_UnlockDanceGroupTuanhuiResult()
			: base((int)MsgId.MSGID_DANCE_GROUP_UNLOCK_BADGE_RETURN)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nErrorCode = DataIn.GetUShort();
			m_nType = DataIn.GetUShort();
			m_nLockId = DataIn.GetUShort();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUShort(m_nErrorCode);
			DataOut.PutUShort(m_nType);
			DataOut.PutUShort(m_nLockId);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_UnlockDanceGroupTuanhuiResult();
		}
	}
}

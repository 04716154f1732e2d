/*
 * Server result for saving the badge choice. The wire order is error code, role id, badge id and
 * effect id, with only the role id as an unsigned 32-bit value and the rest as unsigned shorts.
 * Encode writes the fields in exactly the order decode reads them.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{

	/// <summary>
	/// 属    性:团徽保存选择结果;
	///	参    数:none;
	/// </summary>
	public class GameMsg_S2C_SaveDanceGroupTuanhuiResult : GameMsgBase
	{
		public UInt16 m_nErrorCode;
		public UInt32 m_nRoleId;
		public UInt16 m_nBadge;
		public UInt16 m_nEffect;

		public GameMsg_S2C_SaveDanceGroupTuanhuiResult()
			: base((int)MsgId.MSGID_DANCE_GROUP_SAVE_BADGE_RETURN)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nErrorCode = DataIn.GetUShort();
			m_nRoleId = DataIn.GetUInt();
			m_nBadge = DataIn.GetUShort();
			m_nEffect = DataIn.GetUShort();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUShort(m_nErrorCode);
			DataOut.PutUInt(m_nRoleId);
			DataOut.PutUShort(m_nBadge);
			DataOut.PutUShort(m_nEffect);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_SaveDanceGroupTuanhuiResult();
		}
	}
}

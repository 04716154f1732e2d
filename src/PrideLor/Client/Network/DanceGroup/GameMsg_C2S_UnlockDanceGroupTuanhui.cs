/*
 * Client request to unlock a badge item. It sends m_nTye and then m_nUnlockId, both as unsigned
 * shorts, and decode reads them in that order, so the two fields must not be reordered on one side
 * only.
 */
using System;

namespace PrideLor.Client.Network.DanceGroup
{

	/// <summary>
	/// 属    性:解锁团徽；
	///	参    数:none;
	/// </summary>
	public class GameMsg_C2S_UnlockDanceGroupTuanhui : GameMsgBase
	{
		public UInt16 m_nTye;
		public ushort m_nUnlockId;
		public GameMsg_C2S_UnlockDanceGroupTuanhui()
			: base((int)MsgId.MSGID_DANCE_GROUP_UNLOCK_BADGE)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUShort(m_nTye);
			DataOut.PutUShort(m_nUnlockId);
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nTye = DataIn.GetUShort();
			m_nUnlockId = DataIn.GetUShort();
			return true;
		}
		
	}
}


/*
 * Client request that saves the chosen badge and effect. Both ids go out as unsigned shorts, badge
 * first and then effect, and decode reads them back in that same order.
 */
namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:团徽保存选择;
	///	参    数:none;
	/// </summary>
	public class GameMsg_C2S_SaveDanceGroupTuanhui : GameMsgBase
	{
		public ushort m_nBadgeId;
		public ushort m_nEffectId;
		public GameMsg_C2S_SaveDanceGroupTuanhui()
			: base((int)MsgId.MSGID_DANCE_GROUP_SAVE_BADGE)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUShort(m_nBadgeId);
			DataOut.PutUShort(m_nEffectId);
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nBadgeId = DataIn.GetUShort();
			m_nEffectId = DataIn.GetUShort();
			return true;
		}
		
	}
}

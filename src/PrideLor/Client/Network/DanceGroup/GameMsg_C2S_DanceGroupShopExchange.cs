
/*
 * Client request to exchange one shop item. The item's exchange index goes out as an unsigned
 * 32-bit value and is read back the same way; it defaults to 1 until set.
 */
namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:兑换商店物品;
	///	参    数:无;
	/// </summary>
	public class GameMsg_C2S_DanceGroupShopExchange : GameMsgBase
	{
		public uint m_nIndex = 1; // 物品兑换索引
		public GameMsg_C2S_DanceGroupShopExchange()
			: base((int)MsgId.MSGID_C2S_DANCEGROUPACTIVITY_SHOP_EXCHANGE)
		{
		}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nIndex);
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nIndex = DataIn.GetUInt();
			return true;
		}
	}
}

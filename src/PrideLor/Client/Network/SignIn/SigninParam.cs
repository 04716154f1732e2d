/*
 * One day's sign-in reward (day id, item, money, bound coin, VIP level and VIP rate), read and
 * written in that order by doDecode and doEncode.
 */
namespace PrideLor.Client.Network.SignIn
{
	public class SigninParam
	{
		public uint m_nDayId;
		public RewardItemElem m_Item;
		public uint m_nMoney;
		public uint m_nBindCoin;
        public uint m_nVipLevel;
        public uint m_nVipRate;
		public SigninParam ()
		{
		}

		public void doDecode(NetReadBuffer DataIn)
		{
			m_nDayId = DataIn.GetUInt();
			m_Item = new RewardItemElem();
			m_Item.doDecode(DataIn);
			m_nMoney = DataIn.GetUInt();
			m_nBindCoin = DataIn.GetUInt();
            m_nVipLevel = DataIn.GetUInt();
            m_nVipRate = DataIn.GetUInt();
		}


	    public void doEncode(NetWriteBuffer DataOut)
	    {
	        // A null item is encoded as a default one, so the four uints after it keep their
	        // place.
	        DataOut.PutUInt(m_nDayId);
	        (m_Item ?? new RewardItemElem()).doEncode(DataOut);
	        DataOut.PutUInt(m_nMoney);
	        DataOut.PutUInt(m_nBindCoin);
	        DataOut.PutUInt(m_nVipLevel);
	        DataOut.PutUInt(m_nVipRate);
	    }
	}
}

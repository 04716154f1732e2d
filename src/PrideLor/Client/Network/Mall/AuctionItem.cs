namespace PrideLor.Client.Network.Mall
{
    /// <summary>
    /// One lot of the special mall's auction (GameMsg_S2C_RequestAuctionListRes): its place in the
    /// listing (sent back with a bid), the goods, the current price and the smallest raise, the
    /// currency, the current top bidder, and whether that is the player.
    /// </summary>
    public class AuctionItem
    {
        public ushort m_Index;
        public RewardItemElem m_Item = new RewardItemElem();
        public uint m_CurPrice;
        public uint m_MinAddPrice;
        public byte m_PayType;
        public string m_TopBidderName = string.Empty;
        public bool m_IsMyBid;

        /// <summary>
        /// The price the next bid offers: the current price raised by the smallest raise.
        /// </summary>
        public uint NextBidPrice
        {
            get { return m_CurPrice + m_MinAddPrice; }
        }

        public void DoDecode(NetReadBuffer DataIn)
        {
            m_Index = DataIn.GetUShort();
            m_Item.doDecode(DataIn);
            m_CurPrice = DataIn.GetUInt();
            m_MinAddPrice = DataIn.GetUInt();
            m_PayType = DataIn.GetByte();
            m_TopBidderName = DataIn.GetPerfixString();
            m_IsMyBid = DataIn.GetBool();
        }

        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_Index);
            m_Item.doEncode(DataOut);
            DataOut.PutUInt(m_CurPrice);
            DataOut.PutUInt(m_MinAddPrice);
            DataOut.PutByte(m_PayType);
            DataOut.PutString(m_TopBidderName);
            DataOut.PutBool(m_IsMyBid);
        }
    }
}

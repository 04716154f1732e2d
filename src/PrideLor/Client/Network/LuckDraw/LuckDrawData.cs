/*
 * Shared payload types for the draw and exchange messages. A prize travels as a prize type byte,
 * which the caller reads and passes to LuckDrawPrizeFactory.Create to pick LuckDrawItemPrize or
 * LuckDrawMoneyPrize, then the base's draw-item byte, then the subclass body; EncodeTyped writes
 * the same layout and EncodeOptional puts a bool flag in front of it. LuckDrawRecordInfo puts a
 * role name and VIP level before an optional prize, and LuckExchangeItem pairs a RewardItemElem
 * with a ushort coin value.
 */
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;

namespace PrideLor.Client.Network.LuckDraw
{
    public class LuckExchangeItem
    {
        public LuckExchangeItem()
        {
        }

        /// <summary>
        /// Reads the reward element first and the coin value after it; doEncode writes them in the
        /// same order.
        /// </summary>
        public virtual void doDecode(NetReadBuffer DataIn)
        {
            m_LuckExchangeItem.doDecode(DataIn);
            m_LwCoin = DataIn.GetUShort();
        }
        public virtual void doEncode(NetWriteBuffer DataOut)
        {
            m_LuckExchangeItem.doEncode(DataOut);
            DataOut.PutUShort(m_LwCoin);
        }

        /// <summary>
        /// Filled by the caller from the entry's list position; neither doDecode nor doEncode reads
        /// or writes it.
        /// </summary>
        public int m_ItemIndex;
        public RewardItemElem m_LuckExchangeItem = new RewardItemElem();
        public ushort m_LwCoin;
    }

    public class LuckDrawRecordInfo
    {
        public string m_RoleName = string.Empty;
        public int m_nVipLevel;
        public LuckDrawPrizeBase m_PrizeItem;

        public LuckDrawRecordInfo()
        {
            
        }

        public void DoDecode(NetReadBuffer DataIn)
        {
            m_RoleName = DataIn.GetPerfixString();
            m_nVipLevel = DataIn.GetInt();
            // When the flag is false no type byte follows and m_PrizeItem keeps its previous
            // value, which is null on a new instance.
            bool bHasObj = DataIn.GetBool();
            if (bHasObj)
            {
                LuckDrawPrizeFactory factory = new LuckDrawPrizeFactory();
                ELuckDrawPrizeType eType = (ELuckDrawPrizeType) DataIn.GetByte();
                m_PrizeItem = factory.Create(eType);
                m_PrizeItem.doDecode(DataIn);
            }
        }

        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_RoleName);
            DataOut.PutInt(m_nVipLevel);
            LuckDrawPrizeBase.EncodeOptional(DataOut, m_PrizeItem);
        }
    }

    /// <summary>
    /// Holds the prize type fixed by the subclass constructor and the draw-item type read from the
    /// wire; doEncode does not write the prize type, only EncodeTyped does.
    /// </summary>
    public class LuckDrawPrizeBase
    {
        public ELuckDrawPrizeType m_nType;
        public ELuckDrawItemType m_DrawItemType;

        public LuckDrawPrizeBase(ELuckDrawPrizeType type)
        {
            m_nType = type;
        }

        /// <summary>
        /// Reads only the draw-item byte; the prize type byte has already been consumed by the
        /// caller to choose the subclass.
        /// </summary>
        public virtual void doDecode(NetReadBuffer DataIn)
        {
            m_DrawItemType = (ELuckDrawItemType)DataIn.GetByte();     
        }
        public virtual void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte((byte)m_DrawItemType);
        }


        /// <summary>
        /// The prize type byte, then the prize (what LuckDrawPrizeFactory reads back).
        /// </summary>
        public static void EncodeTyped(NetWriteBuffer DataOut, LuckDrawPrizeBase prize)
        {
            DataOut.PutByte((byte)prize.m_nType);
            prize.doEncode(DataOut);
        }

        /// <summary>
        /// A bool flag, then the typed prize when there is one.
        /// </summary>
        public static void EncodeOptional(NetWriteBuffer DataOut, LuckDrawPrizeBase prize)
        {
            DataOut.PutBool(prize != null);
            if (prize != null)
            {
                EncodeTyped(DataOut, prize);
            }
        }
    }

    public class LuckDrawPrizeFactory
    {
        public LuckDrawPrizeFactory()
        {
            
        }

        /// <summary>
        /// Maps Item and Money to their subclasses and returns null for any other type value.
        /// </summary>
        public LuckDrawPrizeBase Create(ELuckDrawPrizeType type)
        {
            switch (type)
            {
                case ELuckDrawPrizeType.Item:
                    return new LuckDrawItemPrize();
                case ELuckDrawPrizeType.Money:
                    return new LuckDrawMoneyPrize();
                default:
                    return null;
            }
        }
    }

    public class LuckDrawItemPrize : LuckDrawPrizeBase
    {
        public LuckDrawItemPrize()
            : base(ELuckDrawPrizeType.Item)
        {
            
        }

        /// <summary>
        /// Base byte first, then the item element, matching the order doEncode writes.
        /// </summary>
        public override void doDecode(NetReadBuffer DataIn)
        {
            base.doDecode(DataIn);
            m_ItemElem.doDecode(DataIn);
        }

        public RewardItemElem m_ItemElem = new RewardItemElem();

        public override void doEncode(NetWriteBuffer DataOut)
        {
            base.doEncode(DataOut);
            (m_ItemElem ?? new RewardItemElem()).doEncode(DataOut);
        }
    }

    public class LuckDrawMoneyPrize : LuckDrawPrizeBase
    {
        public LuckDrawMoneyPrize()
            : base(ELuckDrawPrizeType.Money)
        {
            
        }

        /// <summary>
        /// After the prize type byte, the wire holds the draw-item byte, the currency byte, then
        /// the 32-bit amount.
        /// </summary>
        public override void doDecode(NetReadBuffer DataIn)
        {
            base.doDecode(DataIn);
            m_nCurrencyType = (Money_Type) DataIn.GetByte();
            m_nAmount = DataIn.GetUInt();
        }

        public Money_Type m_nCurrencyType;
        public uint m_nAmount;

        public override void doEncode(NetWriteBuffer DataOut)
        {
            base.doEncode(DataOut);
            DataOut.PutByte((byte)m_nCurrencyType);
            DataOut.PutUInt(m_nAmount);
        }
    }
}

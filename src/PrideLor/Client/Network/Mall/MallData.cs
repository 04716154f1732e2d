/*
 * Shop goods as they cross the wire. PeddleGood is a purchase line of item type, pay type,
 * selected index, cost and coupon flag, read and written in one fixed order with a null-buffer
 * check. MallGood carries an item's flags and four price tiers on the wire plus client-side fields
 * (item info, map index, coupon flag, sort index) that only Clone copies; ShowPrice picks the
 * first non-zero tier and IsGoodsChanged compares the wire fields of two goods.
 */
using PrideLor.Client.Data.Item;

namespace PrideLor.Client.Network.Mall
{
	public class PeddleGood
	{
		public uint m_nType = 0;

		public byte m_nPayType = 0;

		public byte m_nSelIndex = 0;

		public uint m_nCost = 0;

		public bool m_bUseCoupon = false;

		/// <summary>
		/// Returns false without reading when DataIn is null; otherwise reads the five fields in
		/// declaration order.
		/// </summary>
		public bool doDecode(NetReadBuffer DataIn)
		{
			if (DataIn != null)
			{
				m_nType = DataIn.GetUInt();
				m_nPayType = DataIn.GetByte();
				m_nSelIndex = DataIn.GetByte();
				m_nCost = DataIn.GetUInt();
				m_bUseCoupon = DataIn.GetBool();
				return true;
			}
			return false;
		}

		public bool doEncode(NetWriteBuffer DataOut)
		{
			if (DataOut != null)
			{
				DataOut.PutUInt(m_nType);
				DataOut.PutByte(m_nPayType);
				DataOut.PutByte(m_nSelIndex);
				DataOut.PutUInt(m_nCost);
				DataOut.PutBool(m_bUseCoupon);
				return true;
			}
			return false;
		}
	}

	public class MallGood
	{
		public uint m_nType = 0;

		/// <summary>
		/// Defaults to 100 until doDecode overwrites it with the byte from the server.
		/// </summary>
		public byte m_nDiscount = 100;

		/*是否可购买*/
		public byte m_nState = 0;

		/*VIP道具*/
		public byte m_nIsVip = 0;

		/*贵重道具*/
		public byte m_nIsPrecious = 0;

		/*新道具*/
		public byte m_nIsNew = 0;

		/*热点道具*/
		public byte m_nHot = 0;

		/*限时抢购*/
		public byte m_nRushBuy = 0;

		/*米币限时抢购*/
		public byte m_nOnlyM = 0;

		/*付费方式*/
		public byte m_nPayType = 0;

		/*使用充值返利*/
		public byte m_nUseChangePercent = 0;

		/*道具售价0*/
		public uint m_nPrice = 0;

		/*道具售价1*/
		public uint m_nPrice1 = 0;

		/*道具售价2*/
		public uint m_nPrice2 = 0;

		/*道具售价3*/
		public uint m_nPrice3 = 0;

		/// <summary>
		/// Not read or written by doDecode or doEncode; IsValid is true only once it is non-null.
		/// </summary>
		public CItemInfo m_ItemInfo = null;

		/// <summary>
		/// This field and the two below are also local to the client: neither codec method touches
		/// them.
		/// </summary>
		public byte m_nIndexInMap = 0;

		public bool m_bUseCoupon = false;

		public int m_nSortedIndex = 0;

		public bool IsValid()
		{
			return m_ItemInfo != null;
		}

		public bool doDecode(NetReadBuffer DataIn)
		{
			if (DataIn != null)
			{
				// State is read before discount, unlike the declaration order; doEncode keeps the
				// same wire order.
				m_nType = DataIn.GetUInt();
				m_nState = DataIn.GetByte();
				m_nDiscount = DataIn.GetByte();
				m_nIsVip = DataIn.GetByte();
				m_nIsPrecious = DataIn.GetByte();
				m_nIsNew = DataIn.GetByte();
				m_nHot = DataIn.GetByte();
				m_nRushBuy = DataIn.GetByte();
				m_nOnlyM = DataIn.GetByte();
				m_nPayType = DataIn.GetByte();
				m_nUseChangePercent = DataIn.GetByte();
				m_nPrice = DataIn.GetUInt();
				m_nPrice1 = DataIn.GetUInt();
				m_nPrice2 = DataIn.GetUInt();
				m_nPrice3 = DataIn.GetUInt();
				return true;
			}
			return false;
		}
		public bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nType);
			DataOut.PutByte(m_nState);
			DataOut.PutByte(m_nDiscount);
			DataOut.PutByte(m_nIsVip);
			DataOut.PutByte(m_nIsPrecious);
			DataOut.PutByte(m_nIsNew);
			DataOut.PutByte(m_nHot);
			DataOut.PutByte(m_nRushBuy);
			DataOut.PutByte(m_nOnlyM);
			DataOut.PutByte(m_nPayType);
			DataOut.PutByte(m_nUseChangePercent);
			DataOut.PutUInt(m_nPrice);
			DataOut.PutUInt(m_nPrice1);
			DataOut.PutUInt(m_nPrice2);
			DataOut.PutUInt(m_nPrice3);
			return true;
		}

		/// <summary>
		/// Copies every field, the client-side ones included; m_ItemInfo is a reference, so the
		/// copy shares the same item info object.
		/// </summary>
		public MallGood Clone()
		{
			MallGood mg = new MallGood();
			if (mg != null)
			{
				mg.m_nType = this.m_nType;
				mg.m_nState = this.m_nState;
				mg.m_nDiscount = this.m_nDiscount;
				mg.m_nIsVip = this.m_nIsVip;
				mg.m_nIsPrecious = this.m_nIsPrecious;
				mg.m_nIsNew = this.m_nIsNew;
				mg.m_nHot = this.m_nHot;
				mg.m_nRushBuy = this.m_nRushBuy;
				mg.m_nOnlyM = this.m_nOnlyM;
				mg.m_nPayType = this.m_nPayType;
				mg.m_nUseChangePercent = this.m_nUseChangePercent;
				mg.m_nPrice = this.m_nPrice;
				mg.m_nPrice1 = this.m_nPrice1;
				mg.m_nPrice2 = this.m_nPrice2;
				mg.m_nPrice3 = this.m_nPrice3;
				mg.m_ItemInfo = this.m_ItemInfo;
				mg.m_nIndexInMap = this.m_nIndexInMap;
				mg.m_bUseCoupon = this.m_bUseCoupon;
				mg.m_nSortedIndex = this.m_nSortedIndex;
				return mg;
			}
			return null;
		}

		public uint ShowPrice
		{
			get
			{
				// Returns the first non-zero tier in order: prices 0, 0, 150, 80 give 150, and all
				// zeros give 0.
				if (m_nPrice > 0)
				{
					return m_nPrice;
				}
				else if (m_nPrice1 > 0)
				{
					return m_nPrice1;
				}
				else if (m_nPrice2 > 0)
				{
					return m_nPrice2;
				}
				else if (m_nPrice3 > 0)
				{
					return m_nPrice3;
				}
				else
				{
				    return 0;
				}
			}
		}

		public bool IsPrecious
		{
			get { return m_nIsPrecious > 0; }
		}

        /// <summary>
        /// Returns true only when mg is non-null and all fifteen wire fields equal this good's; the
        /// four client-side fields are not compared, and any difference or a null mg gives false.
        /// </summary>
        public bool IsGoodsChanged(MallGood mg)
        {
            if (null == mg)
                return false;

            return (
                mg.m_nType.Equals(m_nType) &&
                mg.m_nState.Equals(m_nState) &&
                mg.m_nDiscount.Equals(m_nDiscount) &&
                mg.m_nIsVip.Equals(m_nIsVip) &&
                mg.m_nIsPrecious.Equals(m_nIsPrecious) &&
                mg.m_nIsNew.Equals(m_nIsNew) &&
                mg.m_nHot.Equals(m_nHot) &&
                mg.m_nRushBuy.Equals(m_nRushBuy) &&
                mg.m_nOnlyM.Equals(m_nOnlyM) &&
                mg.m_nPayType.Equals(m_nPayType) &&
                mg.m_nUseChangePercent.Equals(m_nUseChangePercent) &&
                mg.m_nPrice.Equals(m_nPrice) &&
                mg.m_nPrice1.Equals(m_nPrice1) &&
                mg.m_nPrice2.Equals(m_nPrice2) &&
                mg.m_nPrice3.Equals(m_nPrice3));
        }

    }
}

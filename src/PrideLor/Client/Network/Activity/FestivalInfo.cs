/*
 * Client-side state for three festival panels: free gifts, wishes and blessings. Each panel is
 * filled by a doDecode that reads a fixed sequence of fields, including ushort-counted lists of
 * nested records. Every decode clears its lists before refilling, so one object can be decoded
 * again for each fresh reply. Each decode sets m_HasSerialize as its last step, so callers can
 * tell a panel that has received data from one still at its defaults. None of these classes writes
 * itself; FestivalWire holds the matching encoders.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// One free gift of the festival: its index and state (0 claimable, else claimed).
    /// </summary>
    public class FestivalFreeGift
    {
        public byte m_Index;
        public byte m_State;

        public void doDecode(NetReadBuffer DataIn)
        {
            m_Index = DataIn.GetByte();
            m_State = DataIn.GetByte();
        }
    }

    /// <summary>
    /// Festival free-gift panel. m_HasSerialize turns true once a reply has been decoded.
    /// </summary>
    public class FestivalFreeGiftInfo
    {
        public bool m_HasSerialize = false;
        public bool m_ActivityOpen = false;
        public List<FestivalFreeGift> m_FreeGiftIndex = new List<FestivalFreeGift>();

        public void doDecode(NetReadBuffer DataIn)
        {
            m_ActivityOpen = DataIn.GetBool();
            m_FreeGiftIndex.Clear();
            // The count comes before the gifts, and each gift then takes two bytes, so a count of
            // 3 means six more bytes follow.
            UInt16 nNum = DataIn.GetUShort();
            for (int i = 0; i < nNum; i++)
            {
                FestivalFreeGift gift = new FestivalFreeGift();
                gift.doDecode(DataIn);
                m_FreeGiftIndex.Add(gift);
            }
            // Set last, after every field has been read.
            m_HasSerialize = true;
        }
    }

    /// <summary>
    /// Festival wish panel: wishes left, wish cards held, and what a wish gives.
    /// </summary>
    public class FestivalWishInfo
    {
        public bool m_HasSerialize = false;
        public bool m_ActivityOpen = false;
        public int m_WishCount;
        public int m_WishCard;
        public List<RewardItemElem> m_WishItemList = new List<RewardItemElem>();
        public int m_WishMoney;
        public bool m_MysteriousGift;

        /// <summary>
        /// Layout: open flag, wish count, card count, a ushort-counted reward list, money, then the
        /// mystery flag; FestivalWire.EncodeWishInfo writes the same sequence.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_ActivityOpen = DataIn.GetBool();
            m_WishCount = DataIn.GetInt();
            m_WishCard = DataIn.GetInt();
            // Cleared before the count is read, so a count of zero leaves the list empty.
            m_WishItemList.Clear();
            UInt16 nNum = DataIn.GetUShort();
            for (int i = 0; i < nNum; i++)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_WishItemList.Add(item);
            }
            m_WishMoney = DataIn.GetInt();
            m_MysteriousGift = DataIn.GetBool();
            m_HasSerialize = true;
        }
    }

    /// <summary>
    /// One bless reward tier: reached at m_BeBlessed blessings received.
    /// </summary>
    public class FestivalBlessGiftItem
    {
        public byte m_Index;
        public int m_BeBlessed;
        public bool m_AlreadyGet;
        public List<RewardItemElem> m_GiftList = new List<RewardItemElem>();
        public int m_Money;

        /// <summary>
        /// Reads the index, the threshold, the claimed flag, a counted reward list and money.
        /// FestivalBlessGiftItem has no encoder, so FestivalWire.EncodeBlessInfo writes these
        /// fields inline.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_Index = DataIn.GetByte();
            m_BeBlessed = DataIn.GetInt();
            m_AlreadyGet = DataIn.GetBool();
            m_GiftList.Clear();
            UInt16 nNum = DataIn.GetUShort();
            for (int i = 0; i < nNum; i++)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_GiftList.Add(item);
            }
            m_Money = DataIn.GetInt();
        }
    }

    /// <summary>
    /// Festival bless panel: blessings received, the reward tiers, the blessings sent to the
    /// player and the words one can bless with.
    /// </summary>
    public class FestivalBlessInfo
    {
        public bool m_HasSerialize = false;
        public bool m_ActivityOpen = false;
        public int m_BeBlessed;
        public List<FestivalBlessGiftItem> m_BlessGiftItemList = new List<FestivalBlessGiftItem>();
        public List<FestivalBlessItem> m_BlessItemList = new List<FestivalBlessItem>();
        public List<FestivalBlessWord> m_BlessWordList = new List<FestivalBlessWord>();

        public void doDecode(NetReadBuffer DataIn)
        {
            m_ActivityOpen = DataIn.GetBool();
            m_BeBlessed = DataIn.GetInt();
            m_BlessGiftItemList.Clear();
            // The three lists follow one another, each with its own ushort count, and nNum is
            // reused for all three. For example, counts 2, 0 and 5 mean two tiers, no received
            // blessings and five words.
            UInt16 nNum = DataIn.GetUShort();
            for (int i = 0; i < nNum; i++)
            {
                FestivalBlessGiftItem gift = new FestivalBlessGiftItem();
                gift.doDecode(DataIn);
                m_BlessGiftItemList.Add(gift);
            }
            m_BlessItemList.Clear();
            nNum = DataIn.GetUShort();
            for (int i = 0; i < nNum; i++)
            {
                FestivalBlessItem bless = new FestivalBlessItem();
                bless.doDecode(DataIn);
                m_BlessItemList.Add(bless);
            }
            m_BlessWordList.Clear();
            nNum = DataIn.GetUShort();
            for (int i = 0; i < nNum; i++)
            {
                FestivalBlessWord word = new FestivalBlessWord();
                word.doDecode(DataIn);
                m_BlessWordList.Add(word);
            }
            m_HasSerialize = true;
        }
    }
}

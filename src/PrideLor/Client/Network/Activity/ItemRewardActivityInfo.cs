/*
 * Item exchange activity record and its tiers. After the common part, and only for the item reward
 * type, it carries start and end times as raw uint, a title, a text, the coin item type, the
 * player's coin count and a ushort-counted list of ItemRewardInfo tiers. Each tier repeats an item
 * type alongside its index, target, rewards and money. Encode mirrors decode field for field.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// Item exchange event: the coin item collected, how many the player has, and the tiers it
    /// buys.
    /// </summary>
    public class ItemRewardActivityInfo : CActivityCommonInfo
    {
        /// <summary>
        /// Kept as the raw uint from the wire, not converted to DateTime as the hourly entries are.
        /// </summary>
        public uint m_nStartTime;
        public uint m_nEndTime;
        public string m_strTitle = string.Empty;
        public string m_strContent = string.Empty;
        public uint m_ItemType;
        /// <summary>
        /// Signed, unlike m_ItemType; read with GetInt and written with PutInt.
        /// </summary>
        public int m_CoinCount;
        public List<ItemRewardInfo> m_ListRewardInfo = new List<ItemRewardInfo>();

        override public void doDecode(NetReadBuffer DataIn)
        {
            base.doDecode(DataIn);
            if (CheckSelfActivityType())
            {
                m_nStartTime = DataIn.GetUInt();
                m_nEndTime = DataIn.GetUInt();
                m_strTitle = DataIn.GetPerfixString();
                m_strContent = DataIn.GetPerfixString();
                m_ItemType = DataIn.GetUInt();
                m_CoinCount = DataIn.GetInt();
                // Cleared only when the type matches, so no tier list is read for other activity
                // types.
                m_ListRewardInfo.Clear();
                UInt16 nNum = DataIn.GetUShort();
                for (int i = 0; i < nNum; i++)
                {
                    ItemRewardInfo info = new ItemRewardInfo();
                    info.doDecode(DataIn);
                    m_ListRewardInfo.Add(info);
                }
            }
        }

        public override bool CheckSelfActivityType()
        {
            return m_ActivityType == (byte)PrideLor.Client.Common.ActivityType.Activity_ItemReward;
        }

        public override void doEncode(NetWriteBuffer DataOut)
        {
            base.doEncode(DataOut);
            if (CheckSelfActivityType())
            {
                DataOut.PutUInt(m_nStartTime);
                DataOut.PutUInt(m_nEndTime);
                DataOut.PutString(m_strTitle);
                DataOut.PutString(m_strContent);
                DataOut.PutUInt(m_ItemType);
                DataOut.PutInt(m_CoinCount);
                // A null list becomes count 0 and null tiers become default ones, so the count
                // always matches what follows.
                int n = m_ListRewardInfo == null ? 0 : m_ListRewardInfo.Count;
                DataOut.PutUShort((UInt16)n);
                for (int i = 0; i < n; i++)
                {
                    (m_ListRewardInfo[i] ?? new ItemRewardInfo()).doEncode(DataOut);
                }
            }
        }
    }

    /// <summary>
    /// One exchange tier: m_nTarget coins of m_nItemType buy the items and money.
    /// </summary>
    public class ItemRewardInfo
    {
        public byte m_nIndex;
        public uint m_nItemType;
        public int m_nTarget;
        public List<RewardItemElem> m_listItem = new List<RewardItemElem>();
        public int m_nMoney;

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nIndex = DataIn.GetByte();
            // Each tier carries its own item type, written between the index and the target, so a
            // tier can name a type other than the activity's m_ItemType.
            m_nItemType = DataIn.GetUInt();
            m_nTarget = DataIn.GetInt();
            m_listItem.Clear();
            UInt16 nNum = DataIn.GetUShort();
            for (int i = 0; i < nNum; i++)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_listItem.Add(item);
            }
            m_nMoney = DataIn.GetInt();
        }

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nIndex);
            DataOut.PutUInt(m_nItemType);
            DataOut.PutInt(m_nTarget);
            RewardWire.EncodeList(DataOut, m_listItem);
            DataOut.PutInt(m_nMoney);
        }
    }
}

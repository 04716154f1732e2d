/*
 * Mall and studio share activity data. CMallShareActivity carries raw uint start and end times,
 * four strings and a ushort-counted list of RewardItemMall tiers, each of which is just two
 * strings. CStudioShareActivity has no times: it carries three strings and a counted list of
 * RewardItemStudio tiers, each a description plus a counted list of RewardItemAndMoney groups.
 * Every class encodes its fields in the order it decodes them, with each list preceded by its
 * count.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// One reward tier of the mall share event: what must be done and the reward as text.
    /// </summary>
    public class RewardItemMall
    {
        public string m_nRewardDescription = string.Empty;
        public string m_RewordShareStr = string.Empty;

        /// <summary>
        /// The description comes before the share string, and doEncode writes them in the same
        /// order.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRewardDescription = DataIn.GetPerfixString();
            m_RewordShareStr = DataIn.GetPerfixString();
        }

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_nRewardDescription);
            DataOut.PutString(m_RewordShareStr);
        }
    }

    /// <summary>
    /// Mall share event: its dates, texts, the text shared and the reward tiers.
    /// </summary>
    public class CMallShareActivity
    {
        public uint m_nStartTime;
        public uint m_nEndTime;
        public string m_strTitle = string.Empty;
        public string m_strContent = string.Empty;
        public string m_strActionName = string.Empty;
        public string m_strShareText = string.Empty;
        public List<RewardItemMall> m_RewordList = new List<RewardItemMall>();

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nStartTime = DataIn.GetUInt();
            m_nEndTime = DataIn.GetUInt();
            m_strTitle = DataIn.GetPerfixString();
            m_strContent = DataIn.GetPerfixString();
            m_strActionName = DataIn.GetPerfixString();
            m_strShareText = DataIn.GetPerfixString();
            // Cleared before reading, so a reused object holds only this reply's tiers.
            m_RewordList.Clear();
            UInt16 nNum = DataIn.GetUShort();
            for (int i = 0; i < nNum; i++)
            {
                RewardItemMall item = new RewardItemMall();
                item.doDecode(DataIn);
                m_RewordList.Add(item);
            }
        }

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nStartTime);
            DataOut.PutUInt(m_nEndTime);
            DataOut.PutString(m_strTitle);
            DataOut.PutString(m_strContent);
            DataOut.PutString(m_strActionName);
            DataOut.PutString(m_strShareText);
            // Unlike the festival encoders, this writes the list directly, so m_RewordList and its
            // entries must not be null when encoding.
            DataOut.PutUShort((UInt16)m_RewordList.Count);
            for (int i = 0; i < m_RewordList.Count; i++)
            {
                m_RewordList[i].doEncode(DataOut);
            }
        }
    }

    /// <summary>
    /// One reward tier of the studio share event: its description and reward groups.
    /// </summary>
    public class RewardItemStudio
    {
        public string m_nRewardDescription = string.Empty;
        public List<RewardItemAndMoney> m_ListStudioReward = new List<RewardItemAndMoney>();

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRewardDescription = DataIn.GetPerfixString();
            m_ListStudioReward.Clear();
            // Counts nest. A studio activity with 2 tiers, the first having 3 groups, reads ushort
            // 2, then tier one's description, ushort 3 and three groups, then tier two's
            // description and its own count.
            UInt16 nNum = DataIn.GetUShort();
            for (int i = 0; i < nNum; i++)
            {
                RewardItemAndMoney reward = new RewardItemAndMoney();
                reward.doDecode(DataIn);
                m_ListStudioReward.Add(reward);
            }
        }

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_nRewardDescription);
            DataOut.PutUShort((UInt16)m_ListStudioReward.Count);
            for (int i = 0; i < m_ListStudioReward.Count; i++)
            {
                // Groups are written through RewardWire.EncodeItemAndMoney but read through
                // RewardItemAndMoney.doDecode, so those two must keep the same layout.
                RewardWire.EncodeItemAndMoney(DataOut, m_ListStudioReward[i]);
            }
        }
    }

    /// <summary>
    /// Studio share event: its texts, the text shared and the reward tiers.
    /// </summary>
    public class CStudioShareActivity
    {
        public string m_strTitle = string.Empty;
        public string m_strContent = string.Empty;
        public string m_strShareText = string.Empty;
        public List<RewardItemStudio> m_RewordList = new List<RewardItemStudio>();

        public void doDecode(NetReadBuffer DataIn)
        {
            // There are no times here, unlike CMallShareActivity; the three strings come straight
            // after whatever precedes this record, such as the open flag in
            // CStudioShareActivityInfo.
            m_strTitle = DataIn.GetPerfixString();
            m_strContent = DataIn.GetPerfixString();
            m_strShareText = DataIn.GetPerfixString();
            m_RewordList.Clear();
            UInt16 nNum = DataIn.GetUShort();
            for (int i = 0; i < nNum; i++)
            {
                RewardItemStudio item = new RewardItemStudio();
                item.doDecode(DataIn);
                m_RewordList.Add(item);
            }
        }

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strTitle);
            DataOut.PutString(m_strContent);
            DataOut.PutString(m_strShareText);
            // Same non-null precondition as the mall encoder: the list and its entries must exist.
            DataOut.PutUShort((UInt16)m_RewordList.Count);
            for (int i = 0; i < m_RewordList.Count; i++)
            {
                m_RewordList[i].doEncode(DataOut);
            }
        }
    }
}

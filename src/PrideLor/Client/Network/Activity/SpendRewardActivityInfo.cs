/*
 * Carries the spending-reward activity. After the shared activity header, it reads or writes a
 * time window, title, content, the running spend total and a count-prefixed list of reward tiers.
 * Each tier holds its target, an item list, money, bound coin and a claimed flag. Both directions
 * run the base part first and add the spending part only when CheckSelfActivityType matches, and
 * each tier is written and read in the same field order.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// Spending event: the amount spent so far and the tiers it reaches.
    /// </summary>
    public class SpendRewardActivityInfo : CActivityCommonInfo
    {
        public uint m_nStartTime;
        public uint m_nEndTime;
        public string m_strTitle = string.Empty;
        public string m_strContent = string.Empty;
        public int m_nSpendGrandTotal;
        public List<SpendRewardInfo> m_ListSpendInfo = new List<SpendRewardInfo>();

        override public void doDecode(NetReadBuffer DataIn)
        {
            base.doDecode(DataIn);
            // The check runs after base.doDecode, so it sees m_ActivityType as the common part
            // left it; on a mismatch nothing more is read, and the fields and tier list keep their
            // earlier values.
            if (CheckSelfActivityType())
            {
                m_nStartTime = DataIn.GetUInt();
                m_nEndTime = DataIn.GetUInt();
                m_strTitle = DataIn.GetPerfixString();
                m_strContent = DataIn.GetPerfixString();
                m_nSpendGrandTotal = DataIn.GetInt();
                // Cleared before filling so a reused instance holds only the tiers of the latest
                // message; a count of zero leaves the list empty.
                m_ListSpendInfo.Clear();
                UInt16 nNum = DataIn.GetUShort();
                for (int i = 0; i < nNum; i++)
                {
                    SpendRewardInfo info = new SpendRewardInfo();
                    info.doDecode(DataIn);
                    m_ListSpendInfo.Add(info);
                }
            }
        }

        public override bool CheckSelfActivityType()
        {
            return m_ActivityType == (byte)PrideLor.Client.Common.ActivityType.Activity_SpendReward;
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
                DataOut.PutInt(m_nSpendGrandTotal);
                // A null list is written as a count of zero, and a null entry is written as a
                // default tier, so the number of tier blocks emitted always equals the count; for
                // 3 tiers the stream holds 3 followed by three tier blocks.
                int n = m_ListSpendInfo == null ? 0 : m_ListSpendInfo.Count;
                DataOut.PutUShort((UInt16)n);
                for (int i = 0; i < n; i++)
                {
                    (m_ListSpendInfo[i] ?? new SpendRewardInfo()).doEncode(DataOut);
                }
            }
        }
    }

    /// <summary>
    /// One spending tier, in the layout of ChargeRewardInfo.
    /// </summary>
    public class SpendRewardInfo
    {
        public byte m_nIndex;
        public int m_nTarget;
        public List<RewardItemElem> m_listItem = new List<RewardItemElem>();
        public int m_nMoney;
        public int m_nBindMCoin;
        public bool m_bAlreadyGet;

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nIndex = DataIn.GetByte();
            m_nTarget = DataIn.GetInt();
            // Cleared before reading so an instance decoded twice does not accumulate items from
            // both reads.
            m_listItem.Clear();
            UInt16 nNum = DataIn.GetUShort();
            for (int i = 0; i < nNum; i++)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_listItem.Add(item);
            }
            m_nMoney = DataIn.GetInt();
            m_nBindMCoin = DataIn.GetInt();
            m_bAlreadyGet = DataIn.GetBool();
        }

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nIndex);
            DataOut.PutInt(m_nTarget);
            RewardWire.EncodeList(DataOut, m_listItem);
            DataOut.PutInt(m_nMoney);
            DataOut.PutInt(m_nBindMCoin);
            DataOut.PutBool(m_bAlreadyGet);
        }
    }
}

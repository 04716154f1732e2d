using System;
using System.Collections.Generic;
using PrideLor.Client.Common;

namespace PrideLor.Client.Network
{
    /// <summary>
    /// One reward group: items, money and bind money. m_nRewardType 0 is the normal group, 1 the
    /// VIP group.
    /// </summary>
    public class RewardItemAndMoney
    {
        public byte m_nRewardType = 0;
        public List<RewardItemElem> m_ListRewardItems = new List<RewardItemElem>();
        public int m_nMoney = 0;
        public int m_nBindMoney = 0;

        /// <summary>
        /// Adds a numerical reward: money and bind coin are summed, other kinds are not shown
        /// by the reward lists and are ignored.
        /// </summary>
        public void AddNumericalReward(ItemNumerical_Type type, int value)
        {
            if (type == ItemNumerical_Type.Money)
            {
                m_nMoney += value;
            }
            else if (type == ItemNumerical_Type.MBCoin)
            {
                m_nBindMoney += value;
            }
        }

        public bool IsEmpty()
        {
            return (m_ListRewardItems == null || m_ListRewardItems.Count == 0) && m_nMoney == 0 && m_nBindMoney == 0;
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRewardType = DataIn.GetByte();
            m_ListRewardItems.Clear();
            UInt16 nNum = DataIn.GetUShort();
            for (int i = 0; i < nNum; i++)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_ListRewardItems.Add(item);
            }
            m_nMoney = DataIn.GetInt();
            m_nBindMoney = DataIn.GetInt();
        }
    }
}

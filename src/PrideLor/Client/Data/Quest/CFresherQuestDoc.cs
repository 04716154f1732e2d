using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network;

namespace PrideLor.Client.Data.Quest
{
    /// <summary>
    /// A quest of a new role's seven days: its day, what it asks, and its reward groups.
    /// </summary>
    public class CFresherQuestDoc : IStaticDataBase
    {
        public ushort m_QuestID;
        public byte m_nDay;
        public string m_QuestDes = string.Empty;
        public List<RewardItemAndMoney> m_listReward = new List<RewardItemAndMoney>();

        public uint ID
        {
            get { return m_QuestID; }
        }

        /// <summary>
        /// Layout: ushort id, byte day, text, ushort count of reward groups; each group byte type,
        /// ushort count of items (uint id, ushort count, int seconds), int money, int bind money.
        /// </summary>
        public bool Load(XQFileStream file)
        {
            m_QuestID = file.ReadUShort();
            m_nDay = file.ReadByte();
            m_QuestDes = file.ReadString();
            ushort nGroups = file.ReadUShort();
            for (int i = 0; i < nGroups; ++i)
            {
                RewardItemAndMoney reward = new RewardItemAndMoney();
                reward.m_nRewardType = file.ReadByte();
                ushort nItems = file.ReadUShort();
                for (int j = 0; j < nItems; ++j)
                {
                    RewardItemElem item = new RewardItemElem();
                    item.m_nItemID = file.ReadUInt();
                    item.m_nCount = file.ReadUShort();
                    item.m_nMatune = file.ReadInt();
                    reward.m_ListRewardItems.Add(item);
                }
                reward.m_nMoney = file.ReadInt();
                reward.m_nBindMoney = file.ReadInt();
                m_listReward.Add(reward);
            }
            return true;
        }
    }
}

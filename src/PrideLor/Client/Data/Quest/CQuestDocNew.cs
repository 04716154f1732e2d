/*
 * Holds one quest's definition: base info, four tables of conditions, completion requirements,
 * rewards and destroy rules, and a guide section for guide quests. Load and Save handle these in a
 * fixed order, so the two must stay in step. That order is base info, then for each table a ushort
 * count followed by each entry's ushort type tag and payload, then the guide block only when the
 * base info's quest type is Guide. Each table holds at most one entry per type, built by the
 * matching static Create factory from its tag. Query helpers pull item IDs, functions, locations
 * and display text out of specific entries.
 */
using System;
using System.Collections.Generic;
using PrideLor.Client.Data;
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Quest
{
    public class CQuestDocNew
    {
        /// <summary>
        /// Loaded first; its QuestType decides whether a guide section follows, and its ID is
        /// passed to the guide's constructor.
        /// </summary>
        private CQuestDocNewBaseInfo m_BaseInfo = new CQuestDocNewBaseInfo();
        /// <summary>
        /// Keyed by type, so a quest has at most one condition of each kind; a repeated tag in a
        /// file makes Dictionary.Add throw during Load.
        /// </summary>
        private Dictionary<Quest_Condition_Type, IQuestCondition> m_Condition = new Dictionary<Quest_Condition_Type, IQuestCondition>();
        private Dictionary<Quest_Complete_Type, IQuestComplete> m_Complete = new Dictionary<Quest_Complete_Type, IQuestComplete>();
        private Dictionary<Quest_Reward_Type, IQuestReward> m_Reward = new Dictionary<Quest_Reward_Type, IQuestReward>();
        private Dictionary<Quest_Destroy_Type, IQuestDestroy> m_Destroy = new Dictionary<Quest_Destroy_Type, IQuestDestroy>();
        /// <summary>
        /// Set only for guide quests, by Load or through the Guide setter; otherwise it stays null.
        /// </summary>
        private CQuestDocGuide m_Guide;

        public CQuestDocNewBaseInfo BaseInfo
        {
            get { return m_BaseInfo; }
            set { m_BaseInfo = value; }
        }
        public CQuestDocGuide Guide
        {
            get { return m_Guide; }
            set { m_Guide = value; }
        }

        /// <summary>
        /// The stream must sit at the start of this quest's record, and it ends right after it. The
        /// tables are not cleared first, so loading twice into one instance throws on the first
        /// repeated tag.
        /// </summary>
        public void Load(XQFileStream xFs)
        {
            m_BaseInfo.Load(xFs);

            ushort nCount = 0;
            // Each table's count is a ushort, so a file can list at most 65535 entries per table.
            xFs.ReadUShort(ref nCount);

            for (int i = 0; i < nCount; i++)
            {
                ushort nTypeValue = 0;
                xFs.ReadUShort(ref nTypeValue);

                // The raw tag is cast without a range check; a value with no factory case reaches
                // Create, which throws ArgumentException.
                Quest_Condition_Type conditionType = (Quest_Condition_Type)nTypeValue;
                IQuestCondition condition = IQuestCondition.Create(conditionType);
                // Entries carry no length prefix, so each entry's Load must consume exactly what
                // its Save wrote or every later field of the record is misread.
                condition.Load(xFs);
                m_Condition.Add(conditionType, condition);
            }

            nCount = 0;
            xFs.ReadUShort(ref nCount);
            for (int i = 0; i < nCount; i++)
            {
                ushort nTypeValue = 0;
                xFs.ReadUShort(ref nTypeValue);

                Quest_Complete_Type completeType = (Quest_Complete_Type)nTypeValue;
                IQuestComplete complete = IQuestComplete.Create(completeType);
                complete.Load(xFs);
                m_Complete.Add(completeType, complete);
            }

            nCount = 0;
            xFs.ReadUShort(ref nCount);
            for (int i = 0; i < nCount; i++)
            {
                ushort nTypeValue = 0;
                xFs.ReadUShort(ref nTypeValue);

                Quest_Reward_Type rewardType = (Quest_Reward_Type)nTypeValue;
                IQuestReward reward = IQuestReward.Create(rewardType);
                reward.Load(xFs);
                m_Reward.Add(rewardType, reward);
            }

            nCount = 0;
            xFs.ReadUShort(ref nCount);
            for (int i = 0; i < nCount; i++)
            {
                ushort nTypeValue = 0;
                xFs.ReadUShort(ref nTypeValue);

                Quest_Destroy_Type destroyType = (Quest_Destroy_Type)nTypeValue;
                IQuestDestroy destroy = IQuestDestroy.Create(destroyType);
                destroy.Load(xFs);
                m_Destroy.Add(destroyType, destroy);
            }

            // The guide block is read after all four tables, matching where Save writes it.
            if (QuestType.Guide == m_BaseInfo.QuestType)
            {
                m_Guide = new CQuestDocGuide(m_BaseInfo.ID);
                m_Guide.Load(xFs);
            }
        }

        /// <summary>
        /// Writes in Load's order. Entry order inside a table follows Dictionary enumeration, which
        /// Load does not depend on because entries are keyed by their own tags.
        /// </summary>
        public void Save(XQFileStream xFs)
        {
            m_BaseInfo.Save(xFs);

            // The count is cast to ushort, the same width Load reads back.
            xFs.WriteUShort((ushort)m_Condition.Count);
            foreach (KeyValuePair<Quest_Condition_Type, IQuestCondition> pair in m_Condition)
            {
                xFs.WriteUShort((ushort)pair.Key);
                pair.Value.Save(xFs);
            }

            xFs.WriteUShort((ushort)m_Complete.Count);
            foreach (KeyValuePair<Quest_Complete_Type, IQuestComplete> pair in m_Complete)
            {
                xFs.WriteUShort((ushort)pair.Key);
                pair.Value.Save(xFs);
            }

            xFs.WriteUShort((ushort)m_Reward.Count);
            foreach (KeyValuePair<Quest_Reward_Type, IQuestReward> pair in m_Reward)
            {
                xFs.WriteUShort((ushort)pair.Key);
                pair.Value.Save(xFs);
            }

            xFs.WriteUShort((ushort)m_Destroy.Count);
            foreach (KeyValuePair<Quest_Destroy_Type, IQuestDestroy> pair in m_Destroy)
            {
                xFs.WriteUShort((ushort)pair.Key);
                pair.Value.Save(xFs);
            }

            // For guide quests m_Guide has to be set before saving, either by Load or through the
            // Guide setter.
            if (QuestType.Guide == m_BaseInfo.QuestType)
            {
                m_Guide.Save(xFs);
            }
        }

        #region Condition
        /// <summary>
        /// Returns null when the quest has no condition of that type.
        /// </summary>
        public IQuestCondition GetCondition(Quest_Condition_Type type)
        {
            IQuestCondition condition = null;
            bool bRet = m_Condition.TryGetValue(type, out condition);
            if (bRet)
            {
                return condition;
            }
            return null;
        }
        /// <summary>
        /// Returns the existing entry or adds a new one from the factory, so repeated calls with
        /// one type return the same object. An unsupported type throws from Create before anything
        /// is added.
        /// </summary>
        public IQuestCondition GetOrCreateCondition(Quest_Condition_Type type)
        {
            IQuestCondition condition = GetCondition(type);
            if (condition == null)
            {
                condition = IQuestCondition.Create(type);
                m_Condition.Add(type, condition);
            }
            return condition;
        }
        /// <summary>
        /// Removing a type that is not present leaves the table unchanged.
        /// </summary>
        public void RemoveCondition(Quest_Condition_Type type)
        {
            m_Condition.Remove(type);
        }
        #endregion

        #region Complete
        /// <summary>
        /// TryGetValue leaves complete null on a miss, so null means the quest has no entry of that
        /// type.
        /// </summary>
        public IQuestComplete GetComplete(Quest_Complete_Type type)
        {
            IQuestComplete complete = null;
            m_Complete.TryGetValue(type, out complete);
            return complete;
        }
        public IQuestComplete GetOrCreateComplete(Quest_Complete_Type type)
        {
            IQuestComplete complete = GetComplete(type);
            if (complete == null)
            {
                complete = IQuestComplete.Create(type);
                m_Complete.Add(type, complete);
            }
            return complete;
        }

        /// <summary>
        /// 判断任务是否是充值任务
        /// 充值任务特征是带有获得物品的完成条件
        /// </summary>
        public bool IsRechargeQuest()
        {
            // True exactly when an ObtainItem completion entry exists; the entry's contents are
            // not inspected.
            return GetComplete(Quest_Complete_Type.Quest_Complete_ObtainItem) != null ? true: false;
        }

        public void RemoveComplete(Quest_Complete_Type type)
        {
            m_Complete.Remove(type);
        }
        #endregion

        #region Reward
        public IQuestReward GetReward(Quest_Reward_Type type)
        {
            IQuestReward reward = null;
            m_Reward.TryGetValue(type, out reward);
            return reward;
        }
        public IQuestReward GetOrCreateReward(Quest_Reward_Type type)
        {
            IQuestReward reward = GetReward(type);
            if (reward == null)
            {
                reward = IQuestReward.Create(type);
                m_Reward.Add(type, reward);
            }
            return reward;
        }
        public void RemoveReward(Quest_Reward_Type type)
        {
            m_Reward.Remove(type);
        }
        #endregion

        #region Destroy
        public IQuestDestroy GetDestroy(Quest_Destroy_Type type)
        {
            IQuestDestroy destroy = null;
            m_Destroy.TryGetValue(type, out destroy);
            return destroy;
        }
        public IQuestDestroy GetOrCreateDestroy(Quest_Destroy_Type type)
        {
            IQuestDestroy destroy = GetDestroy(type);
            if (destroy == null)
            {
                destroy = IQuestDestroy.Create(type);
                m_Destroy.Add(type, destroy);
            }
            return destroy;
        }
        public void RemoveDestroy(Quest_Destroy_Type type)
        {
            m_Destroy.Remove(type);
        }
        #endregion

        // 奖励只有客户端使用时，属性项总和
        public string GetRewardString()
        {
            // Joins the strings of all rewards except None and Item ones, each followed by the
            // cs_End separator. Any separator characters are then trimmed from both ends. Example:
            // rewards giving "A" and "B" with a separator of "," build "A,B,", which trims to
            // "A,B". No qualifying rewards give an empty string. Filtering uses each entry's own
            // RewardType rather than its dictionary key.
            string szRet = string.Empty;
            foreach (KeyValuePair<Quest_Reward_Type, IQuestReward> pair in m_Reward)
            {
                if ((pair.Value.RewardType == Quest_Reward_Type.Quest_Reward_None) ||
                    (pair.Value.RewardType == Quest_Reward_Type.Quest_Reward_Item))
                {
                    continue;
                }

                szRet += pair.Value.GetRewardString() + CompleteString.Instance.cs_End;
            }

            return szRet.Trim(CompleteString.Instance.cs_End.ToCharArray());
        }

        /// <summary>
        /// Returns the male or female item table of the VIP item reward. Returns null when that
        /// reward is absent or the stored entry is not a QuestVipRewardItem.
        /// </summary>
        public Dictionary<uint, CQuestItem> GetRewardItemsVip(bool bIsBoy)
        {
            IQuestReward reward = GetReward(Quest_Reward_Type.Quest_VipReward_Item);
            if (reward == null)
            {
                return null;
            }
            QuestVipRewardItem QuestRewardItem = reward as QuestVipRewardItem;
            if (QuestRewardItem == null)
            {
                return null;
            }
            return bIsBoy ? QuestRewardItem.MaleItem : QuestRewardItem.FemaleItem;
        }

        /// <summary>
        /// Same as the VIP lookup, but for the ordinary item reward stored under Quest_Reward_Item
        /// and cast to QuestRewardItem.
        /// </summary>
        public Dictionary<uint, CQuestItem> GetRewardItemsNormal(bool bIsBoy)
        {
            IQuestReward reward = GetReward(Quest_Reward_Type.Quest_Reward_Item);
            if (reward == null)
            {
                return null;
            }
            QuestRewardItem QuestRewardItem = reward as QuestRewardItem;
            if (QuestRewardItem == null)
            {
                return null;
            }
            return bIsBoy ? QuestRewardItem.MaleItem : QuestRewardItem.FemaleItem;
        }


        /// <summary>
        /// Returns the item IDs of the child entries of an item-based completion entry, in list
        /// order, after casting the stored entry to QuestCompleteItemBase. Children that are not
        /// QuestCompleteItem are logged and skipped. When the quest lacks that completion type the
        /// list is empty, never null.
        /// </summary>
        private List<uint> GetCompleteItems(Quest_Complete_Type type)
        {
            List<uint> list = new List<uint>();
            IQuestComplete questComplete = GetComplete(type);
            if (questComplete != null)
            {
                QuestCompleteItemBase questCompleteItemBase = questComplete as QuestCompleteItemBase;
                List<IQuestComplete> vcs = questCompleteItemBase.Items;
                for (int i = 0, iMax = vcs.Count; i < iMax; ++i)
                {
                    QuestCompleteItem questCompleteItem = vcs[i] as QuestCompleteItem;
                    if (questCompleteItem != null)
                    {
                        list.Add(questCompleteItem.Item.ItemID);
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("Quest GetCompleteItems Error ! QuestCompleteItem can not be null.");
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 使用物品
        /// </summary>
        public List<uint> GetCompleteUseItems()
        {
            return GetCompleteItems(Quest_Complete_Type.Quest_Complete_UseItem);
        }

        /// <summary>
        /// 使用物品列表中的第一项
        /// </summary>
        public uint GetFirstCompleteUseItem()
        {
            // Returns 0 for an empty list, so a result of 0 means "no item".
            List<uint> itemIDs = GetCompleteUseItems();
            if (itemIDs.Count > 0)
            {
                return itemIDs[0];
            }
            return 0;
        }

        /// <summary>
        /// 使用衣服
        /// </summary>
        public List<uint> GetCompleteUseCloths()
        {
            return GetCompleteItems(Quest_Complete_Type.Quest_Complete_UseCloth);
        }

        /// <summary>
        /// 使用衣物列表中的第一项
        /// </summary>
        public uint GetFirstCompleteUseCloth()
        {
            List<uint> itemIDs = GetCompleteUseCloths();
            if (itemIDs.Count > 0)
            {
                return itemIDs[0];
            }
            return 0;
        }

        /// <summary>
        /// 获取物品
        /// </summary>
        public List<uint> GetCompleteObtainItems()
        {
            return GetCompleteItems(Quest_Complete_Type.Quest_Complete_ObtainItem);
        }

        /// <summary>
        /// 获取物品列表中的第一项
        /// </summary>
        public uint GetFirstCompleteObtainItem()
        {
            // Same rule as the other first-item helpers: the first ID found, or 0 when the
            // ObtainItem list is empty or absent.
            List<uint> itemIDs = GetCompleteObtainItems();
            if (itemIDs.Count > 0)
            {
                return itemIDs[0];
            }
            return 0;
        }
        /// <summary>
        /// Returns the configured function of the UseFunction completion entry. Returns UF_None
        /// when the entry is missing or is some other class; the wrong-class case is also logged
        /// with the entry's CompleteType.
        /// </summary>
        public CompleteUseFunction GetCompleteFunction()
        {
            IQuestComplete complete = GetComplete(Quest_Complete_Type.Quest_Complete_UseFunction);
            if (complete != null)
            {
                if (complete is QuestCompleteUseFunction)
                {
                    QuestCompleteUseFunction functionComp = complete as QuestCompleteUseFunction;
                    return functionComp.Function;
                }
                else
                {
                    UnityEngine.Debug.LogError("GetCompleteFunction comp ivlalid! " + complete.CompleteType);
                }
            }
            return CompleteUseFunction.UF_None;
        }

        /// <summary>
        /// Returns the component ID of the OpenComponent completion entry. Returns 0 when the entry
        /// is missing or of another class, so 0 doubles as "no location".
        /// </summary>
        public uint GetCompleteLocation()
        {
            IQuestComplete complete = GetComplete(Quest_Complete_Type.Quest_Complete_OpenComponent);
            if (complete != null)
            {
                if (complete is QuestCompleteOpenComponent)
                {
                    QuestCompleteOpenComponent locationComp = complete as QuestCompleteOpenComponent;
                    return locationComp.ComponentID;
                }
                else
                {
                    UnityEngine.Debug.LogError("GetCompleteLocation comp ivlalid! " + complete.CompleteType);
                }
            }
            return 0;
        }
    }
}

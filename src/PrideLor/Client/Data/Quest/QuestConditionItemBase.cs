/*
 * Quest condition built from a list of item conditions, each made by IQuestCondition.Create for
 * Quest_Condition_Item and cast to QuestConditionItem when looked up. Load reads a UInt16 count
 * and then that many entries, and Save writes the count and each entry in order. The Value setter
 * merges a List<CQuestItem> by ItemID through GetCompleteByItemID. The ObtainItem and UseItem
 * subclasses add only their ConditionType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrideLor.Client.Common;


namespace PrideLor.Client.Data.Quest
{
    class QuestConditionItemBase : IQuestCondition
    {
        /// <summary>
        /// Never null. Load and the Value setter only append, so earlier entries remain when either
        /// runs again.
        /// </summary>
        private List<IQuestCondition> m_Items = new List<IQuestCondition>();
        #region 基础接口
        public QuestConditionItemBase()
        {
            
        }

        public override void Load(XQFileStream xFs)
        {
            UInt16 count=0;
            xFs.ReadUShort(ref count);
            // Example: a stored count of 2 reads two item entries in sequence, each in the format
            // that entry's own Load uses.
            for (int i = 0; i < count; i++)
            {
                IQuestCondition condition = IQuestCondition.Create(Quest_Condition_Type.Quest_Condition_Item);
                condition.Load(xFs);
                m_Items.Add(condition);
            }
        }
        public override void Save(XQFileStream xFs)
        {
            // Only the low 16 bits of the count are written, so the list must stay at or below
            // 65535 entries to round-trip.
            xFs.WriteUShort((UInt16)(Items.Count));
            int count = Items.Count;
            for (int i = 0; i < count; i++)
            {
                IQuestCondition item = Items[i];
                if (null != item)
                {
                    item.Save(xFs);
                }
                else
                {
                    // A null entry is logged and nothing is written for it.
                    UnityEngine.Debug.LogError("Quest Save failed.IQuestCondition can not be null.");
                }
            }
        }
        #endregion
        #region  成员函数
        public List<IQuestCondition> Items
        {
            get { return m_Items; }
        }
        private QuestConditionItem GetCompleteByItemID(UInt32 id)
        {
            int count = m_Items.Count;
            for (int i = 0; i < count; i++)
            {
                // An entry that is not a QuestConditionItem makes this cast throw
                // InvalidCastException. The first matching ItemID wins, and null comes back when
                // none matches.
                QuestConditionItem item = (QuestConditionItem)(m_Items[i]);
                if (null != item)
                {
                    if (item.QuestItem.ItemID == id)
                    {
                        return item;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("Quest GetCompleteByItemID failed.QuestConditionItem can not be null.");
                }
            }
            return null;

        }
        #endregion
        #region 属性
        public override object Value
        {
            get
            {
                return Items;
            }
            set
            {
                // Callers must pass a non-null List<CQuestItem>: for any other value the as-cast
                // yields null and reading Count throws.
                List<CQuestItem> Items = value as List<CQuestItem>;
                int count = Items.Count;
                for (int i = 0; i < count; i++)
                {
                    CQuestItem item = Items[i];
                    if (null != item)
                    {
                        QuestConditionItem condition = GetCompleteByItemID(item.ItemID);
                        if (null != condition)
                        {
                            // This goes through QuestConditionItem.Value, which stores the
                            // CQuestItem reference itself. Example: with entries 5 and 7, an input
                            // of [7, 9] swaps in the new object for 7, appends a new entry for 9,
                            // and keeps 5.
                            condition.Value = item;
                        }
                        else
                        {
                            condition = (QuestConditionItem)(IQuestCondition.Create(Quest_Condition_Type.Quest_Condition_Item));
                            condition.Value = item;
                            m_Items.Add(condition);
                        }
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("Quest Value failed.CQuestItem can not be null.");
                    }
                }
            }
        }
        #endregion
    }
}

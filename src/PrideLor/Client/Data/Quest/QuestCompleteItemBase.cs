/*
 * Completion requirement made of a list of item entries, each built by IQuestComplete.Create for
 * Quest_Complete_Item and expected to be a QuestCompleteItem. Load reads a UInt16 count and then
 * that many entries. Save writes the count and then each entry in list order. The Value setter
 * merges a List<CQuestItem> into the list by ItemID, using GetCompleteByItemID for the lookup.
 * Subclasses change only CompleteType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Quest
{
    public class QuestCompleteItemBase : IQuestComplete
    {
        /// <summary>
        /// Initialised here so that Load and the Value setter can append without a null check. Both
        /// only append, so running either again keeps the earlier entries.
        /// </summary>
        private List<IQuestComplete> m_Items = new List<IQuestComplete>();

        #region 基础接口类
        public QuestCompleteItemBase()
        {

        }

        public override Quest_Complete_Type CompleteType
        {
            // Subclasses report their own type. The base itself reports Music_Complete_None.
            get { return Quest_Complete_Type.Music_Complete_None; }
        }

        public override void Load(XQFileStream xFs)
        {
            UInt16 count = 0;
            xFs.ReadUShort(ref count);

            // Example: a stored count of 3 reads three item entries back to back, each through
            // that entry's own Load. A count of 0 adds nothing.
            for (UInt16 i = 0; i < count; i++)
            {
                IQuestComplete complete = IQuestComplete.Create(Quest_Complete_Type.Quest_Complete_Item);
                complete.Load(xFs);
                m_Items.Add(complete);
            }
        }

        public override void Save(XQFileStream xFs)
        {
            // The cast keeps only the low 16 bits, so the list must hold at most 65535 entries for
            // the stored count to match.
            xFs.WriteUShort((UInt16)Items.Count);
            for (int i = Items.Count, j = 0; j < i; j++)
            {
                IQuestComplete item = Items[j];
                if (null != item)
                {
                    item.Save(xFs);
                }
                else
                {
                    // A null entry is logged and nothing is written for it.
                    Debug.LogError("Quest Save failed.IQuestComplete can not be null.");
                }
            }
        }
        #endregion
        #region  成员函数
        public List<IQuestComplete> Items
        {
            get { return m_Items; }
        }

        public QuestCompleteItem GetCompleteByItemID(UInt32 id)
        {
            for (int i=m_Items.Count, j=0; j < i; j++)
            {
                // The direct cast throws InvalidCastException if an entry is not a
                // QuestCompleteItem, so only null entries reach the logging branch. The first
                // entry whose ItemID matches is returned, or null when none does.
                QuestCompleteItem item = (QuestCompleteItem)(m_Items[j]);
                if (null != item)
                {
                    if (item.Item.ItemID == id)
                    {
                        return item;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("Quest GetCompleteByItemID failed.QuestCompleteItem can not be null.");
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
                // Returns the live list of IQuestComplete entries, not CQuestItem objects, so
                // edits through it change this requirement directly.
                return Items;
            }
            set
            {
                // Only a List<CQuestItem> is accepted, and anything else, including null, leaves
                // the list unchanged. Example: with entries for IDs 5 and 7, an input of [7, 9]
                // replaces entry 7's Item, appends a new entry for 9, and keeps 5.
                List<CQuestItem> Items = value as List<CQuestItem>;
                if (null == Items)
                {
                    return;
                }

                for (int i = Items.Count, j = 0; j < i; j++)
                {
                    CQuestItem item = Items[j];
                    if (null != item)
                    {
                        QuestCompleteItem complete = GetCompleteByItemID(item.ItemID);
                        if (null != complete)
                        {
                            complete.Item = item;
                        }
                        else
                        {
                            complete = (QuestCompleteItem)IQuestComplete.Create(Quest_Complete_Type.Quest_Complete_Item);
                            complete.Item = item;
                            m_Items.Add(complete);
                        }
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("QuestCompleteItemBase Value failed.CQuestItem can not be null.");
                    }
                }
            }
        }
        #endregion
    }
}

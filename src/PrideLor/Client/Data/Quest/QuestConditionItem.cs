/*
 * Single item requirement wrapping one CQuestItem. Load reads ItemID as uint, QuantityRequired as
 * ushort and ValidTime as int, in that order. Save writes them in the same order, so the two
 * methods must change together.
 */
using PrideLor.Client.Common;


namespace PrideLor.Client.Data.Quest
{
    class QuestConditionItem : IQuestCondition
    {
        /// <summary>
        /// Created up front so that Load can assign into it on a fresh instance.
        /// </summary>
        private CQuestItem m_QuestItem = new CQuestItem();
        #region 基础接口
        public QuestConditionItem()
        {

        }

        public override Quest_Condition_Type ConditionType
        {
            get { return Quest_Condition_Type.Quest_Condition_Item; }
        }

        public override void Load(XQFileStream xFs)
        {
            m_QuestItem.ItemID = xFs.ReadUInt();
            m_QuestItem.QuantityRequired = xFs.ReadUShort();
            m_QuestItem.ValidTime = xFs.ReadInt();
        }
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUInt(m_QuestItem.ItemID);
            xFs.WriteUShort(m_QuestItem.QuantityRequired);
            xFs.WriteInt(m_QuestItem.ValidTime);
        }
        #endregion
        #region  成员函数
        public override object Value
        {
            get
            {
                return m_QuestItem;
            }
            set
            {
                // Anything that is not a CQuestItem, including null, is ignored and the current
                // item is kept. A match replaces the reference itself, so this condition and the
                // caller then share one object.
                CQuestItem condition = value as CQuestItem;
                if (null != condition)
                {
                    m_QuestItem = condition;
                }
            }
        }
        public CQuestItem QuestItem
        {
            get { return m_QuestItem; }
            set { m_QuestItem = value; }
        }
        #endregion
    }
}

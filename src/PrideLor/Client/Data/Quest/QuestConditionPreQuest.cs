/*
 * Quest condition naming a prerequisite quest by a UInt16 ID, so IDs range from 0 to 65535. Load
 * reads one unsigned short and Save writes it. PreQuestID and Value share the field.
 */
using System;
using PrideLor.Client.Common;


namespace PrideLor.Client.Data.Quest
{
    class QuestConditionPreQuest : IQuestCondition
    {
        private UInt16 m_nPreQuestID;
        #region 基础接口
        public QuestConditionPreQuest()
        {

        }

        public override Quest_Condition_Type ConditionType
        {
            get { return Quest_Condition_Type.Quest_Condition_PreQuest; }
        }
        public override void Load(XQFileStream xFs)
        {
            xFs.ReadUShort(ref m_nPreQuestID);
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUShort(m_nPreQuestID);
        }
        #endregion
        #region  成员函数
        public UInt16 PreQuestID
        {
            set { m_nPreQuestID = value; }
            get { return m_nPreQuestID; }
        }
        #endregion
        #region 属性
        public override object Value
        {
            get
            {
                return m_nPreQuestID;
            }
            set
            {
                // Requires a boxed UInt16. Passing a plain int such as 12 throws
                // InvalidCastException, so callers cast first, as in (UInt16)12.
                m_nPreQuestID = (UInt16)value;
            }
        }
        #endregion
    }
}

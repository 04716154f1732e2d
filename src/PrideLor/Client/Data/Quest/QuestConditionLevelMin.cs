/*
 * Quest condition setting a minimum level as UInt16 (0 to 65535). Load reads and Save writes one
 * unsigned short, and MinLevel and Value read and write the same field.
 */
using System;
using PrideLor.Client.Common;


namespace PrideLor.Client.Data.Quest
{
    class QuestConditionLevelMin : IQuestCondition
    {
        private UInt16 m_nMinLevel;
        #region 基础接口类函数
        public QuestConditionLevelMin()
        {

        }

        public override Quest_Condition_Type ConditionType
        {
            get { return Quest_Condition_Type.Quest_Condition_LevelMin; }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadUShort(ref m_nMinLevel);
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUShort(m_nMinLevel);
        }
        #endregion
        #region  成员函数
        public UInt16 MinLevel
        {
            set { m_nMinLevel = value; }
            get { return m_nMinLevel; }
        }
        #endregion
        #region 属性
        public override object Value
        {
            get
            {
                return m_nMinLevel;
            }
            set
            {
                // Unboxing needs a boxed UInt16. A boxed int such as 20 throws
                // InvalidCastException, so callers pass (UInt16)20.
                m_nMinLevel = (UInt16)value;
            }
        }
        #endregion

    }
}

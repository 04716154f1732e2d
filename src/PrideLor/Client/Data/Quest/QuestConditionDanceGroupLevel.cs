/*
 * Quest condition on dance group level, held as UInt16 so the accepted range is 0 to 65535. Load
 * reads one unsigned short and Save writes it. DanceGroupLevel gives typed access and Value gives
 * boxed access to the same field.
 */
using System;
using PrideLor.Client.Common;


namespace PrideLor.Client.Data.Quest
{
    class QuestConditionDanceGroupLevel : IQuestCondition
    {
        private UInt16 m_nDanceGroupLevel;
         #region 基础接口
        public QuestConditionDanceGroupLevel()
        {

        }

        public override Quest_Condition_Type ConditionType
        {
            get { return Quest_Condition_Type.Quest_Condition_DanceGroupLevel; }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadUShort(ref m_nDanceGroupLevel);
        }
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUShort(m_nDanceGroupLevel);
        }
        #endregion
        #region  成员函数

        public UInt16 DanceGroupLevel
        {
            set { m_nDanceGroupLevel = value; }
            get { return m_nDanceGroupLevel; }
        }
        #endregion
        #region 属性
        public override object Value
        {
            get
            {
                return m_nDanceGroupLevel;
            }
            set
            {
                // Requires a boxed UInt16. Boxing the literal 3 produces an int and throws
                // InvalidCastException, so a caller writes (UInt16)3.
                m_nDanceGroupLevel = (UInt16)value;
            }
        }
        #endregion
    }
}

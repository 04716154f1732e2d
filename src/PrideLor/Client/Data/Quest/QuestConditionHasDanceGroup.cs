/*
 * Quest condition storing whether a dance group membership is needed, as one bool. Load and Save
 * move exactly that bool, and HasDanceGroup and Value share the field.
 */
using PrideLor.Client.Common;


namespace PrideLor.Client.Data.Quest
{
    class QuestConditionHasDanceGroup : IQuestCondition
    {
        private bool m_bHasDanceGroup;
        #region 基础接口
        public QuestConditionHasDanceGroup()
        {

        }

        public override Quest_Condition_Type ConditionType
        {
            get { return Quest_Condition_Type.Quest_Condition_HasDanceGroup; }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadBool(ref m_bHasDanceGroup);
        }
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteBool(m_bHasDanceGroup);
        }
        #endregion
        #region  成员函数
        
        public bool HasDanceGroup
        {
            set { m_bHasDanceGroup = value; }
            get { return m_bHasDanceGroup; }
        }
        #endregion
        #region 属性
        public override object Value
        {
            get
            {
                return m_bHasDanceGroup;
            }
            set
            {
                // Only a boxed bool unboxes here. A boxed 0 or 1 throws InvalidCastException, and
                // null throws NullReferenceException.
                m_bHasDanceGroup = (bool)value;
            }
        }
        #endregion
    }
}

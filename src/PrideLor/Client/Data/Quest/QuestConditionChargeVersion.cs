/*
 * Quest condition holding one bool flag. It is read and written as a single bool through
 * XQFileStream and is reachable only through the boxed Value property.
 */
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Quest
{
    class QuestConditionChargeVersion : IQuestCondition
    {
        bool m_Value;

        public QuestConditionChargeVersion()
        {

        }

        public override Quest_Condition_Type ConditionType
        {
            get { return Quest_Condition_Type.Quest_Condition_ChargeVersion; }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadBool(ref m_Value);
        }
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteBool(m_Value);
        }

        public override object Value
        {
            get
            {
                return m_Value;
            }
            set
            {
                // Only a boxed bool unboxes here. Any other type throws InvalidCastException and
                // null throws NullReferenceException.
                m_Value = (bool)value;
            }
        }
    }
}

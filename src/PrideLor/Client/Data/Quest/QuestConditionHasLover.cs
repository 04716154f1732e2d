/*
 * Quest condition whose lover flag is stored as a byte rather than a bool. Load and Save move
 * exactly one byte. HasLover and Value expose that byte unchanged, so any value from 0 to 255
 * passes through.
 */
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Quest
{
    class QuestConditionHasLover : IQuestCondition
    {
        private byte m_bHasLover;
        #region 基础接口
        public QuestConditionHasLover()
        {

        }

        public override Quest_Condition_Type ConditionType
        {
            get { return Quest_Condition_Type.Quest_Condition_HasLover; }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadByte(ref m_bHasLover);
        }
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteByte(m_bHasLover);
        }
        #endregion
        #region  成员函数

        public byte HasLover
        {
            set { m_bHasLover = value; }
            get { return m_bHasLover; }
        }
        #endregion

        #region 属性
        public override object Value
        {
            get
            {
                return m_bHasLover;
            }
            set
            {
                // The boxed value must be a byte. A boxed bool such as true, or a boxed int such
                // as 1, throws InvalidCastException.
                m_bHasLover = (byte)value;
            }
        }
        #endregion
    }
}

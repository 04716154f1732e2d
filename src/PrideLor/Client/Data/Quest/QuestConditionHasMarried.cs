/*
 * Quest condition whose married flag is kept as a byte, not a bool. Load reads one byte and Save
 * writes it back. HasMarried and Value return the raw byte, so values other than 0 and 1 survive
 * unchanged.
 */
using PrideLor.Client.Common;


namespace PrideLor.Client.Data.Quest
{
    class QuestConditionHasMarried : IQuestCondition
    {
        private byte m_bHasMarried;
        #region 基础接口
        public QuestConditionHasMarried()
        {

        }

        public override Quest_Condition_Type ConditionType
        {
            get { return Quest_Condition_Type.Quest_Condition_HasMarried; }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadByte(ref m_bHasMarried);
        }
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteByte(m_bHasMarried);
        }
        #endregion
        #region  成员函数

        public byte HasMarried
        {
            set { m_bHasMarried = value; }
            get { return m_bHasMarried; }
        }
        #endregion
        #region 属性
        public override object Value
        {
            get
            {
                return m_bHasMarried;
            }
            set
            {
                // Unboxing needs a boxed byte. Passing true or the int 1 throws
                // InvalidCastException.
                m_bHasMarried = (byte)value;
            }
        }
        #endregion
    }
}

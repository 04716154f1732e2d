/*
 * Quest condition restricting by Sex_Type, held as the enum but serialised as a single byte. Load
 * reads one byte and casts it, so any byte value is accepted even when Sex_Type names no member
 * for it. Save casts the enum back to byte.
 */
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Quest
{
    class QuestConditionSex : IQuestCondition
    {
        private Sex_Type m_nSex;
        #region 基础接口定义
        public QuestConditionSex()
        {

        }

        public override Quest_Condition_Type ConditionType
        {
            get { return Quest_Condition_Type.Quest_Condition_Sex; }
        }

        public override void Load(XQFileStream xFs)
        {
            byte value = 0;
            xFs.ReadByte(ref value);
            m_nSex = (Sex_Type)value;
        }
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteByte((byte)m_nSex);
        }

        #endregion
        #region  成员函数
        
        public Sex_Type Sex
        {
            set { m_nSex = value; }
            get { return m_nSex; }
        }
        #endregion
        #region 属性
        public override object Value
        {
            get
            {
                return m_nSex;
            }
            set
            {
                // Unboxing needs a boxed Sex_Type, or its exact underlying type. Other boxed types
                // throw InvalidCastException and null throws NullReferenceException.
                m_nSex = (Sex_Type)value;
            }
        }
        #endregion
    }
}

/*
 * Quest condition holding one eConstellation value named XingZuo, kept in memory as the enum and
 * written as one byte. Load reads a byte and casts it, accepting any value from 0 to 255 whether
 * or not eConstellation defines it. Save casts the enum back to byte, so the value must fit a byte
 * to round-trip.
 */
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Quest
{
    class QuestConditionXingZuo : IQuestCondition
    {
        private eConstellation m_nXingZuo;
         #region 基础接口
        public QuestConditionXingZuo()
        {

        }

        public override Quest_Condition_Type ConditionType
        {
            get { return Quest_Condition_Type.Quest_Condition_XingZuo; }
        }

        public override void Load(XQFileStream xFs)
        {
            byte value = 0;
            xFs.ReadByte(ref value);
            m_nXingZuo = (eConstellation)value;
        }
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteByte((byte)m_nXingZuo);
        }
        #endregion
        #region  成员函数
        public eConstellation XingZuo
        {
            set { m_nXingZuo = value; }
            get { return m_nXingZuo; }
        }
        #endregion
        #region 属性
        public override object Value
        {
            get
            {
                return m_nXingZuo;
            }
            set
            {
                // Requires a boxed eConstellation or its exact underlying type. Anything else
                // throws InvalidCastException, and null throws NullReferenceException.
                m_nXingZuo = (eConstellation)value;
            }
        }
        #endregion
    }
}

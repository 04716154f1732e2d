/*
 * Quest condition carrying one int contribution threshold for the dance group. Load reads that int
 * and Save writes it, and Condition and Value both access m_nCondition.
 */
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Quest
{
    class QuestConditionDanceGroupContribution : IQuestCondition
    {
        private int m_nCondition;
        #region 基础接口
        public QuestConditionDanceGroupContribution()
        {

        }

        public override Quest_Condition_Type ConditionType
        {
            get { return Quest_Condition_Type.Quest_Condition_DanceGroupContribution; }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadInt(ref m_nCondition);
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteInt(m_nCondition);
        }
        #endregion
        #region  成员函数
        public int Condition
        {
            set { m_nCondition = value; }
            get { return m_nCondition; }
        }
        #endregion
        #region 属性
        public override object Value
        {
            get
            {
                return m_nCondition;
            }
            set
            {
                // Unboxing demands an int. A boxed long or short throws InvalidCastException, so
                // values must be cast to int before boxing.
                m_nCondition = (int)value;
            }
        }
        #endregion
    }
}

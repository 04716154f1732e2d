/*
 * Quest condition on intimacy, holding a single int. Load reads it and Save writes it in the same
 * position. The Intimacy property and the boxed Value property share m_nIntimacy.
 */
using PrideLor.Client.Common;


namespace PrideLor.Client.Data.Quest
{
    class QuestConditionIntimacy : IQuestCondition
    {
        private int m_nIntimacy;
        #region 基础接口
        public QuestConditionIntimacy()
        {

        }

        public override Quest_Condition_Type ConditionType
        {
            get { return Quest_Condition_Type.Quest_Condition_Intimacy; }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadInt(ref m_nIntimacy);
        }

        public override void Save(XQFileStream xFs)
        {
           xFs.WriteInt(m_nIntimacy);
        }
        #endregion
        #region  成员函数
        public int Intimacy
        {
            set { m_nIntimacy = value; }
            get { return m_nIntimacy; }
        }
        #endregion
        #region 属性
        public override object Value
        {
            get
            {
                return m_nIntimacy;
            }
            set
            {
                // Only a boxed int works. Other numeric types throw InvalidCastException and null
                // throws NullReferenceException.
                m_nIntimacy = (int)value;
            }
        }
        #endregion
    }
}

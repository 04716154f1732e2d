/*
 * Completion requirement carrying a single int contribution total for the dance group. Load and
 * Save move exactly one int through XQFileStream, and Condition and Value both read and write the
 * same field.
 */
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Quest
{
    public class QuestCompleteDanceGroupTotalContribution : IQuestComplete
    {
         private int m_Condition;
         #region 基础接口类
         public QuestCompleteDanceGroupTotalContribution()
        {

        }

        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Quest_Complete_DanceGroupTotalContribution; }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadInt(ref m_Condition);
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteInt(m_Condition);
        }
        #endregion
        #region  成员函数
        public int Condition
        {
            set { m_Condition = value; }
            get { return m_Condition; }
        }
        #endregion
        #region 属性
        public override object Value
        {
            get
            {
                return m_Condition;
            }
            set
            {
                // Only a boxed int unboxes here. Passing, for example, a boxed long 500L throws
                // InvalidCastException, so callers must cast to int before boxing.
                m_Condition = (int)value;
            }
        }
        #endregion
    }
}

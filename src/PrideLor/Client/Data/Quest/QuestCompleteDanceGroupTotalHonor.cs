/*
 * Completion requirement storing one int honor total for the dance group in m_nHonor. Load reads
 * and Save writes that single int, and the typed Honor property and the boxed Value property share
 * the field.
 */
using PrideLor.Client.Common;


namespace PrideLor.Client.Data.Quest
{
    public class QuestCompleteDanceGroupTotalHonor : IQuestComplete
    {
        private int m_nHonor;
        #region 基础接口类
        public QuestCompleteDanceGroupTotalHonor()
        {

        }

        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Quest_Complete_DanceGroupTotalHonor; }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadInt(ref m_nHonor);
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteInt(m_nHonor);
        }
        #endregion
        #region  成员函数
        public int Honor
        {
            set { m_nHonor = value; }
            get { return m_nHonor; }
        }

        #endregion
        #region 属性
        public override object Value
        {
            get
            {
                return m_nHonor;
            }
            set
            {
                // The cast is an unbox, so the object must hold an int. Other numeric types throw
                // InvalidCastException and null throws NullReferenceException.
                m_nHonor = (int)value;
            }
        }
        #endregion
    }
}

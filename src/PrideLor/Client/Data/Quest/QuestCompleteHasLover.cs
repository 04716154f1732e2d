/*
 * Completion requirement holding one bool lover flag. Load and Save each transfer exactly one bool
 * via XQFileStream. HasLover and Value read and write the same field.
 */
using PrideLor.Client.Common;


namespace PrideLor.Client.Data.Quest
{
    public class QuestCompleteHasLover : IQuestComplete
    {
        private bool m_HasLover;
        #region 基础接口类
        public QuestCompleteHasLover()
        {

        }

        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Quest_Complete_HasLover; }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadBool(ref m_HasLover);
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteBool(m_HasLover);
        }
        #endregion
        #region  成员函数
        public bool HasLover
        {
            set { m_HasLover = value; }
            get { return m_HasLover; }
        }
        #endregion
        #region 属性
        public override object Value
        {
            get
            {
                return m_HasLover;
            }
            set
            {
                // The object must be a boxed bool. Other types throw InvalidCastException and null
                // throws NullReferenceException.
                m_HasLover = (bool)value;
            }
        }
        #endregion
    }
}

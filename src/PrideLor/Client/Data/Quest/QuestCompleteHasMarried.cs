/*
 * Completion requirement storing one bool married flag. It is serialised as a single bool by Load
 * and Save, and exposed typed through HasMarried and boxed through Value.
 */
using PrideLor.Client.Common;


namespace PrideLor.Client.Data.Quest
{
    public class QuestCompleteHasMarried: IQuestComplete
    {
        private bool m_HasMarried;
         #region 基础接口类
        public QuestCompleteHasMarried()
        {

        }

        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Quest_Complete_HasMarried; }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadBool(ref m_HasMarried);
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteBool(m_HasMarried);
        }
        #endregion
        #region  成员函数
        
        public bool HasMarried
        {
            set { m_HasMarried = value; }
            get { return m_HasMarried; }
        }
        #endregion
        #region 属性
        public override object Value
        {
            get
            {
                return m_HasMarried;
            }
            set
            {
                // Unboxing to bool fails with InvalidCastException for any other boxed type, such
                // as an int 0 or 1, and with NullReferenceException for null.
                m_HasMarried = (bool)value;
            }
        }
        #endregion
    }
}

/*
 * Completion requirement reduced to one bool telling whether the player must belong to a dance
 * group. Load reads a single bool and Save writes it back in the same position. HasDanceGroup
 * gives typed access and Value gives boxed access to the same field.
 */
using PrideLor.Client.Common;


namespace PrideLor.Client.Data.Quest
{
    public class QuestCompleteHasDanceGroup : IQuestComplete
    {
        private bool m_bHasDanceGroup;
        #region 基础接口类
        public QuestCompleteHasDanceGroup()
        {

        }

        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Quest_Complete_HasDanceGroup; }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadBool(ref m_bHasDanceGroup);
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteBool(m_bHasDanceGroup);
        }
        #endregion
        #region  成员函数
        
        public bool HasDanceGroup
        {
            set { m_bHasDanceGroup = value; }
            get { return m_bHasDanceGroup; }
        }
        #endregion
        #region 属性
        public override object Value
        {
            get
            {
                return m_bHasDanceGroup;
            }
            set
            {
                // Only a boxed bool unboxes. A boxed int such as 1 throws InvalidCastException
                // rather than being treated as true, and null throws NullReferenceException.
                m_bHasDanceGroup = (bool)value;
            }
        }
        #endregion
    }
}

/*
 * Completion requirement on player level, held as UInt16 in the range 0 to 65535. Load reads and
 * Save writes one unsigned short, and Level and Value share the field.
 */
using System;
using PrideLor.Client.Common;


namespace PrideLor.Client.Data.Quest
{
    public class QuestCompleteLevel : IQuestComplete
    {
        private UInt16 m_Level;
        #region 基础接口类
        public QuestCompleteLevel()
        {

        }

        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Quest_Complete_Level; }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadUShort(ref m_Level);
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUShort(m_Level);
        }
        #endregion
        #region  成员函数
        public UInt16 Level
        {
            set { m_Level = value; }
            get { return m_Level; }
        }
        #endregion
        #region 属性
        public override object Value
        {
            get
            {
                return m_Level;
            }
            set
            {
                // Unboxing requires a boxed UInt16. A boxed int such as 10 throws
                // InvalidCastException, so callers pass (UInt16)10.
                m_Level = (UInt16)value;
            }
        }
        #endregion
    }
}

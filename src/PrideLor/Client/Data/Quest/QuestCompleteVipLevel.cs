/*
 * Completion requirement on Vip level, stored as UInt16 (0 to 65535). Load reads and Save writes
 * one unsigned short, and VipLevel and Value expose the same field.
 */
using System;
using PrideLor.Client.Common;


namespace PrideLor.Client.Data.Quest
{
    public class QuestCompleteVipLevel : IQuestComplete
    {
        private UInt16 m_VipLevel;

        public QuestCompleteVipLevel()
        {

        }

        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Quest_Complete_VipLevel; }
        }

        public override void Load(XQFileStream xFs)
        {
            xFs.ReadUShort(ref m_VipLevel);
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUShort(m_VipLevel);
        }

        public UInt16 VipLevel
        {
            set { m_VipLevel = value; }
            get { return m_VipLevel; }
        }

        public override object Value
        {
            get
            {
                return m_VipLevel;
            }
            set
            {
                // The object must be a boxed UInt16. A boxed int throws InvalidCastException, and
                // null throws NullReferenceException.
                m_VipLevel = (UInt16)value;
            }
        }
    }
}

/*
 * Stores one ushort for a Music_Complete_SceneFriend condition. Load and Save handle it as a
 * single ushort at the same position in the record.
 */
using PrideLor.Client.Common;
namespace PrideLor.Client.Data.Quest
{
    public class MusicCompleteSceneFriend : IQuestComplete
    {
        private ushort m_Count;
        public MusicCompleteSceneFriend()
        { }
        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Music_Complete_SceneFriend; }
        }
        public override void Load(XQFileStream xFs)
        {
            xFs.ReadUShort(ref m_Count);
        }
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUShort(m_Count);
        }
        public ushort Count
        {
            get { return m_Count; }
            set { m_Count = value; }
        }
        public override object Value
        {
            get
            {
                return m_Count;
            }
            set
            {
                // The setter unboxes, so a boxed ushort is required. Any other numeric type or
                // null throws.
                m_Count = (ushort)value;
            }
        }
    }
}

/*
 * Holds one bool for a Music_Complete_HasLover condition. The value is read and written as a bool,
 * in the same slot for Load and Save.
 */
using PrideLor.Client.Common;
namespace PrideLor.Client.Data.Quest
{
    public class MusicCompleteHasLover : IQuestComplete
    {
        private bool m_bHasLover;
        public MusicCompleteHasLover()
        { }
        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Music_Complete_HasLover; }
        }
        public override void Load(XQFileStream xFs)
        {
            xFs.ReadBool(ref m_bHasLover);
        }
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteBool(m_bHasLover);
        }
        public bool HasLover
        {
            get { return m_bHasLover; }
            set { m_bHasLover = value; }
        }
        public override object Value
        {
            get
            {
                return m_bHasLover;
            }
            set
            {
                // Only a boxed bool passes this unboxing cast. CompleteMusicInfo passes the
                // literal true, and any other type or null throws.
                m_bHasLover = (bool)value;
            }
        }
    }
}

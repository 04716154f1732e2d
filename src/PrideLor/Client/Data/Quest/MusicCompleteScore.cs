/*
 * Stores one uint for a Music_Complete_Score condition, the widest unsigned value among these
 * conditions. It is serialized with ReadUInt and WriteUInt.
 */
using PrideLor.Client.Common;
namespace PrideLor.Client.Data.Quest
{
    public class MusicCompleteScore : IQuestComplete
    {
        private uint m_nScore;
        public MusicCompleteScore()
        { }
        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Music_Complete_Score; }
        }
        public override void Load(XQFileStream xFs)
        {
            xFs.ReadUInt(ref m_nScore);
        }
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUInt(m_nScore);
        }
        public uint Score
        {
            get { return m_nScore; }
            set { m_nScore = value; }
        }
        public override object Value
        {
            get
            {
                return m_nScore;
            }
            set
            {
                // The cast unboxes a uint. A boxed int or ushort throws even if the value is
                // positive.
                m_nScore = (uint)value;
            }
        }
    }
}

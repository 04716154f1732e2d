/*
 * Keeps one byte for a Music_Complete_Rank condition. It is stored with ReadByte and WriteByte, so
 * its record is a single byte rather than a ushort.
 */
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
namespace PrideLor.Client.Data.Quest
{
    public class MusicCompleteRank : IQuestComplete
    {
        private byte m_Rank;
        public MusicCompleteRank()
        { }
        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Music_Complete_Rank; }
        }
        public override void Load(XQFileStream xFs)
        {
            xFs.ReadByte(ref m_Rank);
        }
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteByte(m_Rank);
        }
        public byte Rank
        {
            get { return m_Rank; }
            set { m_Rank = value; }
        }
        public override object Value
        {
            get
            {
                return m_Rank;
            }
            set
            {
                // The unboxing cast accepts only a boxed byte. A boxed int such as 3 throws
                // InvalidCastException.
                m_Rank = (byte)value;
            }
        }
    }
}

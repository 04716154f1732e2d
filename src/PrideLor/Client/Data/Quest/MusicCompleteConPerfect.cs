/*
 * Keeps one ushort for the Music_Complete_ConPerfect condition type. Load fills it straight from
 * the stream by reference, and Save writes it back as a single ushort in the same position.
 */
using PrideLor.Client.Common;
namespace PrideLor.Client.Data.Quest
{
    public class MusicCompleteConPerfect : IQuestComplete
    {
        private ushort m_ConPerfect;
        public MusicCompleteConPerfect()
        { }
        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Music_Complete_ConPerfect; }
        }
        public override void Load(XQFileStream xFs)
        {
            xFs.ReadUShort(ref m_ConPerfect);
        }
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUShort(m_ConPerfect);
        }
        public ushort ConPerfect
        {
            get { return m_ConPerfect; }
            set { m_ConPerfect = value; }
        }
        public override object Value
        {
            get
            {
                return m_ConPerfect;
            }
            set
            {
                // This is an unboxing cast rather than a conversion. Passing a boxed int or long,
                // even one with a small value, throws InvalidCastException.
                m_ConPerfect = (ushort)value;
            }
        }
    }
}

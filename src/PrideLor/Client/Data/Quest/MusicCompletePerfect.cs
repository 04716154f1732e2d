/*
 * Stores one value for a Music_Complete_Perfect condition as a signed int, unlike the
 * ushort-valued siblings. The stream record is therefore handled with ReadInt and WriteInt.
 */
using PrideLor.Client.Common;
namespace PrideLor.Client.Data.Quest
{
    public class MusicCompletePerfect : IQuestComplete
    {
        private int m_Perfect;
        public MusicCompletePerfect()
        { }
        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Music_Complete_Perfect; }
        }
        public override void Load(XQFileStream xFs)
        {
            xFs.ReadInt(ref m_Perfect);
        }
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteInt(m_Perfect);
        }
        public int Perfect
        {
            get { return m_Perfect; }
            set { m_Perfect = value; }
        }
        public override object Value
        {
            get
            {
                return m_Perfect;
            }
            set
            {
                // The unboxing cast here needs a boxed int. A boxed ushort or uint throws even
                // when the number would fit.
                m_Perfect = (int)value;
            }
        }
    }
}

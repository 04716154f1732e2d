/*
 * Stores the single ushort value of a Music_Complete_Combo quest condition. It moves that value
 * through XQFileStream as one ushort, and Save writes exactly what Load reads.
 */
using PrideLor.Client.Common;
namespace PrideLor.Client.Data.Quest
{
    public class MusicCompleteCombo : IQuestComplete
    {
        private ushort m_nCombo;
        public MusicCompleteCombo()
        { }
        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Music_Complete_Combo; }
        }
        public override void Load(XQFileStream xFs)
        {
            xFs.ReadUShort(ref m_nCombo);
        }
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUShort(m_nCombo);
        }
        public ushort Combo
        {
            get { return m_nCombo; }
            set { m_nCombo = value; }
        }
        public override object Value
        {
            get
            {
                return m_nCombo;
            }
            set
            {
                // The cast unboxes, so the boxed value must be exactly a ushort. A boxed int, any
                // other type, or null throws, so callers have to cast before assigning.
                m_nCombo = (ushort)value;
            }
        }
    }
}

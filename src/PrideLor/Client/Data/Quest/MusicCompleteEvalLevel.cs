/*
 * Stores one ushort for a Music_Complete_EvalLevel condition. Load and Save transfer it as a
 * single ushort in the same order, so a saved record reads back unchanged.
 */
using PrideLor.Client.Common;
namespace PrideLor.Client.Data.Quest
{
    public class MusicCompleteEvalLevel : IQuestComplete
    {
        private ushort m_Level;
        public MusicCompleteEvalLevel()
        { }
        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Music_Complete_EvalLevel; }
        }
        public override void Load(XQFileStream xFs)
        {
            xFs.ReadUShort(ref m_Level);
        }
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUShort(m_Level);
        }
        public ushort Level
        {
            get { return m_Level; }
            set { m_Level = value; }
        }
        public override object Value
        {
            get
            {
                return m_Level;
            }
            set
            {
                // The cast requires a boxed ushort exactly. Boxed ints or other numeric types
                // throw rather than being narrowed.
                m_Level = (ushort)value;
            }
        }
    }
}

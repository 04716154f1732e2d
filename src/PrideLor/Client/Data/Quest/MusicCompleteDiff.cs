/*
 * Holds one ushort for a Music_Complete_Diff condition, serialized as a single ushort. It can also
 * render that value as a display text.
 */
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
namespace PrideLor.Client.Data.Quest
{
    public class MusicCompleteDiff : IQuestComplete
    {
        private ushort m_Diff;
        public MusicCompleteDiff()
        { }
        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Music_Complete_Diff; }
        }
        public override void Load(XQFileStream xFs)
        {
            xFs.ReadUShort(ref m_Diff);
        }
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUShort(m_Diff);
        }
        public ushort Diff
        {
            get { return m_Diff; }
            set { m_Diff = value; }
        }
        public override object Value
        {
            get
            {
                return m_Diff;
            }
            set
            {
                // The cast unboxes, so only a boxed ushort is accepted here.
                m_Diff = (ushort)value;
            }
        }
        /// <summary>
        /// Picks the text by value: 1 gives cs_LevelEasy, 2 gives cs_LevelNormal and 3 gives
        /// cs_LevelHard from CompleteString.Instance. Any other value, 0 included, falls out of the
        /// switch and returns an empty string.
        /// </summary>
        public string GetDiffString()
        {
            switch (m_Diff)
            {
                case 1: return CompleteString.Instance.cs_LevelEasy;
                case 2: return CompleteString.Instance.cs_LevelNormal;
                case 3: return CompleteString.Instance.cs_LevelHard;
            }
            return string.Empty;
        }
    }
}

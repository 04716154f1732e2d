/*
 * Completion requirement holding a uint music count in an auto-property. Load assigns it from
 * ReadUInt's return value, and Save writes it back in the same slot.
 */
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Quest
{
    public class QuestCompleteMatchMusicEnd : IQuestComplete
    {
        public QuestCompleteMatchMusicEnd()
        {

        }

        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Quest_Complete_MatchMusicEnd; }
        }

        public override void Load(XQFileStream xFs)
        {
            MusicCount = xFs.ReadUInt();
        }

        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUInt(MusicCount);
        }

        public override object Value
        {
            get
            {
                return MusicCount;
            }
            set
            {
                // Needs a boxed uint. A boxed int throws InvalidCastException even when it is
                // non-negative.
                MusicCount = (uint) value;
            }
        }

        public uint MusicCount { get; set; }
    }
}

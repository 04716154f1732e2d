/*
 * Holds one bool for a Music_Complete_Team condition. It transfers that bool through XQFileStream
 * using ReadBool and WriteBool.
 */
using PrideLor.Client.Common;
namespace PrideLor.Client.Data.Quest
{
    public class MusicCompleteTeam : IQuestComplete
    {
        private bool m_bTeam;
        public MusicCompleteTeam()
        { }
        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Music_Complete_Team; }
        }
        public override void Load(XQFileStream xFs)
        {
            xFs.ReadBool(ref m_bTeam);
        }
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteBool(m_bTeam);
        }
        public bool Team
        {
            get { return m_bTeam; }
            set { m_bTeam = value; }
        }
        public override object Value
        {
            get
            {
                return m_bTeam;
            }
            set
            {
                // Requires a boxed bool. CompleteMusicInfo assigns the literal true, and any other
                // type throws.
                m_bTeam = (bool)value;
            }
        }
    }
}

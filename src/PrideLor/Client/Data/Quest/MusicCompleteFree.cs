/*
 * Keeps one bool as the value of a Music_Complete_Free condition. It reads and writes that value
 * through XQFileStream with ReadBool and WriteBool.
 */
using PrideLor.Client.Common;
namespace PrideLor.Client.Data.Quest
{
    public class MusicCompleteFree : IQuestComplete
    {
        private bool m_bFree;
        public MusicCompleteFree()
        { }
        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Music_Complete_Free; }
        }
        public override void Load(XQFileStream xFs)
        {
            xFs.ReadBool(ref m_bFree);
        }
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteBool(m_bFree);
        }
        public bool Free
        {
            get { return m_bFree; }
            set { m_bFree = value; }
        }
        public override object Value
        {
            get
            {
                return m_bFree;
            }
            set
            {
                // The cast unboxes a bool. CompleteMusicInfo assigns the literal true here, which
                // matches, while any non-bool value or null throws.
                m_bFree = (bool)value;
            }
        }
    }
}

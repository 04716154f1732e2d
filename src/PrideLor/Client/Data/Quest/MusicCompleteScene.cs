/*
 * Holds a ushort scene ID as the value of a Music_Complete_Scene condition. It moves that ID
 * through XQFileStream as one ushort.
 */
using PrideLor.Client.Common;
namespace PrideLor.Client.Data.Quest
{
    public class MusicCompleteScene : IQuestComplete
    {
        private ushort m_SceneID;
        public MusicCompleteScene()
        { }
        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Music_Complete_Scene; }
        }
        public override void Load(XQFileStream xFs)
        {
            xFs.ReadUShort(ref m_SceneID);
        }
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUShort(m_SceneID);
        }
        public ushort SceneID
        {
            get { return m_SceneID; }
            set { m_SceneID = value; }
        }
        public override object Value
        {
            get { return m_SceneID; }
            // This setter unboxes rather than converts, so the object must be a boxed ushort.
            // CompleteMusicInfo assigns CQuestMusic.SceneID here.
            set { m_SceneID = (ushort)value; }
        }
    }
}

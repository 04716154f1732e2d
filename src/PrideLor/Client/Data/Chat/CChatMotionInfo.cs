using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Chat
{
    /// <summary>
    /// A chat emote: the sprite a chat text's motion code shows.
    /// </summary>
    public class CChatMotionInfo : IStaticDataBase
    {
        public short m_nMotionID;
        public string AtlasName = string.Empty;
        public string SpriteName = string.Empty;

        public uint ID
        {
            get { return (ushort)m_nMotionID; }
        }

        public bool Load(XQFileStream file)
        {
            m_nMotionID = file.ReadShort();
            AtlasName = file.ReadString();
            SpriteName = file.ReadString();
            return true;
        }
    }
}

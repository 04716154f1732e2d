using PrideLor.Client.Common;
using PrideLor.Client.Data;

namespace PrideLor.Client.Network.Music
{
    /// <summary>
    /// One song of musicinfo.bytes.
    /// </summary>
    public class CMusicInfo : IStaticDataBase
    {
        public ushort m_nMusicID;
        public string m_strMusicName = string.Empty;
        public string m_strSingerName = string.Empty;
        // The sound file under the music folder.
        public string m_strMusicSource = string.Empty;
        public string m_strAtlas = string.Empty;
        public string m_strIcon = string.Empty;
        // Length in seconds.
        public int m_nTime;
        public int m_nBpm;
        public bool m_bIsNew;

        public uint ID
        {
            get { return m_nMusicID; }
        }

        /// <summary>
        /// Layout: ushort id, name, singer, source, atlas, icon, int length, int bpm, bool new.
        /// </summary>
        public bool Load(XQFileStream file)
        {
            m_nMusicID = file.ReadUShort();
            m_strMusicName = file.ReadString();
            m_strSingerName = file.ReadString();
            m_strMusicSource = file.ReadString();
            m_strAtlas = file.ReadString();
            m_strIcon = file.ReadString();
            m_nTime = file.ReadInt();
            m_nBpm = file.ReadInt();
            m_bIsNew = file.ReadBoolEx();
            return true;
        }
    }

    /// <summary>
    /// A song as it can be danced in one mode at one level, with its star rating there.
    /// </summary>
    public class CMusicEX
    {
        public ushort m_nMusicID;
        public byte m_nMode;
        public byte m_nLevel;
        public byte m_nStar;

        public void Load(XQFileStream file)
        {
            m_nMusicID = file.ReadUShort();
            m_nMode = file.ReadByte();
            m_nLevel = file.ReadByte();
            m_nStar = file.ReadByte();
        }
    }

    /// <summary>
    /// Which board (hot, new) the server puts a song on.
    /// </summary>
    public class CMusicBoard
    {
        public ushort m_nMusicID;
        public SongBoard Board = SongBoard.None;
    }
}

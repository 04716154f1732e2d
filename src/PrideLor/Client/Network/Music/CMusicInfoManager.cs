using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.StaticData;

namespace PrideLor.Client.Network.Music
{
    /// <summary>
    /// The songs of musicinfo.bytes: the songs, then each song's modes and levels with their
    /// stars, then the guide songs of each mode; and the song boards the server sends.
    /// </summary>
    public class CMusicInfoManager
    {
        private static CMusicInfoManager s_MusicDataMgr = new CMusicInfoManager();

        private StaticDataTable<CMusicInfo> m_Musics = new StaticDataTable<CMusicInfo>();
        private List<CMusicEX> m_MusicEx = new List<CMusicEX>();
        // Guide songs by mode.
        private Dictionary<byte, List<ushort>> m_GuideMusic = new Dictionary<byte, List<ushort>>();
        private Dictionary<ushort, CMusicBoard> m_Boards = new Dictionary<ushort, CMusicBoard>();

        public static CMusicInfoManager MusicDataMgr
        {
            get { return s_MusicDataMgr; }
        }

        public bool LoadMusicInfo(XQFileStream file)
        {
            if (!m_Musics.Load(file, "CMusicInfoManager"))
            {
                return false;
            }
            m_MusicEx.Clear();
            ushort nCount = file.ReadUShort();
            for (int i = 0; i < nCount; ++i)
            {
                CMusicEX ex = new CMusicEX();
                ex.Load(file);
                m_MusicEx.Add(ex);
            }
            m_GuideMusic.Clear();
            nCount = file.ReadUShort();
            for (int i = 0; i < nCount; ++i)
            {
                byte nMode = file.ReadByte();
                ushort nMusicID = file.ReadUShort();
                if (!m_GuideMusic.ContainsKey(nMode))
                {
                    m_GuideMusic.Add(nMode, new List<ushort>());
                }
                m_GuideMusic[nMode].Add(nMusicID);
            }
            return true;
        }

        public CMusicInfo GetMusicByID(ushort nMusicID)
        {
            return m_Musics.Get(nMusicID);
        }

        /// <summary>
        /// Fills the list with the songs that can be danced in the mode at the level.
        /// </summary>
        public void GetMusicExList(byte nMode, byte nLevel, ref List<CMusicEX> list)
        {
            list.Clear();
            for (int i = 0; i < m_MusicEx.Count; ++i)
            {
                if (m_MusicEx[i].m_nMode == nMode && m_MusicEx[i].m_nLevel == nLevel)
                {
                    list.Add(m_MusicEx[i]);
                }
            }
        }

        public bool CheckIsGuideMusic(byte nMode, ushort nMusicID)
        {
            List<ushort> list;
            return m_GuideMusic.TryGetValue(nMode, out list) && list.Contains(nMusicID);
        }

        /// <summary>
        /// The boards from the server: a ushort count, then a ushort song id and a byte board each.
        /// </summary>
        public void LoadBoard(NetReadBuffer buffer)
        {
            m_Boards.Clear();
            if (buffer == null)
            {
                return;
            }
            ushort nCount = buffer.GetUShort();
            for (int i = 0; i < nCount; ++i)
            {
                CMusicBoard board = new CMusicBoard();
                board.m_nMusicID = buffer.GetUShort();
                board.Board = (SongBoard)buffer.GetByte();
                m_Boards[board.m_nMusicID] = board;
            }
        }

        /// <summary>
        /// Null for a song on no board.
        /// </summary>
        public CMusicBoard GetMusicBoard(ushort nMusicID)
        {
            CMusicBoard board;
            m_Boards.TryGetValue(nMusicID, out board);
            return board;
        }
    }
}

/*
 * Holds the conditions of one music quest entry: the song, model, scene and difficulty, minimum
 * scores and counts, and a cloth item table. ReadDoc and WriteDoc move these through a binary
 * stream in one fixed order: the song and requirement fields first, then the required quantity,
 * then the cloth table through ReadAndWriteTool. The scene friend, lover, dance group, evaluation,
 * battle and dance count fields are set only through their properties; neither method reads or
 * writes them.
 */
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Quest
{
    public class CQuestMusic
    {
        private ushort m_nMusicID;
        private ushort m_nQuantityRequired;
        /// <summary>
        /// Item table read by ReadAndWriteTool.ReadItemToHashtable and written by
        /// WriteHashtableItem; each instance starts with its own empty table.
        /// </summary>
        private System.Collections.Hashtable s_Cloth = new System.Collections.Hashtable();
        private ushort m_nSceneFriendCount;
        private bool m_bSceneLover;
        private ushort m_nSceneDanceGroup;
        private int m_nEvalLevel;
        private bool m_bFreeBattle;
        private bool m_bTeamBattle;
        private ushort m_nDanceCount;
        private byte m_nModelID;
        private byte m_nSceneID;
        private byte m_nDifficulty;
        private byte m_nMinPlayerNum;
        private byte m_nMinRank;
        private uint m_nMinScore;
        private ushort m_nMinPerfect;
        private ushort m_nMinConPerfect;
        private ushort m_nMaxFail;
        private ushort m_nMinCombo;
        private bool m_bConRequired;

        public CQuestMusic()
        {
        }
        public ushort MusicID
        {
            get { return m_nMusicID; }
            set { m_nMusicID = value; }
        }

        public ushort QuantityRequired
        {
            get { return m_nQuantityRequired; }
            set { m_nQuantityRequired = value; }
        }
        public ushort SceneFriendCount
        {
            get { return m_nSceneFriendCount; }
            set { m_nSceneFriendCount = value; }
        }

        public bool SceneLover
        {
            get { return m_bSceneLover; }
            set { m_bSceneLover = value; }
        }

        public ushort SceneDanceGroup
        {
            get { return m_nSceneDanceGroup; }
            set { m_nSceneDanceGroup = value; }
        }

        public int EvalLevel
        {
            get { return m_nEvalLevel; }
            set { m_nEvalLevel = value; }
        }

        public bool FreeBattle
        {
            get { return m_bFreeBattle; }
            set { m_bFreeBattle = value; }
        }

        public bool TeamBattle
        {
            get { return m_bTeamBattle; }
            set { m_bTeamBattle = value; }
        }

        public ushort DanceCount
        {
            get { return m_nDanceCount; }
            set { m_nDanceCount = value; }
        }

        public byte ModelID
        {
            get { return m_nModelID; }
            set { m_nModelID = value; }
        }

        public byte SceneID
        {
            get { return m_nSceneID; }
            set { m_nSceneID = value; }
        }

        public byte Difficulty
        {
            get { return m_nDifficulty; }
            set { m_nDifficulty = value; }
        }

        public byte MinPlayerNum
        {
            get { return m_nMinPlayerNum; }
            set { m_nMinPlayerNum = value; }
        }

        public byte MinRank
        {
            get { return m_nMinRank; }
            set { m_nMinRank = value; }
        }

        public uint MinScore
        {
            get { return m_nMinScore; }
            set { m_nMinScore = value; }
        }

        public ushort MinPerfect
        {
            get { return m_nMinPerfect; }
            set { m_nMinPerfect = value; }
        }

        public ushort MinConPerfect
        {
            get { return m_nMinConPerfect; }
            set { m_nMinConPerfect = value; }
        }

        public ushort MaxFail
        {
            get { return m_nMaxFail; }
            set { m_nMaxFail = value; }
        }
        
        public ushort MinCombo
        {
            get { return m_nMinCombo; }
            set { m_nMinCombo = value; }
        }

        public bool BConRequired
        {
            get { return m_bConRequired; }
            set { m_bConRequired = value; }
        }

        /// <summary>
        /// The setter stores the given table object itself, so later changes the caller makes to it
        /// show up in what WriteDoc writes.
        /// </summary>
        public System.Collections.Hashtable Cloth
        {
            get { return s_Cloth; }
            set { s_Cloth = value; }
        }
        /// <summary>
        /// Stream layout: a ushort music id; bytes for model, scene, difficulty, min player num and
        /// min rank; a uint min score; ushorts for MinPerfect, MinConPerfect, MaxFail and MinCombo;
        /// a bool; then a ushort quantity and the cloth table.
        /// </summary>
        public void ReadDoc(ref XQFileStream pfs)
        {
            pfs.ReadUShort(ref m_nMusicID);
            pfs.ReadByte(ref m_nModelID);
            pfs.ReadByte(ref m_nSceneID);
            pfs.ReadByte(ref m_nDifficulty);
            pfs.ReadByte(ref m_nMinPlayerNum);
            pfs.ReadByte(ref m_nMinRank);
            pfs.ReadUInt(ref m_nMinScore);
            pfs.ReadUShort(ref m_nMinPerfect);
            pfs.ReadUShort(ref m_nMinConPerfect);
            pfs.ReadUShort(ref m_nMaxFail);
            pfs.ReadUShort(ref m_nMinCombo);
            pfs.ReadBool(ref m_bConRequired);

            // The required quantity comes after the requirement block, not beside the music id,
            // and must stay in this spot in both methods.
            pfs.ReadUShort(ref m_nQuantityRequired);
            // The cloth table is the last part of the record, so any field added to the record
            // must take the same place in ReadDoc and WriteDoc.
            ReadAndWriteTool.ReadItemToHashtable(ref s_Cloth, ref pfs);
        }

        /// <summary>
        /// Mirrors ReadDoc field for field. Changing the order or the type of a field in only one
        /// of the two methods misreads that record and every record after it.
        /// </summary>
        public void WriteDoc(ref XQFileStream pfs)
        {
            pfs.WriteUShort(m_nMusicID);
            pfs.WriteByte(m_nModelID);
            pfs.WriteByte(m_nSceneID);
            pfs.WriteByte(m_nDifficulty);
            pfs.WriteByte(m_nMinPlayerNum);
            pfs.WriteByte(m_nMinRank);
            pfs.WriteUInt(m_nMinScore);
            pfs.WriteUShort(m_nMinPerfect);
            pfs.WriteUShort(m_nMinConPerfect);
            pfs.WriteUShort(m_nMaxFail);
            pfs.WriteUShort(m_nMinCombo);
            pfs.WriteBool(m_bConRequired);

            pfs.WriteUShort(m_nQuantityRequired);
            ReadAndWriteTool.WriteHashtableItem(s_Cloth, ref pfs);
        }

    }
}

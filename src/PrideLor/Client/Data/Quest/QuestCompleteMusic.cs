/*
 * Describes a use-music quest condition as a set of songs, each with its own set of
 * sub-conditions, and moves it through XQFileStream. QuestCompleteMusic keys CompleteMusicInfo
 * entries by MusicID, and each CompleteMusicInfo keys IQuestComplete objects by
 * Quest_Complete_Type. Those objects are built by IQuestComplete.Create, either from a CQuestMusic
 * definition or while reading a stream. Saving nests the same way: the song count comes first,
 * then for each song its ID, its count and its condition list, with each condition prefixed by its
 * type code. QuestCompleteOpenComponent is a separate condition holding one uint.
 */
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
namespace PrideLor.Client.Data.Quest
{
    public class CompleteMusicInfo
    {
        private ushort m_MusicID;
        private ushort m_Count;
        /// <summary>
        /// Because entries are keyed by type, a song holds at most one condition of each kind. Add
        /// on an existing key throws ArgumentException, which is why GetOrCreateComplete checks
        /// first.
        /// </summary>
        private Dictionary<Quest_Complete_Type, IQuestComplete> m_MusicQuest =
            new Dictionary<Quest_Complete_Type, IQuestComplete>();
        public CompleteMusicInfo()
        { }
        public CompleteMusicInfo(UInt16 musicID, UInt16 count)
        {
            m_MusicID = musicID;
            m_Count = count;
        }
        /// <summary>
        /// Each nonzero number or true flag on the definition adds one condition of its own type,
        /// while a zero or false field adds none. For example, SceneID 3 and FreeBattle true, with
        /// every other field zero or false, yield exactly two entries: Music_Complete_Scene holding
        /// 3 and Music_Complete_Free holding true. Every block uses a different type on a fresh
        /// dictionary, so no Add here can collide.
        /// </summary>
        public CompleteMusicInfo(CQuestMusic mu)
        {
            MusicID = mu.MusicID;
            CompleteCount = mu.QuantityRequired;
            if (mu.SceneID > 0)
            {
                IQuestComplete qc = IQuestComplete.Create(Quest_Complete_Type.Music_Complete_Scene);
                // The value passes through the condition's unboxing Value setter. Each CQuestMusic
                // field's type must therefore match the condition's stored type, here a ushort, or
                // the assignment throws.
                qc.Value = mu.SceneID;
                m_MusicQuest.Add(qc.CompleteType, qc);
            }
            if (mu.Difficulty > 0)
            {
                IQuestComplete qc = IQuestComplete.Create(Quest_Complete_Type.Music_Complete_Diff);
                qc.Value = mu.Difficulty;
                m_MusicQuest.Add(qc.CompleteType, qc);
            }
            if (mu.MinPlayerNum > 0)
            {
                IQuestComplete qc = IQuestComplete.Create(Quest_Complete_Type.Music_Complete_SceneHuman);
                qc.Value = mu.MinPlayerNum;
                m_MusicQuest.Add(qc.CompleteType, qc);
            }
            if (mu.SceneFriendCount > 0)
            {
                IQuestComplete qc = IQuestComplete.Create(Quest_Complete_Type.Music_Complete_SceneFriend);
                qc.Value = mu.SceneFriendCount;
                m_MusicQuest.Add(qc.CompleteType, qc);
            }
            if (mu.SceneLover)
            {
                IQuestComplete qc = IQuestComplete.Create(Quest_Complete_Type.Music_Complete_HasLover);
                qc.Value = true;
                m_MusicQuest.Add(qc.CompleteType, qc);
            }
            if (mu.SceneDanceGroup > 0)
            {
                IQuestComplete qc = IQuestComplete.Create(Quest_Complete_Type.Music_Complete_DanceGroup);
                qc.Value = mu.SceneDanceGroup;
                m_MusicQuest.Add(qc.CompleteType, qc);
            }
            if (mu.MinRank > 0)
            {
                IQuestComplete qc = IQuestComplete.Create(Quest_Complete_Type.Music_Complete_Rank);
                qc.Value = mu.MinRank;
                m_MusicQuest.Add(qc.CompleteType, qc);
            }
            if (mu.EvalLevel > 0)
            {
                IQuestComplete qc = IQuestComplete.Create(Quest_Complete_Type.Music_Complete_EvalLevel);
                qc.Value = mu.EvalLevel;
                m_MusicQuest.Add(qc.CompleteType, qc);
            }
            if (mu.FreeBattle)
            {
                IQuestComplete qc = IQuestComplete.Create(Quest_Complete_Type.Music_Complete_Free);
                qc.Value = true;
                m_MusicQuest.Add(qc.CompleteType, qc);
            }
            if (mu.TeamBattle)
            {
                IQuestComplete qc = IQuestComplete.Create(Quest_Complete_Type.Music_Complete_Team);
                qc.Value = true;
                m_MusicQuest.Add(qc.CompleteType, qc);
            }
            if (mu.MinScore > 0)
            {
                IQuestComplete qc = IQuestComplete.Create(Quest_Complete_Type.Music_Complete_Score);
                qc.Value = mu.MinScore;
                m_MusicQuest.Add(qc.CompleteType, qc);
            }
            if (mu.MinPerfect > 0)
            {
                IQuestComplete qc = IQuestComplete.Create(Quest_Complete_Type.Music_Complete_Perfect);
                qc.Value = mu.MinPerfect;
                m_MusicQuest.Add(qc.CompleteType, qc);
            }
            if (mu.MinConPerfect > 0)
            {
                IQuestComplete qc = IQuestComplete.Create(Quest_Complete_Type.Music_Complete_ConPerfect);
                qc.Value = mu.MinConPerfect;
                m_MusicQuest.Add(qc.CompleteType, qc);
            }
            if (mu.MinCombo > 0)
            {
                IQuestComplete qc = IQuestComplete.Create(Quest_Complete_Type.Music_Complete_Combo);
                qc.Value = mu.MinCombo;
                m_MusicQuest.Add(qc.CompleteType, qc);
            }
            if (mu.MaxFail > 0)
            {
                IQuestComplete qc = IQuestComplete.Create(Quest_Complete_Type.Music_Complete_MissMax);
                qc.Value = mu.MaxFail;
                m_MusicQuest.Add(qc.CompleteType, qc);
            }
            if (mu.ModelID > 0)
            {
                IQuestComplete qc = IQuestComplete.Create(Quest_Complete_Type.Music_Complete_Model);
                qc.Value = mu.ModelID;
                m_MusicQuest.Add(qc.CompleteType, qc);
            }
        }
        /// <summary>
        /// Returns the live dictionary, not a copy. Callers that add or remove entries change what
        /// Save writes.
        /// </summary>
        public Dictionary<Quest_Complete_Type, IQuestComplete> MusicQuest
        {
            get { return m_MusicQuest; }
        }
        public ushort MusicID
        {
            get { return m_MusicID; }
            set { m_MusicID = value; }
        }
        public ushort CompleteCount
        {
            get { return m_Count; }
            set { m_Count = value; }
        }
        /// <summary>
        /// Returns null when no condition of that type exists, because TryGetValue leaves the out
        /// variable at its default.
        /// </summary>
        public IQuestComplete GetComplete(Quest_Complete_Type type)
        {
            IQuestComplete c = null;
            m_MusicQuest.TryGetValue(type, out c);
            return c;
        }
        /// <summary>
        /// An existing condition is returned as is. Otherwise a new one from IQuestComplete.Create
        /// is stored and returned, keeping one entry per type.
        /// </summary>
        public IQuestComplete GetOrCreateComplete(Quest_Complete_Type type)
        {
            IQuestComplete c = GetComplete(type);
            if (c == null)
            {
                c = IQuestComplete.Create(type);
                m_MusicQuest.Add(type, c);
            }
            return c;
        }
        /// <summary>
        /// Creating the condition first means this never hits a duplicate key. The value is then
        /// subject to that condition's own Value setter rules.
        /// </summary>
        public void SetComplete(Quest_Complete_Type type, object Value)
        {
            IQuestComplete c = GetOrCreateComplete(type);
            c.Value = Value;
        }
        public void RemoveComplete(Quest_Complete_Type type)
        {
            m_MusicQuest.Remove(type);
        }

        /// <summary>
        /// Expects the layout Save writes: MusicID, required count, condition count, then for each
        /// condition a ushort type code followed by its payload. For example, ushorts 5, 2 and 1,
        /// then the Music_Complete_Diff code, then 3 give MusicID 5, CompleteCount 2 and one
        /// condition holding 3. Entries are added without clearing, so a type already present makes
        /// Add throw.
        /// </summary>
        public void Load(XQFileStream xFs)
        {
            m_MusicID = xFs.ReadUShort();
            m_Count = xFs.ReadUShort();
            UInt16 count = xFs.ReadUShort();
            for (UInt16 i = 0; i < count; i++)
            {
                // The type code has to be read before the payload, because it decides which class
                // Create builds and therefore what that class's Load reads next.
                Quest_Complete_Type type = (Quest_Complete_Type)xFs.ReadUShort();
                IQuestComplete qc = IQuestComplete.Create(type);
                qc.Load(xFs);
                m_MusicQuest.Add(type, qc);
            }
        }
        public void Save(XQFileStream xFs)
        {
            xFs.WriteUShort(m_MusicID);
            xFs.WriteUShort(m_Count);
            // Load reads this count back as a ushort, so a song's condition count must fit in 16
            // bits to round-trip.
            xFs.WriteUShort((ushort)m_MusicQuest.Count);
            foreach (KeyValuePair<Quest_Complete_Type, IQuestComplete> kv in m_MusicQuest)
            {
                xFs.WriteUShort((ushort)kv.Key);
                kv.Value.Save(xFs);
            }
        }
    }

    public class QuestCompleteMusic : IQuestComplete
    {
        private Dictionary<UInt16, CompleteMusicInfo> m_MusicList =
            new Dictionary<UInt16, CompleteMusicInfo>();

        public QuestCompleteMusic()
        { }
        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Quest_Complete_UseMusic; }
        }
        /// <summary>
        /// Reads a ushort count, then that many CompleteMusicInfo records. Each record carries its
        /// own MusicID, so no separate key is stored. A repeated MusicID in the stream makes Add
        /// throw, and entries already in the list are kept.
        /// </summary>
        public override void Load(XQFileStream xFs)
        {
            UInt16 count = xFs.ReadUShort();
            for (UInt16 i = 0; i < count; ++i)
            {
                CompleteMusicInfo cmi = new CompleteMusicInfo();
                cmi.Load(xFs);
                m_MusicList.Add(cmi.MusicID, cmi);
            }
        }
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUShort((ushort)m_MusicList.Count);
            foreach (KeyValuePair<UInt16, CompleteMusicInfo> kv in m_MusicList)
            {
                kv.Value.Save(xFs);
            }
        }
        public Dictionary<UInt16, CompleteMusicInfo> MusicList
        {
            get { return m_MusicList; }
        }

        /// <summary>
        /// When the MusicID is already present, only CompleteCount is copied into the stored entry;
        /// the incoming object's conditions are not merged. Otherwise the passed object itself is
        /// stored, so later changes to it show up here.
        /// </summary>
        public void SetMusic(CompleteMusicInfo music)
        {
            if (MusicList.ContainsKey(music.MusicID))
            {
                MusicList[music.MusicID].CompleteCount = music.CompleteCount;
            }
            else
            {
                MusicList.Add(music.MusicID, music);
            }            
        }

        /// <summary>
        /// Removal goes by MusicID alone, so the stored entry is dropped even if it is a different
        /// object. A missing ID is ignored.
        /// </summary>
        public void RemoveMusic(CompleteMusicInfo music)
        {
            MusicList.Remove(music.MusicID);
        }
    }

    public class QuestCompleteOpenComponent : IQuestComplete
    {
        private UInt32 m_ComponentID; //组件ID
        public QuestCompleteOpenComponent()
        { }
        public override Quest_Complete_Type CompleteType
        {
            get { return Quest_Complete_Type.Quest_Complete_OpenComponent; }
        }
        public override void Load(XQFileStream xFs)
        {
            m_ComponentID = xFs.ReadUInt();
        }
        public override void Save(XQFileStream xFs)
        {
            xFs.WriteUInt(m_ComponentID);
        }
        public override object Value
        {
            get { return m_ComponentID; }
            // Convert.ToUInt32 accepts any convertible value, such as a boxed int, ushort or
            // numeric string. Null becomes 0, negative or too-large values throw
            // OverflowException, and non-numeric strings throw FormatException.
            set { m_ComponentID = Convert.ToUInt32(value); }
        }
        public string GetComponentString()
        {
            return string.Empty;
        }

        public UInt32 ComponentID
        {
            get { return m_ComponentID; }
            set { m_ComponentID = value; }
        }
    }
}

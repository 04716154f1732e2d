/*
 * Holds one quest record and moves it to and from an XQFileStream in a fixed binary order. ReadDoc
 * fills the fields straight from the stream, mostly by passing them by ref to the stream's
 * readers. WriteDoc emits the same fields in the same order, so the two methods together define
 * one record layout. Item and music lists travel through ReadAndWriteTool as count-prefixed runs,
 * stored in Hashtables keyed by ID. Create sets only the identity and name, and the properties
 * expose every field, including the live Hashtables, so edits made through them show up in the
 * next WriteDoc.
 */
using System;
using System.Collections;
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Quest
{
    /// <summary>
    /// 任务类
    /// </summary>
    public class CQuestDoc
    {
        #region 字段
        /// <summary>
        /// Group and quest IDs come first in the record, ahead of the name.
        /// </summary>
        private UInt16 m_nGroupID;
        private UInt16 m_nQuestID;
        private byte m_nType;
        /// <summary>
        /// QuestLevel, XingZuoNeed and DestroyLevel have no place in the ReadDoc/WriteDoc layout.
        /// They hold only what is assigned through their properties, and zero otherwise.
        /// </summary>
        private byte m_nQuestLevel;
        private UInt16 m_nNeedLevel;
        private UInt16 m_nEndLevel;
        private Sex_Type m_SexNeed;
        private UInt16 m_XingZuoNeed;
        private UInt16 m_DestroyLevel;
        private UInt32 m_nHotValue;
        private byte m_nTitleID;
        private byte m_nNeedLevelMasterDisciple;
        private byte m_nNeedLevelDanceCorps;
        private byte m_nNeedLevelMarry;
        private byte m_nNeedWeekDay;
        private UInt32 m_nBeginTime;
        private UInt32 m_nEndTime;
        private QUESTSTARTTYPE m_nStartType;
        private UInt16 m_nAdvanceQuestID;
        private UInt16 m_nExcludeQuestID;
        private UInt32 m_nLimitCompleteTime;
        /// <summary>
        /// From here through m_nDanceGroupTotalHonor, no field is read or written by ReadDoc or
        /// WriteDoc. Each keeps its default (false, 0 or the enum's zero value) unless a caller
        /// sets it.
        /// </summary>
        private bool m_bHasLover;
        private bool m_bHasLoverComplete;
        private bool m_bHasMarried;
        private bool m_bHasMarriedComplete;
        private int m_nNeedIntimacy;
        private int m_nIntimacyComplete;
        private CompleteUseFunction m_eUseFunction;
        private UInt16 m_nUseFunctionTimes;
        private int m_nUseFunctionParam;
        private bool m_bDestroyDivorce;
        private bool m_bHasDanceGroup;
        private bool m_bHasDanceGroupComplete;
        private int m_nDanceGroupContribution;
        private int m_nDanceGroupContributionComplete;
        private int m_nDanceGroupLevel;
        private bool m_bDestroyLeaveDanceGroup;
        private int m_nDanceGroupTotalContribution;
        private int m_nDanceGroupTotalHonor;
        /// <summary>
        /// The target fields through m_nRewardMoney are declared in the same order that ReadDoc and
        /// WriteDoc use after the four item and music lists.
        /// </summary>
        private UInt16 m_nTargetLevel;
        private UInt32 m_nTargetHotValue;
        private UInt16 m_nTargetFriendNum;
        private byte m_nTargetMarryLevel;
        private byte m_nTargetDCLevel;
        private byte m_nTargetMDLevel;
        private int m_nPayCount;
        private byte m_nTargetTitleID;
        private int m_nTargetEx1;
        private int m_nTargetEx2;
        private int m_nTargetEx3;
        private UInt32 m_nRewardExp;
        private UInt32 m_nRewardMoney;
        /// <summary>
        /// These four reward values, QuestTarget and the two VIP level fields are also outside the
        /// stream layout.
        /// </summary>
        private int m_nRewardIntimacy;
        private int m_nRewardDanceGroupContribution;
        private int m_nRewardHonor;
        private int m_nRewardVipValue;
        private Int16 m_QuestTarget;
        private UInt16 m_VipLevelNeed;
        private UInt16 m_VipLevelTarget;
        private string m_strQuestName = "";
        /// <summary>
        /// The tables start empty rather than null so that ReadDoc has a table to fill.
        /// s_StartNeedUseItem and s_Cloth are never read or written by the stream methods.
        /// </summary>
        private Hashtable s_StartNeedItem = new Hashtable();
        private Hashtable s_StartNeedUseItem = new Hashtable();
        private Hashtable s_Cloth = new Hashtable();
        private Hashtable s_Musics = new Hashtable();
        private Hashtable s_ItemUses = new Hashtable();
        private Hashtable s_ItemCollections = new Hashtable();
        /// <summary>
        /// Not serialized; it holds only what a caller assigns through OpenWebPage.
        /// </summary>
        private string m_strOpenWebPage = string.Empty;
        private Hashtable s_RewardItemPlus = new Hashtable();
        private Hashtable s_RewardItemChoices = new Hashtable();
        private string m_strDesccription = "";
        private string m_strPrompts = "";
        private string m_strFinalWord = "";
        /// <summary>
        /// Starts at -1 and is not touched by ReadDoc, so a loaded doc reports -1 unless a caller
        /// assigns it. CQuestDocNewBaseInfo.LoadFromDoc copies this value into its own int field.
        /// </summary>
        private Int16 m_CompleteTimes = -1;
        #endregion

        #region 构造函数
        public CQuestDoc()
        {
        }
        #endregion

        #region 属性
        public UInt16 GroupID
        {
            get { return m_nGroupID; }
            set { m_nGroupID = value; }
        }
        public UInt16 QuestID
        {
            get { return m_nQuestID; }
            set { m_nQuestID = value; }
        }
        public string QuestName
        {
            get { return m_strQuestName; }
            set { m_strQuestName = value; }
        }
        public byte Type
        {
            get { return m_nType; }
            set { m_nType = value; }
        }
        public byte QuestLevel
        {
            get { return m_nQuestLevel; }
            set { m_nQuestLevel = value; }
        }
        public UInt16 NeedLevel
        {
            get { return m_nNeedLevel; }
            set { m_nNeedLevel = value; }
        }
        public UInt16 EndLevel
        {
            get { return m_nEndLevel; }
            set { m_nEndLevel = value; }
        }
        public Sex_Type SexNeed
        {
            get { return m_SexNeed; }
            set { m_SexNeed = value; }
        }
        public UInt16 XingZuoNeed
        {
            get { return m_XingZuoNeed; }
            set { m_XingZuoNeed = value; }
        }
        public UInt16 DestroyLevel
        {
            get { return m_DestroyLevel; }
            set { m_DestroyLevel = value; }
        }
        public UInt32 HotValue
        {
            get { return m_nHotValue; }
            set { m_nHotValue = value; }
        }
        public byte TitleID
        {
            get { return m_nTitleID; }
            set { m_nTitleID = value; }
        }
        public byte NeedLevelMasterDisciple
        {
            get { return m_nNeedLevelMasterDisciple; }
            set { m_nNeedLevelMasterDisciple = value; }
        }
        public byte NeedLevelDanceCorps
        {
            get { return m_nNeedLevelDanceCorps; }
            set { m_nNeedLevelDanceCorps = value; }
        }
        public byte NeedLevelMarry
        {
            get { return m_nNeedLevelMarry; }
            set { m_nNeedLevelMarry = value; }
        }
        /// <summary>
        /// CQuestDocNewBaseInfo.LoadFromDoc copies this byte into its TimeType.
        /// </summary>
        public byte NeedWeekDay
        {
            get { return m_nNeedWeekDay; }
            set { m_nNeedWeekDay = value; }
        }
        public UInt32 BeginTime
        {
            get { return m_nBeginTime; }
            set { m_nBeginTime = value; }
        }
        public UInt32 EndTime
        {
            get { return m_nEndTime; }
            set { m_nEndTime = value; }
        }
        public QUESTSTARTTYPE StartType
        {
            get { return m_nStartType; }
            set { m_nStartType = value; }
        }
        /// <summary>
        /// Returns the live table, not a copy, so entries added through it are written by the next
        /// WriteDoc. Assigning a different table replaces the one that ReadDoc will fill.
        /// </summary>
        public Hashtable StartNeedItem
        {
            get { return s_StartNeedItem; }
            set { s_StartNeedItem = value; }
        }
        /// <summary>
        /// Same live-table behaviour as StartNeedItem, but this table and Cloth below never pass
        /// through ReadDoc or WriteDoc.
        /// </summary>
        public Hashtable StartNeedUseItem
        {
            get { return s_StartNeedUseItem; }
            set { s_StartNeedUseItem = value; }
        }
        public UInt16 AdvanceQuestID
        {
            get { return m_nAdvanceQuestID; }
            set { m_nAdvanceQuestID = value; }
        }
        public UInt16 ExcludeQuestID
        {
            get { return m_nExcludeQuestID; }
            set { m_nExcludeQuestID = value; }
        }
        /// <summary>
        /// CQuestDocNewBaseInfo.LoadFromDoc copies this value into its LastTime.
        /// </summary>
        public UInt32 LimitCompleteTime
        {
            get { return m_nLimitCompleteTime; }
            set { m_nLimitCompleteTime = value; }
        }
        public Hashtable Cloth
        {
            get { return s_Cloth; }
            set { s_Cloth = value; }
        }
        public Hashtable Musics
        {
            get { return s_Musics; }
            set { s_Musics = value; }
        }
        public Hashtable ItemUses
        {
            get { return s_ItemUses; }
            set { s_ItemUses = value; }
        }
        public Hashtable ItemCollections
        {
            get { return s_ItemCollections; }
            set { s_ItemCollections = value; }
        }
        public bool HasLover
        {
            get { return m_bHasLover; }
            set { m_bHasLover = value; }
        }
        public bool HasLoverComplete
        {
            get { return m_bHasLoverComplete; }
            set { m_bHasLoverComplete = value; }
        }
        public bool HasMarried
        {
            get { return m_bHasMarried; }
            set { m_bHasMarried = value; }
        }
        public bool HasMarriedComplete
        {
            get { return m_bHasMarriedComplete; }
            set { m_bHasMarriedComplete = value; }
        }
        public int NeedIntimacy
        {
            get { return m_nNeedIntimacy; }
            set { m_nNeedIntimacy = value; }
        }
        public int IntimacyComplete
        {
            get { return m_nIntimacyComplete; }
            set { m_nIntimacyComplete = value; }
        }
        public string OpenWebPage
        {
            get { return m_strOpenWebPage; }
            set { m_strOpenWebPage = value; }
        }
        public CompleteUseFunction UseFunction
        {
            get { return m_eUseFunction; }
            set { m_eUseFunction = value; }
        }
        public UInt16 UseFunctionTimes
        {
            get { return m_nUseFunctionTimes; }
            set { m_nUseFunctionTimes = value; }
        }
        public int UseFunctionParam
        {
            get { return m_nUseFunctionParam; }
            set { m_nUseFunctionParam = value; }
        }
        public bool DestroyDivorce
        {
            get { return m_bDestroyDivorce; }
            set { m_bDestroyDivorce = value; }
        }
        public bool HasDanceGroup
        {
            get { return m_bHasDanceGroup; }
            set { m_bHasDanceGroup = value; }
        }
        public bool HasDanceGroupComplete
        {
            get { return m_bHasDanceGroupComplete; }
            set { m_bHasDanceGroupComplete = value; }
        }
        public int DanceGroupContribution
        {
            get { return m_nDanceGroupContribution; }
            set { m_nDanceGroupContribution = value; }
        }
        public int DanceGroupContributionComplete
        {
            get { return m_nDanceGroupContributionComplete; }
            set { m_nDanceGroupContributionComplete = value; }
        }
        public int DanceGroupLevel
        {
            get { return m_nDanceGroupLevel; }
            set { m_nDanceGroupLevel = value; }
        }
        public bool DestroyLeaveDanceGroup
        {
            get { return m_bDestroyLeaveDanceGroup; }
            set { m_bDestroyLeaveDanceGroup = value; }
        }
        public int DanceGroupTotalContribution
        {
            get { return m_nDanceGroupTotalContribution; }
            set { m_nDanceGroupTotalContribution = value; }
        }
        public int DanceGroupTotalHonor
        {
            get { return m_nDanceGroupTotalHonor; }
            set { m_nDanceGroupTotalHonor = value; }
        }
        public UInt16 TargetLevel
        {
            get { return m_nTargetLevel; }
            set { m_nTargetLevel = value; }
        }
        public UInt32 TargetHotValue
        {
            get { return m_nTargetHotValue; }
            set { m_nTargetHotValue = value; }
        }
        public UInt16 TargetFriendNum
        {
            get { return m_nTargetFriendNum; }
            set { m_nTargetFriendNum = value; }
        }
        public byte TargetMarryLevel
        {
            get { return m_nTargetMarryLevel; }
            set { m_nTargetMarryLevel = value; }
        }
        public byte TargetDCLevel
        {
            get { return m_nTargetDCLevel; }
            set { m_nTargetDCLevel = value; }
        }
        public byte TargetMDLevel
        {
            get { return m_nTargetMDLevel; }
            set { m_nTargetMDLevel = value; }
        }
        public int PayCount
        {
            get { return m_nPayCount; }
            set { m_nPayCount = value; }
        }
        public byte TargetTitleID
        {
            get { return m_nTargetTitleID; }
            set { m_nTargetTitleID = value; }
        }
        public int TargetEx1
        {
            get { return m_nTargetEx1; }
            set { m_nTargetEx1 = value; }
        }
        public int TargetEx2
        {
            get { return m_nTargetEx2; }
            set { m_nTargetEx2 = value; }
        }
        public int TargetEx3
        {
            get { return m_nTargetEx3; }
            set { m_nTargetEx3 = value; }
        }
        public UInt32 RewardExp
        {
            get { return m_nRewardExp; }
            set { m_nRewardExp = value; }
        }
        public UInt32 RewardMoney
        {
            get { return m_nRewardMoney; }
            set { m_nRewardMoney = value; }
        }
        public int RewardIntimacy
        {
            get { return m_nRewardIntimacy; }
            set { m_nRewardIntimacy = value; }
        }
        public int RewardDanceGroupContribution
        {
            get { return m_nRewardDanceGroupContribution; }
            set { m_nRewardDanceGroupContribution = value; }
        }
        public int RewardHonor
        {
            get { return m_nRewardHonor; }
            set { m_nRewardHonor = value; }
        }
        public int RewardVipValue
        {
            get { return m_nRewardVipValue; }
            set { m_nRewardVipValue = value; }
        }
        /// <summary>
        /// The two reward tables are written after RewardMoney, with RewardItemPlus first, and the
        /// caller's edits to the returned table are serialized as they stand.
        /// </summary>
        public Hashtable RewardItemPlus
        {
            get { return s_RewardItemPlus; }
            set { s_RewardItemPlus = value; }
        }
        public Hashtable RewardItemChoices
        {
            get { return s_RewardItemChoices; }
            set { s_RewardItemChoices = value; }
        }
        /// <summary>
        /// Written as the first of the three trailing strings and copied into
        /// CQuestDocNewBaseInfo.Description by LoadFromDoc.
        /// </summary>
        public string Desccription
        {
            get { return m_strDesccription; }
            set { m_strDesccription = value; }
        }
        public string Prompts
        {
            get { return m_strPrompts; }
            set { m_strPrompts = value; }
        }
        public string FinalWord
        {
            get { return m_strFinalWord; }
            set { m_strFinalWord = value; }
        }
        public Int16 QuestTarget
        {
            get { return m_QuestTarget; }
            set { m_QuestTarget = value; }
        }
        public UInt16 VipLevelNeed
        {
            get { return m_VipLevelNeed; }
            set { m_VipLevelNeed = value; }
        }
        public UInt16 VipLevelTarget
        {
            get { return m_VipLevelTarget; }
            set { m_VipLevelTarget = value; }
        }
        /// <summary>
        /// Not part of the stream; its initial -1 survives ReadDoc.
        /// </summary>
        public Int16 CompleteTimes
        {
            get { return m_CompleteTimes; }
            set { m_CompleteTimes = value; }
        }
        #endregion

        #region 外部方法
        /// <summary>
        /// 创建
        /// </summary>
        public bool Create(UInt16 nID, UInt16 nGroupID, string szName)
        {
            // Sets identity only, and every other field keeps its current value. A null name
            // leaves the existing name in place, which is the empty string on a fresh doc. The
            // method returns true on every path.
            m_nGroupID = nGroupID;
            m_nQuestID = nID;
            if (szName != null)
            {
                m_strQuestName = szName;
            }
            return true;
        }

        /// <summary>
        /// 读入
        /// </summary>
        public void ReadDoc(ref XQFileStream pfs)
        {
            // Fields are read in exactly the order WriteDoc writes them. The stream carries no
            // field tags, so one read out of place shifts every later value.
            pfs.ReadUShort(ref m_nGroupID);
            pfs.ReadUShort(ref m_nQuestID);

            // Each string is preceded by a ushort length that is read first and handed to
            // ReadString2. uLen is reused for all four strings, and a fresh ReadUShort overwrites
            // it before each use.
            ushort uLen = 0;
            pfs.ReadUShort(ref uLen);
            pfs.ReadString2(ref m_strQuestName, uLen);

            pfs.ReadByte(ref m_nType);
            pfs.ReadUShort(ref m_nNeedLevel);
            pfs.ReadUShort(ref m_nEndLevel);

            // Sex is held as a short in the stream and cast to Sex_Type. C# enum casts do not
            // check range, so a value with no named member is kept as is.
            short nSex = 0;
            pfs.ReadShort(ref nSex);
            m_SexNeed = (Sex_Type)nSex;

            // The hot value, title, the three relationship levels and the weekday come next,
            // followed by the begin and end times and the advance and exclude quest IDs.
            pfs.ReadUInt(ref m_nHotValue);
            pfs.ReadByte(ref m_nTitleID);
            pfs.ReadByte(ref m_nNeedLevelMasterDisciple);
            pfs.ReadByte(ref m_nNeedLevelDanceCorps);
            pfs.ReadByte(ref m_nNeedLevelMarry);
            pfs.ReadByte(ref m_nNeedWeekDay);
            pfs.ReadUInt(ref m_nBeginTime);
            pfs.ReadUInt(ref m_nEndTime);
            pfs.ReadUShort(ref m_nAdvanceQuestID);
            pfs.ReadUShort(ref m_nExcludeQuestID);
            pfs.ReadUInt(ref m_nLimitCompleteTime);

            // One byte in the stream, cast to QUESTSTARTTYPE; WriteDoc narrows it back with a byte
            // cast.
            byte nStartType = 0;
            pfs.ReadByte(ref nStartType);
            m_nStartType = (QUESTSTARTTYPE)nStartType;

            // Four count-prefixed lists follow in fixed order: start-needed items, musics, item
            // uses and item collections. Each is keyed by item or music ID, so a duplicate ID in
            // the stream makes Hashtable.Add throw partway through the read.
            ReadAndWriteTool.ReadItemToHashtable(ref s_StartNeedItem, ref pfs);
            ReadAndWriteTool.ReadMusicToHashtable(ref s_Musics, ref pfs);
            ReadAndWriteTool.ReadItemToHashtable(ref s_ItemUses, ref pfs);
            ReadAndWriteTool.ReadItemToHashtable(ref s_ItemCollections, ref pfs);

            // The targets and the experience and money rewards follow the lists, in declaration
            // order.
            pfs.ReadUShort(ref m_nTargetLevel);
            pfs.ReadUInt(ref m_nTargetHotValue);
            pfs.ReadUShort(ref m_nTargetFriendNum);
            pfs.ReadByte(ref m_nTargetMarryLevel);
            pfs.ReadByte(ref m_nTargetDCLevel);
            pfs.ReadByte(ref m_nTargetMDLevel);
            pfs.ReadInt(ref m_nPayCount);
            pfs.ReadByte(ref m_nTargetTitleID);
            pfs.ReadInt(ref m_nTargetEx1);
            pfs.ReadInt(ref m_nTargetEx2);
            pfs.ReadInt(ref m_nTargetEx3);
            pfs.ReadUInt(ref m_nRewardExp);
            pfs.ReadUInt(ref m_nRewardMoney);

            // The reward lists come next, with RewardItemPlus read before RewardItemChoices.
            ReadAndWriteTool.ReadItemToHashtable(ref s_RewardItemPlus, ref pfs);
            ReadAndWriteTool.ReadItemToHashtable(ref s_RewardItemChoices, ref pfs);

            // Three trailing strings follow, each with its own length prefix: description, prompts
            // and final word. After these the stream sits at whatever follows this record.
            pfs.ReadUShort(ref uLen);
            pfs.ReadString2(ref m_strDesccription, uLen);
            pfs.ReadUShort(ref uLen);
            pfs.ReadString2(ref m_strPrompts, uLen);
            pfs.ReadUShort(ref uLen);
            pfs.ReadString2(ref m_strFinalWord, uLen);
        }

        /// <summary>
        /// 写入
        /// </summary>
        public void WriteDoc(ref XQFileStream pfs)
        {
            // Mirrors ReadDoc field for field, so any field added or moved here must be added or
            // moved at the same position there.
            pfs.WriteUShort(m_nGroupID);
            pfs.WriteUShort(m_nQuestID);
            // The name goes right after the two IDs, where ReadDoc expects its length and text.
            pfs.WriteString2(m_strQuestName);
            pfs.WriteByte(m_nType);
            pfs.WriteUShort(m_nNeedLevel);
            pfs.WriteUShort(m_nEndLevel);

            // The enum is narrowed to the 16-bit short that ReadDoc reads back.
            short nSex = (short)m_SexNeed;
            pfs.WriteShort(nSex);

            pfs.WriteUInt(m_nHotValue);
            pfs.WriteByte(m_nTitleID);
            pfs.WriteByte(m_nNeedLevelMasterDisciple);
            pfs.WriteByte(m_nNeedLevelDanceCorps);
            pfs.WriteByte(m_nNeedLevelMarry);
            pfs.WriteByte(m_nNeedWeekDay);
            pfs.WriteUInt(m_nBeginTime);
            pfs.WriteUInt(m_nEndTime);
            pfs.WriteUShort(m_nAdvanceQuestID);
            pfs.WriteUShort(m_nExcludeQuestID);
            pfs.WriteUInt(m_nLimitCompleteTime);

            // The byte cast keeps only the low eight bits of the enum value.
            byte nStartType = (byte)m_nStartType;
            pfs.WriteByte(nStartType);

            // The lists go out in the order ReadDoc reads them. Hashtable enumeration order is not
            // fixed, so entries can come out in a different order than they were added; each key
            // still appears once.
            ReadAndWriteTool.WriteHashtableItem(s_StartNeedItem, ref pfs);
            ReadAndWriteTool.WriteHashtableMusic(s_Musics, ref pfs);
            ReadAndWriteTool.WriteHashtableItem(s_ItemUses, ref pfs);
            ReadAndWriteTool.WriteHashtableItem(s_ItemCollections, ref pfs);

            pfs.WriteUShort(m_nTargetLevel);
            pfs.WriteUInt(m_nTargetHotValue);
            pfs.WriteUShort(m_nTargetFriendNum);
            pfs.WriteByte(m_nTargetMarryLevel);
            pfs.WriteByte(m_nTargetDCLevel);
            pfs.WriteByte(m_nTargetMDLevel);
            pfs.WriteInt(m_nPayCount);
            pfs.WriteByte(m_nTargetTitleID);
            pfs.WriteInt(m_nTargetEx1);
            pfs.WriteInt(m_nTargetEx2);
            pfs.WriteInt(m_nTargetEx3);
            pfs.WriteUInt(m_nRewardExp);
            pfs.WriteUInt(m_nRewardMoney);

            // Written as RewardItemPlus then RewardItemChoices, matching ReadDoc.
            ReadAndWriteTool.WriteHashtableItem(s_RewardItemPlus, ref pfs);
            ReadAndWriteTool.WriteHashtableItem(s_RewardItemChoices, ref pfs);

            // The three trailing strings close the record in the same order ReadDoc reads them.
            pfs.WriteString2(m_strDesccription);
            pfs.WriteString2(m_strPrompts);
            pfs.WriteString2(m_strFinalWord);
        }
        #endregion
    }
}

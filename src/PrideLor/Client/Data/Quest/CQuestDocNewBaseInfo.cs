/*
 * Holds a compact summary of a quest, which can be loaded from and saved to an XQFileStream or
 * copied from a full CQuestDoc. Load and Save use the same thirteen-field order, ending with
 * DayTimes and Description. RoundType and MaxRoundCount are outside both the stream and
 * LoadFromDoc, and keep whatever callers assign.
 */
using System;
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Quest
{
    public class CQuestDocNewBaseInfo
    {
        /// <summary>
        /// Defaults to 1 and reports 1 unless Load or a caller sets it; LoadFromDoc leaves it
        /// alone.
        /// </summary>
        private UInt16 m_DayTimes = 1;

        public CQuestDocNewBaseInfo()
        {

        }

        public void Load(XQFileStream xFs)
        {
            ID = xFs.ReadUShort();
            Name = xFs.ReadString();
            GroupID = xFs.ReadUShort();
            // Stored as a 32-bit int here, which is wider than the Int16 CompleteTimes of
            // CQuestDoc.
            CompleteTimes = xFs.ReadInt();
            QuestTarget = xFs.ReadShort();
            TimeType = xFs.ReadByte();
            StartTime = xFs.ReadUInt();
            EndTime = xFs.ReadUInt();
            LastTime = xFs.ReadUInt();
            QuestType = xFs.ReadByte();
            QuestLevel = xFs.ReadByte();
            // DayTimes and Description are read last, after QuestType and QuestLevel, even though
            // Description is declared earlier.
            DayTimes = xFs.ReadUShort();
            Description = xFs.ReadString();

        }
        public void Save(XQFileStream xFs)
        {
            xFs.WriteUShort(ID);
            xFs.WriteString2(Name);
            xFs.WriteUShort(GroupID);
            xFs.WriteInt(CompleteTimes);
            xFs.WriteShort(QuestTarget);
            xFs.WriteByte(TimeType);
            xFs.WriteUInt(StartTime);
            xFs.WriteUInt(EndTime);
            xFs.WriteUInt(LastTime);
            xFs.WriteByte(QuestType);
            xFs.WriteByte(QuestLevel);
            xFs.WriteUShort(DayTimes);
            xFs.WriteString2(Description);
        }

        /// <summary>
        /// 任务ID
        /// </summary>
        public UInt16 ID { get; set; }

        /// <summary>
        /// 任务名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 所属组ID
        /// </summary>
        public UInt16 GroupID { get; set; }

        /// <summary>
        /// 完成任务计数
        /// </summary>
        public int CompleteTimes { get; set; }

        /// <summary>
        /// 任务目标类型
        /// </summary>
        public Int16 QuestTarget { get; set; }

        /// <summary>
        /// 时间类型
        /// </summary>
        public byte TimeType { get; set; }

        /// <summary>
        /// 开始时间0为不限制
        /// </summary>
        public UInt32 StartTime { get; set; }

        /// <summary>
        /// 结束时间0为不限制
        /// </summary>
        public UInt32 EndTime { get; set; }

        /// <summary>
        /// 限时任务持续时间，0为不限制
        /// </summary>
        public UInt32 LastTime { get; set; }

        /// <summary>
        /// Free text, serialized as the final field of the record.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 任务类型
        /// </summary>
        public byte QuestType { get; set; }

        /// <summary>
        /// 任务品质
        /// </summary>
        public byte QuestLevel { get; set; }

        /// <summary>
        /// 任务回合类型
        /// </summary>
        public eQuestRoundType RoundType { get; set; }

        /// <summary>
        /// 任务回合数量
        /// </summary>
        public int MaxRoundCount { get; set; }

        /// <summary>
        /// 任务限定每天完成的次数
        /// </summary>
        public UInt16 DayTimes
        {
            get { return m_DayTimes; }
            set { m_DayTimes = value; }
        }

        /// <summary>
        /// 从任务doc中加载
        /// </summary>
        /// <param name="doc"></param>
        public void LoadFromDoc(CQuestDoc doc)
        {
            // Copies eleven fields from the doc. QuestLevel, DayTimes, RoundType and MaxRoundCount
            // keep their current values.
            this.ID = doc.QuestID;
            this.Name = doc.QuestName;
            this.GroupID = doc.GroupID;
            // The Int16 widens to int without loss, so a doc whose CompleteTimes was never set
            // gives -1 here.
            this.CompleteTimes = doc.CompleteTimes;
            this.QuestTarget = doc.QuestTarget;
            // TimeType takes the doc's NeedWeekDay byte, and LastTime below takes
            // LimitCompleteTime.
            this.TimeType = doc.NeedWeekDay;
            this.StartTime = doc.BeginTime;
            this.EndTime = doc.EndTime;
            this.LastTime = doc.LimitCompleteTime;
            this.Description = doc.Desccription;
            this.QuestType = doc.Type;
        }
    }
}

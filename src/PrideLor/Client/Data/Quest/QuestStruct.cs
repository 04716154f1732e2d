/*
 * Plain data holders for quest progress, quest groups and the header of the newer quest file.
 * QuestHeader reads and writes that header: quest ID base, group ID base, then a ushort group
 * count and each group's ID and name. QuestItem carries one quest's runtime state and target list.
 * Its lookup returns how far a given target has progressed.
 */
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
namespace PrideLor.Client.Data.Quest
{

    public class QuestTargetSend
    {
        public byte m_ntype;
        public uint m_nItem;
        public uint m_nRequireCount;
        public uint m_nCompleteCount;
    }

    public class QuestReward
    {
        /// <summary>
        /// new short() and similar initialisers give zero, so every field starts at 0.
        /// </summary>
        public short m_nItemID = new short();
        public short m_nCount = new short();
        public int m_nItemValdeTime = new int();
    }

	/// <summary>
	/// 主角任务状态
	/// </summary>
	public class CQuestState
	{
		// 任务ID
		public UInt16 m_nID = new UInt16();
		// 任务状态
        public byte m_nState = new byte();		// 这里用byte,是因为enum在C#中是int型的
	}

    public class QuestItem
    {
        public UInt16 m_nQuestID = new UInt16();
        public byte m_nType = new byte();
        public string m_strName;
        public byte m_nState = new byte();		// 这里用byte,是因为enum在C#中是int型的
        public string m_strDes;
        public UInt32 m_nMoney = new UInt32();
        public UInt32 m_nExp = new UInt32();
        public List<QuestTargetSend> m_listTarget = new List<QuestTargetSend>();
        //任务完成的次数
        public Int32 m_nCurCount = new Int32();
        public Int64 m_nCountDown = new Int64();

        /// <summary>
        /// Returns the complete count of the first target whose item matches id. Returns 0 when
        /// none match, which looks the same as a target with no progress. Null targets are logged
        /// and skipped.
        /// </summary>
        public uint GetTargetTimes(uint id)
        {
            for (int i = 0, iMax = m_listTarget.Count; i < iMax; ++i)
            {
                QuestTargetSend qm = m_listTarget[i];
                if (qm != null)
                {
                    if (qm.m_nItem == id)
                    {
                        return qm.m_nCompleteCount;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("QuestItem GetTargetTimes failed.QuestTargetSend can not be null.");
                }
            }
            return 0;
        }

        /// <summary>
        /// 返回任务类型的排序值
        /// </summary>
        /// <param name="questType">The value of Quest Type</param>
        private static int GetQuestTypeSortValue(byte questType)
        {
            // Maps the type byte to a sort rank, Guide 0 through Daily 4; e.g. Activity gives 2.
            // Any other byte gives 100, placing it after all known types.
            eQuestTypeNew type = (eQuestTypeNew)questType;
            switch (type)
            {
                case eQuestTypeNew.eQuestTypeNew_Guide:    // 1.新手任务
                    return 0;
                case eQuestTypeNew.eQuestTypeNew_Grow: // 2.成长任务
                    return 1;
                case eQuestTypeNew.eQuestTypeNew_Activity: // 3.活动任务
                    return 2;
                case eQuestTypeNew.eQuestTypeNew_Custom:   // 4.定制任务
                    return 3;
                case eQuestTypeNew.eQuestTypeNew_Daily:    // 5.每日任务
                    return 4;
                default:
                    return 100;                 //  不满足需求的,一律放到最后
            }
        }
    }

    // 任务分组
    public class QuestGroup
    {
        public ushort nGroupID;		// 组ID
        public string strGroupName;    // 组名
        // 读取
        public void ReadDoc(XQFileStream pFs)
        {
            pFs.ReadUShort(ref nGroupID);				// 读组ID
            strGroupName = pFs.ReadString();		// 读组名字
        }
        // 保存
        public void WriteDoc(XQFileStream pFs)
        {
            pFs.WriteUShort(nGroupID);				// 写组ID
            pFs.WriteString2(strGroupName);		// 写组名字
        }
    }

	/// <summary>
	/// Holds only the two ushort bases; nothing here increments them.
	/// </summary>
	public class QuestIDGenerator
	{
		private UInt16 groupIDBase;
		private UInt16 questIDBase;

		public UInt16 GroupIDBase
		{
			get { return groupIDBase; }
			set { groupIDBase = value; }
		}

		public UInt16 QuestIDBase
		{
			get { return questIDBase; }
			set { questIDBase = value; }
		}
	}
	public class QuestHeader
	{
		private QuestIDGenerator questIDGenerator = new QuestIDGenerator();
		private Dictionary<UInt16, QuestGroup> questGroup = new Dictionary<UInt16, QuestGroup>();

		public Dictionary<UInt16, QuestGroup> Group
		{
			get
			{
				return questGroup;
			}
		}

		public QuestIDGenerator IDGenerator
		{
			get
			{
				return questIDGenerator;
			}
		}

		/// <summary>
		/// Reads the quest base before the group base, the reverse of CQuestMan's layout. Groups
		/// already in the dictionary are kept, and a repeated group ID replaces the earlier one
		/// through the indexer. Returns true whenever it completes.
		/// </summary>
		public bool LoadHeader(XQFileStream xFs)
		{
			UInt16 nValue = 0;
			
			xFs.ReadUShort(ref nValue);
			questIDGenerator.QuestIDBase = nValue;

			xFs.ReadUShort(ref nValue);
			questIDGenerator.GroupIDBase = nValue;

			UInt16 count = 0;
			xFs.ReadUShort(ref count);
			for (UInt16 i = 0; i < count; i++)
			{
				QuestGroup group = new QuestGroup();
				group.ReadDoc(xFs);
				questGroup[group.nGroupID] = group; 
			}
			return true;
		}

		/// <summary>
		/// Writes in LoadHeader's order, with groups in dictionary enumeration order; the count is
		/// cast to ushort to match the reader.
		/// </summary>
		public bool SaveHeader(XQFileStream xFs)
		{
			xFs.WriteUShort(questIDGenerator.QuestIDBase);
			xFs.WriteUShort(questIDGenerator.GroupIDBase);

			xFs.WriteUShort((UInt16)questGroup.Count);
			foreach (KeyValuePair<UInt16, QuestGroup> pair in questGroup)
			{
				pair.Value.WriteDoc(xFs);
			}
			return true;
		}
	}
}

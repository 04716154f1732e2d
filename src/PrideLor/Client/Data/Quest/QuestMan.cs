/*
 * Loads the newer quest format from one stream: a QuestHeader with ID bases and groups, then a
 * ushort count of CQuestDocNew records keyed by their base-info IDs. After loading, the ID
 * generator bases are replaced by the highest quest ID and highest group ID actually present.
 * Removal helpers delete single quests or groups from these maps.
 */
using System;
using System.Collections.Generic;
using PrideLor.Client;
using PrideLor.Client.Common;
namespace PrideLor.Client.Data.Quest
{
    public class QuestMan
    {
        private QuestHeader questHeader = new QuestHeader();
        private const int C_MAX_QUEST_DATA_SIZE = 64000;

        private CQuestIDGenerator m_IDGenerator = new CQuestIDGenerator();

		public CQuestIDGenerator IDGenerator
		{
			get { return m_IDGenerator; }
			set { m_IDGenerator = value; }
		}
		private Dictionary<UInt16, CQuestDocNew> mapQuestDocNew = new Dictionary<UInt16, CQuestDocNew>();

		public QuestHeader Header
		{
			get
			{
				return questHeader;
			}
		}

		public Dictionary<UInt16, CQuestDocNew> QuestDocNew
		{
			get
			{
				return mapQuestDocNew;
			}
		}

		public bool LoadQuestBinaryData(String pszFileName)
		{
			return false;
		}

		public void RemoveGroup(UInt16 groupID)
		{
			Header.Group.Remove(groupID);
		}

		public void RemoveQuest(UInt16 questID)
		{
			mapQuestDocNew.Remove(questID);
		}

		/// <summary>
		/// Clears only the quest map; header groups are merged over any already held. A duplicate
		/// quest ID in the stream throws from Dictionary.Add. The header's own generator keeps the
		/// stored bases, while this class's IDGenerator receives the computed maxima.
		/// </summary>
		public bool LoadQuest(XQFileStream xFs)
		{
			mapQuestDocNew.Clear();
			questHeader.LoadHeader(xFs);

			UInt16 nCount = 0;
			xFs.ReadUShort(ref nCount);
			for (UInt16 i = 0; i < nCount; i++)
			{
				CQuestDocNew doc = new CQuestDocNew();
				doc.Load(xFs);
				mapQuestDocNew.Add(doc.BaseInfo.ID, doc);
			}

			IDGenerator.QuestIDBase = GetMaxQuestID();
			IDGenerator.GroupIDBase = GetMaxGroupID();
			return true;
		}

		/// <summary>
		/// Returns the largest quest ID, or 0 when the map is empty.
		/// </summary>
		private UInt16 GetMaxQuestID()
		{
			UInt16 id = 0;
			foreach (KeyValuePair<UInt16, CQuestDocNew> pair in mapQuestDocNew)
			{
				if (pair.Value.BaseInfo.ID > id)
				{
					id = pair.Value.BaseInfo.ID;
				}
			}
			return id;
		}

		private UInt16 GetMaxGroupID()
		{
			UInt16 id = 0;
			foreach (KeyValuePair<UInt16, QuestGroup> pair in Header.Group)
			{
				if (pair.Value.nGroupID > id)
				{
					id = pair.Value.nGroupID;
				}
			}
			return id;
		}

		public bool SaveQuest(String pszFileName)
		{
			return true;
		}
		
		public bool Add(CQuestDoc quest)
		{
			return false;
		}

		public CQuestDocNew GetQuestByID(UInt16 id)
		{
			CQuestDocNew doc = null;
			mapQuestDocNew.TryGetValue(id, out doc);
			return doc;
		}

		public Dictionary<UInt16, CQuestDoc> GetQuestListByType(byte nType)
		{
			return null;
		}
    }
}

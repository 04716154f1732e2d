/*
 * Keeps the older quest set: CQuestGroup and CQuestDoc objects in two XQHashtables keyed by ID,
 * plus an ID generator. There are two layouts, and both start with the group ID base, then the
 * quest ID base, the group count with group records, and finally the quest count.
 * ReadQuest/SaveQuest use a master stream holding quest IDs, with each quest body in its own file
 * named by a path prefix plus the ID. ReadDoc/WriteDoc put every quest body inline in one stream.
 * ReadDoc performs its full read only once per instance.
 */
using System;
using PrideLor.Client;
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Quest
{
    public class CQuestMan
    {
        /// <summary>
        /// Group table keyed by GroupID; Sort is called after every load and before every save.
        /// </summary>
        private XQHashtable s_Group = new XQHashtable();
        private XQHashtable s_Quest = new XQHashtable();
        /// <summary>
        /// Set by ReadDoc after its first full read. Clear does not reset it, so later ReadDoc
        /// calls leave the tables as they are.
        /// </summary>
        private bool m_bDynamicInit = false;
        
        private CQuestIDGenerator m_IDGenerator = new CQuestIDGenerator();

		public CQuestIDGenerator IDGenerator
		{
			get { return m_IDGenerator; }
			set { m_IDGenerator = value; }
		}
		//Group
		public XQHashtable TGroup
		{
			set { s_Group = value; }
			get { return s_Group; }
		}
		// Quest
		public XQHashtable TQuest
		{
			get { return s_Quest; }
			set { s_Quest = value; }
		}
		public CQuestMan()
		{

		}
		
		/// <summary>
		/// Returns null when no quest has that ID.
		/// </summary>
		public CQuestDoc GetQuest(UInt16 nQuestID)
		{
			if (s_Quest.Contains(nQuestID))
			{
				return (CQuestDoc)s_Quest[nQuestID];
			}
			
			return null;
		}
		public void Clear()
		{
			s_Group.Clear();
			s_Quest.Clear();
		}
		/// <summary>
		/// Clears both tables first. strPath is a plain prefix, e.g. a quest ID of 12 with strPath
		/// "q/" opens "q/12". IDs of 0 are skipped, and files that fail to open are skipped without
		/// notice, so the table can end up holding fewer quests than the stored count.
		/// </summary>
		public void ReadQuest(ref XQFileStream pfs, string strPath)
		{
			Clear();

			UInt16 _nCount = 0;
			pfs.ReadUShort(ref _nCount);
			// Both ID bases are consumed only inside this branch; with a null generator the reads
			// that follow start one ushort earlier.
			if(m_IDGenerator != null)
			{
				m_IDGenerator.GroupIDBase = _nCount;
				pfs.ReadUShort(ref _nCount);
				m_IDGenerator.QuestIDBase = _nCount;
			}

			// Group
			UInt16 nCount = 0;
			pfs.ReadUShort(ref nCount);
			if(nCount > 0)
			{
				s_Group.Clear();
				for(int i = 0; i < nCount; i++)
				{
					CQuestGroup questGroup = new CQuestGroup();
					if (null != questGroup)
					{
						questGroup.ReadDoc(ref pfs);
						s_Group.Add(questGroup.GroupID, questGroup);
					}
				}
			}
			s_Group.Sort();
	
			// quest
			UInt16 _nCount2 = 0;
			pfs.ReadUShort(ref _nCount2);	

			if ( _nCount2 > 0 )
			{
				s_Quest.Clear();
				UInt16 viID = 0;
				for ( int i = 0; i < _nCount2; i++ )
				{
					// In this layout each quest entry in the master stream is only its ID; the
					// body lives in the per-ID file.
					pfs.ReadUShort(ref viID);
		            if ( viID > 0 )
		            {	
		            	CQuestDoc questDoc = new CQuestDoc();
						if ( null != questDoc)
						{
							XQFileStream questFs = new XQFileStream();
							string questFile = strPath;
		             		questFile += viID.ToString();
							if ( null != questFs && questFs.Open(questFile))
							{
								questDoc.ReadDoc(ref questFs);
					
								s_Quest.Add( questDoc.QuestID, questDoc );
							
								questFs.Close();
							}	
						}							
		            }
				}
			}
			s_Quest.Sort();				
		}
		/// <summary>
		/// Writes the header and groups to the master stream. For each quest it writes the ID there
		/// and the body into the file strPath plus ID, opened with overwrite.
		/// </summary>
		public void SaveQuest(ref XQFileStream pfs, string strPath)
		{
			pfs.WriteUShort(m_IDGenerator.GroupIDBase);
			pfs.WriteUShort(m_IDGenerator.QuestIDBase);

			// group
			UInt16 _nCount = (UInt16)s_Group.Count;
			pfs.WriteUShort(_nCount);	
			if ( _nCount > 0 )
			{
				s_Group.Sort();
				foreach ( UInt16 viKey in s_Group.Keys )
				{
					CQuestGroup questGroup = (CQuestGroup)s_Group[viKey];
					if ( null != questGroup )
					{
						questGroup.WriteDoc(ref pfs);
					}
				}
			}
			// quest
			UInt16 _nCount2 = (UInt16)s_Quest.Count;
			pfs.WriteUShort(_nCount2);	
			if ( _nCount2 > 0 )
			{
				s_Quest.Sort();
				foreach ( UInt16 viKey in s_Quest.Keys )
				{
					CQuestDoc questDoc = (CQuestDoc)s_Quest[viKey];
		            if ( null != questDoc )
		            {
		            	XQFileStream questFs = new XQFileStream();
		            	string questFile = strPath;
		             	questFile += questDoc.QuestID.ToString();	
            	
						if ( null != questFs && questFs.OpenOverWrite(questFile))
						{
				            pfs.WriteUShort(questDoc.QuestID);
							questDoc.WriteDoc(ref questFs);							
							questFs.Save();				
							questFs.Close();
						}	
		            }
				}
			}
		}
		/// <summary>
		/// Same header and group layout as SaveQuest, but each quest's full body follows the count
		/// inline instead of an ID, which is the layout ReadDoc expects.
		/// </summary>
		public void WriteDoc(ref XQFileStream pfs)
		{
			// id生成器
			pfs.WriteUShort(m_IDGenerator.GroupIDBase);
			pfs.WriteUShort(m_IDGenerator.QuestIDBase);
			// group
			UInt16 _nCount = (UInt16)s_Group.Count;
			pfs.WriteUShort(_nCount);	
			if ( _nCount > 0 )
			{
				s_Group.Sort();
				foreach ( UInt16 viKey in s_Group.Keys )
				{
					CQuestGroup questGroup = (CQuestGroup)s_Group[viKey];
					if ( null != questGroup )
					{
						questGroup.WriteDoc(ref pfs);
					}
				}
			}
			// quest
			UInt16 _nCount2 = (UInt16)s_Quest.Count;
			pfs.WriteUShort(_nCount2);	
			if ( _nCount2 > 0 )
			{
				s_Quest.Sort();
				foreach ( UInt16 viKey in s_Quest.Keys )
				{
					CQuestDoc questDoc = (CQuestDoc)s_Quest[viKey];
		            if ( null != questDoc )
		            {
			            questDoc.WriteDoc(ref pfs);
		            }
				}
			}
		}
		/// <summary>
		/// Returns true in every case, including when the read is skipped because the manager was
		/// already initialised.
		/// </summary>
		public bool ReadDoc(ref XQFileStream pfs)
		{
			
			if (!m_bDynamicInit)			// 如果已经初始化了,就直接跳过
			{
				//! 清空数据以便读取
				Clear();
				
				// id生成器
				UInt16 _nCount = 0;
				pfs.ReadUShort(ref _nCount);
				if(m_IDGenerator != null)
				{
					m_IDGenerator.GroupIDBase = _nCount;
					pfs.ReadUShort(ref _nCount);
					m_IDGenerator.QuestIDBase = _nCount;
				}
				
				// Group
				UInt16 nCount = 0;
				pfs.ReadUShort(ref nCount);
				if(nCount > 0)
				{
					s_Group.Clear();
					for(int i = 0; i < nCount; i++)
					{
						CQuestGroup questGroup = new CQuestGroup();
						if (null != questGroup)
						{
							questGroup.ReadDoc(ref pfs);
							s_Group.Add(questGroup.GroupID, questGroup);
						}
					}
				}
				s_Group.Sort();
			
				// quest
				UInt16 nQuestCount = 0;
				pfs.ReadUShort(ref nQuestCount);	
	
				if ( nQuestCount > 0 )
				{
					s_Quest.Clear();
					for ( int i = 0; i < nQuestCount; i++ )
					{
						CQuestDoc questDoc = new CQuestDoc();
						if ( null != questDoc)
						{
							// Each quest is keyed by the QuestID read from its own body, so the
							// stored count must equal the number of inline records.
							questDoc.ReadDoc(ref pfs);	
							s_Quest.Add( questDoc.QuestID, questDoc );								
						}							
					}
				}
				
				s_Quest.Sort();
				
				m_bDynamicInit = true;
			}

			return true;
		}
    }
}

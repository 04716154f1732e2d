using PrideLor.Client.Common;
using PrideLor.Client.Data.Quest;
using UnityEngine;

namespace PrideLor.Client.Data.StaticData
{
    /// <summary>
    /// The quests the server sends at login (the QuestMan layout), as one QuestMan.
    /// </summary>
    public static class QuestNewMgr
    {
        private static QuestMan s_QuestMan = new QuestMan();

        public static QuestHeader Header
        {
            get { return s_QuestMan.Header; }
        }

        /// <summary>
        /// Replaces the quests with those in the data; false when there is none.
        /// </summary>
        public static bool LoadQuest(byte[] data)
        {
            XQFileStream file = new XQFileStream();
            if (!file.Open(data))
            {
                Debug.LogError("QuestNewMgr: no quest data");
                return false;
            }
            bool bRet = s_QuestMan.LoadQuest(file);
            file.Close();
            return bRet;
        }

        /// <summary>
        /// Null for an unknown quest.
        /// </summary>
        public static CQuestDocNew GetQuestByID(ushort nQuestID)
        {
            return s_QuestMan.GetQuestByID(nQuestID);
        }
    }
}

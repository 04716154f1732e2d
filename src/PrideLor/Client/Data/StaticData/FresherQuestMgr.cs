using PrideLor.Client.Common;
using PrideLor.Client.Data.Quest;
using UnityEngine;

namespace PrideLor.Client.Data.StaticData
{
    /// <summary>
    /// The seven-day quests of a new role, sent by the server at login as a table of
    /// CFresherQuestDoc (data/res/StaticData/fresherquest.bytes holds the same layout).
    /// </summary>
    public static class FresherQuestMgr
    {
        private static StaticDataTable<CFresherQuestDoc> s_Quests = new StaticDataTable<CFresherQuestDoc>();

        public static bool LoadQuest(byte[] data)
        {
            XQFileStream file = new XQFileStream();
            if (!file.Open(data))
            {
                Debug.LogError("FresherQuestMgr: no quest data");
                return false;
            }
            bool bRet = s_Quests.Load(file, "FresherQuestMgr");
            file.Close();
            return bRet;
        }

        public static CFresherQuestDoc GetByID(ushort nQuestID)
        {
            return s_Quests.Get(nQuestID);
        }
    }
}

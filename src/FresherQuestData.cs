using System.Collections.Generic;
using PrideLor.Client.Data.Quest;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Quest;

/// <summary>
/// The seven-day quests of a new role: the quests as the server lists them, the one of today (a
/// quest after it cannot be taken yet), and the count of rewards not yet taken.
/// </summary>
public class FresherQuestData
{
    public static ushort m_CurrentQuest = 0;
    public static ushort m_nUnRewardCount = 0;
    private static List<QuestItem> s_Quests = new List<QuestItem>();

    public static List<QuestItem> GetQuests()
    {
        return s_Quests;
    }

    public static void SerializeFresherQuest(GameMsg_S2C_SendFresherQuest msg)
    {
        m_CurrentQuest = msg.m_CurrentQuest;
        s_Quests = new List<QuestItem>();
        for (int i = 0; i < msg.m_questList.Count; i++)
        {
            QuestInfo info = msg.m_questList[i];
            QuestItem item = new QuestItem();
            item.m_nQuestID = info.m_nQuestID;
            item.m_nType = info.m_nType;
            item.m_strName = info.m_strName;
            item.m_nState = info.m_nState;
            item.m_strDes = info.m_strDes;
            item.m_nMoney = info.m_nMoney;
            item.m_nExp = info.m_nExp;
            item.m_listTarget = info.m_listTarget;
            s_Quests.Add(item);
        }
    }

    /// <summary>
    /// The quest's reward was taken (state 5).
    /// </summary>
    public static void SetQuestRewarded(ushort questId)
    {
        for (int i = 0; i < s_Quests.Count; i++)
        {
            if (s_Quests[i].m_nQuestID == questId)
            {
                s_Quests[i].m_nState = 5;
            }
        }
    }

    public static CFresherQuestDoc GetQuestDocByID(ushort questId)
    {
        return FresherQuestMgr.GetByID(questId);
    }

    public static List<RewardItemAndMoney> GetQuestRewards(QuestItem item)
    {
        CFresherQuestDoc doc = GetQuestDocByID(item.m_nQuestID);
        return doc != null ? doc.m_listReward : new List<RewardItemAndMoney>();
    }
}

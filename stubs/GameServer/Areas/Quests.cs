// Stand-in for the game server, quests area: the quest tables go to the role after each login (questnew.bytes and
// fresherquest.bytes of the data folder, which the client loads as sent); the server reads the same table with the
// game's QuestMan. A role's quests are those whose conditions it meets (level, sex, the quest before); one is done
// when its targets are (the level reached, the items held, or what the client reports done: a function opened, a
// cloth worn, ...), and its reward (money, experience, bound M-coins, items by sex) is taken once.
using System.Collections.Generic;
using System.IO;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Quest;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Quest;

namespace GameServer.Areas
{
    /// <summary>
    /// What a role did of its quests: the targets the client reported done, the rewards taken.
    /// </summary>
    public sealed class QuestLog
    {
        public readonly HashSet<ushort> m_Reported = new HashSet<ushort>();
        public readonly HashSet<ushort> m_Rewarded = new HashSet<ushort>();
    }

    public sealed class QuestsArea : IArea
    {
        // QuestState values.
        const byte Doing = 3;
        const byte UnAward = 4;
        const byte HaveAward = 5;

        Server m_Server;
        readonly QuestMan m_Quests = new QuestMan();
        byte[] m_QuestTable;
        byte[] m_FresherTable;

        public void Register(Server server)
        {
            m_Server = server;
            m_QuestTable = File.ReadAllBytes(server.World.StaticDir + "questnew.bytes");
            m_FresherTable = File.ReadAllBytes(server.World.StaticDir + "fresherquest.bytes");
            XQFileStream file = new XQFileStream();
            if (!file.Open(m_QuestTable) || !m_Quests.LoadQuest(file))
            {
                throw new InvalidDataException("cannot read questnew.bytes");
            }
            file.Close();
            server.RoleEntered += session =>
            {
                session.Send(new GameMsg_S2C_SendQuestNewStaticBinData { m_szQuestBinData = m_QuestTable });
                session.Send(new GameMsg_S2C_SendQuestStaticBinData { m_szQuestBinData = m_FresherTable });
                session.Send(new GameMsg_S2C_UnRewardQuest { m_nCount = (ushort)Quests(session.Role).FindAll(q => q.m_nState == UnAward).Count });
                // The game fills its mission list only from this list.
                SendList(session);
            };
            server.On<GameMsg_C2S_GetQuestList>((session, msg) => SendList(session));
            server.On<GameMsg_C2S_GetQuestState>((session, msg) =>
            {
                GameMsg_S2C_GetQuestStateRes res = new GameMsg_S2C_GetQuestStateRes();
                foreach (ushort nQuestID in msg.m_QuestIDList)
                {
                    CQuestDocNew quest = m_Quests.GetQuestByID(nQuestID);
                    res.m_QuestState[nQuestID] = quest != null && Open(session.Role, quest) ? State(session.Role, quest) : (ushort)0;
                }
                session.Send(res);
            });
            server.On<GameMsg_C2S_ClientCompleteQuest>(OnClientComplete);
            server.On<GameMsg_C2S_GetReward>(OnGetReward);
        }

        public void SendList(Session session)
        {
            GameMsg_S2C_GetQuestList list = new GameMsg_S2C_GetQuestList();
            list.m_questList = Quests(session.Role);
            list.m_nCount = (ushort)list.m_questList.Count;
            session.Send(list);
        }

        /// <summary>
        /// Whether the role may take the quest: the conditions this world knows (level, sex, the quest before) are met.
        /// </summary>
        bool Open(Role role, CQuestDocNew quest)
        {
            for (Quest_Condition_Type type = Quest_Condition_Type.Quest_Condition_LevelMin; type <= Quest_Condition_Type.Quest_Condition_ChargeVersion; type++)
            {
                IQuestCondition condition = quest.GetCondition(type);
                if (condition == null)
                {
                    continue;
                }
                switch (type)
                {
                    case Quest_Condition_Type.Quest_Condition_LevelMin:
                        if (role.m_nLevel < System.Convert.ToInt32(condition.Value)) return false;
                        break;
                    case Quest_Condition_Type.Quest_Condition_Sex:
                        if ((Sex_Type)condition.Value != Sex_Type.None && (Sex_Type)condition.Value != role.m_Sex) return false;
                        break;
                    case Quest_Condition_Type.Quest_Condition_PreQuest:
                        if (!role.Get<QuestLog>().m_Rewarded.Contains(System.Convert.ToUInt16(condition.Value))) return false;
                        break;
                    default:
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The quest's targets as the client shows them, each with what is done of it.
        /// </summary>
        List<QuestTargetSend> Targets(Role role, CQuestDocNew quest)
        {
            List<QuestTargetSend> targets = new List<QuestTargetSend>();
            bool bReported = role.Get<QuestLog>().m_Reported.Contains(quest.BaseInfo.ID);
            for (Quest_Complete_Type type = Quest_Complete_Type.Quest_Complete_Level; type <= Quest_Complete_Type.Quest_Complete_MatchMusicEnd; type++)
            {
                IQuestComplete complete = quest.GetComplete(type);
                if (complete == null)
                {
                    continue;
                }
                if (type == Quest_Complete_Type.Quest_Complete_Level)
                {
                    targets.Add(new QuestTargetSend { m_ntype = (byte)type, m_nRequireCount = ((QuestCompleteLevel)complete).Level, m_nCompleteCount = role.m_nLevel });
                }
                else if (complete is QuestCompleteItemBase && (type == Quest_Complete_Type.Quest_Complete_ObtainItem || type == Quest_Complete_Type.Quest_Complete_Item))
                {
                    foreach (IQuestComplete entry in ((QuestCompleteItemBase)complete).Items)
                    {
                        CQuestItem item = ((QuestCompleteItem)entry).Item;
                        PrideLor.Client.Network.Item.CItemBase held = role.FindItem(item.ItemID);
                        targets.Add(new QuestTargetSend { m_ntype = (byte)type, m_nItem = item.ItemID, m_nRequireCount = item.QuantityRequired, m_nCompleteCount = held != null ? held.m_nCount : 0u });
                    }
                }
                else
                {
                    targets.Add(new QuestTargetSend { m_ntype = (byte)type, m_nRequireCount = 1, m_nCompleteCount = bReported ? 1u : 0u });
                }
            }
            return targets;
        }

        ushort State(Role role, CQuestDocNew quest)
        {
            if (role.Get<QuestLog>().m_Rewarded.Contains(quest.BaseInfo.ID))
            {
                return HaveAward;
            }
            foreach (QuestTargetSend target in Targets(role, quest))
            {
                if (target.m_nCompleteCount < target.m_nRequireCount)
                {
                    return Doing;
                }
            }
            return UnAward;
        }

        List<QuestInfo> Quests(Role role)
        {
            List<QuestInfo> list = new List<QuestInfo>();
            foreach (CQuestDocNew quest in m_Quests.QuestDocNew.Values)
            {
                if (!Open(role, quest))
                {
                    continue;
                }
                QuestInfo info = new QuestInfo();
                info.m_nQuestID = quest.BaseInfo.ID;
                info.m_nType = quest.BaseInfo.QuestType;
                info.m_strName = quest.BaseInfo.Name;
                info.m_strDes = quest.BaseInfo.Description;
                info.m_nState = (byte)State(role, quest);
                IQuestReward money = quest.GetReward(Quest_Reward_Type.Quest_Reward_Money);
                IQuestReward exp = quest.GetReward(Quest_Reward_Type.Quest_Reward_Exp);
                info.m_nMoney = money != null ? ((QuestRewardMoney)money).Money : 0;
                info.m_nExp = exp != null ? ((QuestRewardExp)exp).Exp : 0;
                info.m_listTarget = Targets(role, quest);
                info.m_nTargetCount = (byte)info.m_listTarget.Count;
                list.Add(info);
            }
            return list;
        }

        /// <summary>
        /// The client tells of a target only it sees (a function opened, a cloth worn, a web page, ...).
        /// </summary>
        void OnClientComplete(Session session, GameMsg_C2S_ClientCompleteQuest msg)
        {
            Role role = session.Role;
            CQuestDocNew quest = m_Quests.GetQuestByID(msg.m_QuestID);
            if (quest == null || quest.GetComplete(msg.m_QuestType) == null || !Open(role, quest) || State(role, quest) != Doing)
            {
                return;
            }
            role.Get<QuestLog>().m_Reported.Add(msg.m_QuestID);
            ushort nState = State(role, quest);
            session.Send(new GameMsg_S2C_QuestStateChange { m_nQuestID = msg.m_QuestID, m_nState = (byte)nState });
        }

        void OnGetReward(Session session, GameMsg_C2S_GetReward msg)
        {
            Role role = session.Role;
            CQuestDocNew quest = m_Quests.GetQuestByID(msg.m_nQuestID);
            GameMsg_S2C_GetQuestRewardResult res = new GameMsg_S2C_GetQuestRewardResult { m_nQuestID = msg.m_nQuestID };
            if (quest == null || !Open(role, quest) || State(role, quest) != UnAward)
            {
                res.m_nResult = 1;
                session.Send(res);
                return;
            }
            role.Get<QuestLog>().m_Rewarded.Add(msg.m_nQuestID);
            IQuestReward money = quest.GetReward(Quest_Reward_Type.Quest_Reward_Money);
            IQuestReward vipMoney = role.m_nVIPLevel > 0 ? quest.GetReward(Quest_Reward_Type.Quest_VipReward_Money) : null;
            if (money != null)
            {
                role.m_nMoney += ((QuestRewardMoney)money).Money + (vipMoney != null ? (uint)(int)vipMoney.Value : 0);
                session.Send(new GameMsg_S2C_RefreshMoney { nMoney = role.m_nMoney });
            }
            IQuestReward exp = quest.GetReward(Quest_Reward_Type.Quest_Reward_Exp);
            if (exp != null)
            {
                role.m_nExp += ((QuestRewardExp)exp).Exp;
                session.Send(new GameMsg_S2C_RefreshExp { nExp = role.m_nExp });
            }
            Dictionary<uint, CQuestItem> items = quest.GetRewardItemsNormal(role.IsBoy);
            if (items != null)
            {
                foreach (CQuestItem item in items.Values)
                {
                    CItemBase given = m_Server.World.GiveItem(role, item.ItemID, item.QuantityRequired, item.ValidTime == 0 ? -1 : item.ValidTime);
                    if (given != null)
                    {
                        ItemsArea.SendSlot(session, (Item_Column)given.m_nColumn, given.m_nIndex, given, 0);
                    }
                }
            }
            session.Send(res);
            session.Send(new GameMsg_S2C_QuestStateChange { m_nQuestID = msg.m_nQuestID, m_nState = HaveAward });
        }
    }
}

// Stand-in for the game server, activities area: the world's announcements (one version; a client that has it is
// told so), the activity center's activities and their rules (written here, as only the server holds them: the
// online-time gifts, the Wish Star exchange, the M-coin spending tiers, the recharge tiers; the medal activities do
// not run), the recharge rules and the long-time recharge stages (real money: a role here has recharged nothing,
// so no recharge reward is reached), the seven-day quests of a new role (fresherquest.bytes: day N asks for N
// songs danced) and the role's buffs (none are given here).
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Quest;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network.Charge;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Network.Quest;

namespace GameServer.Areas
{
    /// <summary>
    /// A role's part in the activities: the online gift it waits for and since when, the M-coins it spent and the
    /// spending tiers taken, its first day in the world, the songs it danced and the seven-day quests rewarded.
    /// </summary>
    public sealed class ActivityLog
    {
        public ushort m_nOnlineIndex = 1;
        public DateTime m_OnlineSince = DateTime.UtcNow;
        public int m_nSpent;
        public readonly HashSet<byte> m_SpendTaken = new HashSet<byte>();
        public DateTime m_FirstDay = DateTime.UtcNow.Date;
        public int m_nSongs;
        public readonly HashSet<ushort> m_FresherTaken = new HashSet<ushort>();
    }

    public sealed class ActivitiesArea : IArea
    {
        const int AnnounceVersion = 1;
        public const uint WishStar = 31024;

        // QuestState values.
        const byte Doing = 3;
        const byte UnAward = 4;
        const byte HaveAward = 5;

        Server m_Server;
        readonly List<CAnnounceInfo> m_Announcements = new List<CAnnounceInfo>();
        readonly StaticDataTable<CFresherQuestDoc> m_Fresher = new StaticDataTable<CFresherQuestDoc>();

        // The online gifts: each after its seconds online (counted from the gift before, or the entry).
        static readonly uint[] s_OnlineWaits = { 60, 300, 900 };
        readonly List<RewardItemAndMoney> m_OnlineGifts = new List<RewardItemAndMoney>();
        readonly List<ItemRewardInfo> m_Exchanges = new List<ItemRewardInfo>();
        readonly List<SpendRewardInfo> m_SpendTiers = new List<SpendRewardInfo>();
        readonly List<ChargeRewardInfo> m_ChargeTiers = new List<ChargeRewardInfo>();
        readonly List<ChargeRuleMsg> m_ChargeRules = new List<ChargeRuleMsg>();
        readonly List<RewardItemElem> m_FirstChargeGifts = new List<RewardItemElem>();
        readonly List<ReChargeRewardParam> m_LongTiers = new List<ReChargeRewardParam>();
        DateTime m_Start, m_End;

        static RewardItemElem Elem(uint nItem, ushort nCount, int nValid)
        {
            return new RewardItemElem { m_nItemID = nItem, m_nCount = nCount, m_nMatune = nValid };
        }

        public void Register(Server server)
        {
            m_Server = server;
            m_Start = DateTime.UtcNow.Date.AddDays(-7);
            m_End = m_Start.AddDays(60);
            m_Announcements.Add(new CAnnounceInfo { m_nAnnounceType = 0, m_strAnnounceTitle = "Welcome", m_strAnnounceContent = "Dance rooms, the mall, friends and couples are open on this server.", m_strDate = DateTime.UtcNow.ToString("yyyy-MM-dd"), m_bIsHot = true });
            m_Announcements.Add(new CAnnounceInfo { m_nAnnounceType = 0, m_strAnnounceTitle = "New songs", m_strAnnounceContent = "Three new songs are in the dance rooms this week.", m_strDate = DateTime.UtcNow.ToString("yyyy-MM-dd"), m_bIsHot = true });
            for (int i = 0; i < s_OnlineWaits.Length; i++)
            {
                RewardItemAndMoney gift = new RewardItemAndMoney { m_nMoney = 100 * (i + 1), m_nBindMoney = i == 2 ? 10 : 0 };
                if (i == 1)
                {
                    gift.m_ListRewardItems.Add(Elem(WishStar, 1, 0));
                }
                m_OnlineGifts.Add(gift);
            }
            m_Exchanges.Add(new ItemRewardInfo { m_nIndex = 1, m_nItemType = WishStar, m_nTarget = 2, m_listItem = { Elem(32001, 1, 0) }, m_nMoney = 100 });
            m_Exchanges.Add(new ItemRewardInfo { m_nIndex = 2, m_nItemType = WishStar, m_nTarget = 5, m_listItem = { Elem(11701, 1, 2592000) }, m_nMoney = 0 });
            m_SpendTiers.Add(new SpendRewardInfo { m_nIndex = 1, m_nTarget = 100, m_nMoney = 500, m_nBindMCoin = 10 });
            m_SpendTiers.Add(new SpendRewardInfo { m_nIndex = 2, m_nTarget = 500, m_listItem = { Elem(32002, 1, 0) }, m_nBindMCoin = 50 });
            m_ChargeTiers.Add(new ChargeRewardInfo { m_nIndex = 1, m_nTarget = 60, m_nMoney = 1000, m_nBindMCoin = 20 });
            m_ChargeTiers.Add(new ChargeRewardInfo { m_nIndex = 2, m_nTarget = 300, m_listItem = { Elem(11701, 1, -1) }, m_nBindMCoin = 100 });
            // M-coins given on a recharge: a tenth more from 60 up, a fifth more from 300 up.
            m_ChargeRules.Add(new ChargeRuleMsg { m_nChargeRangeLower = 60, m_nChargeRangeUpper = 299, m_nChargeMcoinRatio = 10, m_nChargeMoneyRatio = 100 });
            m_ChargeRules.Add(new ChargeRuleMsg { m_nChargeRangeLower = 300, m_nChargeRangeUpper = int.MaxValue, m_nChargeMcoinRatio = 20, m_nChargeMoneyRatio = 200 });
            m_FirstChargeGifts.Add(Elem(11701, 1, -1));
            m_FirstChargeGifts.Add(Elem(32002, 2, 0));
            // The long-time recharge stages: M-coins recharged in all.
            m_LongTiers.Add(new ReChargeRewardParam { m_nRewardIndex = 1, m_nNeedMCoin = 100, m_nMoney = 1000, m_nBindMoney = 20 });
            m_LongTiers.Add(new ReChargeRewardParam { m_nRewardIndex = 2, m_nNeedMCoin = 500, m_RewardList = { Elem(32003, 2, 0) }, m_nBindMoney = 100 });
            m_LongTiers.Add(new ReChargeRewardParam { m_nRewardIndex = 3, m_nNeedMCoin = 2000, m_RewardList = { Elem(11701, 1, -1) }, m_nBindMoney = 300 });

            XQFileStream file = new XQFileStream();
            if (!file.Open(server.World.StaticDir + "fresherquest.bytes") || !m_Fresher.Load(file, "GameServer fresher quests"))
            {
                throw new System.IO.InvalidDataException("cannot read fresherquest.bytes");
            }
            file.Close();

            server.RoleEntered += session =>
            {
                ActivityLog log = session.Role.Get<ActivityLog>();
                log.m_OnlineSince = DateTime.UtcNow;
                // No stage is reached: nothing was recharged.
                session.Send(new GameMsg_S2C_GetLongActingRechargeInfo { m_ReChargeParams = m_LongTiers, m_nRewardLevel = 0 });
                session.Send(new GameMsg_S2C_UnRewardFresherQuest { m_nCount = (ushort)FresherQuests(session.Role).FindAll(q => q.m_nState == UnAward).Count });
            };
            server.On<GameMsg_C2S_GetAnnouncement>((session, msg) =>
            {
                if (msg.m_AnnounceVersion == AnnounceVersion)
                {
                    session.Send(new GameMsg_S2C_AnnoucementUpdated());
                    return;
                }
                session.Send(new GameMsg_S2C_UpdateAnnouncement { m_AnnounceVersion = AnnounceVersion, m_AnnounceList = m_Announcements });
            });
            server.On<GameMsg_C2S_GetAllActivitiesInfo>((session, msg) => session.Send(AllActivities(session.Role)));
            server.On<GameMsg_C2S_GetAllBuff>((session, msg) => session.Send(new GameMsg_S2C_GetAllBuff()));
            server.On<GameMsg_C2S_GetOnlineReward>(OnOnlineReward);
            server.On<GameMsg_C2S_ExchangeItem>(OnExchange);
            server.On<GameMsg_C2S_GetCumulativeSpendReward>(OnSpendReward);
            server.On<GameMsg_C2S_GetCumulativeRechargeReward>((session, msg) =>
            {
                // Nobody recharges here (billing answers unpaid): the tier is never reached.
                session.Send(new GameMsg_S2C_GetCumulativeRechargeRewardFail { m_strError = m_ChargeTiers.Exists(t => t.m_nIndex == msg.m_nLevel) ? "ChargeReward_NotReach" : "ChargeReward_NoLevel" });
            });
            server.On<GameMsg_C2S_GetCumulativeSpendForMedalReward>((session, msg) => session.Send(new GameMsg_S2C_GetCumulativeSpendForMedalRewardFail { m_strError = "Activity_NotOpen" }));
            server.On<GameMsg_C2S_RequestBuyItemGotMedalReward>((session, msg) => session.Send(new GameMsg_S2C_RequestBuyItemGotMedalRewardFail { m_strError = "Activity_NotOpen" }));
            server.On<GameMsg_C2S_GetFirstPaymentRewards>((session, msg) => session.Send(new GameMsg_S2C_GetFirstPaymentRewardsRes { m_RuleList = m_ChargeRules, m_listRewards = m_FirstChargeGifts }));
            server.On<GameMsg_C2S_GetRechargeRewardsRules>((session, msg) => session.Send(new GameMsg_S2C_GetRechargeRewardsRulesSuc { m_RuleList = m_ChargeRules }));
            // The roles that took a long-time recharge reward: none can, having recharged nothing.
            server.On<GameMsg_C2S_GetLongActingRechargeBroadcast>((session, msg) => session.Send(new GameMsg_S2C_GetLongActingRechargeBroadcast()));
            server.On<GameMsg_C2S_GetLongActingRechargeReward>((session, msg) => session.Send(new GameMsg_S2C_GetLongActingRechargeFail { m_ErrorID = ErrNotReached }));
            server.On<GameMsg_C2S_SendFresherQuest>((session, msg) => session.Send(new GameMsg_S2C_SendFresherQuest { m_CurrentQuest = FresherDay(session.Role), m_questList = FresherQuests(session.Role) }));
            server.On<GameMsg_C2S_GetFresherQuestReward>(OnFresherReward);
        }

        const uint ErrNotReached = 1;

        GameMsg_S2C_GetAllActivitiesInfoSuc AllActivities(Role role)
        {
            ActivityLog log = role.Get<ActivityLog>();
            uint nStart = WorldArea.Seconds(m_Start), nEnd = WorldArea.Seconds(m_End);
            GameMsg_S2C_GetAllActivitiesInfoSuc res = new GameMsg_S2C_GetAllActivitiesInfoSuc();
            res.m_OnLineTime.m_ActivityType = (byte)ActivityType.Activity_OnLineTime;
            res.m_OnLineTime.m_strTitle = "Online Gifts";
            res.m_OnLineTime.m_strContent = "Stay online for a gift, then for the next.";
            res.m_OnLineTime.m_ListReward = m_OnlineGifts;
            res.m_OnLineTime.m_CurIndex = log.m_nOnlineIndex;
            res.m_OnLineTime.m_nRemainTime = OnlineRemain(log);

            res.m_ItemReward.m_ActivityType = (byte)ActivityType.Activity_ItemReward;
            res.m_ItemReward.m_nStartTime = nStart;
            res.m_ItemReward.m_nEndTime = nEnd;
            res.m_ItemReward.m_strTitle = "Wish Star Exchange";
            res.m_ItemReward.m_strContent = "Trade Wish Stars for prizes.";
            res.m_ItemReward.m_ItemType = WishStar;
            res.m_ItemReward.m_CoinCount = Held(role, WishStar);
            res.m_ItemReward.m_ListRewardInfo = m_Exchanges;

            res.m_SpendReward.m_ActivityType = (byte)ActivityType.Activity_SpendReward;
            res.m_SpendReward.m_nStartTime = nStart;
            res.m_SpendReward.m_nEndTime = nEnd;
            res.m_SpendReward.m_strTitle = "Spending Gifts";
            res.m_SpendReward.m_strContent = "M-coins spent in the mall bring gifts.";
            res.m_SpendReward.m_nSpendGrandTotal = log.m_nSpent;
            foreach (SpendRewardInfo tier in m_SpendTiers)
            {
                res.m_SpendReward.m_ListSpendInfo.Add(new SpendRewardInfo { m_nIndex = tier.m_nIndex, m_nTarget = tier.m_nTarget, m_listItem = tier.m_listItem, m_nMoney = tier.m_nMoney, m_nBindMCoin = tier.m_nBindMCoin, m_bAlreadyGet = log.m_SpendTaken.Contains(tier.m_nIndex) });
            }

            res.m_ChargeReward.m_ActivityType = (byte)ECumulativeActivityType.ECumulativeActivityType_RechargeReward;
            res.m_ChargeReward.m_nStartTime = nStart;
            res.m_ChargeReward.m_nEndTime = nEnd;
            res.m_ChargeReward.m_strTitle = "Recharge Gifts";
            res.m_ChargeReward.m_strContent = "M-coins recharged bring gifts.";
            res.m_ChargeReward.m_nChargeGrandTotal = 0;
            res.m_ChargeReward.m_ListRewardInfo = m_ChargeTiers;
            return res;
        }

        /// <summary>
        /// How many of the item the role holds in its bag.
        /// </summary>
        public static int Held(Role role, uint nType)
        {
            int n = 0;
            foreach (SortedDictionary<ushort, CItemBase> column in role.m_Items.Values)
            {
                foreach (CItemBase item in column.Values)
                {
                    if (item.m_ItemInfo.m_nType == nType && item.m_nColumn <= (ushort)Item_Column.ItemBagColumn_Desire)
                    {
                        n += item.m_nCount;
                    }
                }
            }
            return n;
        }

        static uint OnlineRemain(ActivityLog log)
        {
            if (log.m_nOnlineIndex == 0)
            {
                return 0;
            }
            double passed = (DateTime.UtcNow - log.m_OnlineSince).TotalSeconds;
            uint nWait = s_OnlineWaits[log.m_nOnlineIndex - 1];
            return passed >= nWait ? 0 : (uint)Math.Ceiling(nWait - passed);
        }

        /// <summary>
        /// Gives the items, gold and bound M-coins to the role, and tells it each change.
        /// </summary>
        public static void Give(Session session, List<RewardItemElem> items, int nMoney, int nBindMoney)
        {
            Role role = session.Role;
            foreach (RewardItemElem elem in items)
            {
                CItemBase item = session.Server.World.GiveItem(role, elem.m_nItemID, elem.m_nCount, elem.m_nMatune == 0 ? -1 : elem.m_nMatune);
                if (item != null)
                {
                    ItemsArea.SendSlot(session, (Item_Column)item.m_nColumn, item.m_nIndex, item, 0);
                }
            }
            if (nMoney > 0)
            {
                role.m_nMoney += (uint)nMoney;
                session.Send(new GameMsg_S2C_RefreshMoney { nMoney = role.m_nMoney });
            }
            if (nBindMoney > 0)
            {
                role.m_nPtBind += (uint)nBindMoney;
                session.Send(new GameMsg_S2C_RefreshPtBind { nPtBind = role.m_nPtBind });
            }
        }

        /// <summary>
        /// Takes that many of the item out of the role's bag (the caller has checked it holds them).
        /// </summary>
        public static void Take(Session session, uint nType, int nCount)
        {
            while (nCount > 0)
            {
                CItemBase item = session.Role.FindItem(nType);
                if (item == null)
                {
                    return;
                }
                ItemsArea.UseUp(session, item);
                nCount--;
            }
        }

        void OnOnlineReward(Session session, GameMsg_C2S_GetOnlineReward msg)
        {
            ActivityLog log = session.Role.Get<ActivityLog>();
            if (log.m_nOnlineIndex == 0)
            {
                session.Send(new GameMsg_S2C_GetOnlineRewardFail { m_strErr = "OnlineReward_AllTaken" });
                return;
            }
            if (OnlineRemain(log) > 0)
            {
                session.Send(new GameMsg_S2C_GetOnlineRewardFail { m_strErr = "OnlineReward_TimeNotReach" });
                return;
            }
            ushort nTaken = log.m_nOnlineIndex;
            RewardItemAndMoney gift = m_OnlineGifts[nTaken - 1];
            Give(session, gift.m_ListRewardItems, gift.m_nMoney, gift.m_nBindMoney);
            log.m_nOnlineIndex = (ushort)(nTaken < m_OnlineGifts.Count ? nTaken + 1 : 0);
            log.m_OnlineSince = DateTime.UtcNow;
            GameMsg_S2C_GetOnlineRewardSuc res = new GameMsg_S2C_GetOnlineRewardSuc { m_CurIndex = nTaken };
            res.m_NextInfo.m_nIndex = log.m_nOnlineIndex;
            res.m_NextInfo.m_nRemainTime = OnlineRemain(log);
            session.Send(res);
        }

        void OnExchange(Session session, GameMsg_C2S_ExchangeItem msg)
        {
            ItemRewardInfo tier = m_Exchanges.Find(t => t.m_nIndex == msg.m_nLevel);
            if (tier == null)
            {
                session.Send(new GameMsg_S2C_ExchangeItemFail { m_strError = "ItemReward_NoLevel" });
                return;
            }
            if (Held(session.Role, tier.m_nItemType) < tier.m_nTarget)
            {
                session.Send(new GameMsg_S2C_ExchangeItemFail { m_strError = "ItemReward_NotEnough" });
                return;
            }
            Take(session, tier.m_nItemType, tier.m_nTarget);
            Give(session, tier.m_listItem, tier.m_nMoney, 0);
            session.Send(new GameMsg_S2C_ExchangeItemSuc { n_nLevel = tier.m_nIndex });
        }

        void OnSpendReward(Session session, GameMsg_C2S_GetCumulativeSpendReward msg)
        {
            ActivityLog log = session.Role.Get<ActivityLog>();
            SpendRewardInfo tier = m_SpendTiers.Find(t => t.m_nIndex == msg.m_nLevel);
            string strError = tier == null ? "SpendReward_NoLevel" : log.m_SpendTaken.Contains(tier.m_nIndex) ? "SpendReward_AlreadyGet" : log.m_nSpent < tier.m_nTarget ? "SpendReward_NotReach" : null;
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_GetCumulativeSpendRewardFail { m_strError = strError });
                return;
            }
            log.m_SpendTaken.Add(tier.m_nIndex);
            Give(session, tier.m_listItem, tier.m_nMoney, tier.m_nBindMCoin);
            session.Send(new GameMsg_S2C_GetCumulativeSpendRewardSuc { n_nLevel = tier.m_nIndex });
        }

        /// <summary>
        /// The role spent M-coins (the mall tells): the spending activity counts them.
        /// </summary>
        public static void Spent(Session session, uint nMCoins)
        {
            ActivityLog log = session.Role.Get<ActivityLog>();
            log.m_nSpent += (int)nMCoins;
            session.Send(new GameMsg_S2C_UpdateCumulativeSpendNum { n_nSpendCount = log.m_nSpent });
        }

        /// <summary>
        /// The role's day of its seven (1 on its first day in the world).
        /// </summary>
        ushort FresherDay(Role role)
        {
            int nDay = (int)(DateTime.UtcNow.Date - role.Get<ActivityLog>().m_FirstDay).TotalDays + 1;
            return (ushort)Math.Min(nDay, m_Fresher.List.Count);
        }

        List<QuestInfo> FresherQuests(Role role)
        {
            ActivityLog log = role.Get<ActivityLog>();
            List<QuestInfo> list = new List<QuestInfo>();
            foreach (CFresherQuestDoc doc in m_Fresher.List)
            {
                QuestInfo info = new QuestInfo();
                info.m_nQuestID = doc.m_QuestID;
                info.m_strName = "Day " + doc.m_nDay;
                info.m_strDes = doc.m_QuestDes;
                // Day N asks for N songs danced.
                QuestTargetSend target = new QuestTargetSend { m_ntype = (byte)Quest_Complete_Type.Quest_Complete_UseMusic, m_nRequireCount = doc.m_nDay, m_nCompleteCount = (uint)Math.Min(log.m_nSongs, doc.m_nDay) };
                info.m_listTarget.Add(target);
                info.m_nTargetCount = 1;
                info.m_nState = log.m_FresherTaken.Contains(doc.m_QuestID) ? HaveAward : target.m_nCompleteCount >= target.m_nRequireCount ? UnAward : Doing;
                list.Add(info);
            }
            return list;
        }

        void OnFresherReward(Session session, GameMsg_C2S_GetFresherQuestReward msg)
        {
            Role role = session.Role;
            CFresherQuestDoc doc = m_Fresher.Get(msg.m_nQuestID);
            QuestInfo quest = FresherQuests(role).Find(q => q.m_nQuestID == msg.m_nQuestID);
            string strError = doc == null ? "FresherQuest_NotFound" : doc.m_QuestID > FresherDay(role) ? "FresherQuest_NotToday" : quest.m_nState == HaveAward ? "Quest_HaveRewardError" : quest.m_nState != UnAward ? "FresherQuest_NotDone" : null;
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_GetFresherQuestRewardFail { m_strError = strError });
                return;
            }
            role.Get<ActivityLog>().m_FresherTaken.Add(doc.m_QuestID);
            foreach (RewardItemAndMoney group in doc.m_listReward)
            {
                // Group 1 is the VIP's.
                if (group.m_nRewardType == 0 || role.m_nVIPLevel > 0)
                {
                    Give(session, group.m_ListRewardItems, group.m_nMoney, group.m_nBindMoney);
                }
            }
            session.Send(new GameMsg_S2C_GetFresherQuestRewardSuc { m_nQuestID = doc.m_QuestID });
            session.Send(new GameMsg_S2C_UnRewardFresherQuest { m_nCount = (ushort)FresherQuests(role).FindAll(q => q.m_nState == UnAward).Count });
        }
    }
}

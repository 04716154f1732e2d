// Stand-in for the game server, activities area: the world's announcements (one version; a client that has it is
// told so), the activity center's activities and their rules (written here, as only the server holds them: the
// online-time gifts, the hourly gifts (at 12:00 and 20:00 each day, to every role in the world), a notice of plain
// text, the invitation code page, the Wish Star exchange, the M-coin spending tiers, the recharge tiers, the mall share (a share of a cloth
// of any position the mall sells; its reward is the social area's first share), the studio share (its rewards are the
// social area's first shares), the medals and their two
// activities (M-coins spent and goods bought in the mall each earn medals, tier by tier, once)), the recharge rules and the long-time recharge stages (real money: a role here has recharged nothing,
// so no recharge reward is reached), the seven-day quests of a new role (fresherquest.bytes: day N asks for N
// songs danced).
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Quest;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network.Charge;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Network.Medal;
using PrideLor.Client.Network.Quest;
using PrideLor.Client.Network.Share;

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
        // The goods bought in the mall (by item type), the medal tiers taken, the medals won and the one worn in
        // each place.
        public readonly Dictionary<uint, int> m_Bought = new Dictionary<uint, int>();
        public readonly HashSet<byte> m_SpendMedalTaken = new HashSet<byte>();
        public readonly HashSet<byte> m_BuyMedalTaken = new HashSet<byte>();
        public readonly List<int> m_Medals = new List<int>();
        public readonly SortedDictionary<byte, int> m_Worn = new SortedDictionary<byte, int>();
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
        readonly List<HourlyOnlineItem> m_HourlyGifts = new List<HourlyOnlineItem>();
        readonly List<byte> m_ShareParts = new List<byte>();
        DateTime m_Start, m_End;

        // The medals: id, the place worn (its type), name and icon, and what earns each (the tiers below).
        static readonly MedalInfo[] s_Medals =
        {
            new MedalInfo { m_nMedalID = 1, m_nType = 1, m_strName = "Spender", m_strIcon = "medal_1" },
            new MedalInfo { m_nMedalID = 2, m_nType = 1, m_strName = "Big Spender", m_strIcon = "medal_2" },
            new MedalInfo { m_nMedalID = 3, m_nType = 2, m_strName = "New Name", m_strIcon = "medal_3" },
            new MedalInfo { m_nMedalID = 4, m_nType = 3, m_strName = "Loud Voice", m_strIcon = "medal_4" },
        };
        // M-coins spent: 100 for medal 1, 500 for medal 2.
        readonly List<CumulativeSpendForMedalRewardData> m_SpendMedalTiers = new List<CumulativeSpendForMedalRewardData>
        {
            new CumulativeSpendForMedalRewardData { m_nLevel = 1, m_nRequiredNum = 100, m_listReward = { 1 } },
            new CumulativeSpendForMedalRewardData { m_nLevel = 2, m_nRequiredNum = 500, m_listReward = { 2 } },
        };
        // Goods bought: a rename card for medal 3, two small speakers for medal 4.
        readonly List<BuyItemGotMedalRewardData> m_BuyMedalTiers = new List<BuyItemGotMedalRewardData>
        {
            new BuyItemGotMedalRewardData { m_nLevel = 1, m_nItemType = 31003, m_nItemCount = 1, m_listReward = { 3 } },
            new BuyItemGotMedalRewardData { m_nLevel = 2, m_nItemType = 32001, m_nItemCount = 2, m_listReward = { 4 } },
        };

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
            // M-coins given on a recharge: a tenth more from 60 up, a fifth more from 300 up (an upper bound of -1 is none).
            m_ChargeRules.Add(new ChargeRuleMsg { m_nChargeRangeLower = 60, m_nChargeRangeUpper = 299, m_nChargeMcoinRatio = 10, m_nChargeMoneyRatio = 100 });
            m_ChargeRules.Add(new ChargeRuleMsg { m_nChargeRangeLower = 300, m_nChargeRangeUpper = -1, m_nChargeMcoinRatio = 20, m_nChargeMoneyRatio = 200 });
            m_FirstChargeGifts.Add(Elem(11701, 1, -1));
            m_FirstChargeGifts.Add(Elem(32002, 2, 0));
            // The long-time recharge stages: M-coins recharged in all.
            m_LongTiers.Add(new ReChargeRewardParam { m_nRewardIndex = 1, m_nNeedMCoin = 100, m_nMoney = 1000, m_nBindMoney = 20 });
            m_LongTiers.Add(new ReChargeRewardParam { m_nRewardIndex = 2, m_nNeedMCoin = 500, m_RewardList = { Elem(32003, 2, 0) }, m_nBindMoney = 100 });
            m_LongTiers.Add(new ReChargeRewardParam { m_nRewardIndex = 3, m_nNeedMCoin = 2000, m_RewardList = { Elem(11701, 1, -1) }, m_nBindMoney = 300 });

            m_HourlyGifts.Add(new HourlyOnlineItem { m_datetimeStart = m_Start, m_datetimeEnd = m_End, m_nTriggerHour = 12, m_nTriggerMin = 0, m_nMoney = 200, m_listItem = { Elem(WishStar, 1, 0) } });
            m_HourlyGifts.Add(new HourlyOnlineItem { m_datetimeStart = m_Start, m_datetimeEnd = m_End, m_nTriggerHour = 20, m_nTriggerMin = 0, m_nMoney = 300 });
            foreach (HourlyOnlineItem gift in m_HourlyGifts)
            {
                ScheduleHourly(gift);
            }
            foreach (CItemInfo info in server.World.Items.List)
            {
                if (info.IsCloth() && !m_ShareParts.Contains(info.GetClothPos()))
                {
                    m_ShareParts.Add(info.GetClothPos());
                }
            }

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
                SendMedals(session);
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
            server.On<GameMsg_C2S_GetAllActivitiesInfo>((session, msg) =>
            {
                session.Send(BindActivity());
                session.Send(AllActivities(session.Role));
            });
            server.On<GameMsg_C2S_GetOnlineReward>(OnOnlineReward);
            server.On<GameMsg_C2S_ExchangeItem>(OnExchange);
            server.On<GameMsg_C2S_GetCumulativeSpendReward>(OnSpendReward);
            server.On<GameMsg_C2S_GetCumulativeRechargeReward>((session, msg) =>
            {
                // Nobody recharges here (billing answers unpaid): the tier is never reached. The game shows the error as
                // sent.
                ChargeRewardInfo tier = m_ChargeTiers.Find(t => t.m_nIndex == msg.m_nLevel);
                session.Send(new GameMsg_S2C_GetCumulativeRechargeRewardFail { m_strError = tier != null ? "Recharge " + tier.m_nTarget + " M-coins in all for that gift." : "There is no such recharge gift." });
            });
            server.On<GameMsg_C2S_GetCumulativeSpendForMedalReward>(OnSpendMedal);
            server.On<GameMsg_C2S_RequestBuyItemGotMedalReward>(OnBuyMedal);
            server.On<GameMsg_C2S_GetFirstPaymentRewards>((session, msg) => session.Send(new GameMsg_S2C_GetFirstPaymentRewardsRes { m_RuleList = m_ChargeRules, m_listRewards = m_FirstChargeGifts }));
            server.On<GameMsg_C2S_GetRechargeRewardsRules>((session, msg) => session.Send(new GameMsg_S2C_GetRechargeRewardsRulesSuc { m_RuleList = m_ChargeRules }));
            // The roles that took a long-time recharge reward: none can, having recharged nothing.
            server.On<GameMsg_C2S_GetLongActingRechargeBroadcast>((session, msg) => session.Send(new GameMsg_S2C_GetLongActingRechargeBroadcast()));
            server.On<GameMsg_C2S_GetLongActingRechargeReward>((session, msg) => session.Send(new GameMsg_S2C_GetLongActingRechargeFail { m_ErrorID = ErrNotReached }));
            server.On<GameMsg_C2S_SendFresherQuest>((session, msg) => session.Send(new GameMsg_S2C_SendFresherQuest { m_CurrentQuest = FresherDay(session.Role), m_questList = FresherQuests(session.Role) }));
            server.On<GameMsg_C2S_GetFresherQuestReward>(OnFresherReward);
        }

        const uint ErrNotReached = 1;

        // The invitation code page, listed with the other activities (before them, so that the list they bring has it):
        // a role binds another's code there (SocialArea), once.
        static GameMsg_S2C_GetBindInfoSuc BindActivity()
        {
            GameMsg_S2C_GetBindInfoSuc res = new GameMsg_S2C_GetBindInfoSuc();
            res.m_BindInvitationCode.m_ActivityType = (byte)ActivityType.Activity_BindActivation;
            res.m_BindInvitationCode.m_Title = "Invitation Code";
            res.m_BindInvitationCode.m_Content = "Type the invitation code of the friend who brought you into the game.";
            return res;
        }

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

            res.m_HourlyOnline.m_ActivityType = (byte)ActivityType.Activity_HourlyOnline;
            res.m_HourlyOnline.m_strTitle = "Hourly Gifts";
            res.m_HourlyOnline.m_strContent = "Be in the world at 12:00 or 20:00 for a gift.";
            res.m_HourlyOnline.m_ListHourlyOnlineInfo = m_HourlyGifts;

            res.m_PlainText.m_ActivityType = (byte)ActivityType.Activity_PlainText;
            res.m_PlainText.m_strTitle = "Dance Week";
            res.m_PlainText.m_strContent = "All week long the dance rooms give more experience. Bring your friends!";

            res.m_MallShareActivityInfo.m_ActivityType = (byte)ActivityType.Activity_MallShare;
            res.m_MallShareActivityInfo.m_IsOpenShare = true;
            res.m_MallShareActivityInfo.m_IsAlreadyGet = !m_Server.Area<SocialArea>().CanShareFirst(role, (byte)ShareUIFlag.Mall);
            res.m_MallShareActivityInfo.m_listRewardPart = m_ShareParts;
            CMallShareActivity share = res.m_MallShareActivityInfo.m_MallShareInfo;
            share.m_nStartTime = nStart;
            share.m_nEndTime = nEnd;
            share.m_strTitle = "Show Your Style";
            share.m_strContent = "Share a cloth you try on in the mall.";
            share.m_strActionName = "Share";
            share.m_strShareText = "Look what I found in the mall!";
            share.m_RewordList.Add(new RewardItemMall { m_nRewardDescription = "Your first share", m_RewordShareStr = SocialArea.ShareReward + " bound M-coins" });

            // The studio share: a photo studio's photo shared; its rewards are the social area's first shares (that of a
            // studio photo, and a role's first share of any kind, which that share may be).
            res.m_StudioShareActivitiInfo.m_ActivityType = (byte)ActivityType.Activity_StudioShare;
            res.m_StudioShareActivitiInfo.m_ActivityOpen = true;
            CStudioShareActivity studio = res.m_StudioShareActivitiInfo.m_StudioShareInfo;
            studio.m_strTitle = "Studio Snapshots";
            studio.m_strContent = "Share a photo you take in a photo studio.";
            studio.m_strShareText = "A photo from my studio!";
            studio.m_RewordList.Add(new RewardItemStudio { m_nRewardDescription = "Your first studio photo shared", m_ListStudioReward = { new RewardItemAndMoney { m_nBindMoney = SocialArea.ShareReward } } });
            studio.m_RewordList.Add(new RewardItemStudio { m_nRewardDescription = "Your first share of all", m_ListStudioReward = { new RewardItemAndMoney { m_nBindMoney = SocialArea.ShareReward } } });

            res.m_proprietaryInfo.m_ActivityType = (byte)ActivityType.Activity_Proprietary;
            res.m_proprietaryInfo.m_strTitle = "Welcome Gift";
            res.m_proprietaryInfo.m_strContent = "Every new dancer may take one welcome gift.";

            res.m_MedalSpendActivitiInfo.m_ActivityType = (byte)ActivityType.Activity_SpendMedalReward;
            res.m_MedalSpendActivitiInfo.m_nOpenTime = nStart;
            res.m_MedalSpendActivitiInfo.m_nCloseTime = nEnd;
            res.m_MedalSpendActivitiInfo.m_strTitle = "Medals for Spenders";
            res.m_MedalSpendActivitiInfo.m_strContent = "M-coins spent in the mall earn medals.";
            res.m_MedalSpendActivitiInfo.m_nCumulativeAmount = log.m_nSpent;
            foreach (CumulativeSpendForMedalRewardData tier in m_SpendMedalTiers)
            {
                res.m_MedalSpendActivitiInfo.m_listReward.Add(new CumulativeSpendForMedalRewardData { m_nLevel = tier.m_nLevel, m_nRequiredNum = tier.m_nRequiredNum, m_listReward = tier.m_listReward, m_bHasReceived = log.m_SpendMedalTaken.Contains(tier.m_nLevel) });
            }

            res.m_MedalBuyItemActivitiInfo.m_ActivityType = (byte)ActivityType.Activity_MedalBuyPackage;
            res.m_MedalBuyItemActivitiInfo.m_nOpenTime = nStart;
            res.m_MedalBuyItemActivitiInfo.m_nCloseTime = nEnd;
            res.m_MedalBuyItemActivitiInfo.m_strTitle = "Medals for Shoppers";
            res.m_MedalBuyItemActivitiInfo.m_strContent = "Goods bought in the mall earn medals.";
            foreach (BuyItemGotMedalRewardData tier in m_BuyMedalTiers)
            {
                res.m_MedalBuyItemActivitiInfo.m_listReward.Add(new BuyItemGotMedalRewardData { m_nLevel = tier.m_nLevel, m_nItemType = tier.m_nItemType, m_nItemCount = tier.m_nItemCount, m_nCurrentCount = (ushort)Bought(log, tier.m_nItemType), m_listReward = tier.m_listReward, m_bHasReceived = log.m_BuyMedalTaken.Contains(tier.m_nLevel) });
            }
            return res;
        }

        #region hourly gifts
        void ScheduleHourly(HourlyOnlineItem gift)
        {
            DateTime now = DateTime.UtcNow;
            DateTime at = now.Date.AddHours(gift.m_nTriggerHour).AddMinutes(gift.m_nTriggerMin);
            if (at <= now)
            {
                at = at.AddDays(1);
            }
            m_Server.After((at - now).TotalSeconds, () =>
            {
                GiveHourly(gift);
                ScheduleHourly(gift);
            });
        }

        /// <summary>
        /// An hourly gift's time came: every role in the world takes it (within the activity's days).
        /// </summary>
        public void GiveHourly(HourlyOnlineItem gift)
        {
            DateTime now = DateTime.UtcNow;
            if (now < gift.m_datetimeStart || now > gift.m_datetimeEnd)
            {
                return;
            }
            foreach (Session session in m_Server.InWorld())
            {
                Give(session, gift.m_listItem, gift.m_nMoney, 0);
                session.Send(new GameMsg_S2C_InTimeOnlineReward { m_nRewardHour = gift.m_nTriggerHour, m_nRewardMinute = gift.m_nTriggerMin, m_nRewardMoney = gift.m_nMoney, m_RewardItemList = gift.m_listItem });
            }
        }

        public List<HourlyOnlineItem> HourlyGifts
        {
            get { return m_HourlyGifts; }
        }
        #endregion

        #region medals
        static int Bought(ActivityLog log, uint nType)
        {
            int n;
            log.m_Bought.TryGetValue(nType, out n);
            return n;
        }

        /// <summary>
        /// The role bought goods in the mall (the mall tells): the medal activity counts them.
        /// </summary>
        public static void Bought(Session session, uint nType, int nCount)
        {
            ActivityLog log = session.Role.Get<ActivityLog>();
            log.m_Bought[nType] = Bought(log, nType) + nCount;
            foreach (BuyItemGotMedalRewardData tier in session.Server.Area<ActivitiesArea>().m_BuyMedalTiers)
            {
                if (tier.m_nItemType == nType)
                {
                    session.Send(new GameMsg_S2C_UpdateBuyItemGotMedalCurrentCount { m_nIndex = tier.m_nLevel, m_nCurrentCount = (ushort)Math.Min(ushort.MaxValue, log.m_Bought[nType]) });
                }
            }
        }

        // Each medal's condition and the role's progress (from the tier that gives it).
        List<MedalConditionInfo> Conditions(ActivityLog log)
        {
            List<MedalConditionInfo> list = new List<MedalConditionInfo>();
            foreach (CumulativeSpendForMedalRewardData tier in m_SpendMedalTiers)
            {
                foreach (int nMedal in tier.m_listReward)
                {
                    list.Add(new MedalConditionInfo { m_nMedalID = nMedal, m_strCondition = "Spend " + tier.m_nRequiredNum + " M-coins in the mall.", m_nCurProgress = Math.Min(log.m_nSpent, tier.m_nRequiredNum), m_nMaxProgress = tier.m_nRequiredNum, m_bHasGet = log.m_Medals.Contains(nMedal) });
                }
            }
            foreach (BuyItemGotMedalRewardData tier in m_BuyMedalTiers)
            {
                CItemInfo info = m_Server.World.Items.Get(tier.m_nItemType);
                foreach (int nMedal in tier.m_listReward)
                {
                    list.Add(new MedalConditionInfo { m_nMedalID = nMedal, m_strCondition = "Buy " + tier.m_nItemCount + " x " + info.m_strName + " in the mall.", m_nCurProgress = Math.Min(Bought(log, tier.m_nItemType), tier.m_nItemCount), m_nMaxProgress = tier.m_nItemCount, m_bHasGet = log.m_Medals.Contains(nMedal) });
                }
            }
            return list;
        }

        static MedalInfoCardKeys Key(int nMedal)
        {
            MedalInfo medal = Array.Find(s_Medals, m => m.m_nMedalID == nMedal);
            return new MedalInfoCardKeys { m_nMedalId = medal.m_nMedalID, m_nType = medal.m_nType, m_strIcon = medal.m_strIcon };
        }

        // The medals at world entry: all of them, their conditions, the role's handbook (the medals won), those worn
        // and those shown.
        void SendMedals(Session session)
        {
            ActivityLog log = session.Role.Get<ActivityLog>();
            session.Send(new GameMsg_S2C_GetMedalInfo { m_listInfos = new List<MedalInfo>(s_Medals) });
            session.Send(new GameMSg_S2C_GetMedalConditionInfo { m_listConditionInfo = Conditions(log) });
            session.Send(new GameMsg_S2C_MedalHandBook { m_listKeys = log.m_Medals.ConvertAll(Key) });
            GameMsg_S2C_Medal_ActivityInfo worn = new GameMsg_S2C_Medal_ActivityInfo();
            foreach (int nMedal in log.m_Worn.Values)
            {
                worn.m_listKeys.Add(Key(nMedal));
            }
            session.Send(worn);
            session.Send(new GameMsg_S2C_Medal_Init { m_listOnShow = new List<int>(log.m_Worn.Values) });
        }

        // The tier's medals are the role's: each is worn in its place (in place of the one there), and the role hears
        // each, then its handbook and conditions.
        void WinMedals(Session session, List<int> medals)
        {
            ActivityLog log = session.Role.Get<ActivityLog>();
            foreach (int nMedal in medals)
            {
                MedalInfo medal = Array.Find(s_Medals, m => m.m_nMedalID == nMedal);
                if (!log.m_Medals.Contains(nMedal))
                {
                    log.m_Medals.Add(nMedal);
                }
                log.m_Worn[medal.m_nType] = nMedal;
                session.Send(new GameMsg_S2C_Medal_GetConditionReward { m_nErrorCode = (int)eMedalGetConditionReward.eMedalGetConditionRewardSuccess, m_nMedalType = medal.m_nType, m_nMedalID = nMedal });
            }
            session.Send(new GameMsg_S2C_MedalHandBook { m_listKeys = log.m_Medals.ConvertAll(Key) });
            session.Send(new GameMSg_S2C_GetMedalConditionInfo { m_listConditionInfo = Conditions(log) });
        }

        // Errors (the game shows them as sent): no such tier, taken already, not reached yet.
        void OnSpendMedal(Session session, GameMsg_C2S_GetCumulativeSpendForMedalReward msg)
        {
            ActivityLog log = session.Role.Get<ActivityLog>();
            CumulativeSpendForMedalRewardData tier = m_SpendMedalTiers.Find(t => t.m_nLevel == msg.m_nLevel);
            string strError = tier == null ? "There is no such medal tier." : log.m_SpendMedalTaken.Contains(tier.m_nLevel) ? "You took that medal already." : log.m_nSpent < tier.m_nRequiredNum ? "Spend " + (tier.m_nRequiredNum - log.m_nSpent) + " more M-coins for that medal." : null;
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_GetCumulativeSpendForMedalRewardFail { m_strError = strError });
                return;
            }
            log.m_SpendMedalTaken.Add(tier.m_nLevel);
            WinMedals(session, tier.m_listReward);
            session.Send(new GameMsg_S2C_GetCumulativeSpendForMedalRewardSuc { n_nLevel = tier.m_nLevel });
        }

        void OnBuyMedal(Session session, GameMsg_C2S_RequestBuyItemGotMedalReward msg)
        {
            ActivityLog log = session.Role.Get<ActivityLog>();
            BuyItemGotMedalRewardData tier = m_BuyMedalTiers.Find(t => t.m_nLevel == msg.m_nIndex);
            string strError = tier == null ? "There is no such medal tier." : log.m_BuyMedalTaken.Contains(tier.m_nLevel) ? "You took that medal already." : Bought(log, tier.m_nItemType) < tier.m_nItemCount ? "Buy " + (tier.m_nItemCount - Bought(log, tier.m_nItemType)) + " more for that medal." : null;
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_RequestBuyItemGotMedalRewardFail { m_strError = strError });
                return;
            }
            log.m_BuyMedalTaken.Add(tier.m_nLevel);
            WinMedals(session, tier.m_listReward);
            session.Send(new GameMsg_S2C_RequestBuyItemGotMedalRewardSuc { m_nIndex = tier.m_nLevel });
        }
        #endregion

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

        // Errors (the game shows them as sent): no such exchange, too few of its item.
        void OnExchange(Session session, GameMsg_C2S_ExchangeItem msg)
        {
            ItemRewardInfo tier = m_Exchanges.Find(t => t.m_nIndex == msg.m_nLevel);
            if (tier == null)
            {
                session.Send(new GameMsg_S2C_ExchangeItemFail { m_strError = "There is no such exchange." });
                return;
            }
            if (Held(session.Role, tier.m_nItemType) < tier.m_nTarget)
            {
                string strItem = m_Server.World.Items.Get(tier.m_nItemType).m_strName;
                session.Send(new GameMsg_S2C_ExchangeItemFail { m_strError = "That exchange takes " + strItem + " x" + tier.m_nTarget + "; you have " + Held(session.Role, tier.m_nItemType) + "." });
                return;
            }
            Take(session, tier.m_nItemType, tier.m_nTarget);
            Give(session, tier.m_listItem, tier.m_nMoney, 0);
            session.Send(new GameMsg_S2C_ExchangeItemSuc { n_nLevel = tier.m_nIndex });
        }

        // Errors (the game shows them as sent): no such tier, taken already, not reached yet.
        void OnSpendReward(Session session, GameMsg_C2S_GetCumulativeSpendReward msg)
        {
            ActivityLog log = session.Role.Get<ActivityLog>();
            SpendRewardInfo tier = m_SpendTiers.Find(t => t.m_nIndex == msg.m_nLevel);
            string strError = tier == null ? "There is no such spending gift." : log.m_SpendTaken.Contains(tier.m_nIndex) ? "You took that gift already." : log.m_nSpent < tier.m_nTarget ? "Spend " + (tier.m_nTarget - log.m_nSpent) + " more M-coins in the mall for that gift." : null;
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

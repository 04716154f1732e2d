// The activities from the world against the server stand-in: the activity center's list and rewards, the recharge
// windows (unpaid: no recharge reward is reached), the seven-day quests, the festival and the luck draw.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using GameServer;
using GameServer.Areas;
using PrideLor.Client.Common;
using PrideLor.Client.Logic.Charge;
using PrideLor.Client.Logic.LuckDraw;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Network.Quest;
using PrideLor.Client.Network.Login;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class ActivityTests
    {
        // The game in the world (as an earlier test left it, else logged in now with a role another client made).
        static readonly Lazy<bool> s_InWorld = new Lazy<bool>(() => EnterWorld("Acts" + Environment.ProcessId));

        // The server's record of the game's role.
        static Role MyRole()
        {
            Assert.True(s_InWorld.Value);
            return Harness.Server.World.FindRole(NewPlayer.MainPlayer.RoleAttr.RoleID);
        }

        static string Tips()
        {
            return Harness.Run("tree TipsBoxControl");
        }

        static ActivityCenterUI_Control Center()
        {
            return Harness.Player.Find("UI_ActivityCenter").GetComponent<ActivityCenterUI_Control>();
        }

        // The activity window (the world's building) asks for what runs; its gift button opens the center.
        static void OpenCenter()
        {
            AllActivityData.m_AllActList.Clear();
            Harness.Run("send map_of_World OnNoticeClick");
            Assert.True(Until(() => AllActivityData.m_AllActList.Count > 0));
            Harness.Run("click UI_Activity/m_BtnGift");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_ActivityCenter)));
        }

        // The center closed, the activity window leads back to the world.
        static void CloseCenter()
        {
            Harness.Run("click UI_ActivityCenter/m_BtnClose");
            Harness.Run("click UI_Activity/m_BtnReturn");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
        }

        // The center lists what runs; the first online gift, once its minute has passed, comes with its gold and the
        // next gift's wait.
        [Fact]
        public void TheActivityCenterListsWhatRunsAndGivesTheOnlineGift()
        {
            Role role = MyRole();
            lock (Harness.Server.Lock)
            {
                role.Get<ActivityLog>().m_nOnlineIndex = 1;
                role.Get<ActivityLog>().m_OnlineSince = DateTime.UtcNow.AddMinutes(-2);
            }
            OpenCenter();
            byte[] running = Array.ConvertAll(AllActivityData.m_AllActList.ToArray(), a => a.m_ActivityType);
            Assert.Equal(new[] { (byte)ActivityType.Activity_ChargeReward, (byte)ActivityType.Activity_ItemReward, (byte)ActivityType.Activity_HourlyOnline, (byte)ActivityType.Activity_PlainText, (byte)ActivityType.Activity_OnLineTime, (byte)ActivityType.Activity_BindActivation, (byte)ActivityType.Activity_Proprietary, (byte)ActivityType.Activity_MallShare, (byte)ActivityType.Activity_StudioShare, (byte)ActivityType.Activity_SpendReward, (byte)ActivityType.Activity_SpendMedalReward, (byte)ActivityType.Activity_MedalBuyPackage }, running);
            Assert.True(AllActivityData.m_OnLineTimeInfo.CanGetReward());

            uint nMoney = NewPlayer.MainPlayer.RoleAttr.Money;
            Harness.Run("click UI_ActivityCenter/m_ActList/m_ActGrid/m_Preb(Clone)[4]");
            Assert.True(Until(() => Harness.Player.Find("UI_ActivityCenter/m_OnLineTime") != null));
            Harness.Run("click UI_ActivityCenter/m_OnLineTime/m_GetBtn");
            Assert.True(Until(() => AllActivityData.m_OnLineTimeInfo.m_CurIndex == 2));
            Assert.True(Until(() => NewPlayer.MainPlayer.RoleAttr.Money == nMoney + 100));
            Assert.False(AllActivityData.m_OnLineTimeInfo.CanGetReward());

            // The second waits its five minutes: the button is off, the server refuses it too.
            Assert.True(Until(() => Harness.Run("tree UI_ActivityCenter/m_OnLineTime/m_GetBtn").Contains("button=off")));
            Center().RequestGetOnLineTimeReward();
            Assert.True(Until(() => Tips().Contains(SystemTips.GetTipsContent("OnlineReward_TimeNotReach"))));
            Assert.Equal(2, role.Get<ActivityLog>().m_nOnlineIndex);
            CloseCenter();
        }

        // The welcome gift's page takes its gift (gold and a rename card) by its button, once: a second tap is refused.
        [Fact]
        public void TheWelcomeGiftIsTakenFromItsPageOnce()
        {
            _ = MyRole();
            OpenCenter();
            int nEntry = AllActivityData.m_AllActList.FindIndex(a => a.m_ActivityType == (byte)ActivityType.Activity_Proprietary);
            Harness.Run("click UI_ActivityCenter/m_ActList/m_ActGrid/m_Preb(Clone)[" + nEntry + "]");
            Assert.True(Until(() => Harness.Player.Find("UI_ActivityCenter/m_proprietary") != null));
            uint nMoney = NewPlayer.MainPlayer.RoleAttr.Money;
            Harness.Run("click UI_ActivityCenter/m_proprietary/m_GetBtn");
            Assert.True(Until(() => Tips().Contains(SystemTips.GetTipsContent("Proprietary_GetSuc"))));
            Assert.Equal(nMoney + 500, NewPlayer.MainPlayer.RoleAttr.Money);
            Harness.Run("click TipsBoxControl/m_OkButton");
            Harness.Run("click UI_ActivityCenter/m_proprietary/m_GetBtn");
            Assert.True(Until(() => Tips().Contains(SystemTips.GetTipsContent("Proprietary_Taken"))));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Assert.Equal(nMoney + 500, NewPlayer.MainPlayer.RoleAttr.Money);
            CloseCenter();
        }

        // Opened again when fewer activities run (the server's list is shorter than the center's entries), the center
        // lists only those, and the online gift taken there redraws the list without a fault.
        [Fact]
        public void TheCenterOpenedAgainOnAShorterListGivesTheOnlineGift()
        {
            Role role = MyRole();
            OpenCenter();
            CloseCenter();
            lock (Harness.Server.Lock)
            {
                role.Get<ActivityLog>().m_nOnlineIndex = 1;
                role.Get<ActivityLog>().m_OnlineSince = DateTime.UtcNow.AddMinutes(-2);
            }
            int nLog = Harness.Log.Count;
            AllActivityData.m_AllActList.Clear();
            Harness.Run("send map_of_World OnNoticeClick");
            Assert.True(Until(() => AllActivityData.m_AllActList.Count > 3));
            // The server's list now holds the online gifts and the week's notice (the invitation code page comes apart).
            GameMsg_S2C_GetAllActivitiesInfoSuc running = new GameMsg_S2C_GetAllActivitiesInfoSuc();
            running.m_OnLineTime.m_ActivityType = (byte)ActivityType.Activity_OnLineTime;
            running.m_OnLineTime.m_ListReward.Add(new RewardItemAndMoney { m_nMoney = 100 });
            running.m_OnLineTime.m_CurIndex = 1;
            running.m_PlainText.m_ActivityType = (byte)ActivityType.Activity_PlainText;
            lock (Harness.Server.Lock) Harness.Server.SessionOf(role.m_nRoleID).Send(running);
            Assert.True(Until(() => AllActivityData.m_AllActList.Count == 3));
            Harness.Run("click UI_Activity/m_BtnGift");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_ActivityCenter)));

            uint nMoney = NewPlayer.MainPlayer.RoleAttr.Money;
            int nEntry = AllActivityData.m_AllActList.FindIndex(a => a.m_ActivityType == (byte)ActivityType.Activity_OnLineTime);
            Harness.Run("click UI_ActivityCenter/m_ActList/m_ActGrid/m_Preb(Clone)[" + nEntry + "]");
            Assert.True(Until(() => Harness.Player.Find("UI_ActivityCenter/m_OnLineTime") != null));
            Harness.Run("click UI_ActivityCenter/m_OnLineTime/m_GetBtn");
            Assert.True(Until(() => AllActivityData.m_OnLineTimeInfo.m_CurIndex == 2));
            Assert.True(Until(() => NewPlayer.MainPlayer.RoleAttr.Money == nMoney + 100));
            Harness.Run("wait 0.2");
            Harness.NoExceptionSince(nLog);
            Assert.Equal(3, Harness.Player.Find("UI_ActivityCenter/m_ActList/m_ActGrid").GetComponentsInChildren<ActivityItem>().Length);
            CloseCenter();
        }

        // The studio share's page lists its two rewards (the first shares' bound M-coins); its VIP button opens the VIP
        // window over the center, and its studio button leaves the center for the studio building.
        [Fact]
        public void TheStudioSharePageListsItsRewardsAndOpensTheVIPWindowAndTheStudio()
        {
            _ = MyRole();
            int nLog = Harness.Log.Count;
            OpenCenter();
            int nEntry = AllActivityData.m_AllActList.FindIndex(a => a.m_ActivityType == (byte)ActivityType.Activity_StudioShare);
            Harness.RunOk("click UI_ActivityCenter/m_ActList/m_ActGrid/m_Preb(Clone)[" + nEntry + "]");
            string rows = "UI_ActivityCenter/m_StudioShare/m_Parent/m_RewardLevPrefab(Clone)";
            Assert.True(Until(() => Harness.Run("tree " + rows + "[1]").Contains("m_RewardTarget label=\"Your first share of all\"")));
            Assert.Contains("m_RewardTarget label=\"Your first studio photo shared\"", Harness.Run("tree " + rows));
            Assert.Contains("m_OtherLabel label=\"x" + SocialArea.ShareReward + "\"", Harness.Run("tree " + rows + "/m_RewardsGrid"));

            Harness.RunOk("click UI_ActivityCenter/m_StudioShare/m_BtnOpenVip");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_VIP)));
            Harness.RunOk("click UI_VIP/m_BtnClose");
            Harness.RunOk("click UI_ActivityCenter/m_StudioShare/m_BtnGoToStudio");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Studio_Create) && !UIMgr.IsUIShowing(UIFlag.UI_ActivityCenter)));
            Harness.RunOk("click UI_Studio_Create/m_BtnClose");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
            Harness.NoExceptionSince(nLog);
        }

        // The online gift's wait counts a part of a second as a whole one, so its button lights only once the server,
        // which counts the time up, takes the tap.
        [Fact]
        public void TheOnlineGiftIsOfferedOnlyOnceItsWholeWaitHasPassed()
        {
            OnLineTimeRewardInfo info = new OnLineTimeRewardInfo();
            info.SetNextReward(new OnLineRewardInfo { m_nIndex = 1, m_nRemainTime = 5 });
            Harness.Run("wait 0.5");
            Assert.Equal(5u, info.GetRemainTime());
            Harness.Run("wait 4.6");
            Assert.True(info.CanGetReward());
        }

        // The activity window from the world: its briefs open the announcements on the one tapped, and a row of
        // the announcements shows its own.
        [Fact]
        public void TheActivityWindowsBriefsOpenTheAnnouncements()
        {
            _ = MyRole();
            int nLog = Harness.Log.Count;
            Harness.Run("send map_of_World OnNoticeClick");
            string brief = "UI_Activity/m_BriefList/m_BriGrid/m_ItemPreb(Clone)";
            Assert.True(Until(() => Harness.Run("tree " + brief + "[1]").Contains("m_Brief label=\"New songs\"")));
            Harness.Run("click " + brief + "[1]");
            Assert.True(Until(() => Harness.Run("tree UI_Activity/annsTab/m_Title").Contains("label=\"New songs\"")));
            Harness.Run("click UI_Activity/annsTab/m_AnnounceItemList/m_AnnounceGrid/m_Preb(Clone)");
            Assert.Contains("label=\"Welcome\"", Harness.Run("tree UI_Activity/annsTab/m_Title"));
            Harness.Run("click UI_Activity/annsTab/m_BtnClose");
            Assert.DoesNotContain(Harness.Log.GetRange(nLog, Harness.Log.Count - nLog), l => l.StartsWith("EXCEPTION") || l.Contains("max per line is 0"));
            Harness.Run("click UI_Activity/m_BtnReturn");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
        }

        // A picture of the activity window's banner, swiped, puts the banner on it, and tapped opens the event center on
        // its event's page; an entry of the center tapped opens its own.
        [Fact]
        public void TheBannerOpensTheCenterWhereAnEntryOpensItsPage()
        {
            _ = MyRole();
            Harness.Run("send map_of_World OnNoticeClick");
            string picture = "UI_Activity/m_PicList/m_DragGrid/m_ItemPreb(Clone)";
            Assert.True(Until(() => Harness.Player.Find(picture + "[1]") != null && AllActivityData.m_AllActList.Count > 1));
            // The banner's dots stand in reverse order; the third picture's dot moves the banner to it.
            Harness.Run("click UI_Activity/m_SpotList/m_SimpleGrid/m_GoSpotPrefab(Clone)[" + (AllActivityData.m_AllActList.Count - 3) + "]");
            Assert.Equal(2, Harness.Player.Find("UI_Activity/m_PicList").GetComponent<ActivityUI_PictureList>().m_index);
            // A swipe let go on the first picture puts the banner's index and its dot there.
            Harness.Run("send " + picture + " OnPress true");
            Harness.Run("send " + picture + " OnDrag 100,0");
            Harness.Run("send " + picture + " OnPress false");
            Assert.Equal(0, Harness.Player.Find("UI_Activity/m_PicList").GetComponent<ActivityUI_PictureList>().m_index);
            Assert.Contains("checkbox=on", Harness.Run("tree UI_Activity/m_SpotList/m_SimpleGrid/m_GoSpotPrefab(Clone)[" + (AllActivityData.m_AllActList.Count - 1) + "]"));
            Harness.Run("click " + picture + "[1]");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_ActivityCenter)));
            Assert.True(Until(() => Harness.Player.Find("UI_ActivityCenter/m_ItemReward") != null));
            // The fifth entry (from 0: charge, item, hourly, plain text, online time) is the online-time gift.
            Harness.Run("click UI_ActivityCenter/m_ActList/m_ActGrid/m_Preb(Clone)[4]");
            Assert.True(Until(() => Harness.Player.Find("UI_ActivityCenter/m_OnLineTime") != null));
            Assert.Null(Harness.Player.Find("UI_ActivityCenter/m_ItemReward"));
            UIMgr.HideUI(UIFlag.UI_ActivityCenter);
            Harness.Run("click UI_Activity/m_BtnReturn");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
        }

        // Two Wish Stars buy the first exchange tier (a speaker and gold); with none left the tier is refused.
        [Fact]
        public void WishStarsBuyTheirExchangeTierAndTooFewAreRefused()
        {
            Role role = MyRole();
            lock (Harness.Server.Lock)
            {
                ActivitiesArea.Take(Harness.Server.SessionOf(role.m_nRoleID), ActivitiesArea.WishStar, ActivitiesArea.Held(role, ActivitiesArea.WishStar));
                Harness.Server.World.GiveItem(role, ActivitiesArea.WishStar, 2, -1);
            }
            OpenCenter();
            Assert.Equal(2, AllActivityData.m_ItemRewardInfo.m_CoinCount);
            uint nSpeakers = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(32001);
            // The exchange's page: its first tier's button, which names what it does.
            Harness.Run("click UI_ActivityCenter/m_ActList/m_ActGrid/m_Preb(Clone)[1]");
            string tier = "UI_ActivityCenter/m_ItemReward/m_Parent/m_RewardLevPrefab(Clone)/m_GetRewardBtn";
            Assert.Contains("m_BtnWord label=\"Exchange\"", Harness.Run("tree " + tier));
            Harness.Run("click " + tier);
            Assert.True(Until(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(32001) == nSpeakers + 1));
            Assert.Equal(0, AllActivityData.m_ItemRewardInfo.m_CoinCount);
            Assert.Null(role.FindItem(ActivitiesArea.WishStar));

            Center().RequestGetItemReward(1);
            Assert.True(Until(() => Tips().Contains("That exchange takes Wish Star x2; you have 0.")));
            Assert.Equal(nSpeakers + 1, NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(32001));
            CloseCenter();
            DropSpeakers();
        }

        // M-coins spent in the mall count for the spending gifts: short of a tier it is refused, past it given once.
        [Fact]
        public void MCoinsSpentInTheMallReachTheSpendingGift()
        {
            Role role = MyRole();
            Session session = Harness.Server.SessionOf(role.m_nRoleID);
            Assert.True(Until(() => MallGoodsData.IsGoodsLoaded));
            // The role holds M-coins (bought ones come from recharging, which is billing).
            lock (Harness.Server.Lock)
            {
                role.m_nPt += 500;
                session.Send(new GameMsg_S2C_RefreshPt { nPt = role.m_nPt, m_nMCoinCount = RoleArea.RechargedPt });
            }
            OpenCenter();
            int nSpent = AllActivityData.m_SpendRewardInfo.m_nSpendGrandTotal;
            if (nSpent < 100)
            {
                Center().RequestGetSpendReward(1);
                Assert.True(Until(() => Tips().Contains("more M-coins in the mall for that gift.")));
                TipsBoxControl.HideAllTipsBox();
            }

            // The badge is sold for M-coins, for ever at 500.
            MallGood badge = MallGoodsData.GetMallGoods(20002);
            badge.m_nIndexInMap = 3;
            GoodsBill bill = new GoodsBill();
            bill.Add(badge);
            MallUtil.OnBuy(bill, 0);
            Assert.True(Until(() => AllActivityData.m_SpendRewardInfo.m_nSpendGrandTotal == nSpent + 500));
            badge.m_nIndexInMap = 0;

            uint nMoney = NewPlayer.MainPlayer.RoleAttr.Money;
            Center().RequestGetSpendReward(1);
            Assert.True(Until(() => AllActivityData.m_SpendRewardInfo.m_ListSpendInfo.Find(t => t.m_nIndex == 1).m_bAlreadyGet));
            Assert.True(Until(() => NewPlayer.MainPlayer.RoleAttr.Money == nMoney + 500));
            TipsBoxControl.HideAllTipsBox();
            Center().RequestGetSpendReward(1);
            Assert.True(Until(() => Tips().Contains("You took that gift already.")));
            TipsBoxControl.HideAllTipsBox();
            CloseCenter();
        }

        // Recharging is real money: the first recharge window shows the rules and gifts, and a recharge tier of the
        // center is not reached by a role that recharged nothing.
        [Fact]
        public void TheRechargeRulesShowAndNoRechargeTierIsReached()
        {
            _ = MyRole();
            // The activity window's recharge button opens the first recharge (nothing was recharged yet).
            Harness.Run("send map_of_World OnNoticeClick");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Activity)));
            Harness.Run("click UI_Activity/m_BtnRecharge");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_FirstRecharge)));
            Assert.True(Until(() => ChargeData.InitFirstRewardRuleFlag));
            Assert.Equal(2, ChargeData.FirstChargeRewardRuleList.Count);
            Assert.Equal(2, ChargeData.FirstChargeRewardsList.Count);
            Harness.Run("click UI_FirstRecharge/m_BtnClose");
            Harness.Run("click UI_Activity/m_BtnReturn");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));

            // The long-time recharge stages came at the entry; the window asks who took one (nobody could).
            Harness.Run("click UI_World/m_BtnReChargeCumulation");
            Assert.True(Until(() => Harness.ServerLog.Exists(l => l.EndsWith("-> GameMsg_S2C_GetLongActingRechargeBroadcast"))));
            Harness.Run("wait 0.3");
            Assert.Equal(3, ReChargeCumulationData.RewardParams.Count);
            Assert.Equal(0u, ReChargeCumulationData.CurLevel);
            Assert.Empty(ReChargeCumulationData.UserIDList);
            UIMgr.HideUI(UIFlag.UI_ReChargeCumulation);

            OpenCenter();
            Assert.Equal(0, AllActivityData.m_ChargeRewardInfo.m_nChargeGrandTotal);
            Center().RequestGetChargeReward(1);
            Assert.True(Until(() => Tips().Contains("Recharge 60 M-coins in all for that gift.")));
            Assert.DoesNotContain(AllActivityData.m_ChargeRewardInfo.m_ListRewardInfo, t => t.m_bAlreadyGet);
            CloseCenter();
        }

        // The seven-day quests: today's asks for one song; not yet danced, its reward is refused; danced, it is
        // given (gold) and marked taken; tomorrow's cannot be taken today.
        [Fact]
        public void TheFirstDaysQuestIsRewardedOnceItsSongIsDanced()
        {
            Role role = MyRole();
            const string days = "UI_FresherQuest/mFresherQuestList/m_SelfGrid/m_ItemPrefab(Clone)";
            Harness.Run("click UI_World/m_BtnFresherQuest");
            Assert.True(Until(() => FresherQuestData.GetQuests().Count == 7));
            Assert.Equal(1, FresherQuestData.m_CurrentQuest);
            // Today's VIP reward, 10 bound M-coins, shows in the reward list as bound M-coins.
            string bound = SystemTips.GetTipsContent(PrideLor.Client.Data.StaticData.ItemDataMgr.GetByNumType(ItemNumerical_Type.MBCoin).m_strName);
            Assert.True(Until(() => Harness.Run("tree UI_FresherQuest/m_FresherQuestRewardItemList/m_SelfGrid/m_ItemPrefab(Clone)[2]").Contains("m_NameLabel label=\"" + bound + "\"")));
            Assert.Contains("m_OtherLabel label=\"x10\"", Harness.Run("tree UI_FresherQuest/m_FresherQuestRewardItemList/m_SelfGrid/m_ItemPrefab(Clone)[2]"));

            // A day's button is off until its reward is due; the claim it would send is refused.
            Harness.Run("click " + days + "[1]");
            Assert.Contains("takes no tap", Harness.Run("click UI_FresherQuest/m_BtnGetReward"));
            MainLogic.SendMsg(new GameMsg_C2S_GetFresherQuestReward { m_nQuestID = 2 });
            Assert.True(Until(() => Tips().Contains(SystemTips.GetTipsContent("FresherQuest_NotToday"))));

            if (role.Get<ActivityLog>().m_nSongs == 0)
            {
                Harness.Run("click " + days);
                Assert.Contains("takes no tap", Harness.Run("click UI_FresherQuest/m_BtnGetReward"));
                MainLogic.SendMsg(new GameMsg_C2S_GetFresherQuestReward { m_nQuestID = 1 });
                Assert.True(Until(() => Tips().Contains(SystemTips.GetTipsContent("FresherQuest_NotDone"))));
                // The role dances its first song (the rooms count it at the match's end).
                lock (Harness.Server.Lock) role.Get<ActivityLog>().m_nSongs = 1;
            }
            // Opened again from the world, the window asks for the quests afresh.
            Harness.Run("click UI_FresherQuest/m_BtnClose");
            Harness.Run("click UI_World/m_BtnFresherQuest");
            Assert.True(Until(() => FresherQuestData.GetQuests().Exists(q => q.m_nQuestID == 1 && q.m_nState == 4)));
            uint nMoney = NewPlayer.MainPlayer.RoleAttr.Money;
            Harness.Run("click " + days);
            Harness.Run("click UI_FresherQuest/m_BtnGetReward");
            Assert.True(Until(() => FresherQuestData.GetQuests().Exists(q => q.m_nQuestID == 1 && q.m_nState == 5)));
            Assert.True(Until(() => NewPlayer.MainPlayer.RoleAttr.Money == nMoney + 500));
            UIMgr.HideUI(UIFlag.UI_RewardWithVip);
            UIMgr.HideUI(UIFlag.UI_FresherQuest);
        }

        // The festival runs (its days moved to now) and the window opens afresh from the world, as the world's
        // Christmas tree opens it while the festival runs.
        static FestivalUI_Control OpenFestival()
        {
            _ = MyRole();
            FestivalArea festival = Harness.Server.Area<FestivalArea>();
            lock (Harness.Server.Lock)
            {
                festival.m_Start = DateTime.UtcNow.AddDays(-1);
                festival.m_End = DateTime.UtcNow.AddDays(1);
            }
            AllActivityData.m_FreeGiftInfo = new FestivalFreeGiftInfo();
            AllActivityData.m_WishInfo = new FestivalWishInfo();
            AllActivityData.m_BlessInfo = new FestivalBlessInfo();
            LeaveFestival();
            Harness.Run("send map_of_World OnXmasTreeClick");
            Assert.True(Until(() => AllActivityData.m_BlessInfo.m_HasSerialize && AllActivityData.m_WishInfo.m_HasSerialize && AllActivityData.m_FreeGiftInfo.m_HasSerialize));
            Harness.Run("wait 0.2");
            return Harness.Player.Find("UI_Festival").GetComponent<FestivalUI_Control>();
        }

        // The festival's days go back to the season's, and the game forgets what it was told of them (later tests
        // open windows that show the festival's panels).
        static void CloseFestival()
        {
            FestivalArea festival = Harness.Server.Area<FestivalArea>();
            lock (Harness.Server.Lock)
            {
                festival.m_Start = s_Season[0];
                festival.m_End = s_Season[1];
            }
            UIMgr.HideUI(UIFlag.UI_ActivityXuliang);
            UIMgr.HideUI(UIFlag.UI_Reward);
            TipsBoxControl.HideAllTipsBox();
            LeaveFestival();
            AllActivityData.m_FreeGiftInfo = new FestivalFreeGiftInfo();
            AllActivityData.m_WishInfo = new FestivalWishInfo();
            AllActivityData.m_BlessInfo = new FestivalBlessInfo();
            ActivityExtraData.m_HasSerialize = false;
        }

        // The festival's window, if it is up, closed by its button: back to the world.
        static void LeaveFestival()
        {
            if (UIMgr.IsUIShowing(UIFlag.UI_Festival))
            {
                Harness.Run("click UI_Festival/m_BtnClose");
            }
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
        }

        static readonly DateTime[] s_Season = { Harness.Server.Area<FestivalArea>().m_Start, Harness.Server.Area<FestivalArea>().m_End };

        // The slot of that free gift, tapped.
        static string TakeFreeGift(UIWnd wnd, byte nIndex)
        {
            FestivalUI_FreeGiftType slot = Array.Find(wnd.GetComponentsInChildren<FestivalUI_FreeGiftType>(), s => s.FreeGiftType == nIndex);
            Assert.True(slot != null, "free gift " + nIndex + " is not shown");
            return Harness.Run("click " + wnd.name + "/" + slot.name);
        }

        // A free gift of the festival is given once: its gold comes, its slot shows it taken, a second try is refused.
        [Fact]
        public void AFestivalFreeGiftIsGivenOnce()
        {
            FestivalUI_Control wnd = OpenFestival();
            Assert.True(AllActivityData.m_FreeGiftInfo.m_ActivityOpen);
            Assert.Equal(3, AllActivityData.m_FreeGiftInfo.m_FreeGiftIndex.Count);
            bool bTaken = MyRole().Get<FestivalLog>().m_GiftsTaken.Contains(1);
            uint nMoney = NewPlayer.MainPlayer.RoleAttr.Money;
            if (!bTaken)
            {
                TakeFreeGift(wnd, 1);
                Assert.True(Until(() => NewPlayer.MainPlayer.RoleAttr.Money == nMoney + 200));
                Assert.Equal(1, AllActivityData.m_FreeGiftInfo.m_FreeGiftIndex.Find(g => g.m_Index == 1).m_State);
                UIMgr.HideUI(UIFlag.UI_Reward);
            }
            // Its slot, taken, takes no tap; a tap that came before the slot knew (what the slot sends) is refused.
            Assert.Contains("takes no tap", TakeFreeGift(wnd, 1));
            wnd.gameObject.SendMessage("OnClickFreeGiftBtn", Array.Find(wnd.GetComponentsInChildren<FestivalUI_FreeGiftType>(), g => g.FreeGiftType == 1).gameObject);
            Assert.True(Until(() => Tips().Contains(SystemTips.GetTipsContent("Festival_FreeGift_Error_2"))));
            Assert.Equal(nMoney + (bTaken ? 0u : 200u), NewPlayer.MainPlayer.RoleAttr.Money);
            CloseFestival();
        }

        // The rainbow festival window's free gift slot, tapped, gives its gift (two Wish Stars) once; taken, it takes
        // no tap.
        [Fact]
        public void TheRainbowFestivalsFreeGiftSlotGivesItsGiftOnce()
        {
            Role role = MyRole();
            OpenFestival();
            LeaveFestival();
            Harness.Run("send map_of_World OnXuliangClick");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_ActivityXuliang)));
            ActivityXuliangUI_Control wnd = Harness.Player.Find("UI_ActivityXuliang").GetComponent<ActivityXuliangUI_Control>();
            Assert.True(Until(() => wnd.ReadyShow));
            if (!role.Get<FestivalLog>().m_GiftsTaken.Contains(2))
            {
                uint nStars = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(ActivitiesArea.WishStar);
                TakeFreeGift(wnd, 2);
                Assert.True(Until(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(ActivitiesArea.WishStar) == nStars + 2));
                Assert.True(Until(() => AllActivityData.m_FreeGiftInfo.m_FreeGiftIndex.Find(g => g.m_Index == 2).m_State == 1));
                UIMgr.HideUI(UIFlag.UI_Reward);
            }
            Assert.True(Until(() => TakeFreeGift(wnd, 2).Contains("takes no tap")));
            CloseFestival();
        }

        // A wish spends a Wish Star and gives the wish's gift; the window shows the wishes left and what the next
        // gives; with no star left the wish is refused.
        [Fact]
        public void AFestivalWishSpendsAWishStarForItsGift()
        {
            Role role = MyRole();
            lock (Harness.Server.Lock)
            {
                ActivitiesArea.Take(Harness.Server.SessionOf(role.m_nRoleID), ActivitiesArea.WishStar, ActivitiesArea.Held(role, ActivitiesArea.WishStar));
                Harness.Server.World.GiveItem(role, ActivitiesArea.WishStar, 1, -1);
                role.Get<FestivalLog>().m_nWishes = 0;
            }
            OpenFestival();
            Assert.Equal(5, AllActivityData.m_WishInfo.m_WishCount);
            Assert.Equal(1, AllActivityData.m_WishInfo.m_WishCard);
            Assert.Equal(300, AllActivityData.m_WishInfo.m_WishMoney);
            uint nMoney = NewPlayer.MainPlayer.RoleAttr.Money;
            Harness.Run("click UI_Festival/m_WishBtn");
            Harness.Run("click TipsBoxControl/m_YesButton");
            Assert.True(Until(() => AllActivityData.m_WishInfo.m_WishCount == 4));
            Assert.True(Until(() => NewPlayer.MainPlayer.RoleAttr.Money == nMoney + 300));
            Assert.Equal(0, AllActivityData.m_WishInfo.m_WishCard);
            Assert.Equal(32001u, Assert.Single(AllActivityData.m_WishInfo.m_WishItemList).m_nItemID);
            UIMgr.HideUI(UIFlag.UI_Reward);

            Harness.Run("click UI_Festival/m_WishBtn");
            Harness.Run("click TipsBoxControl/m_YesButton");
            Assert.True(Until(() => Tips().Contains(SystemTips.GetTipsContent("Festival_Wish_Error_3"))));
            Assert.Equal(4, AllActivityData.m_WishInfo.m_WishCount);
            TipsBoxControl.HideAllTipsBox();
            CloseFestival();
        }

        // The rainbow festival window also asks for the scene of the festival's amusement event (where its find
        // button opens a room), and shows once everything has come.
        [Fact]
        public void TheRainbowFestivalWindowLearnsItsAmusementScene()
        {
            OpenFestival();
            LeaveFestival();
            ActivityExtraData.m_HasSerialize = false;
            ActivityExtraData.m_AmuseSceneID = 0;
            Harness.Run("send map_of_World OnXuliangClick");
            Assert.True(Until(() => ActivityExtraData.m_HasSerialize));
            Assert.Equal(FestivalArea.AmuseScene, ActivityExtraData.m_AmuseSceneID);
            Assert.True(Until(() => Harness.Player.Find("UI_ActivityXuliang").GetComponent<ActivityXuliangUI_Control>().ReadyShow));
            CloseFestival();
        }

        // A friend blesses the role with a Bless Card: the role hears it and counts it, and takes the reward of one
        // blessing (not yet that of three); the friend is thanked with gold, and cannot bless it again today.
        [Fact]
        public void AFriendsBlessingCountsAndReachesTheFirstBlessReward()
        {
            Role role = MyRole();
            OpenFestival();
            using (OtherRole friend = new OtherRole("Blesser" + Environment.ProcessId))
            {
                lock (Harness.Server.Lock)
                {
                    role.Get<FriendBook>().m_Friends[friend.Role.m_nRoleID] = new FriendBook.Link();
                    friend.Role.Get<FriendBook>().m_Friends[role.m_nRoleID] = new FriendBook.Link();
                    Harness.Server.World.GiveItem(friend.Role, FestivalArea.BlessCard, 2, -1);
                }
                int nBefore = AllActivityData.m_BlessInfo.m_BeBlessed;
                uint nFriendMoney = friend.Role.m_nMoney;
                friend.Send(new GameMsg_C2S_BlessFriend { m_FriendId = role.m_nRoleID, m_BlessWord = 1 });
                Assert.True(Until(() => AllActivityData.m_BlessInfo.m_BeBlessed == nBefore + 1));
                Assert.Contains(AllActivityData.m_BlessInfo.m_BlessItemList, b => b.m_RoleName == friend.Role.m_strRoleName && b.m_BlessWord == 1);
                // The window's list shows it: who blessed and the words.
                string sender = SystemTips.GetTipsContent("Festival_BlessWord", string.Empty, friend.Role.m_strRoleName);
                Assert.True(Until(() => Harness.Run("tree " + RowWith("UI_Festival/m_BlessList/m_BlessGrid", sender)).Contains("m_BlessWord label=\"       " + AllActivityData.GetBlessWordByIndex(1) + "\"")));
                Assert.Equal(nFriendMoney + 50, friend.Role.m_nMoney);
                Assert.Equal(1, ActivitiesArea.Held(friend.Role, FestivalArea.BlessCard));

                friend.Send(new GameMsg_C2S_BlessFriend { m_FriendId = role.m_nRoleID, m_BlessWord = 2 });
                Harness.Run("wait 0.5");
                Assert.Equal(nBefore + 1, AllActivityData.m_BlessInfo.m_BeBlessed);
                Assert.Equal(1, ActivitiesArea.Held(friend.Role, FestivalArea.BlessCard));
            }

            FestivalUI_Control wnd = Harness.Player.Find("UI_Festival").GetComponent<FestivalUI_Control>();
            uint nMoney = NewPlayer.MainPlayer.RoleAttr.Money;
            wnd.RequestGetBlessReward(1);
            Assert.True(Until(() => AllActivityData.m_BlessInfo.m_BlessGiftItemList.Find(g => g.m_Index == 1).m_AlreadyGet));
            Assert.True(Until(() => NewPlayer.MainPlayer.RoleAttr.Money == nMoney + 100));
            TipsBoxControl.HideAllTipsBox();
            if (AllActivityData.m_BlessInfo.m_BeBlessed < 3)
            {
                wnd.RequestGetBlessReward(2);
                Assert.True(Until(() => Tips().Contains(SystemTips.GetTipsContent("Festival_BlessReward_Error_2"))));
                TipsBoxControl.HideAllTipsBox();
            }
            CloseFestival();
        }

        // The role blesses two friends from the festival window's friend picker, each with the phrase it picks of the
        // list; blessing one of them again today is refused.
        [Fact]
        public void TheRoleBlessesTwoFriendsWithThePhrasesItPicks()
        {
            Role role = MyRole();
            using (OtherRole a = new OtherRole("BlessedA" + Environment.ProcessId))
            using (OtherRole b = new OtherRole("BlessedB" + Environment.ProcessId))
            {
                foreach (OtherRole pal in new[] { a, b })
                {
                    MainLogic.SendMsg(new GameMsg_C2S_FriendApplication { m_nRoleID = pal.RoleID, m_callTo = 1, m_callBy = 1 });
                    Assert.True(Until(() => pal.Got<GameMsg_S2C_FriendApplication>() == 1));
                    pal.Send(new GameMsg_C2S_AcceptApplication { m_nRoleID = role.m_nRoleID, m_nCallBy = 1, m_nCallTo = 1 });
                    Assert.True(Until(() => FriendData.IsInFriendList(pal.RoleID)));
                }
                lock (Harness.Server.Lock) Harness.Server.World.GiveItem(role, FestivalArea.BlessCard, 2, -1);
                OpenFestival();
                Harness.Run("click UI_Festival/m_BlessFriendBtn");
                const string Friends = "UI_Festival/m_BlessFriend/m_FriendGrid";
                const string Words = "UI_Festival/m_BlessWord/m_WordGrid/m_WordPrefab(Clone)";
                Harness.Run("click " + RowWith(Friends, a.Name));
                Harness.Run("click " + Words + "[1]");
                Harness.Run("click UI_Festival/m_BlessWord/m_BtnSend");
                Harness.Run("click " + RowWith(Friends, b.Name));
                Harness.Run("click " + Words + "[2]");
                Harness.Run("click UI_Festival/m_BlessWord/m_BtnSend");
                Assert.True(Until(() =>
                {
                    lock (Harness.Server.Lock) return a.Role.Get<FestivalLog>().m_Blessings.Exists(x => x.m_BlessWord == 2) && b.Role.Get<FestivalLog>().m_Blessings.Exists(x => x.m_BlessWord == 3);
                }));

                Harness.Run("click " + RowWith(Friends, a.Name));
                Harness.Run("click UI_Festival/m_BlessWord/m_BtnSend");
                Assert.True(Until(() => Tips().Contains(SystemTips.GetTipsContent("Festival_BlessFriend_Error_3"))));
            }
            CloseFestival();
        }

        // The speakers the tests' prizes gave are used up again (a held speaker shows in the chat of later tests).
        static void DropSpeakers()
        {
            Role role = MyRole();
            lock (Harness.Server.Lock)
            {
                foreach (uint nType in new uint[] { 32001, 32002, 32003 })
                {
                    ActivitiesArea.Take(Harness.Server.SessionOf(role.m_nRoleID), nType, ActivitiesArea.Held(role, nType));
                }
            }
            Harness.Run("wait 0.3");
        }

        static LuckDrawUI_Control OpenLuckDraw()
        {
            _ = MyRole();
            LuckDrawData.m_LuckDrawVersion = -1;
            Harness.Run("click UI_World/m_BtnLuckDraw");
            Assert.True(Until(() => LuckDrawData.m_LuckDrawVersion >= 0));
            return Harness.Player.Find("UI_LuckDraw").GetComponent<LuckDrawUI_Control>();
        }

        // The day's free draw takes a prize of the pool and a Lucky Coin, shows it once the highlight stops on its cell,
        // and the draw's record names the role.
        [Fact]
        public void TheFreeDrawGivesAPrizeAndACoinAndIsRecorded()
        {
            Role role = MyRole();
            lock (Harness.Server.Lock) role.Get<LuckDrawLog>().m_FreeDay = DateTime.MinValue;
            int nLog = Harness.Log.Count;
            OpenLuckDraw();
            Assert.Equal(20, LuckDrawData.m_LuckDrawItemList.Count);
            Assert.Equal(1, LuckDrawData.m_FreeChance);
            uint nCoins = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(LuckDrawArea.LuckyCoin);
            Harness.Run("click UI_LuckDraw/m_StartBtn");
            Assert.True(Until(() => LuckDrawData.m_FreeChance == 0));
            Assert.True(Until(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(LuckDrawArea.LuckyCoin) == nCoins + 1));
            // The highlight walks the grid to the prize's cell, then the prize shows.
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Reward)));
            // The highlight walked the grid's twenty cells without a fault.
            Assert.DoesNotContain(Harness.Log.GetRange(nLog, Harness.Log.Count - nLog), l => l.StartsWith("EXCEPTION"));

            UIMgr.HideUI(UIFlag.UI_Reward);
            Harness.Run("click UI_LuckDraw/m_BtnRecord");
            Assert.True(Until(() => Harness.Run("tree UI_LuckDraw").Contains(SystemTips.GetTipsContent("LuckDraw_RecordRole", string.Empty, role.m_strRoleName))), Harness.Run("tree UI_LuckDraw"));
            Harness.Run("click UI_LuckDraw/m_LuckDrawRecord/m_BoxColliderBlocking");
            Assert.Contains("m_FSM fsm=OnClick", Harness.Run("tree UI_LuckDraw/m_LuckDrawRecord"));
            // The preview lists the prizes by rarity; the orange suit's tile tried on dresses the role, the revert button
            // takes it off, and the close button hides the preview.
            Harness.Run("click UI_LuckDraw/m_BtnPreview");
            string tile = "UI_LuckDraw/m_LuckDrawPreview/m_RewardList/m_ItemParent/m_ItemPreb(Clone)";
            Assert.True(Until(() => Harness.Run("tree " + tile).Contains("m_NameLabel label=\"Stage Suit\"")));
            Assert.Contains("m_LabelTitle label=\"" + SystemTips.GetTipsContent("LuckDrawItemLevel_Orange") + "\"", Harness.Run("tree UI_LuckDraw/m_LuckDrawPreview"));
            Harness.Run("click " + tile);
            Assert.True(Until(() => Harness.Run("tree " + NewPlayer.MainPlayer.name + "/Body").Contains("suit_11701.clh")));
            Harness.Run("click UI_LuckDraw/m_LuckDrawPreview/m_BtnRevert");
            Assert.True(Until(() => !Harness.Run("tree " + NewPlayer.MainPlayer.name + "/Body").Contains("suit_11701.clh")));
            Harness.Run("click UI_LuckDraw/m_LuckDrawPreview/m_BtnClose");
            Assert.Null(Harness.Player.Find("UI_LuckDraw/m_LuckDrawPreview"));
            UIMgr.HideUI(UIFlag.UI_LuckDraw);
            DropSpeakers();
        }

        // Once the free draw is taken a draw needs a Lucky Card; ten cards make ten draws at once.
        [Fact]
        public void DrawsAfterTheFreeOneSpendLuckyCards()
        {
            Role role = MyRole();
            Session session = Harness.Server.SessionOf(role.m_nRoleID);
            lock (Harness.Server.Lock)
            {
                role.Get<LuckDrawLog>().m_FreeDay = DateTime.UtcNow.Date;
                ActivitiesArea.Take(session, LuckDrawArea.LuckyCard, ActivitiesArea.Held(role, LuckDrawArea.LuckyCard));
            }
            OpenLuckDraw();
            Assert.Equal(0, LuckDrawData.m_FreeChance);
            Harness.Run("click UI_LuckDraw/m_StartBtn");
            Assert.True(Until(() => Tips().Contains(SystemTips.GetTipsContent("LuckDraw_Error_1", string.Empty, "Lucky Card"))));
            TipsBoxControl.HideAllTipsBox();

            lock (Harness.Server.Lock) ActivitiesArea.Give(session, new List<RewardItemElem> { new RewardItemElem { m_nItemID = LuckDrawArea.LuckyCard, m_nCount = 10 } }, 0, 0);
            Assert.True(Until(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(LuckDrawArea.LuckyCard) == 10));
            uint nCoins = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(LuckDrawArea.LuckyCoin);
            Harness.Run("click UI_LuckDraw/m_StartBtnTen");
            Assert.True(Until(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(LuckDrawArea.LuckyCoin) == nCoins + 10));
            Assert.Equal(0u, NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(LuckDrawArea.LuckyCard));
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Reward)));
            UIMgr.HideUI(UIFlag.UI_Reward);
            UIMgr.HideUI(UIFlag.UI_LuckDraw);
            DropSpeakers();
        }

        // Lucky Coins trade for the exchange list's prizes; too few are refused.
        [Fact]
        public void LuckyCoinsTradeForTheExchangesPrize()
        {
            Role role = MyRole();
            Session session = Harness.Server.SessionOf(role.m_nRoleID);
            lock (Harness.Server.Lock)
            {
                ActivitiesArea.Take(session, LuckDrawArea.LuckyCoin, ActivitiesArea.Held(role, LuckDrawArea.LuckyCoin));
                ActivitiesArea.Give(session, new List<RewardItemElem> { new RewardItemElem { m_nItemID = LuckDrawArea.LuckyCoin, m_nCount = 4 } }, 0, 0);
            }
            LuckDrawUI_Control wnd = OpenLuckDraw();
            Harness.Run("click UI_LuckDraw/m_BtnExchange");
            Assert.True(Until(() => LuckDrawData.m_AlreadySyncExchange));
            Assert.Equal(LuckDrawArea.LuckyCoin, LuckDrawData.m_ExchangeId);
            Assert.Equal(3, LuckDrawData.m_LuckExchangeItemList.Count);

            uint nSpeakers = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(32001);
            string row = "UI_LuckDraw/m_LuckDrawExchange/m_ExchangeList/m_ItemGrid/m_Preb(Clone)/m_Button";
            Assert.True(Until(() => Harness.Run("tree " + row).StartsWith("m_Button button=on")));
            Harness.Run("click " + row);
            Assert.True(Until(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(32001) == nSpeakers + 2));
            Assert.True(Until(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(LuckDrawArea.LuckyCoin) == 1));
            TipsBoxControl.HideAllTipsBox();
            wnd.RequestExchangeReward(0);
            Assert.True(Until(() => Tips().Contains("You have too few coins to exchange.")));
            Assert.Equal(nSpeakers + 2, NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(32001));
            TipsBoxControl.HideAllTipsBox();
            UIMgr.HideUI(UIFlag.UI_LuckDraw);
            DropSpeakers();
        }
    }
}

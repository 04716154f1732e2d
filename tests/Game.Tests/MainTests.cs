// MainGame and MainLogic: from the login screen against the server stand-in (in this process, on the harness's
// own loopback address), a new account logs in, creates its role and comes into the world scene; then the logic
// modules' answers as the server sends them while another role (a plain client on the wire) deals with this one;
// the mailbox, the friend recommendation and the medals; then the server's activity rules on the wire.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using GameServer;
using GameServer.Areas;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Logic.Mail;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Login;
using PrideLor.Client.Network.Mail;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Network.Medal;
using PrideLor.Client.Network.Share;
using UnityEngine;
using Xunit;
using Client = Game.Tests.ServerTests.Client;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class MainTests
    {
        static void Run(string command)
        {
            RunOk(command);
        }

        // The way in, once in the process: a new account registered in the login window creates its role, plays its
        // teaching (a style, the welcome's end, the osu guide after it) and comes into the world scene, with nothing
        // logged as an exception or error on the way; the new role's name.
        static readonly Lazy<string> s_InWorld = new Lazy<string>(() =>
        {
            int logStart = Harness.Log.Count;
            string name = "New" + Environment.ProcessId;
            Assert.True(EnterWorld(name, true));
            Assert.Equal("map_of_World", UnityEngine.StandIn.Engine.LoadedLevel);
            Assert.DoesNotContain(Harness.Log.GetRange(logStart, Harness.Log.Count - logStart), l => l.StartsWith("EXCEPTION") || l.StartsWith("ERROR"));
            return name;
        });

        // The teaching's end tells the server the style and that the teaching and the osu guide are done; the style's
        // cloths (tried on the teaching's model) are the role's, not worn.
        [Fact]
        public void NewAccountsRolePlaysTheTeachingAndEntersTheWorld()
        {
            string name = s_InWorld.Value;
            Assert.Equal(name, NewPlayer.MainPlayer.RoleAttr.RoleName);
            Assert.Null(GameObject.Find("LoginUI"));
            List<string> log = Harness.ServerLog;
            int face = log.FindIndex(l => l.EndsWith("<- GameMsg_C2S_SelectFace"));
            int teaching = log.FindIndex(l => l.EndsWith("<- GameMsg_C2S_CompleteDanceAni"));
            Assert.True(0 <= face && face < teaching && teaching < log.FindIndex(l => l.EndsWith("<- GameMsg_C2S_CompleteTeachGuide")));
            Assert.True(NewPlayer.MainPlayer.RoleAttr.CompleteDanceAni);
            Assert.True(NewPlayer.MainPlayer.RoleAttr.CompleteTeachGuide);
            List<uint> cloths = PrideLor.Client.Network.SystemSetting.SystemManager.SysMgr.GetFresherCloth(1, NewPlayer.MainPlayer.RoleAttr.IsBoy);
            Assert.NotEmpty(cloths);
            Assert.All(cloths, nType => Assert.NotNull(NewPlayer.MainPlayer.RoleItem.GetItemByType(nType)));
            // Those the basic set (worn) lacks were given into the bag.
            List<CEquipItem> given = cloths.ConvertAll(nType => (CEquipItem)NewPlayer.MainPlayer.RoleItem.GetItemByType(nType))
                .FindAll(c => c.m_nColumn != (ushort)Item_Column.ItemPlayerColumn_DefaultCloth);
            Assert.NotEmpty(given);
            Assert.All(given, c => Assert.False(c.IsEquiped));
        }

        // A line said in the lobby's chat goes to the server and comes back into the chat window as the role's.
        [Fact]
        public void ALineSaidInTheLobbyComesBackIntoTheChat()
        {
            string name = s_InWorld.Value;
            Run("send map_of_World OnHallClick");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Lobby)));
            Run("click UI_Lobby/chatUI_HSCtrl");
            Run("type UI_Chat/m_TxtInput Hello lobby");
            Run("click UI_Chat/m_BtnSend");
            Assert.True(Until(() => ChatData.GetChatsCurrent().Exists(c => c.Txt == "Hello lobby" && c.SendRoleName == name)));
            // Back to the world, where the other tests start.
            Run("click UI_Chat/m_BtnClose");
            Run("click UI_Lobby/m_BackBtn");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
        }

        // The request lands in the message box; accepting it from there makes the two friends.
        [Fact]
        public void AFriendRequestFromAnotherRoleIsAcceptedFromTheMessageBox()
        {
            _ = s_InWorld.Value;
            using (OtherRole other = new OtherRole("Fan" + Environment.ProcessId))
            {
                other.Send(new GameMsg_C2S_FriendApplication { m_nRoleID = NewPlayer.MainPlayer.RoleAttr.RoleID, m_callBy = 1, m_callTo = 2, m_bInsertMsgBox = true });
                MsgBoxInfo request = null;
                Assert.True(Until(() => (request = MsgBoxData.GetMsgBoxList().Find(i => i.m_UIFlag == UIFlag.UI_Friend_Accept)) != null));
                Assert.Equal(other.RoleID, ((FriendUIAcceptData)request.m_WndData).m_nRoleId);

                // The lobby holds the message box button; the request's row, then its option, opens the request.
                Run("click UI_World/m_ShortCutBoard/m_BtnLobby");
                Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Lobby)));
                Run("click MsgBoxUI_BoxCtrl");
                string grid = "UI_MsgBox/m_Normal/m_MsgBoxList/m_DraggablePanel/m_ItemGrid", row = null;
                Assert.True(Until(() => !(row = RowWith(grid, other.Name)).EndsWith("/none")));
                Run("click " + row);
                Run("click UI_MsgBox/m_Normal/m_MsgBoxList/m_MsgBoxOptionList/m_OptionOpenObj");
                Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Friend_Accept)));
                Run("click UI_Friend_Accept/m_BtnAccept");
                Assert.True(Until(() => FriendData.IsInFriendList(other.RoleID)));
                if (UIMgr.IsUIShowing(UIFlag.UI_MsgBox)) Run("click UI_MsgBox/m_BtnClose");
                Run("click UI_Lobby/m_BackBtn");
                Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
            }
        }

        // A mail from another role raises the count of unread mails that the screens show.
        [Fact]
        public void AMailFromAnotherRoleCountsAsUnread()
        {
            string name = s_InWorld.Value;
            using (OtherRole other = new OtherRole("Pen" + Environment.ProcessId))
            {
                int before = MailData.NewMailCount;
                other.Send(new GameMsg_C2S_SendMail { strReceiverName = name, strTitle = "Hi", strContent = "Welcome" });
                Assert.True(Until(() => MailData.NewMailCount == before + 1));
            }
        }
    
        static string Tree(string path)
        {
            return Harness.Run("tree " + path);
        }

        // Two mails (a note, a gift of two speakers): the gift is read and its speakers taken, a second take is
        // refused; the note is deleted.
        [Fact]
        public void TheMailboxReadsAMailTakesItsItemsAndDeletesOne()
        {
            string name = s_InWorld.Value;
            Role me = Harness.Server.World.FindRole(name);
            lock (Harness.Server.Lock)
            {
                Harness.Server.Area<MailArea>().Deliver(me, null, "Note", "See you at nine", 0, null);
                Harness.Server.Area<MailArea>().Deliver(me, null, "Gift", "For you", 0, new[] { new MailItem { m_nType = 32001, m_nCount = 2 } });
            }
            Harness.OpenBoard();
            Run("click UI_World/m_PersonalBoard/m_Infomation/m_BtnMail");
            Assert.True(Until(() => Tree("UI_Mail").Contains("label=\"Gift\"") && Tree("UI_Mail").Contains("label=\"Note\"")));

            Run("click " + RowWith("UI_Mail/m_MailGrid", "Gift"));
            Assert.True(Until(() => Tree("UI_Mail/m_MailPanel").Contains("label=\"For you\"")));
            uint nSpeakers = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(32001);
            Run("click UI_Mail/m_MailPanel/m_GetItemBtn");
            Assert.True(Until(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(32001) == nSpeakers + 2));
            Run("click TipsBoxControl/m_OkButton");
            Run("click UI_Mail/m_MailPanel/m_GetItemBtn");
            Assert.True(Until(() => Tree("TipsBoxControl").Contains(SystemTips.GetTipsContent("Mail_ItemTaken"))));
            Run("click TipsBoxControl/m_OkButton");
            Assert.Equal(nSpeakers + 2, NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(32001));

            Run("click UI_Mail/m_MailPanel/m_CloseBtn");
            Run("click " + RowWith("UI_Mail/m_MailGrid", "Note"));
            Run("click UI_Mail/m_MailPanel/m_DeleteBtn");
            Run("click TipsBoxControl/m_YesButton");
            Assert.True(Until(() => !Tree("UI_Mail").Contains("label=\"Note\"")));
            Assert.Null(me.Get<MailBox>().m_Mails.Find(m => m.m_strTitle == "Note"));
            Run("click UI_Mail/m_CloseBtn");
        }

        // The lobby's recommendation lists roles in the world; one is asked to be a friend; a second refresh at once
        // is refused.
        [Fact]
        public void TheLobbyRecommendsFriendsAndRefusesAQuickRefresh()
        {
            _ = s_InWorld.Value;
            using (OtherRole one = new OtherRole("Rec1" + Environment.ProcessId))
            using (OtherRole two = new OtherRole("Rec2" + Environment.ProcessId))
            {
                Run("send map_of_World OnHallClick");
                Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Lobby)));
                Run("click UI_Lobby/m_FriendRecommendBtn");
                Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_FriendRecommend) && FriendRecommendData.m_ListPlayerInfos.Count >= 2));
                foreach (PlayerInfo info in FriendRecommendData.m_ListPlayerInfos)
                {
                    Assert.NotNull(Harness.Server.SessionOf(info.m_nRoleID));
                    Assert.False(FriendData.IsInFriendList(info.m_nRoleID));
                }
                PlayerInfo first = FriendRecommendData.m_ListPlayerInfos[0];
                Run("click UI_FriendRecommend/m_PlayerGrid/m_Player0/m_AddBtn");
                Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Friend_Apply) && Tree("UI_Friend_Apply").Contains("label=\"" + first.m_strName + "\"")));
                UIMgr.HideUI(UIFlag.UI_Friend_Apply);

                ushort nChances = FriendRecommendData.m_nRefreshChance;
                Run("click UI_FriendRecommend/m_RefreshBtn");
                Assert.True(Until(() => FriendRecommendData.m_nRefreshChance == nChances - 1));
                Run("click UI_FriendRecommend/m_RefreshBtn");
                Assert.True(Until(() => Tree("TipsBoxControl").Contains(SystemTips.GetTipsContent("FriendRecommend_Error_1"))));
                Run("click TipsBoxControl/m_OkButton");
                Assert.Equal(nChances - 1, FriendRecommendData.m_nRefreshChance);
                Run("click UI_FriendRecommend/m_CloseBtn");
                Run("click UI_Lobby/m_BackBtn");
                Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));
            }
        }

        // The medal window shows the medals; a rename card bought in the mall earns its medal from the activity
        // center, which the window then shows worn; the next tier, not reached, is refused.
        [Fact]
        public void AMedalWonInTheActivityCenterShowsInTheMedalWindow()
        {
            _ = s_InWorld.Value;
            // The medal button shows while the personal board's card is open.
            OpenMedals();
            Assert.True(Until(() => Tree("UI_Medal").Contains("label=\"New Name\"") && Tree("UI_Medal").Contains("label=\"Loud Voice\"")));
            Run("click UI_Medal/m_CloseBtn");
            Run("click UI_World/m_PersonalBoard/m_Blocking");

            Assert.True(Until(() => MallGoodsData.IsGoodsLoaded));
            GoodsBill bill = new GoodsBill();
            bill.Add(MallGoodsData.GetMallGoods(31003));
            MallUtil.OnBuy(bill, 0);
            // The world's notice building opens the activity window, whose gift button opens the center.
            AllActivityData.m_AllActList.Clear();
            Run("send map_of_World OnNoticeClick");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Activity) && AllActivityData.m_AllActList.Count > 0));
            Run("click UI_Activity/m_BtnGift");
            Assert.True(Until(() => AllActivityData.m_MedalBuyItemActivitiInfo.m_listReward.Count == 2 && AllActivityData.m_MedalBuyItemActivitiInfo.m_listReward[0].m_nCurrentCount >= 1));
            ActivityCenterUI_Control center = Harness.Player.Find("UI_ActivityCenter").GetComponent<ActivityCenterUI_Control>();
            center.RequestBuyItemGotMedalReward(1);
            Assert.True(Until(() => MedalData.GetMedalIDOnUsingPos(2) == 3 && AllActivityData.m_MedalBuyItemActivitiInfo.m_listReward[0].m_bHasReceived));
            center.RequestBuyItemGotMedalReward(2);
            Assert.True(Until(() => Tree("TipsBoxControl").Contains("more for that medal")));
            Run("click TipsBoxControl/m_OkButton");
            UIMgr.HideUI(UIFlag.UI_ActivityCenter);
            Run("click UI_Activity/m_BtnReturn");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_World)));

            OpenMedals();
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Medal)));
            string row = RowWith("UI_Medal/m_MedalGrid", "New Name");
            Assert.Contains("label=\"" + SystemTips.GetTipsContent("Medal_Wearing") + "\"", Tree(row));
            Assert.Contains("label=\"1/1\"", Tree(row));
            Run("click UI_Medal/m_CloseBtn");
            Run("click UI_World/m_PersonalBoard/m_Blocking");
        }

        static void OpenMedals()
        {
            Harness.OpenBoard();
            Run("click UI_World/m_PersonalBoard/m_btnMedalCenter");
        }

        // On the wire: M-coins spent earn the spending medals tier by tier, once each, the second worn in the
        // first's place; short of a tier it is refused.
        [Fact]
        public void MCoinsSpentEarnTheSpendingMedalsOnce()
        {
            using (Client a = new Client(Sex_Type.Female))
            {
                a.Send(new GameMsg_C2S_GetCumulativeSpendForMedalReward { m_nLevel = 1 });
                Assert.Contains("100 more", a.Expect<GameMsg_S2C_GetCumulativeSpendForMedalRewardFail>().m_strError);
                // The badge is sold for M-coins, for ever at 500.
                GameMsg_C2S_MallBuy buy = new GameMsg_C2S_MallBuy();
                buy.aGoodMap.Add(20002u, new PeddleGood { m_nType = 20002, m_nSelIndex = 3, m_nPayType = 1 });
                a.Send(buy);
                a.Expect<GameMsg_S2C_UpdateCumulativeSpendNum>();
                a.Send(new GameMsg_C2S_GetCumulativeSpendForMedalReward { m_nLevel = 1 });
                GameMsg_S2C_Medal_GetConditionReward won = a.Expect<GameMsg_S2C_Medal_GetConditionReward>();
                Assert.Equal(1, won.m_nMedalID);
                Assert.Contains(a.Expect<GameMsg_S2C_MedalHandBook>().m_listKeys, k => k.m_nMedalId == 1);
                Assert.Equal(1, a.Expect<GameMsg_S2C_GetCumulativeSpendForMedalRewardSuc>().n_nLevel);
                a.Send(new GameMsg_C2S_GetCumulativeSpendForMedalReward { m_nLevel = 1 });
                Assert.Equal("You took that medal already.", a.Expect<GameMsg_S2C_GetCumulativeSpendForMedalRewardFail>().m_strError);
                a.Send(new GameMsg_C2S_GetCumulativeSpendForMedalReward { m_nLevel = 2 });
                Assert.Equal(won.m_nMedalType, a.Expect<GameMsg_S2C_Medal_GetConditionReward>().m_nMedalType);
                Assert.Equal(2, a.Expect<GameMsg_S2C_GetCumulativeSpendForMedalRewardSuc>().n_nLevel);
                Assert.Equal(2, ServerTests.s_Server.Value.World.FindRole(a.RoleID).Get<ActivityLog>().m_Worn[won.m_nMedalType]);
            }
        }

        // On the wire: the activity list holds the hourly gifts, the notice, the mall share (taken once shared) and
        // the welcome gift, which is given once; an hourly gift's time gives it to the roles in the world.
        [Fact]
        public void TheListedActivitiesAnswerFromTheWorld()
        {
            using (Client a = new Client(Sex_Type.Male))
            {
                a.Send(new GameMsg_C2S_GetAllActivitiesInfo());
                GameMsg_S2C_GetAllActivitiesInfoSuc all = a.Expect<GameMsg_S2C_GetAllActivitiesInfoSuc>();
                Assert.Equal(2, all.m_HourlyOnline.m_ListHourlyOnlineInfo.Count);
                Assert.True(all.m_PlainText.CheckSelfActivityType());
                Assert.True(all.m_MallShareActivityInfo.m_IsOpenShare);
                Assert.False(all.m_MallShareActivityInfo.m_IsAlreadyGet);
                Assert.True(all.m_proprietaryInfo.CheckSelfActivityType());

                a.Send(new GameMsg_C2S_ActivitySocialShare { m_nUIFlag = (byte)ShareUIFlag.Mall, m_SocialData = new ActivityMallShareData() });
                a.Expect<GameMsg_S2C_ActivitySocialShare>();
                a.Send(new GameMsg_C2S_GetAllActivitiesInfo());
                Assert.True(a.Expect<GameMsg_S2C_GetAllActivitiesInfoSuc>().m_MallShareActivityInfo.m_IsAlreadyGet);

                a.Send(new GameMsg_C2S_GetProprietaryReward());
                Assert.Equal(string.Empty, a.Expect<GameMsg_S2C_GetProprietaryRewardResult>().strError);
                a.Send(new GameMsg_C2S_GetProprietaryReward());
                Assert.Equal("Proprietary_Taken", a.Expect<GameMsg_S2C_GetProprietaryRewardResult>().strError);

                Server server = ServerTests.s_Server.Value;
                uint nMoney = server.World.FindRole(a.RoleID).m_nMoney;
                HourlyOnlineItem gift = server.Area<ActivitiesArea>().HourlyGifts[1];
                lock (server.Lock)
                {
                    server.Area<ActivitiesArea>().GiveHourly(gift);
                }
                Assert.Equal(gift.m_nTriggerHour, a.Expect<GameMsg_S2C_InTimeOnlineReward>().m_nRewardHour);
                Assert.Equal(nMoney + (uint)gift.m_nMoney, server.World.FindRole(a.RoleID).m_nMoney);
            }
        }
    }
}

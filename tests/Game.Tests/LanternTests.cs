// The magic lantern: from the world's lantern its screen lists the zones, a zone tells its story and shows its stages
// and a stage's info, the stage is danced to its result (the marks against the targets, a crystal used) and, lost,
// skipped from the result into the zone with the next stage open, which, struck as README says, is won. On the wire: a won stage's stars and rewards, the
// rubbing of the lantern, a star box and a piece exchange, with their rules.
using System;
using System.Collections.Generic;
using System.Threading;
using GameServer;
using GameServer.Areas;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network.Login;
using PrideLor.Client.Network.Room;
using UnityEngine;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class LanternTests
    {
        // The game's role in the world scene (an earlier test's, else one logged in now through the game's login window).
        internal static void EnterWorld()
        {
            Harness.EnterWorld("Lantern" + Environment.ProcessId);
        }

        // From the world's lantern into the book's main plot (or the themed one), its zones listed.
        static void OpenMainPlot(string plot = "m_BtnMainPlot", string zone = "Normal Road 2")
        {
            Harness.Run("send map_of_World OnLanternClick");
            Until(() => Harness.Player.Find("UI_LanternWorld") != null, "no lantern screen");
            Harness.Run("click UI_LanternWorld/m_BtnMsgOpenBook");
            // The book's opening and its pages' turning are animations of the scene's art, which tell the scene their end.
            Harness.Run("send map_of_Lantern FinishPlayAnimation");
            Harness.Run("click UI_LanternWorld/" + plot);
            Until(() => LanternData.m_InstanceZoneList.Count > 0, "no zone list");
            Harness.Run("wait 0.5");
            Harness.Run("send map_of_Lantern FinishPlayAnimation");
            Until(() => Harness.Run("tree UI_LanternWorld").Contains("label=\"" + zone + "\""), "no zones");
        }

        // The zone's return (where the zone shows) and the lantern screen's close lead back to the world.
        static void BackToWorld()
        {
            if (Harness.Player.Find("UI_LanternZone") != null)
            {
                Harness.Run("click UI_LanternZone/m_BtnReturn");
            }
            Harness.Run("click UI_LanternWorld/m_BtnClose");
            Until(() => CSceneBehaviour.Current != null && CSceneBehaviour.Current.GetComponent<WorldScene>() != null && UIMgr.IsUIShowing(UIFlag.UI_World), "not back in the world");
        }

        // A classic stage struck as README says, until its result: each round's balls pressed as they show (a chain
        // pressed on its first ball and dragged along its lines), then the drum as the bar reaches the check line.
        static void StrikeClassicStage()
        {
            Harness.Player.RealTime = false;
            Harness.Player.FramesPerCommand = 1;
            try
            {
                const string ani = "UI_Tranditional/m_Ani";
                bool struck = false;
                for (int i = 0; i < 6000 && Harness.Player.Find("UI_LanternStageScore") == null; ++i)
                {
                    GameObject match = Harness.Player.Find(ani);
                    bool open = match != null && match.GetComponent<CTranditionalAnimation>().RoundOpen;
                    if (open && !struck)
                    {
                        int nLines = 0;
                        foreach (Transform t in Harness.Player.Find(ani + "/m_BallCaptain").transform)
                        {
                            nLines += t.name == "Line" && t.gameObject.activeSelf ? 1 : 0;
                        }
                        // Twice over, for a double ball and for a ball whose turn comes after a later one.
                        for (int pass = 0; pass < 2; ++pass)
                        {
                            foreach (Transform t in Harness.Player.Find(ani + "/m_BallCaptain").transform)
                            {
                                if (t.Find("Ball") == null || !t.Find("Ball").gameObject.activeSelf) continue;
                                string ball = ani + "/m_BallCaptain/" + t.name + "/Ball";
                                Harness.Run("send " + ball + " OnPress true");
                                for (int n = 0; n < nLines; ++n) Harness.Run("send " + ball + " OnDrag");
                                Harness.Run("send " + ball + " OnPress false");
                            }
                        }
                        struck = true;
                    }
                    if (open && struck && Harness.Player.Find(ani + "/m_TimeLine").transform.position.x >= Harness.Player.Find(ani + "/m_CheckLine").transform.position.x - 0.05f)
                    {
                        Harness.Run("click " + ani + "/m_DrumBeatBtn");
                    }
                    struck &= open;
                    Harness.Run("wait 0");
                }
            }
            finally
            {
                Harness.Player.FramesPerCommand = 15;
                Harness.Player.RealTime = true;
            }
        }

        [Fact]
        public void AStageIsDancedFromTheLanternScreenAndSkippedAfterItsLossAndTheNextIsWon()
        {
            EnterWorld();
            OpenMainPlot();
            short nCrystals = LanternData.m_CurCrystalCount;
            Assert.Contains("m_LabelCrystalCount label=\"" + nCrystals + "/10\"", Harness.Run("tree UI_LanternWorld"));

            // The first zone tells its story the first time, then shows its stages and its current stage's info.
            Harness.Run("click UI_LanternWorld/m_LanternSection/m_SectionList/m_SimpleGrid/m_GoSectionPrefab(Clone)/m_BtnSection");
            Until(() => Harness.Player.Find("UI_LanternStory") != null, "no story");
            Assert.Contains("m_StroyLine label=\"Easy Road 1\"", Harness.Run("tree UI_LanternStory"));
            Harness.Run("click UI_LanternStory/m_BtnSkip");
            Until(() => LanternData.m_CurStageInfo != null && Harness.Player.Find("UI_LanternZone/m_StageInfo") != null, "no stage info");
            byte nStage = LanternData.m_ChoosedStage;
            string song = LanternData.m_CurZoneInfo.m_StageList[nStage - 1].m_StageName;
            Assert.Contains("m_StageSong label=\"" + song + "\"", Harness.Run("tree UI_LanternZone"));
            Assert.Contains("m_LabelStageName label=\"" + song + "\"", Harness.Run("tree UI_LanternZone"));
            // No template shows as a blank row.
            Assert.DoesNotContain("Prefab\n", Harness.Run("tree UI_LanternZone") + Harness.Run("tree UI_LanternWorld"));

            // Through the help props into the stage; the dance is played untouched.
            Harness.Run("click UI_LanternZone/m_StageInfo/m_BtnNext");
            Harness.Run("click UI_LanternHelpProp/m_StartBtn");
            Until(() => Harness.Player.Find("UI_Tranditional") != null, "no match");
            Harness.Player.RealTime = false;
            try
            {
                for (int i = 0; i < 300 && Harness.Player.Find("UI_LanternStageScore") == null; ++i)
                {
                    Harness.Run("wait 0.1");
                }
            }
            finally
            {
                Harness.Player.RealTime = true;
            }
            Until(() => Harness.Player.Find("UI_LanternStageScore") != null, "no result");
            string score = Harness.Run("tree UI_LanternStageScore");
            Assert.Contains("[FF5F15]0[-][FFD61D]/500[-]", score);
            Assert.False(LanternData.m_IsSuc);
            // The crystals left come in the message after the result.
            Until(() => LanternData.m_CurCrystalCount == nCrystals - LanternData.m_CurStageInfo.m_CrystalNeed, "no crystal used");
            ushort nStars = LanternData.m_StarCount;

            // Lost: the skip card (given to the role here) passes the stage with all its stars, and the zone opens the next.
            // The cards earlier tests handed the role (31003 is the rename card too) are put aside until the end.
            Role role = Harness.Server.World.FindRole(NewPlayer.MainPlayer.RoleAttr.RoleName);
            int nHeld;
            lock (Harness.Server.Lock)
            {
                nHeld = ActivitiesArea.Held(role, 31003);
                ActivitiesArea.Take(Harness.Server.SessionOf(role.m_nRoleID), 31003, nHeld);
                CItemBase card = Harness.Server.World.GiveItem(role, 31003, 1, -1);
                ItemsArea.SendSlot(Harness.Server.SessionOf(role.m_nRoleID), (Item_Column)card.m_nColumn, card.m_nIndex, card, 0);
            }
            Until(() => NewPlayer.MainPlayer.RoleItem.GetItemByType(31003) != null, "no skip card");
            Harness.Run("click UI_LanternStageScore/m_BtnSkip");
            Harness.Run("click TipsBoxControl/m_YesButton");
            Until(() => LanternData.m_StarCount == nStars + 3 && CSceneBehaviour.Current != null && CSceneBehaviour.Current.GetComponent<LanternScene>() != null, "not skipped");
            Harness.Run("wait 0.5");
            Harness.Run("send map_of_Lantern FinishPlayAnimation");
            Until(() => Harness.Run("tree UI_LanternZone").Contains("m_LabelStageName label=\"" + LanternData.m_CurZoneInfo.m_StageList[nStage].m_StageName + "\""), "the next stage not open");
            Assert.Null(NewPlayer.MainPlayer.RoleItem.GetItemByType(31003));
            if (nHeld > 0)
            {
                lock (Harness.Server.Lock)
                {
                    CItemBase cards = Harness.Server.World.GiveItem(role, 31003, (ushort)nHeld, -1);
                    ItemsArea.SendSlot(Harness.Server.SessionOf(role.m_nRoleID), (Item_Column)cards.m_nColumn, cards.m_nIndex, cards, 0);
                }
            }

            // The next stage, tapped on the map once it is open, struck as README says, is won with its stars.
            nStage = LanternData.m_ChoosedStage;
            string next = "UI_LanternZone/m_StagePageList/m_Grid/m_Prefab(Clone)/m_Grid/m_Prefab(Clone)[" + (nStage - 1) + "]/m_StageBtn";
            Until(() => Harness.Run("tree " + next).Contains("button=on"), "the next stage not open to a tap");
            Harness.Run("click " + next);
            Until(() => Harness.Player.Find("UI_LanternZone/m_StageInfo") != null, "no stage info");
            Harness.Run("click UI_LanternZone/m_StageInfo/m_BtnNext");
            Harness.Run("click UI_LanternHelpProp/m_StartBtn");
            Until(() => Harness.Player.Find("UI_Tranditional") != null, "no match");
            StrikeClassicStage();
            Until(() => Harness.Player.Find("UI_LanternStageScore") != null, "no result");
            Assert.True(LanternData.m_IsSuc, Harness.Run("tree UI_LanternStageScore"));
            Assert.True(LanternData.m_Star > 0);
            Harness.Run("click UI_LanternStageScore/m_BtnClose");
            Until(() => CSceneBehaviour.Current != null && CSceneBehaviour.Current.GetComponent<LanternScene>() != null, "not back at the lantern");
            Harness.Run("wait 0.5");
            Harness.Run("send map_of_Lantern FinishPlayAnimation");
            Until(() => Harness.Run("tree UI_LanternZone").Contains("m_LabelStageName label=\"" + LanternData.m_CurZoneInfo.m_StageList[nStage].m_StageName + "\""), "the stage after it not open");
            Until(() => Harness.Run("tree " + next.Replace("/m_StageBtn", "")).Contains("m_Stars0\n"), "the won stage's stars not on the map");

            // And back to the world, where the other tests go on.
            BackToWorld();
        }

        // The themed plot's taiko stage: its info's start button opens the help props (the lantern's two, with how many
        // the role holds) whose start enters the stage; the drums are struck all along and the result shows its stars.
        [Fact]
        public void AThemedStageIsDancedFromItsInfoThroughTheHelpPropsToItsStars()
        {
            EnterWorld();
            int logStart = Harness.Log.Count;
            OpenMainPlot("m_BtnThemedArea", "Taiko Land");
            Harness.Run("click UI_LanternWorld/m_LanternSection/m_SectionList/m_SimpleGrid/m_GoSectionPrefab(Clone)/m_BtnSection");
            Until(() => LanternData.m_CurStageInfo != null && Harness.Player.Find("UI_LanternZone/m_StageInfo") != null, "no stage info");
            // The map's arrows turn its pages (the zone's fifteen stages, six a page).
            Harness.Run("click UI_LanternZone/m_StagePageList/m_BtnRight");
            Until(() => Harness.Player.Find("UI_LanternZone/m_StagePageList/m_BtnLeft") != null, "the map not turned");
            Harness.Run("click UI_LanternZone/m_StagePageList/m_BtnLeft");
            Until(() => Harness.Player.Find("UI_LanternZone/m_StagePageList/m_BtnLeft") == null, "the map not turned back");
            Harness.Run("click UI_LanternZone/m_StageInfo/m_BtnNext");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_LanternHelpProp), "no help props");
            string props = Harness.Run("tree UI_LanternHelpProp");
            Assert.Contains("m_LabelName label=\"Rename Card\"", props);
            Assert.Contains("m_LabelName label=\"Group Brick\"", props);
            Assert.Contains("m_LabelCrystal label=\"1/" + LanternData.m_CurCrystalCount + "\"", props);
            Harness.Run("click UI_LanternHelpProp/m_StartBtn");
            Until(() => Harness.Player.Find("UI_TaiGu") != null, "no match");
            // The drums are struck as each ball reaches the check point: the left for red, the right for blue, both for
            // a mixed one; the match keeps its own clock, run a frame at a time.
            Harness.Player.RealTime = false;
            Harness.Player.FramesPerCommand = 1;
            try
            {
                Transform check = Harness.Player.Find("UI_TaiGu/m_Animation/m_CheckPos").transform;
                for (int i = 0; i < 3000 && Harness.Player.Find("UI_LanternStageScore") == null; ++i)
                {
                    Transform ball = null;
                    foreach (UISprite sprite in Harness.Player.Find("UI_TaiGu").GetComponentsInChildren<UISprite>())
                    {
                        if (sprite.spriteName != null && sprite.spriteName.StartsWith("taigu_") && sprite.gameObject.activeInHierarchy && Math.Abs(sprite.transform.position.x - check.position.x) < 0.05f)
                        {
                            ball = sprite.transform;
                        }
                    }
                    if (ball != null && ball.name != "Blue")
                    {
                        Harness.Run("click UI_TaiGu/m_Animation/m_BeatBtn0");
                    }
                    if (ball != null && ball.name != "Red")
                    {
                        Harness.Run("click UI_TaiGu/m_Animation/m_BeatBtn1");
                    }
                    Harness.Run("wait 0");
                }
            }
            finally
            {
                Harness.Player.FramesPerCommand = 15;
                Harness.Player.RealTime = true;
            }
            Until(() => Harness.Player.Find("UI_LanternStageScore") != null, "no result");
            Assert.True(LanternData.m_IsSuc);
            Assert.True(LanternData.m_Star > 0);
            Assert.Equal(LanternData.m_Star, Harness.Player.Find("UI_LanternStageScore/m_ResFsm").GetComponent<PlayMakerFSM>().FsmVariables.GetFsmInt("StarCount").Value);
            Assert.DoesNotContain(Harness.Log.GetRange(logStart, Harness.Log.Count - logStart), line => line.StartsWith("EXCEPTION") || line.Contains("max per line is 0"));

            // Closed, the result goes back to the zone, where the stage's stars show and the next stage opens.
            Harness.Run("click UI_LanternStageScore/m_BtnClose");
            Until(() => CSceneBehaviour.Current != null && CSceneBehaviour.Current.GetComponent<LanternScene>() != null, "not back at the lantern");
            Harness.Run("wait 0.5");
            Harness.Run("send map_of_Lantern FinishPlayAnimation");
            Until(() => Harness.Run("tree UI_LanternZone").Contains("m_LabelStageName label=\"" + LanternData.m_CurZoneInfo.m_StageList[1].m_StageName + "\""), "the next stage not open");
            // The won stage tapped on the map shows its info with its stars.
            Harness.Run("click UI_LanternZone/m_StagePageList/m_Grid/m_Prefab(Clone)/m_Grid/m_Prefab(Clone)/m_StageBtn");
            Until(() => Harness.Run("tree UI_LanternZone/m_StageInfo").Contains("m_Stars0\n"), "the stage's stars not shown");
            BackToWorld();
        }

        // The lantern screen's crystal trade shows its two trades and buys the crystals of one for its gold; with too
        // little gold the game's tip says so.
        [Fact]
        public void CrystalsAreBoughtFromTheLanternScreensTrade()
        {
            EnterWorld();
            int logStart = Harness.Log.Count;
            Role role = Harness.Server.World.FindRole(NewPlayer.MainPlayer.RoleAttr.RoleName);
            OpenMainPlot();
            Harness.Run("click UI_LanternWorld/m_LanternInfo/m_BtnCrystal");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_LanternCrystalTrade), "no trade");
            string trade = Harness.Run("tree UI_LanternCrystalTrade");
            Assert.Contains("m_LabelCount label=\"5\"", trade);
            Assert.Contains("m_LabelPrice label=\"900\"", trade);
            short nCrystals = LanternData.m_CurCrystalCount;
            uint nMoney = role.m_nMoney;
            Harness.Run("click UI_LanternCrystalTrade/m_TradeGrid/m_TradePrefab(Clone)");
            Until(() => LanternData.m_CurCrystalCount == nCrystals + 5, "no crystals");
            Assert.Equal(nMoney - 500, role.m_nMoney);
            Assert.Contains("m_LabelCrystal label=\"" + (nCrystals + 5) + "/10\"", Harness.Run("tree UI_LanternCrystalTrade"));
            Assert.Contains("m_LabelCrystalCount label=\"" + (nCrystals + 5) + "/10\"", Harness.Run("tree UI_LanternWorld"));

            lock (Harness.Server.Lock)
            {
                role.m_nMoney = 800;
                Harness.Server.SessionOf(role.m_nRoleID).Send(new GameMsg_S2C_RefreshMoney { nMoney = role.m_nMoney });
            }
            Until(() => NewPlayer.MainPlayer.RoleAttr.Money == 800, "the gold not told");
            Harness.Run("click UI_LanternCrystalTrade/m_TradeGrid/m_TradePrefab(Clone)[1]");
            Until(() => Harness.Run("tree TipsBoxControl").Contains("You have too little Gold."), "no tip");
            Harness.Run("click TipsBoxControl/m_OkButton");
            Assert.Equal(nCrystals + 5, LanternData.m_CurCrystalCount);
            Harness.Run("click UI_LanternCrystalTrade/m_CloseBtn");
            Assert.False(UIMgr.IsUIShowing(UIFlag.UI_LanternCrystalTrade));
            lock (Harness.Server.Lock)
            {
                role.m_nMoney = nMoney - 500;
                Harness.Server.SessionOf(role.m_nRoleID).Send(new GameMsg_S2C_RefreshMoney { nMoney = role.m_nMoney });
            }
            Assert.DoesNotContain(Harness.Log.GetRange(logStart, Harness.Log.Count - logStart), line => line.StartsWith("EXCEPTION"));

            BackToWorld();
        }

        // Star dust rubs the lantern from its screen (the first time after the star dust's story): the reward comes
        // into the purse and the bag, and the dust shown goes down.
        [Fact]
        public void TheLanternIsRubbedWithStarDustFromItsScreen()
        {
            EnterWorld();
            Role role = Harness.Server.World.FindRole(NewPlayer.MainPlayer.RoleAttr.RoleName);
            uint nMoney = role.m_nMoney;
            lock (Harness.Server.Lock)
            {
                // As won in stages before.
                role.Get<LanternState>().m_nStarDust = 40;
            }
            OpenMainPlot();
            Assert.Contains("m_LabelDustCount label=\"40\"", Harness.Run("tree UI_LanternWorld"));
            Harness.Run("click UI_LanternWorld/m_LanternInfo/m_BtnDust");
            Until(() => Harness.Player.Find("UI_LanternStory") != null, "no story");
            Harness.Run("click UI_LanternStory/m_BtnSkip");
            Until(() => Harness.Player.Find("UI_LanternWorld/m_LanternInfo/m_StarDust") != null, "no lantern to rub");
            // Rubbed to and fro enough times in one press, as README says.
            string dust = "UI_LanternWorld/m_LanternInfo/m_StarDust";
            Harness.Run("send " + dust + " OnPress true");
            for (int i = 0; i < 6; ++i) Harness.Run("send " + dust + " OnDrag " + (i % 2 == 0 ? "10,0" : "-10,0"));
            Harness.Run("send " + dust + " OnPress false");
            Until(() => Harness.Run("tree UI_LanternWorld").Contains("m_LabelDustCount label=\"10\""), "not rubbed");
            Assert.Equal(nMoney + 300, role.m_nMoney);
            Assert.NotNull(NewPlayer.MainPlayer.RoleItem.GetItemByType(Harness.Server.World.Items.List.FindLast(info => info.IsExpandable() && info.m_anType[1] == CItemInfo.Expendable_Normal).m_nType));

            BackToWorld();
        }

        // The role's skip cards pass the first two stages (as the result window asks); the six stars open the first
        // star box from the lantern screen, its gold and cloth given.
        [Fact]
        public void TheFirstStarBoxOpensFromTheLanternScreen()
        {
            EnterWorld();
            Role role = Harness.Server.World.FindRole(NewPlayer.MainPlayer.RoleAttr.RoleName);
            lock (Harness.Server.Lock)
            {
                CItemBase cards = Harness.Server.World.GiveItem(role, 31003, 2, -1);
                ItemsArea.SendSlot(Harness.Server.SessionOf(role.m_nRoleID), (Item_Column)cards.m_nColumn, cards.m_nIndex, cards, 0);
            }
            for (byte nStage = 1; nStage <= 2; nStage++)
            {
                MainLogic.SendMsg(new GameMsg_C2S_RequestSkipStage { m_IsMainStage = true, m_ZoneIndex = 1, m_StageIndex = nStage });
                Until(() => LanternData.m_StarCount >= 3 * nStage, "not skipped");
            }
            uint nMoney = role.m_nMoney;
            OpenMainPlot();
            Assert.Contains("m_LabelStarCount label=\"" + role.Get<LanternState>().Stars + "\"", Harness.Run("tree UI_LanternWorld"));
            Harness.Run("click UI_LanternWorld/m_LanternInfo/m_BtnStar");
            Harness.Run("click UI_LanternWorld/m_LanternInfo/m_StarReward/m_RewardList/m_SimpleGrid/m_GoRewardPrefab(Clone)");
            Until(() => LanternData.m_StarRewardList[0].m_HasGained, "the box not opened");
            Assert.Equal(nMoney + 500, role.m_nMoney);
            Until(() => NewPlayer.MainPlayer.RoleItem.GetItemByType(LanternData.m_StarRewardList[0].m_Reward[0].m_nItemID) != null, "no cloth");
            // The last box, not earned, tapped comes to the dock with the stars it needs, and the game's tip says too few;
            // its detail shows its reward.
            LanternStarRewardInfo last = LanternData.m_StarRewardList[LanternData.m_StarRewardList.Count - 1];
            Harness.Run("click UI_LanternWorld/m_LanternInfo/m_StarReward/m_RewardList/m_SimpleGrid/m_GoRewardPrefab(Clone)[" + (LanternData.m_StarRewardList.Count - 1) + "]");
            Until(() => Harness.Run("tree TipsBoxControl").Contains("You have too few stars for this reward."), "no tip");
            Harness.Run("click TipsBoxControl/m_OkButton");
            Assert.Contains("m_LabelRewardTips label=\"Collect " + last.m_StarDemanded + " stars for this reward.\"", Harness.Run("tree UI_LanternWorld/m_LanternInfo/m_StarReward"));
            Harness.Run("click UI_LanternWorld/m_LanternInfo/m_StarReward/m_BtnRewardDetial");
            Until(() => Harness.Run("tree UI_Reward").Contains("m_OtherLabel label=\"x" + last.m_Money + "\""), "no reward shown");
            Harness.Run("click UI_Reward/m_BtnClose");

            BackToWorld();
        }

        // The lantern screen's ranking board lists the role's two friends; its help shows and closes; the main plot's
        // zones turn a page down and the mark turns back to the page of the role's best zone.
        [Fact]
        public void TheRankingBoardTheHelpAndTheZonePagesAnswerTheLanternScreensButtons()
        {
            EnterWorld();
            Role role = Harness.Server.World.FindRole(NewPlayer.MainPlayer.RoleAttr.RoleName);
            using (OtherRole a = new OtherRole(OtherRole.NextName("Lamp")))
            using (OtherRole b = new OtherRole(OtherRole.NextName("Lamp")))
            {
                // The role's friends from earlier tests are put aside, so that the board shows these two.
                Dictionary<uint, FriendBook.Link> earlier;
                lock (Harness.Server.Lock)
                {
                    earlier = new Dictionary<uint, FriendBook.Link>(role.Get<FriendBook>().m_Friends);
                    role.Get<FriendBook>().m_Friends.Clear();
                    // As made friends before.
                    foreach (OtherRole friend in new[] { a, b })
                    {
                        role.Get<FriendBook>().m_Friends[friend.RoleID] = new FriendBook.Link();
                        friend.Role.Get<FriendBook>().m_Friends[role.m_nRoleID] = new FriendBook.Link();
                    }
                }
                OpenMainPlot();
                Harness.Run("click UI_LanternWorld/m_BtnLanternBoard");
                string board = Harness.Run("tree UI_LanternWorld/m_LanternBoard");
                Assert.Matches("m_FriendRank0 label=\"\\d+\\. " + a.Name + " 0\"", board);
                Assert.Matches("m_FriendRank1 label=\"\\d+\\. " + b.Name + " 0\"", board);
                Harness.Run("click UI_LanternWorld/m_BtnLanternNews");
                Assert.Contains("m_LabelNewsTitle label=\"The Magic Lantern\"", Harness.Run("tree UI_LanternWorld/m_LanternNews"));
                Harness.Run("click UI_LanternWorld/m_LanternNews/m_BtnClose");
                Assert.Null(Harness.Player.Find("UI_LanternWorld/m_LanternNews"));

                Harness.Run("click UI_LanternWorld/m_LanternSection/m_BtnPageDown");
                Harness.Run("send map_of_Lantern FinishPlayAnimation");
                Until(() => Harness.Run("tree UI_LanternWorld/m_LanternSection").Contains("label=\"Hard Road 2\""), "no next page");
                Harness.Run("click UI_LanternWorld/m_LanternSection/m_BtnMark");
                Harness.Run("send map_of_Lantern FinishPlayAnimation");
                Until(() => Harness.Run("tree UI_LanternWorld/m_LanternSection").Contains("label=\"Easy Road 1\""), "not at the best zone's page");

                BackToWorld();
                lock (Harness.Server.Lock)
                {
                    role.Get<FriendBook>().m_Friends.Clear();
                    foreach (var link in earlier) role.Get<FriendBook>().m_Friends[link.Key] = link.Value;
                }
            }
        }

        // Pieces won in the themed stages are exchanged on the themed page for their cloth, the gold paid.
        [Fact]
        public void PiecesAreExchangedForTheirClothFromTheLanternScreen()
        {
            EnterWorld();
            Role role = Harness.Server.World.FindRole(NewPlayer.MainPlayer.RoleAttr.RoleName);
            uint nMoney = role.m_nMoney;
            uint nHeld = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(11401);
            lock (Harness.Server.Lock)
            {
                // As won in themed stages before.
                role.Get<LanternState>().m_Pieces[0] = 4;
            }
            OpenMainPlot("m_BtnThemedArea", "Taiko Land");
            Harness.Run("click UI_LanternWorld/m_LanternInfo/m_GoPieces");
            Until(() => Harness.Player.Find("UI_LanternWorld/m_LanternInfo/m_Piece/m_PieceList/m_SimpleGrid/m_GoPiecePrefab(Clone)[1]") != null, "no pieces");
            // The first piece shows; the second's row ticked shows it, the first's shows the first again.
            string rows = "UI_LanternWorld/m_LanternInfo/m_Piece/m_PieceList/m_SimpleGrid/m_GoPiecePrefab(Clone)";
            Harness.Run("click " + rows + "[1]/m_CheckBox");
            Until(() => Harness.Run("tree UI_LanternWorld/m_LanternInfo/m_Piece/m_LabelPieceName").Contains("label=\"" + LanternData.m_ListPiece[1].m_PieceName + "\""), "the second piece not shown");
            Harness.Run("click " + rows + "/m_CheckBox");
            Until(() => Harness.Run("tree UI_LanternWorld/m_LanternInfo/m_Piece/m_LabelPieceName").Contains("label=\"Sneakers\""), "the piece not chosen");
            Harness.Run("click UI_LanternWorld/m_LanternInfo/m_Piece/m_BtnExchange");
            Harness.Run("click TipsBoxControl/m_YesButton");
            Until(() => LanternData.GetPieceInfoByIndex(0).m_PieceCount == 1, "not exchanged");
            Assert.Equal(nMoney - 500, role.m_nMoney);
            Until(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(11401) == nHeld + 1, "no cloth");
            Harness.Run("click TipsBoxControl/m_OkButton");

            BackToWorld();
        }

        // A role on the wire dances a stage with these marks in one round; answers the stage's end.
        static GameMsg_S2C_LanternStageEnd Dance(ServerTests.Client client, bool bMain, byte nZone, byte nStage, uint nMark)
        {
            client.Send(new GameMsg_C2S_RequestEnterStage { m_IsMainStage = bMain, m_ZoneIndex = nZone, m_StageIndex = nStage });
            client.Expect<GameMsg_S2C_EnterStageSuc>();
            client.Send(new GameMsg_C2S_ReportRoundMark { m_nRound = 1, m_nMark = nMark, m_nRoomType = (byte)CreateRoomType.Lantern });
            client.Send(new GameMsg_C2S_EndRoom { m_nRoomType = (byte)CreateRoomType.Lantern });
            return client.Expect<GameMsg_S2C_LanternStageEnd>();
        }

        [Fact]
        public void AWonStageGivesItsStarsAndRewardsAndOpensTheNext()
        {
            using (ServerTests.Client a = new ServerTests.Client(Sex_Type.Female))
            {
                // The second stage is not open yet.
                a.Send(new GameMsg_C2S_RequestEnterStage { m_IsMainStage = true, m_ZoneIndex = 1, m_StageIndex = 2 });
                Assert.Equal((uint)EnterStageFailType.FT_NOTFINISHPREVIOUSSTAGE, a.Expect<GameMsg_S2C_EnterStageFail>().m_ErrorType);

                GameMsg_S2C_LanternStageEnd end = Dance(a, true, 1, 1, 1200);
                Assert.True(end.m_IsSuc);
                Assert.Equal(2, end.m_Star);
                Assert.Equal(100, end.m_Money);
                Assert.Equal(31003u, Assert.Single(end.m_RewardList).m_nItemID);
                Assert.Equal((short)9, a.Expect<GameMsg_S2C_CrystalRecover>().m_CurCrystal);

                a.Send(new GameMsg_C2S_RequestInstanceZoneInfo { m_IsMainStage = true, m_ZoneIndex = 1 });
                LanternInstanceZoneCompleteInfo zone = a.Expect<GameMsg_S2C_SendInstanceZoneInfo>().m_ZoneInfo;
                Assert.Equal(2, zone.m_StageList[0].m_StarGained);
                Assert.True(zone.m_StageList[1].m_IsActived);
                Assert.False(zone.m_StageList[2].m_IsActived);
                a.Send(new GameMsg_C2S_RequestInstanceZoneInfo { m_IsMainStage = true, m_ZoneIndex = 2 });
                Assert.Equal("LanternZone_NotOpen", a.Expect<GameMsg_S2C_SendInstanceZoneInfoFail>().m_strError);

                // A second win gives its stars but no first-win reward.
                end = Dance(a, true, 1, 1, 7000);
                Assert.Equal(3, end.m_Star);
                Assert.Equal(0, end.m_Money);
                Assert.Empty(end.m_RewardList);
            }
        }

        [Fact]
        public void TheCrystalsRunOutAndTheStageIsNotEntered()
        {
            using (ServerTests.Client a = new ServerTests.Client(Sex_Type.Male))
            {
                for (int i = 0; i < LanternArea.MaxCrystals; i++)
                {
                    Assert.False(Dance(a, true, 1, 1, 0).m_IsSuc);
                }
                a.Send(new GameMsg_C2S_RequestEnterStage { m_IsMainStage = true, m_ZoneIndex = 1, m_StageIndex = 1 });
                Assert.Equal((uint)LanternErrorType.CRYSTAL_NOT_ENOUGH, a.Expect<GameMsg_S2C_EnterStageFail>().m_ErrorType);
            }
        }

        [Fact]
        public void StarDustRubsTheLanternOnceEnoughIsWon()
        {
            using (ServerTests.Client a = new ServerTests.Client(Sex_Type.Female))
            {
                a.Send(new GameMsg_C2S_RequestRubLantern());
                a.Expect<GameMsg_S2C_RubLanternFail>();
                Dance(a, true, 1, 1, 7000);
                a.Send(new GameMsg_C2S_RequestRubLantern());
                GameMsg_S2C_RubLanternSuc rub = a.Expect<GameMsg_S2C_RubLanternSuc>(m => true);
                Assert.Equal(0, rub.m_StarDustRemain);
                Assert.Single(rub.m_RewardList);
                a.Send(new GameMsg_C2S_RequestRubLantern());
                a.Expect<GameMsg_S2C_RubLanternFail>();
            }
        }

        [Fact]
        public void AStarBoxOpensOnceWithItsStars()
        {
            using (ServerTests.Client a = new ServerTests.Client(Sex_Type.Male))
            {
                Dance(a, true, 1, 1, 7000);
                a.Send(new GameMsg_C2S_RequestStarReward { m_RewardIndex = 1 });
                Assert.Equal("LanternStar_Lack", a.Expect<GameMsg_S2C_GetStarRewardFail>().m_strError);
                Dance(a, true, 1, 2, 7000);
                a.Send(new GameMsg_C2S_RequestStarReward { m_RewardIndex = 1 });
                Assert.Equal(20000u + 100 + 200 + 500, a.Expect<GameMsg_S2C_RefreshMoney>(m => m.nMoney > 20300).nMoney);
                Assert.Equal(500, a.Expect<GameMsg_S2C_GetStarRewardSuc>().m_Money);
                a.Send(new GameMsg_C2S_RequestStarReward { m_RewardIndex = 1 });
                Assert.Equal("LanternStar_RewardGained", a.Expect<GameMsg_S2C_GetStarRewardFail>().m_strError);
            }
        }

        [Fact]
        public void ThemedStagesGivePiecesThatMakeACloth()
        {
            using (ServerTests.Client a = new ServerTests.Client(Sex_Type.Female))
            {
                uint nPiece = Dance(a, false, 1, 1, 3000).m_PieceRewardList[0].m_PieceIndex;
                a.Send(new GameMsg_C2S_ExchangePieceReward { m_RewardIndex = nPiece });
                Assert.Equal(2, a.Expect<GameMsg_S2C_ExchangePieceRewardFail>().m_nErrorType);
                Dance(a, false, 1, 1, 3000);
                Dance(a, false, 1, 1, 3000);
                a.Send(new GameMsg_C2S_ExchangePieceReward { m_RewardIndex = nPiece });
                Assert.True(a.Expect<GameMsg_S2C_RefreshItem>().nItemType < 20000u);
                GameMsg_S2C_ExchangePieceRewardSuc suc = a.Expect<GameMsg_S2C_ExchangePieceRewardSuc>();
                Assert.Equal(0u, suc.m_PieceCount);
            }
        }
    
        [Fact]
        public void CrystalsAreBoughtPastTheMostForTheTradesGoldAndNotWithoutIt()
        {
            using (ServerTests.Client a = new ServerTests.Client(Sex_Type.Female))
            {
                a.Send(new GameMsg_C2S_RequestLanternBaseInfo());
                GameMsg_S2C_GetLanternBaseInfoResult info = a.Expect<GameMsg_S2C_GetLanternBaseInfoResult>();
                Assert.Equal(2, info.m_CrystalTradeList.Count);
                Assert.Equal(2, info.m_StageHelpPropList.Count);
                a.Send(new GameMsg_C2S_RequestBuyCrystal { m_TradeIndex = 9 });
                a.Expect<GameMsg_S2C_BuyCrystalFail>();
                a.Send(new GameMsg_C2S_RequestBuyCrystal { m_TradeIndex = 2 });
                Assert.Equal(20000u - 900, a.Expect<GameMsg_S2C_RefreshMoney>().nMoney);
                Assert.Equal(LanternArea.MaxCrystals + 10, a.Expect<GameMsg_S2C_BuyCrystalSuc>().m_CurCrystal);
                lock (ServerTests.s_Server.Value.Lock)
                {
                    ServerTests.s_Server.Value.World.FindRole(a.Name).m_nMoney = 400;
                }
                a.Send(new GameMsg_C2S_RequestBuyCrystal { m_TradeIndex = 1 });
                a.Expect<GameMsg_S2C_BuyCrystalFail>();
            }
        }
    }
}

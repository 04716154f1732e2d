// The photo studio, the encounter and the constellation lobby: the game's own role goes in from the world against
// the harness's server, another role plays along on the wire; and the rules the server keeps for them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameServer;
using PrideLor.Client.Common;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Studio;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Login;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Network.Amusement;
using PrideLor.Client.Network.Constellation;
using PrideLor.Client.Network.Encounter;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network.Studio;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class StudioTests
    {
        const uint StudioCard = 31020;
        const uint EnergyCard = 31021;

        // The game's role in the world (logged in here when no test before did), grown to the level the studio's
        // themes ask (the server's record of it and what the game holds).
        static uint InWorld()
        {
            Harness.EnterWorld("Star" + Environment.ProcessId);
            uint me = NewPlayer.MainPlayer.RoleAttr.RoleID;
            Harness.Server.World.FindRole(me).m_nLevel = 20;
            NewPlayer.MainPlayer.RoleAttr.Level = 20;
            return me;
        }

        // Nothing the game logged since then was a fault (an icon missing from its atlas is missing art, not one).
        static void NoFaultSince(int nLog)
        {
            List<string> faults = Harness.Log.GetRange(nLog, Harness.Log.Count - nLog).FindAll(l => (l.StartsWith("EXCEPTION") || l.StartsWith("ERROR")) && !l.Contains(" not exist in atlas: "));
            Assert.True(faults.Count == 0, string.Join("\n", faults));
        }

        static uint Count(uint nType)
        {
            return NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(nType);
        }

        // The game's role rents a studio of two from the studio building (the theme's cards go), leaves it and comes
        // back to it, opens the bag from it and comes back, renews it (cards again, more time) and closes it.
        [Fact]
        public void ARoleRentsItsStudioComesBackToItRenewsAndClosesIt()
        {
            InWorld();
            int nLog = Harness.Log.Count;
            // Studio cards from the mall: what its buy button sends for five of them.
            uint nCards = Count(StudioCard);
            GameMsg_C2S_MallBuy buy = new GameMsg_C2S_MallBuy();
            buy.AddGood(new PeddleGood { m_nType = StudioCard, m_nSelIndex = 1, m_nPayType = 3 });
            MainLogic.SendMsg(buy);
            Until(() => Count(StudioCard) == nCards + 5, "no cards bought");

            Harness.Run("send map_of_World OnStudioClick");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_Studio_Create), "no studio building");
            // The building's second theme is the studio of several.
            Harness.RunOk("click UI_Studio_Create/m_CreateItems1");
            Harness.RunOk("click TipsBoxControl/m_YesButton");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_Studio_Interior) && StudioData.m_StudioType == StudioType.Multiple, "not in the studio");
            CStudioThemeInfo theme = StudioInfoMgr.GetThemeInfoByID((uint)StudioType.Multiple);
            Assert.Equal(nCards + 5 - theme.m_nRequiredItemCount, Count(StudioCard));
            Assert.True(StudioData.m_Me.m_bHost);

            // Out of it by the back button, and in again from the building, where the theme shows as open.
            Harness.RunOk("click UI_Studio_Interior/m_BtnClose");
            Harness.RunOk("click TipsBoxControl/m_YesButton");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_Studio_Create) && StudioData.m_StudioId == 0, "not out of the studio");
            Until(() => Harness.Player.Find("UI_Studio_Create/m_CreateItems1/m_Select") != null, "the theme does not show as open");
            Harness.RunOk("click UI_Studio_Create/m_CreateItems1");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_Studio_Interior) && StudioData.m_StudioId != 0, "not back in the studio");

            // The bag from the other buttons' group, closed back into the studio.
            Harness.RunOk("click UI_Studio_Interior/m_BtnOtherGroup");
            Harness.RunOk("click UI_Studio_Interior/m_OtherGroupObj/m_BtnItemBag");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_ItemBag), "no bag");
            Harness.RunOk("click UI_ItemBag/m_BtnClose");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_Studio_Interior), "not back from the bag");
            // And the mall, left back into the studio.
            Harness.RunOk("click UI_Studio_Interior/m_BtnOtherGroup");
            Harness.RunOk("click UI_Studio_Interior/m_OtherGroupObj/m_BtnMall");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_Mall), "no mall");
            Harness.RunOk("click UI_Mall/m_BtnClose");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_Studio_Interior), "not back from the mall");

            float fBefore = StudioData.m_StudioTimeRemain;
            Harness.RunOk("click UI_Studio_Interior/m_RenewalsImageBtn");
            Harness.RunOk("click TipsBoxControl/m_YesButton");
            Until(() => StudioData.m_StudioTimeRemain > fBefore, "not renewed");
            Assert.Equal(nCards + 5 - theme.m_nRequiredItemCount - theme.m_nRenewRequirtedItemCount, Count(StudioCard));

            Harness.RunOk("click UI_Studio_Interior/m_CloseImageBtn");
            Harness.RunOk("click TipsBoxControl/m_YesButton");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_Studio_Create) && StudioData.m_StudioId == 0, "not out of the closed studio");
            Harness.RunOk("click UI_Studio_Create/m_BtnClose");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_World), "not back in the world");
            NoFaultSince(nLog);
        }

        // Another role's studio: its invitation reaches the game's role, which comes in from the message box; the
        // guest's readiness reaches the host, the host's shooting, curtain and pose reach the guest, the guest's
        // photo is counted, and the host's kick puts the guest back into the world.
        [Fact]
        public void AnInvitedRoleComesInFollowsTheHostsShootingAndIsKicked()
        {
            uint me = InWorld();
            int nLog = Harness.Log.Count;
            using (ServerTests.Client host = new ServerTests.Client(Sex_Type.Male, Harness.Server))
            {
                Role hostRole = Harness.Server.World.FindRole(host.RoleID);
                hostRole.m_nLevel = 20;
                Harness.Server.World.GiveItem(hostRole, StudioCard, 5, -1);
                Harness.Server.World.GiveItem(hostRole, EnergyCard, 5, -1);
                host.Send(new GameMsg_C2S_CreateStudio { m_nStudioType = (byte)StudioType.Multiple });
                GameMsg_S2C_EnterStudioSuc studio = host.Expect<GameMsg_S2C_EnterStudioSuc>();
                host.Send(new GameMsg_C2S_InviteStudioPlayer { mInviteList = { me }, mInviteType = (byte)InviteeType.Studio });
                host.Expect<GameMsg_S2C_InviteStudioPlayerSuc>();

                MsgBoxInfo invitation = null;
                Until(() => (invitation = MsgBoxData.GetMsgBoxList().Find(i => i.m_FunctionName == "ShowStudioInvite")) != null, "no invitation");
                invitation.m_Target.SendMessage(invitation.m_FunctionName, invitation.m_WndData);
                Harness.Run("click TipsBoxControl/m_YesButton");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_Studio_Interior) && StudioData.m_StudioId == studio.m_StudioMsgInfo.m_nStudioId, "not in the host's studio");
                Assert.Equal(me, host.Expect<GameMsg_S2C_EnterStudioPlayer>().m_PlayerInfo.m_nRoleId);
                Assert.True(StudioData.IsHost(host.RoleID));
                Assert.False(StudioData.m_Me.m_bHost);

                Harness.RunOk("click UI_Studio_Interior/m_BeginImageBtn");
                GameMsg_S2C_NotifyStudioPlayerState ready = host.Expect<GameMsg_S2C_NotifyStudioPlayerState>();
                Assert.Equal(me, ready.m_nRoleID);
                Assert.Equal((byte)StudioPlayerState.Ready, ready.m_nRoleState);
                host.Send(new GameMsg_C2S_StudioChangeState { m_StudioState = (byte)StudioState.Ready });
                host.Expect<GameMsg_S2C_StudioChangeStateSuc>();
                Until(() => StudioData.StudioState == StudioState.Ready, "the shooting did not start");

                // The theme's other curtain: the guest's next one is the first again.
                ushort nFirst = studio.m_StudioMsgInfo.m_StudioCurtainID;
                ushort nOther = StudioData.GetNextCurtainID();
                Assert.NotEqual(nFirst, nOther);
                host.Send(new GameMsg_C2S_ChangeCurtain { m_CurtainIndex = nOther });
                host.Expect<GameMsg_S2C_ChangeCurtainSuc>();
                Until(() => StudioData.GetNextCurtainID() == nFirst, "the curtain did not change");

                // A group pose of the theme, paid with an energy card.
                byte nPose = (byte)StudioInfoMgr.GetThemeGroupActionList(StudioType.Multiple)[0].m_ID;
                host.Send(new GameMsg_C2S_ChangeMovement { m_bMovementID = nPose });
                host.Expect<GameMsg_S2C_ChangeMovementSuc>();
                Assert.Equal(4, hostRole.FindItem(EnergyCard).m_nCount);
                FieldInfo pose = typeof(StudioData).GetField("mGroupActionIndex", BindingFlags.NonPublic | BindingFlags.Static);
                Until(() => (byte)pose.GetValue(null) == nPose, "the pose was not played");

                Harness.RunOk("click PhotoCaptureControl/m_PhotoIcon");
                Until(() => Harness.Server.World.FindRole(me).Get<GameServer.Areas.StudioPhotos>().m_nCount > 0, "the photo was not counted");

                host.Send(new GameMsg_C2S_StudioKickOutPlayer { m_PlayerRoleId = me });
                Assert.Equal(me, host.Expect<GameMsg_S2C_StudioKickOutPlayerSuc>().m_PlayerRoleId);
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_Studio_Create) && StudioData.m_StudioId == 0, "not out of the studio");
                Harness.RunOk("click UI_Studio_Create/m_BtnClose");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_World), "not back in the world");
            }
            NoFaultSince(nLog);
        }

        // The invitation dialog's row (one of the friends offered) of that name.
        static string InviteRow(string name)
        {
            string grid = "UI_Studio_Interior/m_InviteCtrl/m_Grid";
            int n = 0;
            foreach (UnityEngine.Transform row in Harness.Player.Find(grid).transform)
            {
                if (!row.gameObject.activeSelf) continue;
                if (row.GetComponentInChildren<UILabel>().text == name) return grid + "/m_RowPrefab(Clone)" + (n > 0 ? "[" + n + "]" : "");
                n++;
            }
            return grid + "/none";
        }

        // The game's role hosts a studio of two: it invites its friend from the invitation dialog, who comes in; its
        // single pose plays; the start is refused while the guest is not ready, then starts the shooting; the curtain and both group poses
        // (each paid with an energy card) reach the guest; the names hide, the preview hides the window and shows it
        // again, the photo is counted; the host's close puts the guest out.
        [Fact]
        public void ARoleHostsItsFriendInItsStudioOfTwo()
        {
            uint me = InWorld();
            int nLog = Harness.Log.Count;
            using (ServerTests.Client guest = new ServerTests.Client(OtherSex(), Harness.Server))
            {
                MainLogic.SendMsg(new PrideLor.Client.Network.Friend.GameMsg_C2S_FriendApplication { m_nRoleID = guest.RoleID, m_callTo = 1, m_callBy = 1 });
                guest.Expect<PrideLor.Client.Network.Friend.GameMsg_S2C_FriendApplication>();
                guest.Send(new PrideLor.Client.Network.Friend.GameMsg_C2S_AcceptApplication { m_nRoleID = me, m_nCallBy = 1, m_nCallTo = 1 });
                Until(() => FriendData.IsInFriendList(guest.RoleID), "no friend");
                // Studio and energy cards from the mall, as its buy button sends them.
                uint nEnergy = Count(EnergyCard);
                GameMsg_C2S_MallBuy buy = new GameMsg_C2S_MallBuy();
                buy.AddGood(new PeddleGood { m_nType = StudioCard, m_nSelIndex = 1, m_nPayType = 3 });
                buy.AddGood(new PeddleGood { m_nType = EnergyCard, m_nSelIndex = 1, m_nPayType = 3 });
                MainLogic.SendMsg(buy);
                Until(() => Count(EnergyCard) == nEnergy + 5, "no cards bought");

                Harness.Run("send map_of_World OnStudioClick");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_Studio_Create), "no studio building");
                Harness.RunOk("click UI_Studio_Create/m_CreateItems1");
                Harness.RunOk("click TipsBoxControl/m_YesButton");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_Studio_Interior) && StudioData.m_Me.m_bHost, "not in the studio");
                Harness.RunOk("click UI_Studio_Interior/m_InviteImageBtn");
                Harness.RunOk("click " + InviteRow(guest.Name) + "/m_Check");
                Harness.RunOk("click UI_Studio_Interior/m_InviteCtrl/m_BtnInvite");
                guest.Send(new GameMsg_C2S_InviteeStudioResponse { m_bAccept = true, m_nRoomID = guest.Expect<GameMsg_S2C_InviteeStudioNotice>().m_nRoomID });
                Until(() => Harness.Run("tree UI_Studio_Interior/m_PlayerList").Contains("label=\"" + guest.Name + "\""), "the guest did not come in");
                Harness.RunOk("click TipsBoxControl/m_OkButton");

                Harness.RunOk("click UI_Studio_Interior/m_SingleImageBtn");
                Harness.RunOk("click UI_Studio_Interior/m_BeginImageBtn");
                Until(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("Stuido_ChangeStateError_NotAllPlayerReady")), "the start was not refused");
                Harness.RunOk("click TipsBoxControl/m_OkButton");
                guest.Send(new GameMsg_C2S_StudioChangePlayerState { m_State = (byte)StudioPlayerState.Ready });
                guest.Expect<GameMsg_S2C_StudioChangePlayerStateSuc>();
                Harness.RunOk("click UI_Studio_Interior/m_BeginImageBtn");
                Assert.Equal((byte)StudioState.Ready, guest.Expect<GameMsg_S2C_NotifyChangeStudioState>().m_StudioState);
                Until(() => StudioData.StudioState == StudioState.Ready, "the shooting did not start");

                ushort nCurtain = StudioData.GetNextCurtainID();
                Harness.RunOk("click UI_Studio_Interior/m_ChangeCurtainImageBtn");
                Assert.Equal(nCurtain, guest.Expect<GameMsg_S2C_NotifyChangeCurtain>().m_CurtainIndex);
                // The group poses' panel and its two poses.
                Harness.RunOk("click UI_Studio_Interior/m_MultipleImageBtn");
                string poses = "UI_Studio_Interior/m_MultipleGroupObj/m_StudioUIActionList/m_ItemGrid/m_ItemPreb(Clone)";
                foreach (string pose in new[] { poses, poses + "[1]" })
                {
                    Harness.RunOk("click " + pose);
                    Harness.RunOk("click TipsBoxControl/m_YesButton");
                    guest.Expect<GameMsg_S2C_NotifyChangeMovement>();
                }
                Until(() => Count(EnergyCard) == nEnergy + 3, "the poses took no energy cards");

                Harness.RunOk("click UI_Studio_Interior/m_BtnOtherGroup");
                Harness.RunOk("click UI_Studio_Interior/m_OtherGroupObj/m_BtnShowName");
                Assert.Contains("label=\"" + SystemTips.GetTipsContent("Studio_ShowNameTxt") + "\"", Harness.Run("tree UI_Studio_Interior/m_OtherGroupObj"));
                int nPhotos = Harness.Server.World.FindRole(me).Get<GameServer.Areas.StudioPhotos>().m_nCount;
                Harness.RunOk("click PhotoCaptureControl/m_PhotoIcon");
                Until(() => Harness.Server.World.FindRole(me).Get<GameServer.Areas.StudioPhotos>().m_nCount > nPhotos, "the photo was not counted");
                Harness.RunOk("click UI_Studio_Interior/m_PreviewUI/m_BtnPreview");
                Harness.RunOk("click UI_Studio_Interior/m_PreviewUI/m_BtnPreview");

                Harness.RunOk("click UI_Studio_Interior/m_CloseImageBtn");
                Harness.RunOk("click TipsBoxControl/m_YesButton");
                guest.Expect<GameMsg_S2C_StudioClosedNotification>();
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_Studio_Create) && StudioData.m_StudioId == 0, "not out of the closed studio");
                Harness.RunOk("click UI_Studio_Create/m_BtnClose");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_World), "not back in the world");
            }
            NoFaultSince(nLog);
        }

        // A rent needs the theme's level and its cards; none is taken when one is missing.
        [Fact]
        public void ARentNeedsTheThemesLevelAndCards()
        {
            using (ServerTests.Client a = new ServerTests.Client(Sex_Type.Male))
            {
                Role role = ServerTests.s_Server.Value.World.FindRole(a.RoleID);
                a.Send(new GameMsg_C2S_CreateStudio { m_nStudioType = (byte)StudioType.Single });
                Assert.Equal(2, a.Expect<GameMsg_S2C_CreateStudioFail>().m_ErrorType);     // LevelNotEnough
                role.m_nLevel = 20;
                a.Send(new GameMsg_C2S_CreateStudio { m_nStudioType = (byte)StudioType.Star });
                Assert.Equal(3, a.Expect<GameMsg_S2C_CreateStudioFail>().m_ErrorType);     // NotHasRequireItem
                ServerTests.s_Server.Value.World.GiveItem(role, StudioCard, 2, -1);
                a.Send(new GameMsg_C2S_CreateStudio { m_nStudioType = (byte)StudioType.Star });
                Assert.Equal(3, a.Expect<GameMsg_S2C_CreateStudioFail>().m_ErrorType);
                Assert.Equal(2, role.FindItem(StudioCard).m_nCount);
                a.Send(new GameMsg_C2S_CreateStudio { m_nStudioType = (byte)StudioType.Multiple });
                Assert.Equal((byte)StudioType.Multiple, a.Expect<GameMsg_S2C_EnterStudioSuc>().m_StudioMsgInfo.m_nStudioType);
                Assert.Null(role.FindItem(StudioCard));
            }
        }

        // The host starts the shooting only when every guest is ready, and only the host may.
        [Fact]
        public void TheShootingStartsWhenEveryGuestIsReady()
        {
            using (ServerTests.Client host = new ServerTests.Client(Sex_Type.Male))
            using (ServerTests.Client guest = new ServerTests.Client(Sex_Type.Female))
            {
                Role role = ServerTests.s_Server.Value.World.FindRole(host.RoleID);
                role.m_nLevel = 20;
                ServerTests.s_Server.Value.World.GiveItem(role, StudioCard, 2, -1);
                host.Send(new GameMsg_C2S_CreateStudio { m_nStudioType = (byte)StudioType.Multiple });
                uint nStudio = host.Expect<GameMsg_S2C_EnterStudioSuc>().m_StudioMsgInfo.m_nStudioId;
                host.Send(new GameMsg_C2S_InviteStudioPlayer { mInviteList = { guest.RoleID }, mInviteType = (byte)InviteeType.Studio });
                guest.Send(new GameMsg_C2S_InviteeStudioResponse { m_bAccept = true, m_nRoomID = guest.Expect<GameMsg_S2C_InviteeStudioNotice>().m_nRoomID });
                StudioMsgInfo inside = guest.Expect<GameMsg_S2C_EnterStudioSuc>().m_StudioMsgInfo;
                Assert.Equal(nStudio, inside.m_nStudioId);
                Assert.Equal(new[] { host.RoleID, guest.RoleID }, inside.m_GuestList.ConvertAll(p => p.m_nRoleId));

                host.Send(new GameMsg_C2S_StudioChangeState { m_StudioState = (byte)StudioState.Ready });
                Assert.Equal(3, host.Expect<GameMsg_S2C_StudioChangeStateFail>().m_ErrorType);    // NotAllPlayerReady
                guest.Send(new GameMsg_C2S_StudioChangeState { m_StudioState = (byte)StudioState.Ready });
                Assert.Equal(2, guest.Expect<GameMsg_S2C_StudioChangeStateFail>().m_ErrorType);   // NotHost
                guest.Send(new GameMsg_C2S_StudioChangePlayerState { m_State = (byte)StudioPlayerState.Ready });
                guest.Expect<GameMsg_S2C_StudioChangePlayerStateSuc>();
                host.Send(new GameMsg_C2S_StudioChangeState { m_StudioState = (byte)StudioState.Ready });
                Assert.Equal((byte)StudioState.Ready, host.Expect<GameMsg_S2C_StudioChangeStateSuc>().m_StudioState);
                Assert.Equal((byte)StudioState.Ready, guest.Expect<GameMsg_S2C_NotifyChangeStudioState>().m_StudioState);
            }
        }

        static Sex_Type OtherSex()
        {
            return NewPlayer.MainPlayer.RoleAttr.IsBoy ? Sex_Type.Female : Sex_Type.Male;
        }

        // From the festival window's encounter button: the match panel's close cancels the wait; nobody comes to the
        // next (the server's wait made short), and the rematch finds another role asking. On the stage the start window
        // is up; its photo button takes the photos the stage asks for, and the end pays each one for those both took,
        // which the reward's show counts; the reward's continue goes on into an amusement room of the two.
        [Fact]
        public void TwoRolesAskingForAnEncounterAreMatchedTakePhotosAndArePaid()
        {
            InWorld();
            int nLog = Harness.Log.Count;
            ServerTests.Client other = new ServerTests.Client(OtherSex(), Harness.Server);
            double nWait = GameServer.Areas.EncounterArea.WaitSeconds;
            try
            {
                // The festival's building opens its window (the festival runs).
                Harness.Run("send map_of_World OnXuliangClick");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_ActivityXuliang), "no festival window");
                int nServerLog = Harness.ServerLog.Count;
                Harness.Run("click UI_ActivityXuliang/m_BtnEncounter");
                Until(() => Harness.ServerLog.GetRange(nServerLog, Harness.ServerLog.Count - nServerLog).Exists(l => l.EndsWith("<- GameMsg_C2S_RequestEncounterMatch")), "no match asked");
                Harness.Run("click UI_ActivityXuliang/m_EncounterMatch/m_BtnClose");
                Until(() => Harness.ServerLog.GetRange(nServerLog, Harness.ServerLog.Count - nServerLog).Exists(l => l.EndsWith("<- GameMsg_C2S_CancelEncounterMatch")), "the wait not cancelled");
                Assert.DoesNotContain("m_EncounterMatch", Harness.Run("tree UI_ActivityXuliang"));

                GameServer.Areas.EncounterArea.WaitSeconds = 1;
                Harness.Run("click UI_ActivityXuliang/m_BtnEncounter");
                Until(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("Encounter_NoMatch")), "no answer that nobody came");
                GameServer.Areas.EncounterArea.WaitSeconds = nWait;
                Harness.Run("click TipsBoxControl/m_OkButton");
                other.Send(new GameMsg_C2S_RequestEncounterMatch());
                Harness.Run("click UI_ActivityXuliang/m_EncounterMatch/m_RematchBtn");
                GameMsg_S2C_RequestEncounterMatchSuc matched = other.Expect<GameMsg_S2C_RequestEncounterMatchSuc>();
                Assert.Equal(2, matched.m_RoomInfo.m_Dancers.Count);
                // On the stage when its machine has started, with the start window up.
                Until(() => UnityEngine.StandIn.Engine.LoadedLevel == "Stage_encounter" && CSceneBehaviour.Current != null
                    && CSceneBehaviour.Current.GetComponent<EncounterSceneBehaviour>().EncounterCtrlFSM.ActiveStateName == "start"
                    && UIMgr.IsUIShowing(UIFlag.UI_EncounterStart), "not on the stage");
                Assert.Equal(2, EncounterData.m_GuestList.Count);

                // The stage's machine asks for three photos (the moment's picture kept under its index): both take the
                // first; the other takes the second and the role a moment later; the other alone takes the third.
                string stage = CSceneBehaviour.Current.gameObject.name;
                Func<int, int> moment = n =>
                {
                    Harness.Run("send " + stage + " OnShowPhoto true");
                    Until(() => EncounterData.m_EncounterPhotoDataDic.Count == n, "no picture of the moment");
                    return EncounterData.m_EncounterPhotoDataDic.Keys.Max();
                };
                int nFirst = moment(1);
                Harness.RunOk("click UI_EncounterStart/m_PhotoBtn");
                other.Send(new GameMsg_C2S_SendEncounterTakePhoto { m_PhotoIndex = nFirst });
                Until(() => EncounterData.GetEncounterPhotoInfo(nFirst) != null && EncounterData.GetEncounterPhotoInfo(nFirst).m_bMalePhoto && EncounterData.GetEncounterPhotoInfo(nFirst).m_bFemalePhoto, "the photo is not both's");
                int nSecond = moment(2);
                other.Send(new GameMsg_C2S_SendEncounterTakePhoto { m_PhotoIndex = nSecond });
                other.Expect<GameMsg_S2C_SendEncounterTakePhotoSuc>(m => m.m_PhotoIndex == nSecond);
                Harness.RunOk("click UI_EncounterStart/m_PhotoBtn");
                other.Send(new GameMsg_C2S_SendEncounterTakePhoto { m_PhotoIndex = moment(3) });

                uint nMoney = NewPlayer.MainPlayer.RoleAttr.Money, nCards = Count(StudioCard);
                Harness.Run("send " + stage + " OnEncounterEndEvent");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_EncounterReward), "no reward");
                Assert.Equal(200, EncounterData.m_nMoney);
                Until(() => NewPlayer.MainPlayer.RoleAttr.Money == nMoney + 200, "no gold");
                // The reward's show: after each photo its machine tells the window to show the marks; then the main page
                // counts the two photos of both.
                for (int i = 1; i <= 3; i++)
                {
                    Until(() => Harness.Run("tree UI_EncounterReward/m_PhotoFsm").Contains("fsm=photochange_" + i), "no photo " + i);
                    Harness.RunOk("send UI_EncounterReward OnShowSign");
                }
                Until(() => Harness.Player.Find("UI_EncounterReward/m_PhotoUI") == null, "no main page");
                Assert.Contains("label=\"2\"", Harness.Run("tree UI_EncounterReward/m_LabelTogetherPhotoCount"));
                // Its list shows the items given with the gold (into the bag): a Studio Card for each of the two, a Love Letter.
                Until(() => Harness.Run("tree UI_EncounterReward/m_RewardList").Contains("label=\"Love Letter\""), "no reward listed");
                Assert.Contains("label=\"Studio Card\"", Harness.Run("tree UI_EncounterReward/m_RewardList"));
                Assert.Equal(nCards + 2, Count(StudioCard));

                // Both go on talking from the reward window: into an amusement room of the two.
                other.Send(new GameMsg_C2S_EndEncounter());
                Assert.Equal(200, other.Expect<GameMsg_S2C_GetEncounterReward>().m_Money);
                Harness.Run("click UI_EncounterReward/m_BtnContinue");
                other.Send(new GameMsg_C2S_EnterEncounterRoom());
                uint nRoom = other.Expect<GameMsg_S2C_RequestCreateAmusementRoomSuc>().m_RoomInfo.m_RoomID;
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_AmusementRoom) && AmusementData.m_RoomId == nRoom && AmusementData.m_GuestList.Count == 2, "not in the amusement room");
                MainLogic.SendMsg(new GameMsg_C2S_QuitAmusementRoom());
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_World), "not back in the world");
            }
            finally
            {
                GameServer.Areas.EncounterArea.WaitSeconds = nWait;
                other.Dispose();
            }
            NoFaultSince(nLog);
        }

        // Two roles of the same sex are no pair: the first waits on; one left alone on the stage goes on alone.
        [Fact]
        public void AnEncounterPairsABoyAndAGirl()
        {
            using (ServerTests.Client a = new ServerTests.Client(Sex_Type.Male))
            using (ServerTests.Client b = new ServerTests.Client(Sex_Type.Male))
            using (ServerTests.Client c = new ServerTests.Client(Sex_Type.Female))
            {
                // Each one's answered photo tells that what it sent before has been taken.
                a.Send(new GameMsg_C2S_RequestEncounterMatch());
                a.Send(new GameMsg_C2S_SendEncounterTakePhoto { m_PhotoIndex = 1 });
                a.Expect<GameMsg_S2C_SendEncounterTakePhotoFail>();
                b.Send(new GameMsg_C2S_RequestEncounterMatch());
                b.Send(new GameMsg_C2S_CancelEncounterMatch());
                b.Send(new GameMsg_C2S_SendEncounterTakePhoto { m_PhotoIndex = 1 });
                b.Expect<GameMsg_S2C_SendEncounterTakePhotoFail>();
                c.Send(new GameMsg_C2S_RequestEncounterMatch());
                RoomWholeInfo stage = c.Expect<GameMsg_S2C_RequestEncounterMatchSuc>().m_RoomInfo;
                Assert.Equal(new[] { a.RoleID, c.RoleID }, stage.m_Dancers.ConvertAll(d => d.m_nRoleID));
                Assert.Equal(stage.m_nRoomID, a.Expect<GameMsg_S2C_RequestEncounterMatchSuc>().m_RoomInfo.m_nRoomID);

                // One leaves the stage (off it, its photo is refused); the other, at the end, goes on alone.
                c.Send(new GameMsg_C2S_LeaveEncounterRoom());
                c.Send(new GameMsg_C2S_SendEncounterTakePhoto { m_PhotoIndex = 1 });
                c.Expect<GameMsg_S2C_SendEncounterTakePhotoFail>();
                a.Send(new GameMsg_C2S_EndEncounter());
                Assert.Equal(0, a.Expect<GameMsg_S2C_GetEncounterReward>().m_Money);
                a.Send(new GameMsg_C2S_EnterEncounterRoom());
                Assert.Single(a.Expect<GameMsg_S2C_RequestCreateAmusementRoomSuc>().m_RoomInfo.m_PlayerList);
            }
        }

        // The constellation lobby from the world: its cards show the sign of another role in it; picking that card
        // matches the two, who both get the other's card and the questions.
        [Fact]
        public void TheConstellationLobbyMatchesARoleWithOneOfTheSignPicked()
        {
            uint me = InWorld();
            int nLog = Harness.Log.Count;
            using (ServerTests.Client other = new ServerTests.Client(OtherSex(), Harness.Server))
            {
                Harness.Server.World.FindRole(other.RoleID).m_nLevel = 20;
                other.Send(new GameMsg_C2S_EnterConstellationLobby());
                other.Expect<GameMsg_S2C_EnterConstellationLobbySuc>();
                byte nSign = Harness.Server.World.FindRole(other.RoleID).m_nConstellation;

                Harness.Run("send map_of_World OnConstellationClick");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_ConstellationLobby) && ConstellationLobbyData.ListCard.Count == 3, "not in the lobby");
                Assert.Equal(nSign, ConstellationLobbyData.ListCard[0].m_nConstellation);
                // The lobby's clock shows the minutes the match stays open, as the match info counts them down.
                string clock = Harness.Run("tree UI_ConstellationLobby");
                int nMinutes = (int)ConstellationLobbyData.LeftOpenTime / 60;
                Assert.True(clock.Contains("m_MinuteLabel label=\"" + nMinutes.ToString("D2") + "\"") || clock.Contains("m_MinuteLabel label=\"" + (nMinutes + 1).ToString("D2") + "\""), clock);
                ushort nLeft = ConstellationLobbyData.NLeftUseCount;

                Harness.Run("send " + CSceneBehaviour.Current.gameObject.name + " OnClickCardOne");
                Until(() => ConstellationLobbyData.CMatchSucInfo.m_nRoleID == other.RoleID, "no match");
                Assert.Equal(nLeft - 1, ConstellationLobbyData.NLeftUseCount);
                Assert.True(ConstellationLobbyData.questionInfos.Count > 0);
                Assert.Equal(me, other.Expect<GameMsg_S2C_ConstellationMatchSuc>().m_cMatchSucInfo.m_nRoleID);

                // The three questions, answered from the question panel's buttons, go to the server.
                Until(() => Harness.Player.Find("UI_ConstellationLobby/question") != null, "no questions");
                foreach (string answer in new[] { "B", "C", "A" })
                {
                    Harness.Run("click UI_ConstellationLobby/question/" + answer);
                }
                Until(() => Harness.Server.World.FindRole(me).Get<GameServer.Areas.RoleArea.RoleSettings>().m_Answers != null, "no answers sent");
                Assert.Equal(new ushort[] { 1, 2, 0 }, Harness.Server.World.FindRole(me).Get<GameServer.Areas.RoleArea.RoleSettings>().m_Answers);

                // The scene's machine walks the role to the partner's gate and tells the scene it is there (README's
                // step); the match's card shows, and its button opens the pair's chatting room: an amusement room of the two.
                string scene = CSceneBehaviour.Current.gameObject.name;
                Until(() => Harness.Run("tree " + scene).Contains("fsm=move_gate"), "the role not sent to the gate");
                Harness.Run("send " + scene + " MoveEnd");
                Harness.Run("click UI_ConstellationLobby/m_MatchUI/m_BtnEnter");
                uint nRoom = other.Expect<GameMsg_S2C_RequestCreateAmusementRoomSuc>().m_RoomInfo.m_RoomID;
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_AmusementRoom) && AmusementData.m_RoomId == nRoom && AmusementData.m_GuestList.Count == 2, "not in the amusement room");
                MainLogic.SendMsg(new GameMsg_C2S_QuitAmusementRoom());
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_World), "not back in the world");
            }
            NoFaultSince(nLog);
        }

        // The lobby asks its level; a card with nobody of its sign in the lobby finds no match and uses none.
        [Fact]
        public void TheLobbyAsksItsLevelAndACardNeedsSomeoneOfItsSign()
        {
            using (ServerTests.Client a = new ServerTests.Client(Sex_Type.Male))
            {
                a.Expect<GameMsg_S2C_GetConstellationMatchInfoRes>();
                a.Send(new GameMsg_C2S_EnterConstellationLobby());
                Assert.Equal("ConstellationMatch_Level_Too_Low", a.Expect<GameMsg_S2C_EnterConstellationLobbyFail>().m_strError);
                ServerTests.s_Server.Value.World.FindRole(a.RoleID).m_nLevel = 20;
                a.Send(new GameMsg_C2S_EnterConstellationLobby());
                GameMsg_S2C_EnterConstellationLobbySuc lobby = a.Expect<GameMsg_S2C_EnterConstellationLobbySuc>();
                Assert.True(lobby.m_bFirstEnter);
                a.Send(new GameMsg_C2S_ConstellationMatch { m_nIndex = 0 });
                Assert.Equal("ConstellationMatch_Fail", a.Expect<GameMsg_S2C_ConstellationMatchFail>().m_strError);
                // Out of the lobby and in again: no first entry any more, the day's matches all left.
                a.Send(new GameMsg_C2S_QuitConstellationLobby());
                a.Send(new GameMsg_C2S_EnterConstellationLobby());
                lobby = a.Expect<GameMsg_S2C_EnterConstellationLobbySuc>();
                Assert.False(lobby.m_bFirstEnter);
                Assert.Equal(lobby.m_nMaxUseCount, lobby.m_nLeftUseCount);
            }
        }
    }
}

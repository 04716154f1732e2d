// The amusement park: from the world's park building its hall lists the park's rooms and enters one (a locked one
// with its password), and a time egg is sealed on the park's egg with a guest, shown by the room's egg button and
// opened to its reward; the room lists its guests and invites one to the role's dance group. On the wire: the hall's
// rules (a page of rooms, the password asked), the egg's.
using System;
using System.Reflection;
using GameServer.Areas;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Amusement;
using PrideLor.Client.Network.DanceGroup;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network.Player;
using PrideLor.Client.Network.TimeEgg;
using UnityEngine;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    /// <summary>
    /// The tests drive one game client through Harness commands and watch both its windows and the
    /// protocol clients made here. Each UI test starts from the world through OpenHall and must end
    /// back in the world, through LeaveRoom or a quit in a finally block, so that the next test can
    /// start the same way. The last two tests use only protocol clients against the server.
    /// </summary>
    public class ParkTests
    {
        /// <summary>
        /// Enters the world first through LanternTests.EnterWorld, then sends the world map's park
        /// click and holds until the hall window shows; every UI test here opens with it.
        /// </summary>
        static void OpenHall()
        {
            LanternTests.EnterWorld();
            Harness.Run("send map_of_World OnAmusementClick");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_AmusementHall), "no hall");
        }

        // The path of the hall's room of that name.
        static string RoomPath(string name)
        {
            Transform grid = Harness.Player.Find("UI_AmusementHall/m_RoomGrid").transform;
            // n counts only the active rows named m_RoomPrefab(Clone) before the match, and the
            // path gets an index suffix except for the first. For example, an active "Open Fair",
            // then an inactive clone, then an active "Locked Fair" gives Locked Fair n = 1 and the
            // path ending in "m_RoomPrefab(Clone)[1]".
            int n = 0;
            for (int i = 0; i < grid.childCount; i++)
            {
                GameObject go = grid.GetChild(i).gameObject;
                if (go.name == "m_RoomPrefab(Clone)" && go.activeSelf)
                {
                    if (go.transform.Find("m_LabelRoomName").GetComponent<UILabel>().text == name)
                    {
                        return "UI_AmusementHall/m_RoomGrid/m_RoomPrefab(Clone)" + (n > 0 ? "[" + n + "]" : "");
                    }
                    n++;
                }
            }
            // Null when no active row has that name; the first test's wait reads this as the room
            // not listed yet.
            return null;
        }

        // Out of the room into the world, no fault logged since the log's line.
        static void LeaveRoom(int logStart)
        {
            // The back button asks a question first, and its yes confirms the leave.
            Harness.Run("click UI_AmusementRoom/m_BackBtn");
            Harness.Run("click TipsBoxControl/m_YesButton");
            // Holds until the room id is cleared, the current scene carries a WorldScene and the
            // world window shows.
            Until(() => AmusementData.m_RoomId == 0 && CSceneBehaviour.Current != null && CSceneBehaviour.Current.GetComponent<WorldScene>() != null && UIMgr.IsUIShowing(UIFlag.UI_World), "not back in the world");
            // Only the log lines from logStart on are searched, so faults logged by earlier tests
            // do not fail this one; a caller must read logStart before its first step.
            Assert.DoesNotContain(Harness.Log.GetRange(logStart, Harness.Log.Count - logStart), line => line.StartsWith("EXCEPTION"));
        }

        [Fact]
        public void TheHallListsTheParksRoomsAndEntersALockedOneWithItsPassword()
        {
            // Taken first so that LeaveRoom checks only this test's log lines.
            int logStart = Harness.Log.Count;
            // Two protocol clients on the game's own server each create a room, one with no
            // password and one with "123", before the hall is opened.
            using (ServerTests.Client open = new ServerTests.Client(Sex_Type.Female, Harness.Server))
            using (ServerTests.Client locked = new ServerTests.Client(Sex_Type.Male, Harness.Server))
            {
                open.Send(new GameMsg_C2S_RequestCreateAmusementRoom { m_RoomName = "Open Fair", m_SceneID = 1, m_TitleID = 1 });
                open.Expect<GameMsg_S2C_RequestCreateAmusementRoomSuc>();
                locked.Send(new GameMsg_C2S_RequestCreateAmusementRoom { m_RoomName = "Locked Fair", m_Password = "123", m_SceneID = 1, m_TitleID = 1 });
                locked.Expect<GameMsg_S2C_RequestCreateAmusementRoomSuc>();
                OpenHall();
                // The grid is checked for presence first because RoomPath reads its transform
                // without a null check and would throw while the hall is still loading.
                Until(() => Harness.Player.Find("UI_AmusementHall/m_RoomGrid") != null && RoomPath("Open Fair") != null && RoomPath("Locked Fair") != null, "the rooms not listed");

                // A wrong password is refused with the game's tip; the right one lets the role in.
                Harness.Run("click " + RoomPath("Locked Fair"));
                Until(() => Harness.Player.Find("UI_AmusementHall/m_PwdPanel") != null, "no password asked");
                Harness.Run("type UI_AmusementHall/m_PwdPanel/m_InputRoomPwd 999");
                Harness.Run("click UI_AmusementHall/m_PwdPanel/m_PwdOkBtn");
                // The wrong password "999" must bring up the tip box with this text.
                Until(() => Harness.Run("tree TipsBoxControl").Contains("The room's password is wrong."), "no tip");
                Harness.Run("click TipsBoxControl/m_OkButton");
                // The second try starts again from the room's row, which asks for the password
                // afresh.
                Harness.Run("click " + RoomPath("Locked Fair"));
                Until(() => Harness.Player.Find("UI_AmusementHall/m_PwdPanel") != null, "no password asked");
                Harness.Run("type UI_AmusementHall/m_PwdPanel/m_InputRoomPwd 123");
                Harness.Run("click UI_AmusementHall/m_PwdPanel/m_PwdOkBtn");
                // Both the room window and a cleared creating flag are awaited before the room's
                // tree is read.
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_AmusementRoom) && !AmusementData.m_IsCreatingRoom, "not in the room");
                Assert.Contains("m_RoomName label=\"Locked Fair\"", Harness.Run("tree UI_AmusementRoom"));
                // The locked room's creator is told that the game's role entered, and the message
                // carries that role's id.
                Assert.Equal(NewPlayer.MainPlayer.RoleAttr.RoleID, locked.Expect<GameMsg_S2C_EnterAmusementPlayer>().m_PlayerInfo.m_RoleId);
                LeaveRoom(logStart);
            }
        }

        // What the park's scene (not here) holds: the time egg, a device for two the player walks to and sits on.
        static void AddEggDevice()
        {
            // The egg is built by hand under the current scene: a SceneItemBehaviour for a couple
            // device with the on-device UI, and a SceneItem with item index 9 and the ShiGuangDan
            // device id. The partner's UseDevice with index 9 refers to this item.
            GameObject go = new GameObject("m_TimeEgg");
            go.transform.parent = CSceneBehaviour.Current.transform;
            SceneItemBehaviour behaviour = go.AddComponent<SceneItemBehaviour>();
            Set(behaviour, "m_BehaviourID", BehaviourID.PlayerCoupleBehaviour);
            Set(behaviour, "m_BehaviourUIType", BehaviourUIType.OnDeviceUI);
            SceneItem item = go.AddComponent<SceneItem>();
            Set(item, "m_nItemIndex", 9);
            Set(item, "m_nDeviceID", (int)AmusementDevice.ShiGuangDan);
            Set(item, "m_Center", go.transform);
            Set(item, "m_SceneBehaviour", behaviour);
            // NGUI's UIButtonMessage sends OnClickItem when the harness clicks
            // Stage_amusement/m_TimeEgg.
            go.AddComponent<UIButtonMessage>().functionName = "OnClickItem";
            // The scene's item list is replaced by an array holding only the egg.
            Set(CSceneBehaviour.Current, "m_SceneItems", new[] { item });
        }

        static void Set(object o, string field, object value)
        {
            // Writes a private instance field by reflection. A misspelt name makes GetField return
            // null, and the call then throws a NullReferenceException. A value of the wrong type
            // makes SetValue throw an ArgumentException. Either way the test fails at this point.
            o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
        }

        [Fact]
        public void ATimeEggIsSealedWithAGuestOnTheParksEggAndOpensToItsReward()
        {
            // Read before any step so that LeaveRoom inside SealAndOpenAnEgg checks this test's
            // lines only.
            int logStart = Harness.Log.Count;
            OpenHall();
            // Long enough that the state window is up (and hears the server) before the egg opens.
            AmusementArea.EggSeconds = 10;
            // Opens the hall's create panel; its OK button below creates the room and loads the
            // park's scene.
            Harness.Run("click UI_AmusementHall/m_CreateBtn");
            // The scene's egg is there before the room's window looks for it: the frames are run one by one.
            Harness.Player.FramesPerCommand = 1;
            // The try/finally puts FramesPerCommand back to 15 even if the click throws.
            try
            {
                Harness.Run("click UI_AmusementHall/m_CreatePanel/m_CreateOkBtn");
                // Runs up to 600 single frames until the current scene's object is named
                // Stage_amusement. If that never happens, the loop simply ends and the waits in
                // SealAndOpenAnEgg fail instead.
                for (int i = 0; i < 600 && (CSceneBehaviour.Current == null || CSceneBehaviour.Current.gameObject.name != "Stage_amusement"); i++)
                {
                    Harness.Player.RunFrames(1);
                }
            }
            finally
            {
                Harness.Player.FramesPerCommand = 15;
            }
            try
            {
                // A second try block, so that EggSeconds is reset and the room is quit whichever
                // step fails.
                SealAndOpenAnEgg(logStart);
            }
            finally
            {
                // Back to 60, the value the last test also sets for itself.
                AmusementArea.EggSeconds = 60;
                // A step that failed leaves the room, so that the next tests start from the world.
                if (AmusementData.m_RoomId != 0)
                {
                    // Quits by a direct message rather than through the UI, and holds until the
                    // role is out of the room and in the world.
                    MainLogic.SendMsg(new GameMsg_C2S_QuitAmusementRoom());
                    Harness.Until(() => AmusementData.m_RoomId == 0 && InWorld());
                }
            }
        }

        static void SealAndOpenAnEgg(int logStart)
        {
            // Added first thing after the scene loaded, before the wait for the room window.
            AddEggDevice();
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_AmusementRoom) && !AmusementData.m_IsCreatingRoom, "not in the room");
            // The carried pet (earlier classes carry one) is in the room, following, before the role walks to the egg.
            Until(() => PetData.GetPlayerEquipedPet(NewPlayer.MainPlayer.RoleAttr.RoleID) == null || PetData.GetPlayerEquipedPet(NewPlayer.MainPlayer.RoleAttr.RoleID).MovementMotor != null, "the pet not in");
            // The partner is a protocol client on the game's server, disposed when the egg steps
            // end.
            using (ServerTests.Client partner = new ServerTests.Client(Sex_Type.Male, Harness.Server))
            {
                // The device's buttons show only on a device. Alone on the egg the game's role is told it takes two; it
                // gets off.
                Assert.DoesNotMatch(@"\b(m_DeviceInviteBtn|m_RequestCoupleBtn|m_RequestOpenSelfTimeEggBtn)\b", Harness.Run("tree UI_AmusementRoom"));
                // The role, alone on the egg, gets the two-player tip but is still seated, as the
                // invite button checked below shows.
                Harness.Run("click Stage_amusement/m_TimeEgg");
                Until(() => Harness.Run("tree TipsBoxControl").Contains("Make a time egg together with a friend or your partner."), "no tip");
                Harness.Run("click TipsBoxControl/m_OkButton");
                Assert.NotNull(Harness.Player.Find("UI_AmusementRoom/m_OnDeviceUI/m_DeviceInviteBtn"));
                Harness.Run("click UI_AmusementRoom/m_OnDeviceUI/m_StopBtn");
                // Off the egg means the role's item index is negative and the on-device panel is
                // gone.
                Until(() => AmusementData.m_MeItemIndex < 0 && Harness.Player.Find("UI_AmusementRoom/m_OnDeviceUI") == null, "still on the egg");

                // TryEnter is enough because this room has no password; the last protocol test
                // shows a locked room asking for one instead.
                partner.Send(new GameMsg_C2S_TryEnterAmusementRoom { m_RoomId = AmusementData.m_RoomId });
                Until(() => AmusementData.GetAmusementPlayerById(partner.RoleID) != null, "the partner not in");

                // The partner takes the egg and asks the game's role onto it, who walks there and accepts.
                partner.Send(new GameMsg_C2S_DoAmusementAction { m_ActionType = (byte)AmusementActionType.UseDevice, m_Param = new AmusementActionParam_UseItem { m_ItemIndex = 9 } });
                partner.Send(new GameMsg_C2S_DoAmusementAction { m_ActionType = (byte)AmusementActionType.InviteDevice, m_Param = new AmusementActionParam_Invite { m_RoleID = NewPlayer.MainPlayer.RoleAttr.RoleID } });
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_AmusementInvite), "no invitation");
                Harness.Run("click UI_AmusementInvite/m_BtnConfirm");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_TimeEggSetting), "no egg to write");

                // Of the two gifts offered one is chosen, then the other instead, which the cart's delete takes out.
                const string gift = "UI_TimeEggSetting/m_GiftCtrl/m_RecommendGrid/m_DragPanel/m_DragGrid/m_ItemPreb(Clone)";
                // Each pass reopens the first gift button, waits for the list, clicks row i, which
                // is "...m_ItemPreb(Clone)[0]" then "[1]", and confirms. The lambdas capture i,
                // but they run within their own pass, so they read that pass's value.
                for (int i = 0; i < 2; i++)
                {
                    Harness.Run("click UI_TimeEggSetting/m_GiftBtns0");
                    // Reads the gift list each time it is called and maps gift i to its mall
                    // item's name.
                    Func<string> name = () => MallGoodsData.GetMallGoods(TimeEggData.GetGiftList()[i]).m_ItemInfo.m_strName;
                    // Requires exactly two gifts, and row i's title must equal gift i's name.
                    Until(() => TimeEggData.GetGiftList().Count == 2 && Harness.Run("tree " + gift + "[" + i + "]").Contains("m_labelTitle label=\"" + name() + "\""), "no gifts");
                    Harness.Run("click " + gift + "[" + i + "]");
                    Harness.Run("click UI_TimeEggSetting/m_GiftCtrl/m_BtnConfirm");
                    Until(() => Harness.Run("tree UI_TimeEggSetting/m_CartUnit").Contains("goodsName label=\"" + name() + "\""), "the gift not chosen");
                }
                Harness.Run("click UI_TimeEggSetting/m_CartUnit/m_DeleteBtn");
                // Read at once after the delete; an empty goods name label is how the cart shows
                // no gift.
                Assert.Contains("goodsName label=\"\"", Harness.Run("tree UI_TimeEggSetting/m_CartUnit"));

                // Without a message the egg is not written; with one it is, and the partner seals it.
                Harness.Run("click UI_TimeEggSetting/m_BtnConfirm");
                Until(() => Harness.Run("tree TipsBoxControl").Contains("Write a message for the egg first."), "no tip");
                Harness.Run("click TipsBoxControl/m_OkButton");
                Harness.Run("type UI_TimeEggSetting/m_InputMsg See you next year");
                Harness.Run("click UI_TimeEggSetting/m_BtnConfirm");
                // The partner hears the role's message committed before it commits its own and
                // seals the egg; the last test shows that sealing needs both messages.
                partner.Expect<GameMsg_S2C_DoAmusementActionSuc>(m => m.m_ActionType == (byte)AmusementActionType.CommitTimeEggInfo);
                partner.Send(new GameMsg_C2S_DoAmusementAction { m_ActionType = (byte)AmusementActionType.CommitTimeEggInfo, m_Param = new AmusementActionParam_CommitTimeEggInfo { m_strWords = "Me too" } });
                partner.Send(new GameMsg_C2S_DoAmusementAction { m_ActionType = (byte)AmusementActionType.CreateTimeEgg, m_Param = new AmusementActionParam_CreateEgg() });
                // The egg is looked up by the room's scene id, and the setting window's closing is
                // awaited with it.
                Until(() => TimeEggData.GetTimeEggByID(AmusementData.m_SceneId) != null && !UIMgr.IsUIShowing(UIFlag.UI_TimeEggSetting), "no egg");
                // Both get off the egg: the partner by message, the role by its stop button.
                partner.Send(new GameMsg_C2S_DoAmusementAction { m_ActionType = (byte)AmusementActionType.LeaveDevice, m_Param = new AmusementActionParam_StopUseItem() });
                Harness.Run("click UI_AmusementRoom/m_OnDeviceUI/m_StopBtn");
                Until(() => AmusementData.m_MeItemIndex < 0, "still on the egg");

                // The room's egg button shows the egg sealed, then ready.
                Harness.Run("click UI_AmusementRoom/m_TimeEggCtrl");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_TimeEggState), "no egg state");
                // Right after sealing, the state window shows the creating marker. With EggSeconds
                // at 10 it turns into the open marker while the window is still up.
                Assert.NotNull(Harness.Player.Find("UI_TimeEggState/m_RoomState/m_CreateingEgg"));
                Until(() => Harness.Player.Find("UI_TimeEggState/m_RoomState/m_OpenEgg") != null, "the egg not ready");
                Harness.Run("click UI_TimeEggState/m_CloseBtn");

                // On the egg again the role opens it alone: the partner's message, gold and an item.
                uint nMoney = NewPlayer.MainPlayer.RoleAttr.Money;
                Harness.Run("click Stage_amusement/m_TimeEgg");
                Until(() => Harness.Player.Find("UI_AmusementRoom/m_OnDeviceUI/m_RequestOpenSelfTimeEggBtn") != null, "no open button");
                Harness.Run("click UI_AmusementRoom/m_OnDeviceUI/m_RequestOpenSelfTimeEggBtn");
                Harness.Run("click TipsBoxControl/m_YesButton");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_TimeEggReward), "no reward");
                // The egg pays a fixed 200 gold, the same amount the last test reads from the open
                // message.
                Until(() => NewPlayer.MainPlayer.RoleAttr.Money == nMoney + 200, "no gold");
                // Once opened, the egg is gone from the role's egg data for this scene.
                Assert.Null(TimeEggData.GetTimeEggByID(AmusementData.m_SceneId));
                // Closing the reward gets the role off the egg.
                Harness.Run("click UI_TimeEggReward/m_BtnConfirm");
                Until(() => AmusementData.m_MeItemIndex < 0, "still on the egg");
                LeaveRoom(logStart);
            }
        }
    
        static void Act(ServerTests.Client client, AmusementActionParam param)
        {
            // The action type is taken from the param itself, so the type and the param come from
            // one object instead of being paired by hand as in the messages above.
            client.Send(new GameMsg_C2S_DoAmusementAction { m_ActionType = param.ActionType, m_Param = param });
        }

        // Two guests in the role's room: the guest button lists them; the fly toggle turns the role's move; a guest's row
        // opens its option list, whose group button invites the guest to the role's dance group, and the guest accepts;
        // invited again, the role is told the guest has a group.
        [Fact]
        public void TheRoomListsItsGuestsAndInvitesOneToTheDanceGroup()
        {
            // Read first so that LeaveRoom checks only this test's log lines.
            int logStart = Harness.Log.Count;
            OpenHall();
            // A group is made only when the role has none. The process id in its name makes the
            // names differ between test processes.
            if (!MyDanceGroupData.HasDanceGroup)
            {
                MainLogic.SendMsg(new GameMsg_C2S_CreateDanceGroup { m_strGroupName = "Park" + Environment.ProcessId });
                Until(() => MyDanceGroupData.HasDanceGroup, "no group");
            }
            Harness.Run("click UI_AmusementHall/m_CreateBtn");
            Harness.Run("click UI_AmusementHall/m_CreatePanel/m_CreateOkBtn");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_AmusementRoom) && !AmusementData.m_IsCreatingRoom, "not in the room");
            using (ServerTests.Client guest = new ServerTests.Client(Sex_Type.Female, Harness.Server))
            using (ServerTests.Client other = new ServerTests.Client(Sex_Type.Male, Harness.Server))
            {
                guest.Send(new GameMsg_C2S_TryEnterAmusementRoom { m_RoomId = AmusementData.m_RoomId });
                other.Send(new GameMsg_C2S_TryEnterAmusementRoom { m_RoomId = AmusementData.m_RoomId });
                // A count of 3 is the role and both guests, so the guest list includes the role
                // itself.
                Until(() => AmusementData.m_GuestList.Count == 3, "the guests not in");
                Harness.Run("click UI_AmusementRoom/m_GuestBtn");
                string rows = Harness.Run("tree UI_AmusementRoom/m_GuestList");
                Assert.Contains("m_Guest label=\"" + guest.Name + "\"", rows);
                Assert.Contains("m_Guest label=\"" + other.Name + "\"", rows);
                // A tap on the guests' block tells the window's machine.
                Harness.Run("click UI_AmusementRoom/m_GuestBlock");
                // The tree of m_FSM must show OnClick after the tap on the block.
                Assert.Contains("fsm=OnClick", Harness.Run("tree UI_AmusementRoom/m_FSM"));
                // The fly toggle, tapped twice, turns the role's move (labelled "Close" while it flies, "Open" while it
                // walks), which a guest hears.
                for (int i = 0; i < 2; i++)
                {
                    // The expected move is the opposite of the current one, read before each
                    // click. The two passes therefore go Walk, Fly, Walk, or Fly, Walk, Fly,
                    // depending on how the role starts.
                    PlayerMoveType move = NewPlayer.MainPlayer.PlayerMoveType == PlayerMoveType.Fly ? PlayerMoveType.Walk : PlayerMoveType.Fly;
                    Harness.Run("click UI_AmusementRoom/m_FlyStateCtrl");
                    // The label reads "Close" after a switch to flying and "Open" after a switch
                    // to walking.
                    Assert.Contains("m_FlyStateLabel label=\"" + (move == PlayerMoveType.Fly ? "Close" : "Open") + "\"", Harness.Run("tree UI_AmusementRoom/m_FlyStateCtrl"));
                    // The guest receives the new move type as a byte matching the expected move.
                    Assert.Equal((byte)move, guest.Expect<GameMsg_S2C_PlayerMoveType>().m_nMoveType);
                }

                // GuestRow gives the row's path by the guest's name; the row's group button then
                // sends the invitation.
                Harness.Run("click " + GuestRow(guest.Name));
                Harness.Run("click UI_AmusementRoom/m_OptionList/m_DanceGroupBtn");
                guest.Expect<GameMsg_S2C_BeInvitedAsDanceGroupMember>();
                // The guest accepts by giving the role's group id and the role's name as the
                // inviter.
                guest.Send(new GameMsg_C2S_AcceptDanceGroupMemberInvitation { m_DanceGroupId = MyDanceGroupData.m_MyGroupId, m_InviterName = NewPlayer.MainPlayer.RoleAttr.RoleName });
                // Holds until the role's member list includes the guest's role id.
                Until(() => MyDanceGroupData.m_DanceGroupMemberList.Exists(m => m.m_nRoleId == guest.RoleID), "the guest not a member");

                // Invited a second time, the guest, now a member, makes the server answer with the
                // has-group tip.
                Harness.Run("click " + GuestRow(guest.Name));
                Harness.Run("click UI_AmusementRoom/m_OptionList/m_DanceGroupBtn");
                Until(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("DanceGroup_InviteMemberResult_InviteeHasGroup")), "no tip");
                Harness.Run("click TipsBoxControl/m_OkButton");
                // The leave's question closed by the box's close: the role stays.
                Harness.Run("click UI_AmusementRoom/m_BackBtn");
                Harness.Run("click TipsBoxControl/m_BtnClose");
                // Lets a moment pass so that the assert below reads the state after the close has
                // been handled.
                Harness.Run("wait 1");
                // The tip box is gone, the room window still shows and the room id is still set.
                Assert.True(Harness.Player.Find("TipsBoxControl") == null && UIMgr.IsUIShowing(UIFlag.UI_AmusementRoom) && AmusementData.m_RoomId != 0);
                LeaveRoom(logStart);
            }
        }

        // The host of a room: its info takes a new name and a password (one not of letters and digits is refused); its
        // invite panel, with nobody ticked, says so, and with a friend ticked invites it; the mall opens and goes back
        // to the room. The friend comes in, takes a device and asks the host onto it: the host sees its card and refuses.
        [Fact]
        public void TheHostChangesTheRoomInvitesAFriendAndAnswersAGuestsDeviceRequest()
        {
            // Read first so that LeaveRoom checks only this test's log lines.
            int logStart = Harness.Log.Count;
            OpenHall();
            using (ServerTests.Client pal = new ServerTests.Client(Sex_Type.Female, Harness.Server))
            {
                // A friend online: its request, accepted.
                pal.Send(new GameMsg_C2S_FriendApplication { m_nRoleID = NewPlayer.MainPlayer.RoleAttr.RoleID, m_callTo = 1, m_callBy = 1 });
                pal.Expect<GameMsg_S2C_SendFriendApplySuc>();
                MainLogic.SendMsg(new GameMsg_C2S_AcceptApplication { m_nRoleID = pal.RoleID, m_nCallBy = 1, m_nCallTo = 1 });
                Until(() => FriendData.IsInFriendList(pal.RoleID) && FriendData.GetFriend(pal.RoleID).IsOnLine, "no friend");
                Harness.Run("click UI_AmusementHall/m_CreateBtn");
                Harness.Run("click UI_AmusementHall/m_CreatePanel/m_CreateOkBtn");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_AmusementRoom) && !AmusementData.m_IsCreatingRoom, "not in the room");
                // The finally quits the room if any step fails before LeaveRoom.
                try
                {
                    Harness.Run("click UI_AmusementRoom/m_RoomBtn");
                    // The escaped character as a password must be refused with the
                    // Login_RegChinesePwd tip.
                    Harness.Run("type UI_AmusementRoom/m_RoomInfo/m_RoomPwd \u5bc6");
                    Harness.Run("click UI_AmusementRoom/m_RoomInfo/m_BtnConfirm");
                    Until(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("Login_RegChinesePwd")), "no tip");
                    Harness.Run("click TipsBoxControl/m_OkButton");
                    Harness.Run("type UI_AmusementRoom/m_RoomInfo/m_RoomName Big Fair");
                    Harness.Run("type UI_AmusementRoom/m_RoomInfo/m_RoomPwd 777");
                    Harness.Run("click UI_AmusementRoom/m_RoomInfo/m_BtnConfirm");
                    // The change is read from AmusementData: the new name and the password flag.
                    Until(() => AmusementData.m_RoomName == "Big Fair" && AmusementData.m_HasPwd, "the room not changed");

                    Harness.Run("click UI_AmusementRoom/m_RoomInviteBtn");
                    Harness.Run("click UI_AmusementRoom/m_Invite/m_BtnConfirm");
                    // Confirming with no one ticked brings the Room_InviteNone tip.
                    Until(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("Room_InviteNone")), "no tip");
                    Harness.Run("click TipsBoxControl/m_OkButton");
                    // n is pal's position among the invite items, and the path gets "[n]" except
                    // for the first. If pal is missing, FindIndex returns -1, the path gets no
                    // suffix, and the first row is clicked.
                    int n = Array.FindIndex(Harness.Player.Find("UI_AmusementRoom/m_Invite/m_InviteList/m_InviteGrid").GetComponentsInChildren<AmusementUI_InviteItem>(), i => i.m_RoleID == pal.RoleID);
                    Harness.Run("click UI_AmusementRoom/m_Invite/m_InviteList/m_InviteGrid/m_Prefab(Clone)" + (n > 0 ? "[" + n + "]" : ""));
                    Harness.Run("click UI_AmusementRoom/m_Invite/m_BtnConfirm");
                    // pal is told of the invitation, and the notice carries the role's room id.
                    Assert.Equal(AmusementData.m_RoomId, pal.Expect<GameMsg_S2C_AmusementInviteNotice>().m_RoomID);
                    // Dismisses the tip the role gets after the invite is sent.
                    Harness.Run("click TipsBoxControl/m_OkButton");

                    Harness.Run("click UI_AmusementRoom/m_BtnMall");
                    Until(() => UIMgr.IsUIShowing(UIFlag.UI_Mall), "no mall");
                    Harness.Run("click UI_Mall/m_BtnClose");
                    Until(() => UIMgr.IsUIShowing(UIFlag.UI_AmusementRoom), "not back in the room");

                    // The room now has the password "777", so pal enters with
                    // RequestEnterAmusementRoom and that password instead of TryEnter.
                    pal.Send(new GameMsg_C2S_RequestEnterAmusementRoom { m_RoomId = AmusementData.m_RoomId, m_RoomPwd = "777" });
                    Until(() => AmusementData.GetAmusementPlayerById(pal.RoleID) != null, "the friend not in");
                    // pal takes device item 4 and then asks the game's role onto it.
                    Act(pal, new AmusementActionParam_UseItem { m_ItemIndex = 4 });
                    Act(pal, new AmusementActionParam_Invite { m_RoleID = NewPlayer.MainPlayer.RoleAttr.RoleID });
                    Until(() => UIMgr.IsUIShowing(UIFlag.UI_AmusementInvite), "no request");
                    Harness.Run("click UI_AmusementInvite/m_BtnInfo");
                    // The info card must carry pal's name.
                    Until(() => Harness.Run("tree UI_InfoCard").Contains(pal.Name), "no card");
                    Harness.Run("click UI_InfoCard/m_BtnClose");
                    Harness.Run("click UI_AmusementInvite/m_BtnCancel");
                    // pal's ResponseDevice success carries the role's answer, which must be a
                    // refusal.
                    Assert.False(((AmusementActionParam_Response)pal.Expect<GameMsg_S2C_DoAmusementActionSuc>(m => m.m_ActionType == (byte)AmusementActionType.ResponseDevice).m_Param).m_Accept);
                    LeaveRoom(logStart);
                }
                finally
                {
                    if (AmusementData.m_RoomId != 0)
                    {
                        MainLogic.SendMsg(new GameMsg_C2S_QuitAmusementRoom());
                        Harness.Until(() => AmusementData.m_RoomId == 0 && InWorld());
                    }
                }
            }
        }

        // The path of the room's guest row of that name.
        static string GuestRow(string name)
        {
            // Counts only the m_ItemPreb(Clone) rows, and unlike RoomPath it always adds an index,
            // "[0]" for the first.
            string path = "UI_AmusementRoom/m_GuestList/m_GuestGrid/m_ItemPreb(Clone)";
            int n = 0;
            foreach (AmusementUI_GuestItem row in Harness.Player.Find("UI_AmusementRoom/m_GuestList/m_GuestGrid").GetComponentsInChildren<AmusementUI_GuestItem>())
            {
                if (row.gameObject.name == "m_ItemPreb(Clone)")
                {
                    if (row.m_GuestInfo.m_RoleName == name)
                    {
                        return path + "[" + n + "]";
                    }
                    n++;
                }
            }
            // When no row matches, the path ends in "[none]" instead of an index.
            return path + "[none]";
        }

        [Fact]
        public void TheHallPagesItsRoomsAndALockedRoomLetsInOnlyWithItsPassword()
        {
            // Both clients are made without the game's server argument, and the game client takes
            // no part in this test.
            using (ServerTests.Client host = new ServerTests.Client(Sex_Type.Female))
            using (ServerTests.Client guest = new ServerTests.Client(Sex_Type.Male))
            {
                // An empty room name is refused with Amusement_NameEmpty.
                host.Send(new GameMsg_C2S_RequestCreateAmusementRoom { m_RoomName = "", m_SceneID = 1 });
                Assert.Equal("Amusement_NameEmpty", host.Expect<GameMsg_S2C_RequestCreateAmusementRoomFail>().m_strError);
                host.Send(new GameMsg_C2S_RequestCreateAmusementRoom { m_RoomName = "Locked", m_Password = "abc", m_SceneID = 1 });
                // The locked room's id, used for the listing and the entries below.
                uint nRoom = host.Expect<GameMsg_S2C_RequestCreateAmusementRoomSuc>().m_RoomInfo.m_RoomID;

                guest.Send(new GameMsg_C2S_RequestAmusementRoomList { m_RequestPage = 0 });
                GameMsg_S2C_RequestAmusementRoomListRes list = guest.Expect<GameMsg_S2C_RequestAmusementRoomListRes>();
                // The first page holds between one and six rooms.
                Assert.InRange(list.m_RoomInfoList.Count, 1, 6);
                // Looks up the locked room's brief by its id and falls back to the page's last
                // brief when the id is not on the page.
                AmusementRoomBrief brief = list.m_RoomInfoList.Find(r => r.m_RoomID == nRoom) ?? list.m_RoomInfoList[list.m_RoomInfoList.Count - 1];
                Assert.True(brief.m_HasPwd);
                // The sex array has eight slots: slot 0 is the host's Female and the other seven
                // are zero while only the host is in.
                Assert.Equal(new byte[] { (byte)Sex_Type.Female, 0, 0, 0, 0, 0, 0, 0 }, brief.m_PlayerSex);
                // A page past the last is the first.
                guest.Send(new GameMsg_C2S_RequestAmusementRoomList { m_RequestPage = 99 });
                // Page 99 is answered with current page 0.
                Assert.Equal(0, guest.Expect<GameMsg_S2C_RequestAmusementRoomListRes>().m_nCurPage);

                guest.Send(new GameMsg_C2S_TryEnterAmusementRoom { m_RoomId = nRoom });
                // Trying to enter the locked room brings a password request carrying its id, not
                // an entry.
                Assert.Equal(nRoom, guest.Expect<GameMsg_S2C_RequestAmusementRoomPwd>().m_RoomId);
                guest.Send(new GameMsg_C2S_RequestEnterAmusementRoom { m_RoomId = nRoom, m_RoomPwd = "abd" });
                Assert.Equal("Amusement_WrongPwd", guest.Expect<GameMsg_S2C_EnterAmusementRoomFail>().m_strError);
                // Entry is answered with the same success message as creation, and its player list
                // has two entries, the host and the guest.
                guest.Send(new GameMsg_C2S_RequestEnterAmusementRoom { m_RoomId = nRoom, m_RoomPwd = "abc" });
                Assert.Equal(2, guest.Expect<GameMsg_S2C_RequestCreateAmusementRoomSuc>().m_RoomInfo.m_PlayerList.Count);
                guest.Send(new GameMsg_C2S_TryEnterAmusementRoom { m_RoomId = nRoom });
                // Trying again while inside is refused with Amusement_AlreadyIn.
                Assert.Equal("Amusement_AlreadyIn", guest.Expect<GameMsg_S2C_EnterAmusementRoomFail>().m_strError);
            }
        }

        [Fact]
        public void AnEggIsSealedOnlyWhenBothHaveWrittenAndEachOpensItsShareOnceItsTimeHasCome()
        {
            // Set here too, so the egg's end time is measured against 60 whatever an earlier test
            // left.
            AmusementArea.EggSeconds = 60;
            using (ServerTests.Client a = new ServerTests.Client(Sex_Type.Female))
            using (ServerTests.Client b = new ServerTests.Client(Sex_Type.Male))
            {
                a.Send(new GameMsg_C2S_RequestCreateAmusementRoom { m_RoomName = "Eggs", m_SceneID = 3 });
                uint nRoom = a.Expect<GameMsg_S2C_RequestCreateAmusementRoomSuc>().m_RoomInfo.m_RoomID;
                b.Send(new GameMsg_C2S_TryEnterAmusementRoom { m_RoomId = nRoom });
                b.Expect<GameMsg_S2C_RequestCreateAmusementRoomSuc>();
                // a sits alone on device item 4 before any invitation.
                Act(a, new AmusementActionParam_UseItem { m_ItemIndex = 4 });
                // Alone on the device nothing is written.
                Act(a, new AmusementActionParam_CommitTimeEggInfo { m_strWords = "Hi" });
                Assert.Equal("TimeEgg_CoupleNoReady", a.Expect<GameMsg_S2C_DoAmusementActionFail>().m_strError);
                Act(a, new AmusementActionParam_Invite { m_RoleID = b.RoleID });
                b.Expect<GameMsg_S2C_DoAmusementActionSuc>(m => m.m_ActionType == (byte)AmusementActionType.RequestDevice);
                // b accepts a's invitation to item 4, so both are on the device.
                Act(b, new AmusementActionParam_Response { m_Accept = true, m_RoleID = a.RoleID, m_ItemIndex = 4 });
                Act(a, new AmusementActionParam_CommitTimeEggInfo { m_strWords = "Hi" });
                // b is told of a's commit, with a's role id in the param.
                Assert.Equal(a.RoleID, ((AmusementActionParam_CommitTimeEggInfo)b.Expect<GameMsg_S2C_DoAmusementActionSuc>(m => m.m_ActionType == (byte)AmusementActionType.CommitTimeEggInfo).m_Param).m_nRoleID);
                // Not sealed before the other has written.
                Act(a, new AmusementActionParam_CreateEgg());
                Assert.Equal("TimeEgg_CoupleNoReady", a.Expect<GameMsg_S2C_DoAmusementActionFail>().m_strError);
                Act(b, new AmusementActionParam_CommitTimeEggInfo { m_strWords = "Hello" });
                // a waits for b's commit, picked out by b's role id.
                a.Expect<GameMsg_S2C_DoAmusementActionSuc>(m => m.m_ActionType == (byte)AmusementActionType.CommitTimeEggInfo && ((AmusementActionParam_CommitTimeEggInfo)m.m_Param).m_nRoleID == b.RoleID);
                Act(a, new AmusementActionParam_CreateEgg());
                // b's sync must hold exactly one egg; syncs with empty lists are skipped by the
                // filter.
                TimeEggInfo egg = Assert.Single(b.Expect<GameMsg_S2C_SyncRoleTimeEggInfo>(m => m.m_TimeEggList.Count > 0).m_TimeEggList);
                Assert.Equal(3, egg.m_AmusementSceneID);
                Assert.Equal(a.RoleID, egg.m_CoupleRoleID);
                // The end time must lie within one second of EggSeconds.
                Assert.InRange(egg.m_EndTime, 59, 60);
                // Sealing takes b off the device with a QuitTimeEggDevice success.
                b.Expect<GameMsg_S2C_DoAmusementActionSuc>(m => m.m_ActionType == (byte)AmusementActionType.QuitTimeEggDevice);

                // Not before its time; then each opens its own share once: the other's message, the gold.
                Act(b, new AmusementActionParam_OpenTimeEgg { m_bOpenType = (byte)OpenEggType.OpenAlone });
                // Opening before the end time is refused with TimeEgg_NotYet.
                Assert.Equal("TimeEgg_NotYet", b.Expect<GameMsg_S2C_DoAmusementActionFail>().m_strError);
                lock (ServerTests.s_Server.Value.Lock)
                {
                    // Under the server's lock, the end of b's first egg is set to now in the
                    // server's role state, so the egg is due without waiting the 60 seconds.
                    ServerTests.s_Server.Value.World.FindRole(b.Name).Get<TimeEggState>().m_Eggs[0].m_End = DateTime.UtcNow;
                }
                Act(b, new AmusementActionParam_OpenTimeEgg { m_bOpenType = (byte)OpenEggType.OpenAlone });
                // b's open brings a's message "Hi" and a fixed money reward of 200.
                AmusementActionParam_OpenTimeEgg open = (AmusementActionParam_OpenTimeEgg)b.Expect<GameMsg_S2C_DoAmusementActionSuc>(m => m.m_ActionType == (byte)AmusementActionType.OpenTimeEgg).m_Param;
                Assert.Equal("Hi", open.m_strWords);
                Assert.Equal(200, open.m_nFixedMoneyReward);
                Act(b, new AmusementActionParam_OpenTimeEgg { m_bOpenType = (byte)OpenEggType.OpenAlone });
                // A second open by b finds no egg and is refused with TimeEgg_NoEgg.
                Assert.Equal("TimeEgg_NoEgg", b.Expect<GameMsg_S2C_DoAmusementActionFail>().m_strError);
                // The other's share waits for it, from its egg window.
                a.Send(new GameMsg_C2S_QueryTimeEggReward());
                // a's query reports its own 200 gold, and a's egg list is then synced empty.
                Assert.Equal(200, a.Expect<GameMsg_S2C_QueryTimeEggReward>().m_nMoney);
                Assert.Empty(a.Expect<GameMsg_S2C_SyncRoleTimeEggInfo>(m => m.m_TimeEggList.Count == 0).m_TimeEggList);
            }
        }
    }
}

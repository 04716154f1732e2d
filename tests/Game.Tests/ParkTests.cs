// The amusement park: from the world's park building its hall lists the park's rooms and enters one (a locked one
// with its password), and a time egg is sealed on the park's egg with a guest, shown by the room's egg button and
// opened to its reward. On the wire: the hall's rules (a page of rooms, the password asked), the egg's.
using System;
using System.Reflection;
using GameServer.Areas;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Amusement;
using PrideLor.Client.Network.TimeEgg;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ParkTests
    {
        static void Until(Func<bool> done, string what) { LanternTests.Until(done, what); }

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
            return null;
        }

        static void LeaveRoom()
        {
            Harness.Run("click UI_AmusementRoom/m_BackBtn");
            Harness.Run("click TipsBoxControl/m_YesButton");
            Until(() => AmusementData.m_RoomId == 0 && CSceneBehaviour.Current != null && CSceneBehaviour.Current.GetComponent<WorldScene>() != null && UIMgr.IsUIShowing(UIFlag.UI_World), "not back in the world");
        }

        [Fact]
        public void TheHallListsTheParksRoomsAndEntersALockedOneWithItsPassword()
        {
            using (ServerTests.Client open = new ServerTests.Client(Sex_Type.Female, Harness.Server))
            using (ServerTests.Client locked = new ServerTests.Client(Sex_Type.Male, Harness.Server))
            {
                open.Send(new GameMsg_C2S_RequestCreateAmusementRoom { m_RoomName = "Open Fair", m_SceneID = 1, m_TitleID = 1 });
                open.Expect<GameMsg_S2C_RequestCreateAmusementRoomSuc>();
                locked.Send(new GameMsg_C2S_RequestCreateAmusementRoom { m_RoomName = "Locked Fair", m_Password = "123", m_SceneID = 1, m_TitleID = 1 });
                locked.Expect<GameMsg_S2C_RequestCreateAmusementRoomSuc>();
                OpenHall();
                Until(() => Harness.Player.Find("UI_AmusementHall/m_RoomGrid") != null && RoomPath("Open Fair") != null && RoomPath("Locked Fair") != null, "the rooms not listed");

                // A wrong password is refused with the game's tip; the right one lets the role in.
                Harness.Run("click " + RoomPath("Locked Fair"));
                Until(() => Harness.Player.Find("UI_AmusementHall/m_PwdPanel") != null, "no password asked");
                Harness.Run("type UI_AmusementHall/m_PwdPanel/m_InputRoomPwd 999");
                Harness.Run("click UI_AmusementHall/m_PwdPanel/m_PwdOkBtn");
                Until(() => Harness.Run("tree TipsBoxControl").Contains("The room's password is wrong."), "no tip");
                Harness.Run("click TipsBoxControl/m_OkButton");
                Harness.Run("click " + RoomPath("Locked Fair"));
                Until(() => Harness.Player.Find("UI_AmusementHall/m_PwdPanel") != null, "no password asked");
                Harness.Run("type UI_AmusementHall/m_PwdPanel/m_InputRoomPwd 123");
                Harness.Run("click UI_AmusementHall/m_PwdPanel/m_PwdOkBtn");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_AmusementRoom) && !AmusementData.m_IsCreatingRoom, "not in the room");
                Assert.Contains("m_RoomName label=\"Locked Fair\"", Harness.Run("tree UI_AmusementRoom"));
                Assert.Equal(NewPlayer.MainPlayer.RoleAttr.RoleID, locked.Expect<GameMsg_S2C_EnterAmusementPlayer>().m_PlayerInfo.m_RoleId);
                LeaveRoom();
            }
        }

        // What the park's scene (not here) holds: the time egg, a device the player walks to.
        static void AddEggDevice()
        {
            GameObject go = new GameObject("m_TimeEgg");
            go.transform.parent = CSceneBehaviour.Current.transform;
            SceneItemBehaviour behaviour = go.AddComponent<SceneItemBehaviour>();
            Set(behaviour, "m_BehaviourID", BehaviourID.PlayerTimeEgg);
            SceneItem item = go.AddComponent<SceneItem>();
            Set(item, "m_nItemIndex", 9);
            Set(item, "m_nDeviceID", (int)AmusementDevice.ShiGuangDan);
            Set(item, "m_Center", go.transform);
            Set(item, "m_SceneBehaviour", behaviour);
            go.AddComponent<UIButtonMessage>().functionName = "OnClickItem";
            Set(CSceneBehaviour.Current, "m_SceneItems", new[] { item });
        }

        static void Set(object o, string field, object value)
        {
            o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
        }

        [Fact]
        public void ATimeEggIsSealedWithAGuestOnTheParksEggAndOpensToItsReward()
        {
            OpenHall();
            AmusementArea.EggSeconds = 2;
            Harness.Run("click UI_AmusementHall/m_CreateBtn");
            // The scene's egg is there before the room's window looks for it: the frames are run one by one.
            Harness.Player.FramesPerCommand = 1;
            try
            {
                Harness.Run("click UI_AmusementHall/m_CreatePanel/m_CreateOkBtn");
                for (int i = 0; i < 600 && (CSceneBehaviour.Current == null || CSceneBehaviour.Current.gameObject.name != "Stage_amusement"); i++)
                {
                    Harness.Player.RunFrames(1);
                }
            }
            finally
            {
                Harness.Player.FramesPerCommand = 15;
            }
            AddEggDevice();
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_AmusementRoom) && !AmusementData.m_IsCreatingRoom, "not in the room");
            using (ServerTests.Client partner = new ServerTests.Client(Sex_Type.Male, Harness.Server))
            {
                partner.Send(new GameMsg_C2S_TryEnterAmusementRoom { m_RoomId = AmusementData.m_RoomId });
                Until(() => AmusementData.GetAmusementPlayerById(partner.RoleID) != null, "the partner not in");

                // The partner takes the egg and asks the game's role onto it, who walks there and accepts.
                partner.Send(new GameMsg_C2S_DoAmusementAction { m_ActionType = (byte)AmusementActionType.UseDevice, m_Param = new AmusementActionParam_UseItem { m_ItemIndex = 9 } });
                partner.Send(new GameMsg_C2S_DoAmusementAction { m_ActionType = (byte)AmusementActionType.InviteDevice, m_Param = new AmusementActionParam_Invite { m_RoleID = NewPlayer.MainPlayer.RoleAttr.RoleID } });
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_AmusementInvite), "no invitation");
                Harness.Run("send UI_AmusementInvite OnClickConfirmBtn");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_TimeEggSetting), "no egg to write");

                // Without a message the egg is not written; with one it is, and the partner seals it.
                Harness.Run("send UI_TimeEggSetting OnClickConfirmBtn");
                Until(() => Harness.Run("tree TipsBoxControl").Contains("Time egg no input msg"), "no tip");
                Harness.Run("click TipsBoxControl/m_OkButton");
                Harness.Run("type UI_TimeEggSetting/m_InputMsg See you next year");
                Harness.Run("send UI_TimeEggSetting OnClickConfirmBtn");
                partner.Expect<GameMsg_S2C_DoAmusementActionSuc>(m => m.m_ActionType == (byte)AmusementActionType.CommitTimeEggInfo);
                partner.Send(new GameMsg_C2S_DoAmusementAction { m_ActionType = (byte)AmusementActionType.CommitTimeEggInfo, m_Param = new AmusementActionParam_CommitTimeEggInfo { m_strWords = "Me too" } });
                partner.Send(new GameMsg_C2S_DoAmusementAction { m_ActionType = (byte)AmusementActionType.CreateTimeEgg, m_Param = new AmusementActionParam_CreateEgg() });
                Until(() => TimeEggData.GetTimeEggByID(AmusementData.m_SceneId) != null && !UIMgr.IsUIShowing(UIFlag.UI_TimeEggSetting), "no egg");

                // The room's egg button shows the egg sealed, then ready; opened, its reward comes.
                uint nMoney = NewPlayer.MainPlayer.RoleAttr.Money;
                Harness.Run("click UI_AmusementRoom/m_TimeEggCtrl");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_TimeEggState), "no egg state");
                Assert.NotNull(Harness.Player.Find("UI_TimeEggState/m_RoomState/m_CreateingEgg"));
                Until(() => Harness.Player.Find("UI_TimeEggState/m_RoomState/m_OpenEgg") != null, "the egg not ready");
                Harness.Run("click UI_TimeEggState/m_RoomState/m_OpenEgg/m_OpenBtn");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_TimeEggReward), "no reward");
                Until(() => NewPlayer.MainPlayer.RoleAttr.Money == nMoney + 200, "no gold");
                Assert.Null(TimeEggData.GetTimeEggByID(AmusementData.m_SceneId));
                Harness.Run("send UI_TimeEggReward OnClickConfirmBtn");
                Harness.Run("click UI_TimeEggState/m_CloseBtn");
                LeaveRoom();
            }
            AmusementArea.EggSeconds = 60;
        }
    }
}

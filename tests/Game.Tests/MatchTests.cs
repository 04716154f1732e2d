// The dance matches: each mode played from a room of the server stand-in to its result, each mode's stage as the
// data folder ships it, and the rating rules its scoring rests on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network.Login;
using PrideLor.Client.Network.Music;
using PrideLor.Client.Network.Room;
using PrideLor.Client.Data.Tips;
using GameServer;
using UnityEngine;
using UnityPlayer;
using Xunit;
using static Game.Tests.Harness;
using Player = UnityPlayer.Player;

namespace Game.Tests
{
    public class MatchTests
    {
        static readonly string s_MusicDir = Player.FindDataFolder() + "/res/Music/";

        // The role of this process, logged in, as host of a room of its own.
        static void EnterRoom()
        {
            _ = Harness.Server;
            if (RoomData.IsHost)
            {
                return;
            }
            if (NewPlayer.MainPlayer == null)
            {
                Harness.EnterWorld("Dancer" + Environment.ProcessId);
            }
            // What the lobby's create-room dialog sends.
            MainLogic.SendMsg(new GameMsg_C2S_CreateRoom { m_strRoomName = "Match", m_nRoomType = (byte)CreateRoomType.Normal });
            Until(() => RoomData.IsHost && Harness.Player.Find("UI_Room") != null, "no room");
        }

        // Chooses the mode and a song in the room's song window, starts and taps the match to its result.
        static void Play(SongMode mode, params string[] taps)
        {
            EnterRoom();
            ChooseSong(mode, 101);
            Harness.Run("click UI_Room/m_StartBtn");
            Tap(mode, taps);
        }

        // Taps what the match of that mode shows at those paths all along, and finds the result as the server counted
        // the marks the match reported, back in the room; answers how many beats were struck (rated above a miss).
        static int Tap(SongMode mode, params string[] taps)
        {
            Until(() => Harness.Player.Find(CMatchBase.GetMatchUIFlag(mode).ToString()) != null, "no match");
            // The match keeps its own clock: its frames need not wait for real time.
            Harness.Player.RealTime = false;
            try
            {
                string match = CMatchBase.GetMatchUIFlag(mode).ToString();
                for (int i = 0; i < 200 && Harness.Player.Find("UI_Score") == null && Harness.Player.Find(match) != null; ++i)
                {
                    Thread.Sleep(5);
                    foreach (string tap in taps)
                    {
                        // A touch, else a tap on the object at that path, while it shows.
                        Harness.Run(tap.StartsWith("touch ") ? tap : Harness.Player.Find(tap) == null ? "wait 0.1" : "click " + tap);
                    }
                }
            }
            finally
            {
                Harness.Player.RealTime = true;
            }
            if (mode == SongMode.HeartBeat)
            {
                // The winner's effect is a machine of the stage's art (not here), which tells the scene when it ends.
                Until(() => RoomData.Me.MarkInfo.Place > 0, "no end");
                Harness.Run("send " + CSceneBehaviour.Current.gameObject.name + " HeartBeatWinEffectFinish");
            }
            Until(() => Harness.Player.Find("UI_Score") != null, "no result");
            RoomMarkInfo mark = RoomData.Me.MarkInfo;
            Assert.Equal(1, mark.Place);
            if (mode != SongMode.HeartBeat)
            {
                Assert.Contains("label=\"" + RoomData.Me.RoleName + "\"", Harness.Run("tree UI_Score"));
            }
            Assert.True(mark.Perfect + mark.Cool + mark.Good + mark.Bad + mark.Miss > 0);
            int nStruck = mark.Perfect + mark.Cool + mark.Good + mark.Bad;

            // The result closes back into the room.
            Harness.Run("click UI_Score/m_CloseBtn");
            Until(() => Harness.Player.Find("UI_Room") != null, "not back in the room");
            return nStruck;
        }

        // The host chooses the mode and taps the song's item and the confirm button in the song window: the room names the song
        // and its mode.
        static void ChooseSong(SongMode mode, ushort nMusic)
        {
            Harness.Run("click UI_Room/m_ChooseMusicBtn");
            Harness.Run("click UI_MusicChoose/m_ModeBtns/" + mode);
            string item = null;
            for (int i = 0; i < 10 && item == null; ++i)
            {
                string path = "UI_MusicChoose/m_SongGrid/m_SongGrid/m_ItemPreb(Clone)[" + i + "]";
                GameObject go = Harness.Player.Find(path);
                item = go != null && go.GetComponent<MusicChooseUI_SongItem>().ID == nMusic ? path : null;
            }
            Assert.NotNull(item);
            Harness.Run("click " + item);
            Harness.Run("click UI_MusicChoose/m_ConfirmBtn");
            Until(() => RoomData.PlaySongMode == mode && RoomData.PlayMusic == nMusic, "song not changed");
            string room = Harness.Run("tree UI_Room");
            Assert.Contains("m_MusicName label=\"" + CMusicInfoManager.MusicDataMgr.GetMusicByID(nMusic).m_strMusicName + "\"", room);
            Assert.Contains("m_ModeName label=\"" + SystemTips.GetTipsContent("SongMode_" + mode) + "\"", room);
        }

        [Fact]
        public void AClassicMatchIsPlayedFromTheRoomToItsResult()
        {
            Play(SongMode.Tradition, "UI_Tranditional/m_Ani/m_DrumBeatBtn");
        }

        [Theory]
        [InlineData(SongMode.Taiko, "UI_TaiGu/m_Animation/m_BeatBtn0", "UI_TaiGu/m_Animation/m_BeatBtn1")]
        [InlineData(SongMode.Osu, "UI_Osu/m_Ani/m_OperatorParent/EOSU_OPERATOR_TYPE_CLICK", "")]
        [InlineData(SongMode.HeartBeat, "UI_HeartBeat/m_TraAni/m_DrumBeatBtn", "UI_HeartBeat/m_TGAni/m_BeatBtn0")]
        [InlineData(SongMode.Audition, "UI_Audition/m_Animation/m_DrumBeat0", "")]
        [InlineData(SongMode.Rainbow, "UI_Rainbow/m_Animation/m_BeatBtn0", "UI_Rainbow/m_Animation/m_BeatBtn1")]
        [InlineData(SongMode.SuperOsu, "UI_SuperOsu/m_Ani/m_OperatorParent/CLICK", "")]
        public void EachModeIsPlayedFromTheRoomToItsResult(SongMode mode, params string[] taps)
        {
            Play(mode, taps);
        }

        // Audition read from the screen: each round the arrows shown are pressed on their pads (a reversed arrow on the
        // opposite one), then Space as the bar reaches the check line: the rounds are rated, not missed.
        [Fact]
        public void AuditionRowsPlayedOnTheirPadsAreRated()
        {
            EnterRoom();
            ChooseSong(SongMode.Audition, 101);
            Harness.Run("click UI_Room/m_StartBtn");
            Until(() => Harness.Player.Find("UI_Audition/m_Animation") != null, "no match");
            AuditionAnimation anim = Harness.Player.Find("UI_Audition/m_Animation").GetComponent<AuditionAnimation>();
            FieldInfo open = typeof(AuditionAnimation).GetField("mRoundOpen", BindingFlags.NonPublic | BindingFlags.Instance);
            Transform line = (Transform)typeof(AuditionAnimation).GetField("m_CheckLine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(anim);
            GameObject bar = (GameObject)typeof(AuditionAnimation).GetField("m_TimeLine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(anim);
            Harness.Player.RealTime = false;
            Harness.Player.FramesPerCommand = 1;
            try
            {
                bool played = false;
                for (int i = 0; i < 3000 && Harness.Player.Find("UI_Score") == null; ++i)
                {
                    bool bOpen = Harness.Player.Find("UI_Audition") != null && (bool)open.GetValue(anim);
                    if (bOpen && !played)
                    {
                        for (int n = 0; Harness.Player.Find("UI_Audition/m_Animation/m_BallCaptain/Ball" + n) != null; ++n)
                        {
                            string sprite = Harness.Player.Find("UI_Audition/m_Animation/m_BallCaptain/Ball" + n).GetComponent<UISprite>().spriteName;
                            AuditionBallInfo ball = new AuditionBallInfo { m_BallType = (AuditionBallType)Enum.Parse(typeof(AuditionBallType), sprite.Replace("_r", "")), m_bIsReverse = sprite.EndsWith("_r") };
                            Harness.Run("click UI_Audition/m_Animation/m_DrumBeat" + (int)AuditionAnimation.WantedBeat(ball));
                        }
                        played = true;
                    }
                    if (bOpen && played && bar.transform.position.x >= line.position.x - 0.05f)
                    {
                        Harness.Run("click UI_Audition/m_Animation/m_DrumBeat" + (int)AuditionBeatType.Space);
                    }
                    played &= bOpen;
                    Harness.Run("wait 0.01");
                }
            }
            finally
            {
                Harness.Player.RealTime = true;
                Harness.Player.FramesPerCommand = 15;
            }
            Until(() => Harness.Player.Find("UI_Score") != null, "no result");
            RoomMarkInfo mark = RoomData.Me.MarkInfo;
            Assert.True(mark.Perfect + mark.Cool + mark.Good > 0, "no round rated: " + mark.Miss + " missed");
            Assert.True(mark.Mark > 0);
            Harness.Run("click UI_Score/m_CloseBtn");
            Until(() => Harness.Player.Find("UI_Room") != null, "not back in the room");
        }

        // A dance's experience that reaches the level's figure in LevExp.bytes raises the role's level, which the game
        // is told; below it the experience only adds up.
        [Fact]
        public void ADanceRaisesTheLevelWhenItsExperienceReachesTheTable()
        {
            EnterRoom();
            Role role = Harness.Server.World.FindRole(RoomData.Me.RoleID);
            role.m_nLevel = 19;
            role.m_nExp = Harness.Server.World.LevelExp[19] - 1;
            // The first quest (reach level 2) kept untaken, so the list sent again shows its target at the new level.
            bool bTaken;
            lock (Harness.Server.Lock) bTaken = role.Get<GameServer.Areas.QuestLog>().m_Rewarded.Remove(1);
            Play(SongMode.Tradition, "UI_Tranditional/m_Ani/m_DrumBeatBtn");
            Until(() => NewPlayer.MainPlayer.RoleAttr.Level == 20, "no level up");
            Until(() => PrideLor.Client.Logic.Quest.QuestData.GetQuestByID(1)?.m_listTarget[0].m_nCompleteCount == 20, "the quests are not sent again");
            if (bTaken)
            {
                lock (Harness.Server.Lock) role.Get<GameServer.Areas.QuestLog>().m_Rewarded.Add(1);
                MainLogic.SendMsg(new PrideLor.Client.Network.Quest.GameMsg_C2S_GetQuestList());
                Until(() => PrideLor.Client.Logic.Quest.QuestData.GetQuestByID(1) == null, "the taken quest is listed");
            }
            Assert.Equal(role.m_nExp, NewPlayer.MainPlayer.RoleAttr.Exp);
            Assert.True(role.m_nExp < Harness.Server.World.LevelExp[20]);

            uint nExp = role.m_nExp;
            Play(SongMode.Tradition, "UI_Tranditional/m_Ani/m_DrumBeatBtn");
            Until(() => NewPlayer.MainPlayer.RoleAttr.Exp > nExp, "no experience");
            Assert.Equal(20, NewPlayer.MainPlayer.RoleAttr.Level);
        }

        // The lobby's filters list the rooms of their mode; a locked room is refused with a wrong password (the game
        // shows the server's answer; the dialog opens again empty) and joined with its own, typed into the dialog.
        [Fact]
        public void TheLobbyFiltersRoomsAndJoinsALockedRoomWithItsPassword()
        {
            EnterWorld();
            using (ServerTests.Client host = new ServerTests.Client(Sex_Type.Male, Harness.Server))
            {
                host.Send(new GameMsg_C2S_CreateRoom { m_strRoomName = "Locked" + host.RoleID, m_strRoomPwd = "pw9", m_nRoomType = (byte)CreateRoomType.Normal });
                uint nRoom = host.Expect<GameMsg_S2C_CreateRoomSuc>().m_RoomInfo.m_nRoomID;
                host.Send(new GameMsg_C2S_ChangeMusicInfo { m_nMusic = 100, m_nMode = (byte)SongMode.Tradition, m_nLevel = 1 });
                host.Expect<GameMsg_S2C_ChangeMusicInfoSuc>();

                Harness.Run("click UI_World/m_ShortCutBoard/m_BtnLobby");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_Lobby), "no lobby");
                string label = "m_RoomName label=\"Locked" + host.RoleID + "\"";
                Harness.Run("click UI_Lobby/m_ModeFilters/m_TaikoMode");
                Until(() => Harness.Player.Find("UI_Lobby/m_RoomList/m_LoadingAni") == null, "the list did not load");
                Assert.DoesNotContain(label, Harness.Run("tree UI_Lobby/m_RoomList"));
                Harness.Run("click UI_Lobby/m_ModeFilters/m_TraditionMode");
                Until(() => Harness.Run("tree UI_Lobby/m_RoomList").Contains(label), "the filter shows no room");

                string item = null;
                for (int i = 0; i < 9 && item == null; ++i)
                {
                    string path = "UI_Lobby/m_RoomList/m_RoomGrid/m_CellPrefab(Clone)/m_RoomPrefab(Clone)[" + i + "]";
                    item = Harness.Run("tree " + path).Contains(label) ? path : null;
                }
                Harness.Run("click " + item);
                Until(() => Harness.Player.Find("UI_Lobby/m_RoomPwdUI") != null, "no password asked");
                Harness.Run("type UI_Lobby/m_RoomPwdUI/m_RoomPwd pw8");
                Harness.Run("click UI_Lobby/m_RoomPwdUI/m_ConfirmBtn");
                Until(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("Room_WrongPwd")), "no refusal");
                Harness.Run("click TipsBoxControl/m_OkButton");

                Harness.Run("click " + item);
                Until(() => Harness.Player.Find("UI_Lobby/m_RoomPwdUI") != null, "no password asked");
                Assert.Contains("m_RoomPwd label=\"\" input=\"\"", Harness.Run("tree UI_Lobby/m_RoomPwdUI"));
                Harness.Run("type UI_Lobby/m_RoomPwdUI/m_RoomPwd pw9");
                Harness.Run("click UI_Lobby/m_RoomPwdUI/m_ConfirmBtn");
                Until(() => RoomData.RoomID == nRoom && Harness.Player.Find("UI_Room") != null, "not in the room");
                Assert.Equal(RoomData.Me.RoleID, host.Expect<GameMsg_S2C_EnterPlayer>().m_PlayerInfo.m_nRoleID);
                LeaveRoom();
                Until(() => RoomData.RoomID == 0, "still in the room");
            }
        }

        // The lobby's quick match: the match button opens the dialog, whose mode list's item (its machine's step played)
        // chooses the rhythm mode and whose apply waits for a match; the wait's cancel stops it. Applied again, another
        // role asking the same mode dances with the game's role in a new room; the rhythm balls played by touches on
        // the match's blocking area score.
        [Fact]
        public void AQuickMatchOfTwoRolesIsARhythmMatchWhoseTouchesScore()
        {
            EnterWorld();
            Harness.Run("click UI_World/m_ShortCutBoard/m_BtnLobby");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_Lobby), "no lobby");
            Harness.Run("click UI_Lobby/m_MatchBtn");
            Harness.Run("click UI_Lobby/m_MatchApplyUI/m_ModeBtn");
            Assert.NotNull(Harness.Player.Find("UI_Lobby/m_MatchApplyUI/m_ModeList/m_Panel"));
            Harness.Run("send UI_Lobby/m_MatchApplyUI OnChooseMode " + (int)SongMode.Rhythm);
            Harness.Run("click UI_Lobby/m_MatchApplyUI/m_ApplyBtn");
            Assert.Contains("m_ModeLabel label=\"" + SystemTips.GetTipsContent("SongMode_Rhythm") + "\"", Harness.Run("tree UI_Lobby/m_MatchWaitUI"));
            Harness.Run("click UI_Lobby/m_MatchWaitUI/m_CancelBtn");
            Until(() => Harness.ServerLog.Exists(l => l.EndsWith("<- GameMsg_C2S_CancelMatch")), "the match not cancelled");
            Assert.Null(Harness.Player.Find("UI_Lobby/m_MatchWaitUI"));

            using (ServerTests.Client other = new ServerTests.Client(Sex_Type.Male, Harness.Server))
            {
                Harness.Run("click UI_Lobby/m_MatchBtn");
                Harness.Run("send UI_Lobby/m_MatchApplyUI OnChooseMode " + (int)SongMode.Rhythm);
                Harness.Run("click UI_Lobby/m_MatchApplyUI/m_ApplyBtn");
                other.Send(new GameMsg_C2S_ApplyMatch { m_nMode = (byte)SongMode.Rhythm });
                Assert.Equal((byte)SongMode.Rhythm, other.Expect<GameMsg_S2C_PrepareMatch>().m_nPlayMode);
                other.Send(new GameMsg_C2S_LoadingStartRoomProgress { m_nRate = 100 });
                other.Expect<GameMsg_S2C_StartRoomSuc>();
                other.Send(new GameMsg_C2S_EndRoom());
                // The other dancer as the game holds it: the level and experience the server sends the game's role after
                // the match are its own, and leave the other's as they were.
                NewPlayer dancer = null;
                Until(() => (dancer = RoomData.GetRoomPlayerByID(other.RoleID)) != null, "the other dancer is not in the scene");
                ushort nLevel = dancer.RoleAttr.Level;
                uint nExp = dancer.RoleAttr.Exp, nMyExp = NewPlayer.MainPlayer.RoleAttr.Exp;
                Assert.True(Tap(SongMode.Rhythm, "touch Began", "UI_Rhythm/m_Animation/m_Blocking", "touch Ended", "UI_Rhythm/m_Animation/m_Blocking") > 0);
                Assert.Contains("label=\"" + other.Name + "\"", Harness.Run("tree UI_Room"));
                Until(() => NewPlayer.MainPlayer.RoleAttr.Exp != nMyExp, "no experience");
                Assert.Same(dancer, RoomData.GetRoomPlayerByID(other.RoleID));
                Assert.Equal(nLevel, dancer.RoleAttr.Level);
                Assert.Equal(nExp, dancer.RoleAttr.Exp);
                LeaveRoom();
                Until(() => RoomData.RoomID == 0, "still in the room");
            }
        }

        // The room's invite dialog lists a role in the world, which the tick invites; an invitation from another
        // room is accepted from its window; a dancer's team is chosen in the room, which becomes a team room.
        [Fact]
        public void ARoleIsInvitedIntoTheRoomAndADancerChoosesATeam()
        {
            EnterRoom();
            using (ServerTests.Client friend = new ServerTests.Client(Sex_Type.Male, Harness.Server))
            {
                Harness.Run("click UI_Room/m_InviteBtn");
                string row = null;
                Until(() => (row = FindRow(friend.Name)) != null, "the friend is not offered");
                Harness.Run("click " + row + "/m_Check");
                Harness.Run("click UI_Room/m_InviteUI/m_BtnInvite");
                Assert.Equal(RoomData.RoomID, friend.Expect<GameMsg_S2C_InviteeNotice>().m_nRoomID);
                Until(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("Room_InviteSuc")), "no answer");
                Harness.Run("click TipsBoxControl/m_OkButton");
                friend.Send(new GameMsg_C2S_InviteeResponse { m_bAccept = true, m_nRoomID = RoomData.RoomID });
                Until(() => Harness.Run("tree UI_Room").Contains("label=\"" + friend.Name + "\""), "the friend did not come in");

                Harness.Run("click UI_Room/m_RedTeamBtn");
                Until(() => RoomData.DanceMode == RoomDanceMode.TEAM, "no team room");
                Assert.Contains("label=\"" + SystemTips.GetTipsContent("Room_Team_RED") + "\"", Harness.Run("tree UI_Room"));
                Assert.Equal(RoomData.Me.RoleID, friend.Expect<GameMsg_S2C_UpdateRoleRoomTeamInfo>().m_RoleTeamInfo.m_nRoleID);
                // A team room dances only when each dancer is in a team: the ready friend in none, the start is refused.
                friend.Send(new GameMsg_C2S_ReadyRoom());
                friend.Expect<GameMsg_S2C_ChangeRoleRoomStateSuc>(m => m.m_nRoleRoomState == (byte)RoleRoomState.Ready);
                Harness.Run("click UI_Room/m_StartBtn");
                Until(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("Room_StartFail")), "the start was not refused");
                Harness.Run("click TipsBoxControl/m_OkButton");
                Harness.Run("click UI_Room/m_NoTeamBtn");
                Until(() => RoomData.DanceMode == RoomDanceMode.SINGLE, "still a team room");
                // The last team member leaving makes the room a room of single dancers again.
                friend.Send(new GameMsg_C2S_JoinRoomTeam { m_TeamType = (byte)RoomTeamColor.BLUE });
                Until(() => RoomData.DanceMode == RoomDanceMode.TEAM, "no team room");
                friend.Send(new GameMsg_C2S_QuitRoom());
                Until(() => RoomData.DanceMode == RoomDanceMode.SINGLE, "still a team room");
                LeaveRoom();
                Until(() => RoomData.RoomID == 0, "still in the room");
            }

            // The friend's own room invites the game's role: its invitation opens from the message box and is accepted.
            using (ServerTests.Client host = new ServerTests.Client(Sex_Type.Male, Harness.Server))
            {
                host.Send(new GameMsg_C2S_CreateRoom { m_strRoomName = "Party", m_nRoomType = (byte)CreateRoomType.Normal });
                uint nRoom = host.Expect<GameMsg_S2C_CreateRoomSuc>().m_RoomInfo.m_nRoomID;
                host.Send(new GameMsg_C2S_InvitePlayer { mInviteList = { NewPlayer.MainPlayer.RoleAttr.RoleID }, mInviteType = (byte)InviteeType.Room });
                host.Expect<GameMsg_S2C_InvitePlayerSuc>();
                Until(() => MsgBoxData.GetMsgBoxList().Exists(i => i.m_UIFlag == UIFlag.UI_Invitee), "no invitation");
                // The lobby's message box, the invitation's row and its option's open.
                Harness.Run("click MsgBoxUI_BoxCtrl");
                Until(() => Harness.Player.Find("UI_MsgBox") != null, "no message box");
                Harness.Run("click " + RowWith("UI_MsgBox/m_Normal/m_MsgBoxList/m_DraggablePanel/m_ItemGrid", host.Name));
                Harness.Run("click UI_MsgBox/m_Normal/m_MsgBoxList/m_MsgBoxOptionList/m_OptionOpenObj");
                Assert.Contains("label=\"" + host.Name + "\"", Harness.Run("tree UI_Invitee"));
                Harness.Run("click UI_Invitee/m_AcceptBtn");
                Until(() => RoomData.RoomID == nRoom && Harness.Player.Find("UI_Room") != null, "not in the host's room");
                LeaveRoom();
                Until(() => RoomData.RoomID == 0, "still in the room");
            }
        }

        // A team match the other team leads: the team result's own-team mark stands at the role's own team (red), not
        // at the leading team (blue).
        [Fact]
        public void TheTeamResultMarksTheOwnTeamWhenTheOtherTeamLeads()
        {
            EnterRoom();
            using (ServerTests.Client friend = new ServerTests.Client(Sex_Type.Male, Harness.Server))
            {
                friend.Send(new GameMsg_C2S_TryEnterRoom { m_nRoomID = RoomData.RoomID });
                friend.Expect<GameMsg_S2C_CreateRoomSuc>();
                friend.Send(new GameMsg_C2S_JoinRoomTeam { m_TeamType = (byte)RoomTeamColor.BLUE });
                Harness.Run("click UI_Room/m_RedTeamBtn");
                Until(() => RoomData.DanceMode == RoomDanceMode.TEAM && RoomData.Me.TeamColor == RoomTeamColor.RED, "not in the red team");
                ChooseSong(SongMode.Tradition, 101);
                friend.Send(new GameMsg_C2S_ReadyRoom());
                friend.Expect<GameMsg_S2C_ChangeRoleRoomStateSuc>(m => m.m_nRoleRoomState == (byte)RoleRoomState.Ready);
                Harness.Run("click UI_Room/m_StartBtn");
                friend.Expect<GameMsg_S2C_PrepareRoom>();
                friend.Send(new GameMsg_C2S_LoadingStartRoomProgress { m_nRate = 100 });
                friend.Expect<GameMsg_S2C_StartRoomSuc>();
                friend.Send(new GameMsg_C2S_ReportRoundMark { m_nRound = 1, m_nMark = 5000 });
                friend.Send(new GameMsg_C2S_EndRoom());
                // The game's role taps nothing: its match plays to its end on the match's own clock.
                Harness.Player.RealTime = false;
                try
                {
                    Until(() => Harness.Player.Find("UI_Score") != null, "no result");
                }
                finally
                {
                    Harness.Player.RealTime = true;
                }
                Assert.Equal(2, RoomData.Me.MarkInfo.Place);
                TeamMatchResultUI_Control team = Harness.Player.Find("UI_Score/m_TeamResult").GetComponent<TeamMatchResultUI_Control>();
                GameObject own = (GameObject)typeof(TeamMatchResultUI_Control).GetField("mOwnGo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(team);
                Assert.Equal(new Vector3(-200, 0, 0), own.transform.localPosition);
                Harness.Run("click UI_Score/m_CloseBtn");
                Until(() => Harness.Player.Find("UI_Room") != null, "not back in the room");
                friend.Send(new GameMsg_C2S_QuitRoom());
                LeaveRoom();
                Until(() => RoomData.RoomID == 0, "still in the room");
            }
        }

        // Another role dances in its room: the lobby's find dialog lists the rooms of its mode, the in-waiting box hides
        // it (it is dancing), and a dancer may not come in; one with the spectator box checked watches the match,
        // whose quit button (a spectator's only) takes it out of the room, back in the lobby as the match ends.
        [Theory]
        [InlineData(SongMode.Taiko)]
        [InlineData(SongMode.Tradition)]
        [InlineData(SongMode.Osu)]
        [InlineData(SongMode.Rhythm)]
        [InlineData(SongMode.HeartBeat)]
        [InlineData(SongMode.Audition)]
        [InlineData(SongMode.Rainbow)]
        [InlineData(SongMode.SuperOsu)]
        public void ASpectatorWatchesAnotherRolesMatchAndLeavesItByItsQuitButton(SongMode mode)
        {
            EnterWorld();
            using (ServerTests.Client host = new ServerTests.Client(Sex_Type.Male, Harness.Server))
            {
                host.Send(new GameMsg_C2S_CreateRoom { m_strRoomName = "Watched" + host.RoleID, m_nRoomType = (byte)CreateRoomType.Normal });
                host.Expect<GameMsg_S2C_CreateRoomSuc>();
                host.Send(new GameMsg_C2S_ChangeMusicInfo { m_nMusic = 101, m_nMode = (byte)mode, m_nLevel = 1 });
                host.Expect<GameMsg_S2C_ChangeMusicInfoSuc>();
                host.Send(new GameMsg_C2S_StartRoom());
                host.Expect<GameMsg_S2C_PrepareRoom>();
                host.Send(new GameMsg_C2S_LoadingStartRoomProgress { m_nRate = 100 });
                host.Expect<GameMsg_S2C_StartRoomSuc>();

                Harness.Run("click UI_World/m_ShortCutBoard/m_BtnLobby");
                Until(() => UIMgr.IsUIShowing(UIFlag.UI_Lobby), "no lobby");
                Harness.Run("click UI_Lobby/m_FindRoomBtn");
                Harness.Run("send UI_Lobby/m_FindRoomUI OnChooseMode " + (int)mode);
                Harness.Run("click UI_Lobby/m_FindRoomUI/m_ModeFindBtn");
                string label = "m_RoomName label=\"Watched" + host.RoleID + "\"";
                Until(() => Harness.Run("tree UI_Lobby/m_RoomList").Contains(label), "the mode's rooms are not listed");
                Assert.Contains("m_ModeLabel label=\"" + SystemTips.GetTipsContent("All_" + mode + "Mode") + "\"", Harness.Run("tree UI_Lobby"));
                Harness.Run("click UI_Lobby/m_InWaiting");
                Until(() => Harness.Player.Find("UI_Lobby/m_RoomList/m_LoadingAni") == null, "the list did not load");
                Assert.DoesNotContain(label, Harness.Run("tree UI_Lobby/m_RoomList"));
                Harness.Run("click UI_Lobby/m_InWaiting");
                Until(() => Harness.Run("tree UI_Lobby/m_RoomList").Contains(label), "the room is not listed again");
                string row = RowWith("UI_Lobby/m_RoomList/m_RoomGrid/m_CellPrefab(Clone)", "Watched" + host.RoleID);
                Harness.Run("click " + row);
                Until(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("Room_Playing")), "a dancer came in");
                Harness.Run("click TipsBoxControl/m_OkButton");

                Harness.Run("click UI_Lobby/m_Spectator");
                Harness.Run("click " + row);
                string match = CMatchBase.GetMatchUIFlag(mode).ToString();
                Until(() => CMatchBase.Current != null && CMatchBase.Current.IsStart && Harness.Player.Find(match + "/m_btnQuitRoom") != null, "the match is not watched");
                Harness.Run("click " + match + "/m_btnQuitRoom");
                Assert.Equal((byte)RoleRoomType.Audience, host.Expect<GameMsg_S2C_QuitPlayer>().m_nRoleRoomType);
                // The match keeps its own clock: its frames need not wait for real time.
                Harness.Player.RealTime = false;
                try
                {
                    Until(() => UIMgr.IsUIShowing(UIFlag.UI_Lobby), "not back in the lobby");
                }
                finally
                {
                    Harness.Player.RealTime = true;
                }
                Assert.Equal(0u, RoomData.RoomID);
            }
        }

        // The room's bag and mall open over the room, each closed back to it (the mall tells the room the dancer changes
        // until back).
        [Fact]
        public void TheRoomsBagAndMallCloseBackToTheRoom()
        {
            EnterRoom();
            Harness.Run("click UI_Room/m_BagBtn");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_ItemBag) && !UIMgr.IsUIShowing(UIFlag.UI_Room), "no bag");
            Harness.Run("click UI_ItemBag/m_BtnClose");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_Room) && !UIMgr.IsUIShowing(UIFlag.UI_ItemBag), "not back in the room from the bag");
            Harness.Run("click UI_Room/m_MallBtn");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_Mall) && Harness.ServerLog.Exists(l => l.EndsWith("<- GameMsg_C2S_InEquip")), "no mall");
            Harness.Run("click UI_Mall/m_BtnClose");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_Room) && !UIMgr.IsUIShowing(UIFlag.UI_Mall), "not back in the room from the mall");
            Until(() => Harness.ServerLog.Exists(l => l.EndsWith("<- GameMsg_C2S_OutEquip")), "still changing");
        }

        // The music player docked in the lobby plays the server's song list: next and previous step through it, pause
        // and play swap their buttons.
        [Fact]
        public void TheLobbysMusicPlayerPlaysTheServersSongs()
        {
            EnterWorld();
            Harness.Run("click UI_World/m_ShortCutBoard/m_BtnLobby");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_Lobby), "no lobby");
            const string panel = "MediaPlayerControl/m_MediaParentTran/playerPanel";
            List<CMusicInfo> songs = Harness.Server.World.Musics.List;
            // The song shown, once loaded (the buttons take no tap while a song loads).
            Func<CMusicInfo, bool> shows = m =>
            {
                string tree = Harness.Run("tree " + panel);
                return tree.Contains("musicName label=\"" + m.m_strMusicName + " - " + m.m_strSingerName + "\"") && tree.Contains("btnNext button=on");
            };
            int nPlaying = -1;
            Until(() => (nPlaying = songs.FindIndex(m => shows(m))) >= 0, "no song played");
            Harness.Run("click " + panel + "/btnNext");
            Until(() => shows(songs[(nPlaying + 1) % songs.Count]), "not the next song");
            Harness.Run("click " + panel + "/btnPrevious");
            Until(() => shows(songs[nPlaying]), "not the previous song");
            Harness.Run("click " + panel + "/btnPause");
            Assert.NotNull(Harness.Player.Find(panel + "/btnPlay"));
            Assert.Null(Harness.Player.Find(panel + "/btnPause"));
            Harness.Run("click " + panel + "/btnPlay");
            Until(() => Harness.Player.Find(panel + "/btnPause") != null && Harness.Player.Find(panel + "/btnPlay") == null, "not playing again");
            Harness.Run("click UI_Lobby/m_ShortCutBoard/m_BtnWorld");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_World), "not back in the world");
        }

        static string FindRow(string name)
        {
            for (int i = 0; i < 20; ++i)
            {
                string path = "UI_Room/m_InviteUI/m_Grid/m_RowPrefab(Clone)" + (i > 0 ? "[" + i + "]" : "");
                if (Harness.Player.Find(path) != null && Harness.Run("tree " + path).Contains("label=\"" + name + "\""))
                {
                    return path;
                }
            }
            return null;
        }

        // The room's back button and its tip's Yes: the role leaves the room.
        static void LeaveRoom()
        {
            Harness.Run("click UI_Room/m_BackBtn");
            Harness.Run("click TipsBoxControl/m_YesButton");
        }

        // The role out of its room, in the world.
        static void EnterWorld()
        {
            EnterRoom();
            LeaveRoom();
            Until(() => !RoomData.IsHost && Harness.Player.Find("map_of_World") != null, "not back in the world");
        }

        // From the world into the pet room: its scene and window load.
        [Fact]
        public void ThePetRoomLoadsFromTheWorld()
        {
            EnterWorld();
            Harness.Run("send map_of_World OnPetsClick");
            Until(() => Harness.Player.Find("pet_room") != null && Harness.Player.Find("UI_PetRoom") != null, "no pet room");
        }

        static T Stage<T>(string file) where T : CMatchStageInfo, new()
        {
            T info = new T();
            info.LoadStageInfo(File.ReadAllBytes(s_MusicDir + file));
            return info;
        }

        static T Stage<T>(T info, string text) where T : CMatchStageInfo
        {
            info.LoadStageInfo(Encoding.UTF8.GetBytes(text));
            return info;
        }

        [Fact]
        public void EverySongsStageLoadsForEveryModeAtTheSongsSpeed()
        {
            foreach (string song in new[] { "warmup", "citylights", "summerrain", "nightdrive", "paperhearts" })
            {
                CTranditionalStageInfo classic = Stage<CTranditionalStageInfo>(song + "_Tradition.txt");
                Assert.Equal(8, classic.RoundInfoMap.Count);
                Assert.Single(classic.ShowTimeList);
                Assert.Equal(8, Stage<AuditionStageInfo>(song + "_Audition.txt").RoundInfoMap.Count);
                Assert.Equal(8, Stage<CRhythmStageInfo>(song + "_Rhythm.txt").RoundInfoList.Count);
                Assert.Equal(8, Stage<CRainbowStageInfo>(song + "_Rainbow.txt").RoundInfoList.Count);
                Assert.Equal(8, Stage<CTaiguStageInfo>(song + "_Taiko.txt").RoundInfoList.Count);
                Assert.Equal(8, Stage<CHeartBeatStageInfo>(song + "_HeartBeat.txt").RoundInfoMap.Count);
            }

            // warmup is 100 BPM: a beat of 0.6 s, a round of four beats, the first round two rounds in.
            CTranditionalStageInfo warmup = Stage<CTranditionalStageInfo>("warmup_Tradition.txt");
            Assert.Equal(2.4f, warmup.RoundTime, 3);
            Assert.Equal(4.8f, warmup.mOffset, 3);
            Assert.Equal(4.8f + 2.4f * 10, warmup.mMatchTime, 3);
        }

        [Fact]
        public void AClassicRowReadsColumnByColumnWithChainsAndDoubleBalls()
        {
            // Column 0: top tap; column 1: a chain opened at the bottom (8) and closed at the top of
            // column 2 (9); column 4: a double tap at the bottom.
            CTranditionalStageInfo info = Stage(new CTranditionalStageInfo(),
                "BPM:120\nOFFSET:2000\n#31:100900\n#32:080020\n#PATEND\n@SHOWTIME:1:3\n@SHOWTIME:0:2\n");
            TranditionalRoundInfo round = info.GetRoundInfoByIndex(3);
            Assert.Equal(3, round.BallList.Count);
            Assert.Equal(new[] { 0, 0 }, round.BallList[0][0].Position);
            Assert.Equal(2, round.BallList[1].Length);
            Assert.Equal(new[] { 1, 1 }, round.BallList[1][0].Position);
            Assert.Equal(new[] { 3, 0 }, round.BallList[1][1].Position);
            Assert.True(round.BallList[2][0].Double);
            Assert.Null(info.GetRoundInfoByIndex(1));
            Assert.Equal(0.5f, info.BeatTime, 3);
            // A show time must start after round 0 and end after it starts.
            Assert.Single(info.ShowTimeList);
        }

        [Fact]
        public void AClassicRoundIsRatedByTheDrumsOffsetAndARunOfPerfectsRaisesTheMark()
        {
            TranditionalResult result = new TranditionalResult();
            result.InitResult(1.3f);

            // Within 3/13 of the range either side is Perfect: 3 balls are worth 800, the first
            // Perfect adds half of it.
            result.AddRoundCheck(-0.29f, 3);
            Assert.Equal((int)BeatResultRank.Perfect, result.LatestRoundRank.Value);
            Assert.Equal(1200, result.LatestRoundMark.Value);
            result.AddRoundCheck(0.2f, 3);
            Assert.Equal(2, result.ContinuousPCount.Value);
            Assert.Equal(1600, result.LatestRoundMark.Value);

            // Cool ends the run; past the range is a Miss worth nothing, as is a round not done.
            result.AddRoundCheck(0.6f, 3);
            Assert.Equal((int)BeatResultRank.Cool, result.LatestRoundRank.Value);
            Assert.Equal(0, result.ContinuousPCount.Value);
            Assert.Equal(560, result.LatestRoundMark.Value);
            result.AddRoundCheck(1.31f, 3);
            Assert.Equal((int)BeatResultRank.Miss, result.LatestRoundRank.Value);
            result.AddRoundMiss(1);
            Assert.Equal(0, result.LatestRoundMark.Value);
        }

        [Fact]
        public void OsuBeatsMarkByRankAndComboAndBadBreaksTheCombo()
        {
            // Both osu modes rate a beat alike: Bad 250 and the combo broken; Good, Cool and
            // Perfect from the table, one row up for every ten in the combo.
            COsuResult osu = new COsuResult();
            CSuperOsuResult super = new CSuperOsuResult();
            osu.InitOsuResult();
            super.InitOsuResult();
            BeatResultRank[] ranks = { BeatResultRank.Perfect, BeatResultRank.Good, BeatResultRank.Bad, BeatResultRank.Miss, BeatResultRank.Cool };
            int[] marks = { 500, 300, 250, 0, 400 };
            for (int i = 0; i < ranks.Length; ++i)
            {
                osu.AddRank(ranks[i]);
                super.AddRank(ranks[i]);
                Assert.Equal(marks[i], osu.LatestBeatMark.Value);
                Assert.Equal(marks[i], super.LatestBeatMark.Value);
            }
            Assert.Equal(1, osu.ComboCount.Value);
            Assert.Equal(1450, osu.LatestRoundMark.Value);

            for (int i = 0; i < 9; ++i)
            {
                osu.AddRank(BeatResultRank.Perfect);
            }
            Assert.Equal(10, osu.ComboCount.Value);
            Assert.Equal(550, osu.LatestBeatMark.Value);
            osu.StartNewRound();
            Assert.Equal(0, osu.LatestRoundMark.Value);
            Assert.Equal(10, osu.ComboCount.Value);
        }

        // Heart beat through its own input, a frame at a time: each drum ball is struck as it reaches the check point (the
        // left drum for red, the right for blue, both for a mixed one); each classic round's balls are tapped as it opens
        // and its drum struck as the bar reaches the check line. The server counts the team's mark and heart value from
        // the rated rounds, and the result, which the winner's effect opens, shows them with the winning team's dancer.
        [Fact]
        public void HeartBeatIsScoredFromItsInputAndTheResultNamesTheWinningTeam()
        {
            EnterRoom();
            ChooseSong(SongMode.HeartBeat, 101);
            Harness.Run("click UI_Room/m_StartBtn");
            Until(() => Harness.Player.Find("UI_HeartBeat/m_TGAni") != null, "no match");
            int logStart = Harness.Log.Count;
            Transform check = Harness.Player.Find("UI_HeartBeat/m_TGAni/m_CheckPos").transform;
            Transform tra = Harness.Player.Find("UI_HeartBeat/m_TraAni").transform;
            Transform bar = tra.Find("m_TimeLine"), line = tra.Find("m_CheckLine");
            Harness.Player.RealTime = false;
            Harness.Player.FramesPerCommand = 1;
            try
            {
                bool tapped = false;
                for (int i = 0; i < 3000 && RoomData.Me.MarkInfo.Place == 0; ++i)
                {
                    GameObject drums = Harness.Player.Find("UI_HeartBeat/m_TGAni");
                    foreach (UISprite sprite in drums != null ? drums.GetComponentsInChildren<UISprite>() : new UISprite[0])
                    {
                        if (sprite.spriteName != null && sprite.spriteName.StartsWith("taigu_") && sprite.gameObject.activeInHierarchy && sprite.transform.position.x - check.position.x <= 0.1f)
                        {
                            string ball = sprite.name;
                            Harness.Run(ball != "Blue" ? "click UI_HeartBeat/m_TGAni/m_BeatBtn0" : "wait 0");
                            Harness.Run(ball != "Red" ? "click UI_HeartBeat/m_TGAni/m_BeatBtn1" : "wait 0");
                        }
                    }
                    System.Collections.Generic.List<string> balls = new System.Collections.Generic.List<string>();
                    for (int n = 0; n < 6; ++n)
                    {
                        foreach (string side in new[] { "Up", "Down" })
                        {
                            string path = "UI_HeartBeat/m_TraAni/m_BallCaptain/" + side + n + "/Ball";
                            if (Harness.Player.Find(path) != null)
                            {
                                balls.Add(path);
                            }
                        }
                    }
                    if (balls.Count > 0 && !tapped)
                    {
                        balls.ForEach(ball => Harness.Run("click " + ball));
                        tapped = true;
                    }
                    if (tapped && balls.Count > 0 && bar.position.x >= line.position.x - 0.05f)
                    {
                        Harness.Run("click UI_HeartBeat/m_TraAni/m_DrumBeatBtn");
                    }
                    tapped &= balls.Count > 0;
                    Harness.Run("wait 0");
                }
            }
            finally
            {
                Harness.Player.RealTime = true;
                Harness.Player.FramesPerCommand = 15;
            }
            Until(() => RoomData.Me.MarkInfo.Place > 0, "no end");
            RoomMarkInfo mark = RoomData.Me.MarkInfo;
            Assert.True(mark.Perfect + mark.Cool > 0, "no note rated: " + mark.Perfect + "/" + mark.Cool + "/" + mark.Good + "/" + mark.Bad + "/" + mark.Miss);
            HeartBeatMarkInfo team = Assert.Single(RoomData.GetHeartBeatMarkList());
            Assert.Equal((byte)RoomData.Me.HBTeam, team.m_HeartBeatTeam);
            Assert.Equal(mark.Mark, team.m_HeartBeatTeamMark);
            Assert.Equal((uint)(mark.Perfect + mark.Cool), team.m_HeartBeatMark);

            Harness.Run("send " + CSceneBehaviour.Current.gameObject.name + " HeartBeatWinEffectFinish");
            Until(() => Harness.Player.Find("UI_Score/m_HeartBeatResult") != null, "no result");
            string result = Harness.Run("tree UI_Score/m_HeartBeatResult");
            Assert.Contains("m_WinScore label=\"" + mark.Mark + "\"", result);
            Assert.Contains("m_WinHeartValue label=\"" + team.m_HeartBeatMark + "\"", result);
            // The result's machine took the win the window sent it as it opened.
            Assert.Contains("m_ResultFsm fsm=win", result);
            Assert.Contains("m_LabelName label=\"" + RoomData.Me.RoleName + "\"", result);
            Assert.DoesNotContain(Harness.Log.GetRange(logStart, Harness.Log.Count - logStart), l => l.StartsWith("EXCEPTION"));
            Harness.Run("click UI_Score/m_CloseBtn");
            Until(() => Harness.Player.Find("UI_Room") != null, "not back in the room");
        }

        // The world's settings button, the settings' guide tab and the row of the mode's guide: the guide scene and
        // its window load.
        static void OpenGuide(SongMode mode, string window)
        {
            EnterWorld();
            // Out of the room the role is in the lobby, whose back button leads out into the world.
            Until(() => Harness.Player.Find("UI_Lobby") != null || Harness.Player.Find("UI_World/m_BtnSetting") != null, "not in the world");
            if (Harness.Player.Find("UI_Lobby") != null)
            {
                Harness.Run("click UI_Lobby/m_BackBtn");
            }
            Until(() => Harness.Player.Find("UI_World/m_BtnSetting") != null, "no world screen");
            Harness.Run("click UI_World/m_BtnSetting");
            Until(() => Harness.Player.Find("UI_AllGameSetting/m_BtnGuideTab") != null, "no settings");
            Harness.Run("click UI_AllGameSetting/m_BtnGuideTab");
            string icon = PrideLor.Client.Data.StaticData.ModelDataMgr.GetModelByID((byte)mode).m_strChooseMusicIcon;
            string row = null;
            for (int i = 0; i < 8 && row == null; ++i)
            {
                string path = "UI_AllGameSetting/m_ViewGuide/m_ItemList/m_ItemsGrid/m_Preb(Clone)[" + i + "]";
                GameObject sprite = Harness.Player.Find(path + "/m_SpriteMode");
                row = sprite != null && sprite.GetComponent<UISprite>().spriteName == icon ? path : null;
            }
            Assert.NotNull(row);
            Harness.Run("click " + row);
            Until(() => Harness.Player.Find("Stage_guide") != null && Harness.Player.Find(window) != null, "no guide");
        }

        // A guide's end: back in the world, with the settings open again on their guide page, which closes.
        static void BackAtTheGuidePage()
        {
            Until(() => Harness.Player.Find("map_of_World") != null && Harness.Player.Find("UI_AllGameSetting/m_ViewGuide") != null, "not back at the guide page");
            Harness.Run("click UI_AllGameSetting/m_BtnClose");
        }

        static bool Says(string window, string tip)
        {
            return Harness.Run("tree " + window + "/m_Description").Contains("label=\"" + SystemTips.GetTipsContent(tip));
        }

        // The classic guide to its end: the teacher's words, the round of balls (a tap, a chain dragged), the drum
        // struck too early (missed: the round again), then on the line, both together, and the way back.
        [Fact]
        public void TheClassicGuideIsPlayedToItsEnd()
        {
            OpenGuide(SongMode.Tradition, "UI_Guide");
            GuideMatch guide = Harness.Player.Find("UI_Guide").GetComponent<GuideMatch>();
            string next = "click UI_Guide/m_DialogBox/m_BtnNext", balls = "UI_Guide/m_Ani/m_BallCaptain/";
            string drum = "UI_Guide/m_Ani/m_DrumBeatBtn";
            Harness.Player.RealTime = false;
            try
            {
                for (int i = 0; i < 3; ++i)
                {
                    Harness.Run(next);
                }
                Harness.Run("click " + balls + "Down0/Ball");
                Harness.Run("send " + balls + "Up1/Ball OnPress true");
                Harness.Run("send " + balls + "Up1/Ball OnDrag 0,30");
                Harness.Run("send " + balls + "Up1/Ball OnPress false");
                Until(() => guide.Step == 3, "the balls' round not done");

                Harness.Run(next);
                Harness.Run("click " + drum);
                Until(() => Says("UI_Guide", "Guide_Descrip_Tra_Miss"), "an early drum not missed");
                Harness.Run(next);
                Until(() => Harness.Player.Find(drum + "/m_Handle") != null, "the beat never on the line");
                Harness.Run("click " + drum);
                Until(() => guide.Step == 4, "the drum's round not done");

                Harness.Run(next);
                Harness.Run("click " + balls + "Down0/Ball");
                Harness.Run("send " + balls + "Up1/Ball OnPress true");
                Harness.Run("send " + balls + "Up1/Ball OnDrag 0,30");
                Harness.Run("send " + balls + "Up1/Ball OnPress false");
                Until(() => Harness.Player.Find(drum + "/m_Handle") != null, "the beat never on the line");
                Harness.Run("click " + drum);
                Until(() => guide.Step == 5, "the last round not done");
            }
            finally
            {
                Harness.Player.RealTime = true;
            }
            Assert.True(Says("UI_Guide", "Guide_Descrip_Tra_5"));
            Harness.Run(next);
            BackAtTheGuidePage();
        }

        // The osu guide to its end: the teacher's dance ends with its clip, the tap and swipe hints (the window's
        // machine shows them), two taps, a swipe the wrong way (the bubble waits) and two right ones, each round
        // closed by the player's dance, the settings shown from the guide, and the way back.
        [Fact]
        public void TheOsuGuideIsPlayedToItsEnd()
        {
            OpenGuide(SongMode.Osu, "UI_GuideOsu");
            string next = "click UI_GuideOsu/m_DialogBox/m_BtnNext", bubble = "UI_GuideOsu/m_MatchControl/m_GuideAni/m_";
            Harness.Run(next);
            Harness.Run(next);
            Until(() => Says("UI_GuideOsu", "Guide_Descrip_Osu_2"), "the teacher's dance did not end");
            for (int i = 2; i < 7; ++i)
            {
                Harness.Run(next);
            }
            Harness.Run("send UI_GuideOsu OnShowClickHand");
            Harness.Run("click UI_GuideOsu/m_DialogBlock");
            Harness.Run(next);
            for (int i = 0; i < 2; ++i)
            {
                string b = bubble + "ClickBubble" + i;
                Until(() => Harness.Player.Find(b) != null && Harness.Player.Find(b).GetComponent<BoxCollider>().enabled, "no bubble to tap");
                Harness.Run("click " + b);
            }
            Until(() => Says("UI_GuideOsu", "Guide_Descrip_Osu_8"), "the taps' round not done");

            Harness.Run(next);
            Harness.Run(next);
            Harness.Run("send UI_GuideOsu OnShowSlideHand");
            Harness.Run("click UI_GuideOsu/m_DialogBlock");
            Harness.Run(next);
            string[] swipes = { "0,-40", "40,0", "0,40" };
            string[] bubbles = { "SlideBubble0", "SlideBubble0", "SlideBubble1" };
            for (int i = 0; i < swipes.Length; ++i)
            {
                string b = bubble + bubbles[i];
                Until(() => Harness.Player.Find(b) != null && Harness.Player.Find(b).GetComponent<BoxCollider>().enabled, "no bubble to swipe");
                Harness.Run("send " + b + " OnPress true");
                Harness.Run("send " + b + " OnDrag " + swipes[i]);
                Harness.Run("send " + b + " OnPress false");
                Assert.True(i > 0 || Harness.Player.Find(b).GetComponent<BoxCollider>().enabled);
            }
            Until(() => Says("UI_GuideOsu", "Guide_Descrip_Osu_11"), "the swipes' round not done");

            Harness.Run(next);
            Harness.Run(next);
            Harness.Run("click UI_GuideOsu/m_GuideBtnSetting");
            Until(() => Harness.Player.Find("UI_AllGameSetting/m_ViewGuide") != null, "no settings from the guide");
            Harness.Run("click UI_GuideOsu/m_GuideSetting/m_BtnBack");
            Assert.True(Says("UI_GuideOsu", "Guide_Descrip_Osu_14"));
            Harness.Run(next);
            BackAtTheGuidePage();
        }

        // The guides told in pictures: shown from the guide page and closed back to it.
        [Theory]
        [InlineData(SongMode.Rhythm, "UI_GuideRhythm")]
        [InlineData(SongMode.Audition, "UI_GuideAudition")]
        [InlineData(SongMode.Rainbow, "UI_GuideRainbow")]
        [InlineData(SongMode.SuperOsu, "UI_GuideSuperOsu")]
        public void APictureGuideIsShownAndClosedBackToTheGuidePage(SongMode mode, string window)
        {
            OpenGuide(mode, window);
            Harness.Run("click " + window + "/m_BtnClose");
            BackAtTheGuidePage();
        }
    }
}

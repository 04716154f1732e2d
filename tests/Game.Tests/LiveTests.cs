// Live rooms and the amusement park against the server stand-in: the game's own role from the world through the
// windows, and roles on the wire (ServerTests.Client) that send what the game's windows send and read the answers
// with the game's message classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using GameServer;
using GameServer.Areas;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Amusement;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network.Login;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Network.Room;
using PrideLor.Client.Network.SwitchLine;
using Xunit;
using Client = Game.Tests.ServerTests.Client;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class LiveTests
    {
        // A role on the harness's server (the game's own role's world): made, in the world, sending what it is given.
        sealed class Other : OtherRole
        {
            /// <summary>
            /// Every such role is made female; the callers make names distinct per process by
            /// adding the process ID.
            /// </summary>
            public Other(string name) : base(name, Sex_Type.Female)
            {
            }
        }

        // The game in the world (as an earlier test left it, else logged in now with a role another client made).
        static readonly Lazy<bool> s_InWorld = new Lazy<bool>(() => EnterWorld("Live" + Environment.ProcessId));

        // The game's role, named a game master in the server's setting, opens a live room from the live lobby's create
        // panel (a mode tapped, a name where an ID goes refused) for a dancer, who comes in; in the room it finds the
        // dancer by its ID, opens and closes the dancers' setting, opens the vote, sees the dancer's options, and
        // leaves for the live lobby, which closes the room.
        [Fact]
        public void TheGamesOperatorOpensALiveRoomFromTheLobbyForADancer()
        {
            // Reading Value makes the lazy world entry happen once, on first use; later tests
            // reuse its result, so a failed entry fails every UI test.
            Assert.True(s_InWorld.Value);
            // The masters file lists accounts, so the role ID of the game's main player is turned
            // into its account name through the server's session.
            string account = Harness.Server.SessionOf(NewPlayer.MainPlayer.RoleAttr.RoleID).Account.m_strName;
            // The rights must be in place before the lobby opens: a lobby entry's answer carries
            // the game-master flag, as Operator shows.
            NameMaster(account);
            // Only log lines added after this count are searched for exceptions at the end.
            int logStart = Harness.Log.Count;
            try
            {
                // The using takes the dancer out again even when an assertion fails midway.
                using (Other dancer = new Other("Star" + Environment.ProcessId))
                {
                    // Calls the world map's living-room handler, as a tap on it would, which opens
                    // the live lobby.
                    Harness.Run("send map_of_World OnLivingRoomClick");
                    // The create button is only looked for once the lobby is up, so the click that
                    // follows does not run against a window still loading.
                    Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_LiveLobby) && Harness.Run("tree UI_LiveLobby").Contains("m_BtnCreateRoom")));
                    Harness.Run("click UI_LiveLobby/m_BtnCreateRoom");
                    // Mode item 2 brings up the extra input; mode item 0 takes it away again, and
                    // that personal mode is the one left for the room.
                    Harness.Run("click UI_LiveLobby/mCreateUI/m_MatchApply/m_ModeList/m_ModeItem2");
                    Assert.Contains("mOtherInput", Harness.Run("tree UI_LiveLobby/mCreateUI"));
                    Harness.Run("click UI_LiveLobby/mCreateUI/m_MatchApply/m_ModeList/m_ModeItem0");
                    Assert.DoesNotContain("mOtherInput", Harness.Run("tree UI_LiveLobby/mCreateUI"));
                    // A role name typed where a role ID goes is refused on confirm with the
                    // invalid-ID tip, and its OK leaves the create panel open for a second try.
                    Harness.Run("type UI_LiveLobby/mCreateUI/m_MatchApply/mPersonPanel/mPersonlInput0 " + dancer.Name);
                    Harness.Run("click UI_LiveLobby/mCreateUI/m_BtnConfirm");
                    Assert.Contains(SystemTips.GetTipsContent("LiveRoom_InputInValidID"), Harness.Run("tree TipsBoxControl"));
                    Harness.Run("click TipsBoxControl/m_OkButton");
                    // With the numeric role ID the room opens, and the game's role is its
                    // operator.
                    Harness.Run("type UI_LiveLobby/mCreateUI/m_MatchApply/mPersonPanel/mPersonlInput0 " + dancer.RoleID);
                    Harness.Run("click UI_LiveLobby/mCreateUI/m_BtnConfirm");
                    Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_LiveRoom)));
                    Assert.Equal(RoleRoomType.Operator, RoomData.SelfRoomType);

                    // The dancer enters over the wire with the room ID the game itself holds in
                    // RoomData.
                    dancer.Send(new GameMsg_C2S_EnterLiveRoom { m_nRoomID = RoomData.RoomID });
                    // The dancer's name in the first dancer slot shows that the operator's window
                    // took in the entry notice.
                    Assert.True(Until(() => Harness.Run("tree UI_LiveRoom/m_DancerNames0").Contains(dancer.Name)));
                    // The search by role ID finds the dancer; its result row carries the quoted
                    // name and the dancer label from the tips.
                    Harness.Run("type UI_LiveRoom/m_OperatorTools/m_SearchUI/m_InputRoleID " + dancer.RoleID);
                    Harness.Run("click UI_LiveRoom/m_OperatorTools/m_SearchUI/m_BtnFind");
                    string found = Harness.Run("tree UI_LiveRoom/m_OperatorTools/m_SearchUI/m_FindRes");
                    Assert.Contains("\"" + dancer.Name + "\"", found);
                    Assert.Contains("\"" + SystemTips.GetTipsContent("LiveRoom_Dancer") + "\"", found);
                    // The set-player panel holds at least four items, down to mPlayerItem3; its
                    // close removes the panel from the tree altogether, not only from view.
                    Harness.Run("click UI_LiveRoom/m_OperatorTools/m_BtnSetPlayer");
                    Assert.Contains("mPlayerItem3", Harness.Run("tree UI_LiveRoom/m_SetPlayer"));
                    Harness.Run("click UI_LiveRoom/m_SetPlayer/m_BtnClose");
                    Assert.DoesNotContain("m_SetPlayer", Harness.Run("tree UI_LiveRoom"));
                    // The click only asks; RoomData.OpenVote turns true once the server's answer
                    // is handled, so it is polled.
                    Harness.Run("click UI_LiveRoom/m_OperatorTools/m_BtnOpenVote");
                    Assert.True(Until(() => RoomData.OpenVote));
                    // Tapping the dancer's name opens its option list, which for an operator holds
                    // the kick button.
                    Harness.Run("click UI_LiveRoom/m_DancerNames0");
                    Assert.Contains("mKickBtn", Harness.Run("tree UI_LiveRoom/m_OptionList"));

                    // Back asks for confirmation; after Yes the room ID falls back to 0 and the
                    // lobby shows again.
                    Harness.Run("click UI_LiveRoom/m_BtnBack");
                    Harness.Run("click TipsBoxControl/m_YesButton");
                    Assert.True(Until(() => RoomData.RoomID == 0 && UIMgr.IsUIShowing(UIFlag.UI_LiveLobby)));
                    Harness.Run("click UI_LiveLobby/m_BtnBack");
                    Assert.True(Until(InWorld));
                }
            }
            finally
            {
                // The other tests' role is no operator.
                UnnameMaster(account);
            }
            // Exceptions logged during the test fail it here, after the masters file has been
            // restored.
            Assert.DoesNotContain(Harness.Log.GetRange(logStart, Harness.Log.Count - logStart), l => l.StartsWith("EXCEPTION"));
        }

        // The game masters' setting of the harness's server (its data folder's config/GameMasters.txt): the account
        // named there, or taken off it again.
        static string MastersFile { get { return Path.Combine(Harness.Server.World.DataFolder, "config", "GameMasters.txt"); } }

        /// <summary>
        /// Appends one line per call, so naming the same account twice writes it twice;
        /// UnnameMaster removes every copy.
        /// </summary>
        static void NameMaster(string account)
        {
            // AppendAllText makes the file when it does not exist yet.
            File.AppendAllText(MastersFile, account + "\n");
        }

        static void UnnameMaster(string account)
        {
            // Rewrites the file without every line equal to the account; it is only called after
            // NameMaster, so the file is there to read.
            File.WriteAllLines(MastersFile, Array.FindAll(File.ReadAllLines(MastersFile), line => line != account));
        }

        // Off the audition line the live lobby sends the game's role to the lines; it moves to the audition line
        // (logging in there anew), where the audition takes it; it cancels the wait and moves back.
        [Fact]
        public void TheGamesRoleMovesToTheAuditionLineToJoinAnAudition()
        {
            // This test needs the role on a line without the audition, as it checks the refusal
            // first.
            Assert.True(s_InWorld.Value);
            int logStart = Harness.Log.Count;
            MoveToLine(0);
            Harness.Run("send map_of_World OnLivingRoomClick");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_LiveLobby) && Harness.Run("tree UI_LiveLobby").Contains("m_BtnJoinAudition")));
            // Off the audition line the join is refused with a tip, and its OK opens the
            // switch-line window.
            Harness.Run("click UI_LiveLobby/m_BtnJoinAudition");
            Assert.Contains(SystemTips.GetTipsContent("LiveRoomNotInAuditionLine"), Harness.Run("tree TipsBoxControl"));
            Harness.Run("click TipsBoxControl/m_OkButton");
            // The window is ready once its second row, Local 2, is in the tree.
            Assert.True(Until(() => Harness.Run("tree UI_SwitchLine").Contains("Local 2")));
            string lines = Harness.Run("tree UI_SwitchLine");
            // The marks follow the row they belong to in tree order: the current-line mark sits
            // between Local 1 and Local 2, the audition mark after Local 2; on failure the tree
            // text is shown.
            Assert.True(lines.IndexOf("Local 1") < lines.IndexOf("m_CurLineMark") && lines.IndexOf("m_CurLineMark") < lines.IndexOf("Local 2")
                && lines.IndexOf("Local 2") < lines.IndexOf("m_AuditionMark"), lines);

            // The world is taken before the move so OnLine waits for a newly loaded world, not the
            // old one still showing.
            CSceneBehaviour world = CSceneBehaviour.Current;
            Harness.Run("click UI_SwitchLine/m_Grid/m_ItemPrefab(Clone)[1]");
            Assert.True(Until(() => OnLine(2, world)));
            Assert.True(SwitchLineData.m_IsEnableAudition);
            Harness.Run("send map_of_World OnLivingRoomClick");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_LiveLobby) && Harness.Run("tree UI_LiveLobby").Contains("m_BtnJoinAudition")));
            // Only server log lines after this count are searched for the cancel and the prepare
            // message.
            int serverStart = Harness.ServerLog.Count;
            Harness.Run("click UI_LiveLobby/m_BtnJoinAudition");
            // The wait panel is in the tree straight after the click, and its cancel reaches the
            // server as CancelAudition.
            Assert.Contains("m_MatchWaitUI", Harness.Run("tree UI_LiveLobby"));
            Harness.Run("click UI_LiveLobby/m_MatchWaitUI/m_BtnCancel");
            Assert.True(Until(() => Harness.ServerLog.GetRange(serverStart, Harness.ServerLog.Count - serverStart).Exists(l => l.EndsWith("<- GameMsg_C2S_LiveRoomCancelAudition"))));
            // No PrepareAudition went out before the cancel, so the audition never started for
            // this role.
            Assert.DoesNotContain(Harness.ServerLog.GetRange(serverStart, Harness.ServerLog.Count - serverStart), l => l.EndsWith("-> GameMsg_S2C_LiveRoomPrepareAudition"));
            Harness.Run("click UI_LiveLobby/m_BtnBack");
            Assert.True(Until(InWorld));

            MoveToLine(0);
            Assert.False(SwitchLineData.m_IsEnableAudition);
            Assert.DoesNotContain(Harness.Log.GetRange(logStart, Harness.Log.Count - logStart), l => l.StartsWith("EXCEPTION"));
        }

        // On the audition line the game's role joins the audition and dances it alone (no one else waits); the result
        // closes back into the audition's live room, whose back goes to the live lobby.
        [Fact]
        public void TheGamesRoleDancesAnAuditionAndGoesBackToTheLiveRoomAndTheLiveLobby()
        {
            Assert.True(s_InWorld.Value);
            int logStart = Harness.Log.Count;
            MoveToLine(1);
            Harness.Run("send map_of_World OnLivingRoomClick");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_LiveLobby) && Harness.Run("tree UI_LiveLobby").Contains("m_BtnJoinAudition")));
            Harness.Run("click UI_LiveLobby/m_BtnJoinAudition");
            // The audition window appears once the match starts, even with the game's role alone
            // in it.
            Assert.True(Until(() => Harness.Player.Find("UI_Audition") != null));
            // The match keeps its own clock: its frames need not wait for real time.
            Harness.Player.RealTime = false;
            // The try makes sure real-time frames come back even when the score window never
            // shows.
            try
            {
                Assert.True(Until(() => Harness.Player.Find("UI_Score") != null));
            }
            finally
            {
                Harness.Player.RealTime = true;
            }
            // Closing the score leads into the audition's live room, not the ordinary dance room,
            // which is checked to be gone.
            Harness.Run("click UI_Score/m_CloseBtn");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_LiveRoom) && RoomData.RoomType == CreateRoomType.Audition));
            Assert.Null(Harness.Player.Find("UI_Room"));
            // The role's own name is a label in the audition room.
            Assert.Contains("label=\"" + NewPlayer.MainPlayer.RoleAttr.RoleName + "\"", Harness.Run("tree UI_LiveRoom"));
            Harness.Run("click UI_LiveRoom/m_BtnBack");
            Harness.Run("click TipsBoxControl/m_YesButton");
            Assert.True(Until(() => RoomData.RoomID == 0 && UIMgr.IsUIShowing(UIFlag.UI_LiveLobby)));
            Harness.Run("click UI_LiveLobby/m_BtnBack");
            Assert.True(Until(InWorld));
            MoveToLine(0);
            Assert.DoesNotContain(Harness.Log.GetRange(logStart, Harness.Log.Count - logStart), l => l.StartsWith("EXCEPTION"));
        }

        // The game's role on the line of that row of the switch-line window (tapped there), unless there already. Off
        // the audition line the live lobby's join offers the window (the tip's OK); on it no object opens the window
        // (the join joins the audition there).
        static void MoveToLine(int nRow)
        {
            // Row n is line n + 1; with no old world given, OnLine only checks the line, so an
            // earlier move to that row makes this return at once.
            if (OnLine(nRow + 1, null))
            {
                return;
            }
            // On the audition line the lobby's join joins the audition and offers no window, so
            // the window is shown directly.
            if (SwitchLineData.m_IsEnableAudition)
            {
                UIMgr.ShowUISync(UIFlag.UI_SwitchLine, null);
            }
            else
            {
                // Off the audition line the join's refusal tip is the way to the window: its OK
                // opens it.
                Harness.Run("send map_of_World OnLivingRoomClick");
                Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_LiveLobby) && Harness.Run("tree UI_LiveLobby").Contains("m_BtnJoinAudition")));
                Harness.Run("click UI_LiveLobby/m_BtnJoinAudition");
                Harness.Run("click TipsBoxControl/m_OkButton");
            }
            // Rows are only clicked once the list has its second row.
            Assert.True(Until(() => Harness.Run("tree UI_SwitchLine").Contains("Local 2")));
            CSceneBehaviour world = CSceneBehaviour.Current;
            // The first row's clone has no index, later rows add one: row 0 gives
            // m_ItemPrefab(Clone), row 1 gives m_ItemPrefab(Clone)[1].
            Harness.Run("click UI_SwitchLine/m_Grid/m_ItemPrefab(Clone)" + (nRow > 0 ? "[" + nRow + "]" : string.Empty));
            // The move counts as done only once a new world is loaded on the target line.
            Assert.True(Until(() => OnLine(nRow + 1, world)));
        }

        // On that line in the world that the move loaded anew (the line is set before the old world goes).
        static bool OnLine(int nLine, CSceneBehaviour oldWorld)
        {
            // A world different from oldWorld is required, since the line ID is set before the old
            // world goes; with oldWorld null any loaded world passes, so only the line and the
            // world window are checked.
            return InWorld() && !ReferenceEquals(CSceneBehaviour.Current, oldWorld) && NewPlayer.MainPlayer.RoleAttr.CurLineID == nLine && UIMgr.IsUIShowing(UIFlag.UI_World);
        }

        [Fact]
        public void TheLinesCountTheirRolesAndAMoveNeedsALineOfTheList()
        {
            using (Client a = new Client(Sex_Type.Male))
            {
                a.Send(new GameMsg_Account_C2S_GetGameServersInfo());
                GameMsg_Account_S2C_GetGameServersInfoRes lines = a.Expect<GameMsg_Account_S2C_GetGameServersInfoRes>();
                Assert.Equal(1, lines.m_nCurLine);
                Assert.Equal(new[] { false, true }, lines.m_listGameServersInfo.ConvertAll(l => l.m_bIsAuditionLine).ToArray());
                int nOnLine2 = lines.m_listGameServersInfo[1].m_nOnlinePlayersNum;

                a.Send(new GameMsg_C2S_SwitchLine { m_LineId = 3 });
                Assert.Equal((byte)GameMsg_S2C_SwitchLineRes.EResType.ENoLineExist, a.Expect<GameMsg_S2C_SwitchLineRes>().m_Res);
                a.Send(new GameMsg_C2S_SwitchLine { m_LineId = 2 });
                Assert.Equal(0, a.Expect<GameMsg_S2C_SwitchLineRes>().m_Res);
                a.Expect<GameMsg_S2C_CreateRoleSuc>();
                a.Send(new GameMsg_Account_C2S_GetGameServersInfo());
                lines = a.Expect<GameMsg_Account_S2C_GetGameServersInfoRes>();
                Assert.Equal(2, lines.m_nCurLine);
                // The new line's count has grown by one, the moved role itself.
                Assert.Equal(nOnLine2 + 1, lines.m_listGameServersInfo[1].m_nOnlinePlayersNum);
            }
        }

        // The game's role opens the dancers' hot ranking from the live lobby: the two hottest roles, in order.
        [Fact]
        public void TheLiveLobbyShowsTheDancersHotRanking()
        {
            Assert.True(s_InWorld.Value);
            int logStart = Harness.Log.Count;
            using (Other first = new Other("HotA" + Environment.ProcessId))
            using (Other second = new Other("HotB" + Environment.ProcessId))
            {
                // The server's world is shared with its own threads, so its roles are only written
                // under the server's lock.
                lock (Harness.Server.Lock)
                {
                    // As the audience's votes would make them.
                    Harness.Server.World.FindRole(first.RoleID).m_nHot = 900000;
                    Harness.Server.World.FindRole(second.RoleID).m_nHot = 800000;
                }
                try
                {
                    Harness.Run("send map_of_World OnLivingRoomClick");
                    Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_LiveLobby) && Harness.Run("tree UI_LiveLobby").Contains("m_BtnShowHot")));
                    Harness.Run("click UI_LiveLobby/m_BtnShowHot");
                    // The first ranking row is waited for, since the list fills only once the
                    // server's answer is handled.
                    Assert.True(Until(() => Harness.Run("tree UI_LiveRoomDancerHot/m_Items0").Contains("HotA")));
                    // The second row carries HotB's quoted name, its place 2 and its hot 800000.
                    string second0 = Harness.Run("tree UI_LiveRoomDancerHot/m_Items1");
                    Assert.Contains("\"HotB" + Environment.ProcessId + "\"", second0);
                    Assert.Contains("\"2\"", second0);
                    Assert.Contains("\"800000\"", second0);
                    // No label in the ranking window may be left empty.
                    Assert.DoesNotContain("label=\"\"", Harness.Run("tree UI_LiveRoomDancerHot"));
                    Harness.Run("click UI_LiveRoomDancerHot/m_BtnClose");
                    Harness.Run("click UI_LiveLobby/m_BtnBack");
                    Assert.True(Until(InWorld));
                }
                finally
                {
                    // The finally puts both roles' hot back to 0 so they do not rank in later
                    // tests.
                    lock (Harness.Server.Lock)
                    {
                        Harness.Server.World.FindRole(first.RoleID).m_nHot = 0;
                        Harness.Server.World.FindRole(second.RoleID).m_nHot = 0;
                    }
                }
            }
            Assert.DoesNotContain(Harness.Log.GetRange(logStart, Harness.Log.Count - logStart), l => l.StartsWith("EXCEPTION"));
        }

        // Three roles: a game master (its account named in the server's setting) opens a live room for a dancer while
        // the game's role is in the live lobby, whose refresh lists it. The game's role goes in (the audience), taps the
        // dancer's name and votes: the vote's role view opens the dancer's card; no votes are refused; more votes than
        // it holds cards offer the cards, which it buys in the cart; its votes show in the room and, back in the
        // live lobby, put the dancer on the hot list with those votes.
        [Fact]
        public void TheGamesRoleInTheAudienceBuysVoteCardsAndPutsTheDancerOnTheHotList()
        {
            Assert.True(s_InWorld.Value);
            int logStart = Harness.Log.Count;
            using (Other op = new Other("Host" + Environment.ProcessId))
            using (Other dancer = new Other("Idol" + Environment.ProcessId))
            {
                Harness.Run("send map_of_World OnLivingRoomClick");
                Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_LiveLobby) && Harness.Run("tree UI_LiveLobby").Contains("m_BtnJoinAudition")));
                // The operator is named by its role's Name here, and only for as long as it
                // creates the room.
                NameMaster(op.Name);
                try
                {
                    // The create message carries four player IDs: the dancer first, zeros for the
                    // unused slots.
                    op.Send(new GameMsg_C2S_CreateLiveRoom { mLiveMode = (byte)CreateRoomType.Personal, mPlayerID = new uint[] { dancer.RoleID, 0, 0, 0 } });
                    Assert.Equal((byte)RoleRoomType.Operator, op.Expect<GameMsg_S2C_CreateLiveRoomSuc>().m_RoomInfo.m_nSelfRoomType);
                }
                finally
                {
                    // The room stays open and the operator keeps its place in it after the name is
                    // taken off the file.
                    UnnameMaster(op.Name);
                }
                // The lobby was open before the room was made, so it only lists the room after a
                // refresh.
                Harness.Run("click UI_LiveLobby/m_BtnRefresh");
                Assert.True(Until(() => Harness.Run("tree UI_LiveLobby").Contains("\"" + op.Name + "\"")));
                // The room is tapped through its item's path in the tree, found by the room's
                // name, which is the operator's.
                Harness.Run("click " + RoomItemPath(op.Name));
                Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_LiveRoom)));
                // A role entering from the lobby list comes in as audience.
                Assert.Equal(RoleRoomType.Audience, RoomData.SelfRoomType);
                dancer.Send(new GameMsg_C2S_EnterLiveRoom { m_nRoomID = RoomData.RoomID });
                Assert.True(Until(() => Harness.Run("tree UI_LiveRoom/m_DancerNames0").Contains(dancer.Name)));
                // The operator opens the vote over the wire; the game only learns of it from the
                // server's notice.
                op.Send(new GameMsg_C2S_OpenVote { m_OpenVote = true });
                Assert.True(Until(() => RoomData.OpenVote));

                // Cards held before the test; the vote below asks for two more than that, so it
                // needs buying whatever this is.
                uint nHeld = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(LiveRoomArea.VoteCard);
                Harness.Run("click UI_LiveRoom/m_DancerNames0");
                Harness.Run("click UI_LiveRoom/m_OptionList/mVoteBtn");
                // The vote panel's role name opens the voted dancer's info card.
                Harness.Run("click UI_LiveRoom/m_VoteUI/m_VoteRoleName");
                Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_InfoCard)));
                Harness.Run("click UI_InfoCard/m_BtnClose");
                // A vote of 0 is refused with the vote-input tip before anything is sent.
                Harness.Run("type UI_LiveRoom/m_VoteUI/m_VoteInput 0");
                Harness.Run("click UI_LiveRoom/m_VoteUI/m_BtnSure");
                Assert.Contains(SystemTips.GetTipsContent("LiveRoom_VoteInputInValidID"), Harness.Run("tree TipsBoxControl"));
                Harness.Run("click TipsBoxControl/m_OkButton");
                uint nVotes = nHeld + 2;
                Harness.Run("type UI_LiveRoom/m_VoteUI/m_VoteInput " + nVotes);
                Harness.Run("click UI_LiveRoom/m_VoteUI/m_BtnSure");
                // Too few cards brings the no-card tip, whose Yes opens the mall cart.
                Assert.Contains(SystemTips.GetTipsContent("LiveRoom_NoInvoteCard"), Harness.Run("tree TipsBoxControl"));
                Harness.Run("click TipsBoxControl/m_YesButton");
                // Five cards for gold, from the cart the vote opened.
                Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_MallCart)));
                // The second tier box is chosen, the five-card tier, then pay and its
                // confirmation.
                Harness.Run("click UI_MallCart/cartGrid/prefabCartGoods(Clone)/m_TierBoxes1");
                Harness.Run("click UI_MallCart/m_BtnPay");
                Harness.Run("click TipsBoxControl/m_YesButton");
                // The cards arrive asynchronously, so the held count is polled until it has grown
                // by five.
                Assert.True(Until(() => NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(LiveRoomArea.VoteCard) == nHeld + 5));
                Harness.Run("click TipsBoxControl/m_OkButton");
                Harness.Run("click UI_MallCart/m_BtnClose");
                // The same vote of held + 2 is sent again, now with enough cards, and confirmed.
                Harness.Run("click UI_LiveRoom/m_VoteUI/m_BtnSure");
                Harness.Run("click TipsBoxControl/m_YesButton");
                Assert.True(Until(() => Harness.Run("tree UI_LiveRoom/m_DancerVotes0").Contains("\"" + nVotes + "\"")));
                // Held + 5 cards less held + 2 votes always leaves 3: with 1 held, 6 are bought up
                // to and 3 spent, leaving 3.
                Assert.Equal(3u, NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(LiveRoomArea.VoteCard));

                Harness.Run("click UI_LiveRoom/m_BtnBack");
                Harness.Run("click TipsBoxControl/m_YesButton");
                Assert.True(Until(() => RoomData.RoomID == 0 && UIMgr.IsUIShowing(UIFlag.UI_LiveLobby)));
                Harness.Run("click UI_LiveLobby/m_BtnShowHot");
                Assert.True(Until(() => Harness.Run("tree UI_LiveRoomDancerHot").Contains("\"" + dancer.Name + "\"")));
                // The ranking tree is cut into rows at each m_Items item, and the row holding the
                // dancer's quoted name is kept.
                string row = Array.Find(Harness.Run("tree UI_LiveRoomDancerHot").Split("  m_Items"), r => r.Contains("\"" + dancer.Name + "\""));
                // The dancer's hot count equals the votes given, as this test's dancer is newly
                // made.
                Assert.Contains("m_LabelHotCount label=\"" + nVotes + "\"", row);
                Harness.Run("click UI_LiveRoomDancerHot/m_BtnClose");
                Harness.Run("click UI_LiveLobby/m_BtnBack");
                Assert.True(Until(InWorld));
            }
            Assert.DoesNotContain(Harness.Log.GetRange(logStart, Harness.Log.Count - logStart), l => l.StartsWith("EXCEPTION"));
        }

        // The path of the live lobby's room item showing that room name.
        static string RoomItemPath(string roomName)
        {
            // The tree has one node a line, indented two spaces per level, with the node's name as
            // the first word.
            string[] lines = Harness.Run("tree UI_LiveLobby").Split('\n');
            List<string> path = new List<string>();
            foreach (string line in lines)
            {
                string name = line.Trim().Split(' ')[0];
                // The stack of names is cut back to the line's depth before the name is pushed, so
                // it always holds the path down to the current node.
                int depth = (line.Length - line.TrimStart().Length) / 2;
                // Blank lines carry no node and are skipped.
                if (name.Length == 0)
                {
                    continue;
                }
                path.RemoveRange(depth, path.Count - depth);
                path.Add(name);
                // The matching label belongs to m_RoomName itself, so its name is dropped and the
                // path to its parent, the room item, is returned.
                if (line.Contains("m_RoomName label=\"" + roomName + "\""))
                {
                    path.RemoveAt(path.Count - 1);
                    return string.Join("/", path);
                }
            }
            // Null when no room item shows that name.
            return null;
        }

        // The game's role takes a photo of itself and uploads it (having first tried with none, which the photo
        // server refuses; the photo opens no sharing window); its card shows it, and a tap on it shows it large.
        [Fact]
        public void TheGamesRoleUploadsItsPhotoAndItsCardShowsItLarge()
        {
            Assert.True(s_InWorld.Value);
            int logStart = Harness.Log.Count;
            // The personal board holds the button that opens the photo upload window.
            Harness.OpenBoard();
            Harness.Run("click UI_World/m_PersonalBoard/m_Infomation/m_BtnChangeImage");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_PhotoUpload)));
            // Uploading before any photo is taken is refused, with the data-error tip.
            Harness.Run("click UI_PhotoUpload/m_BtnUpload");
            Assert.True(Until(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("Upload_Error_Data"))));
            Harness.Run("click TipsBoxControl/m_OkButton");
            Harness.Run("click UI_PhotoUpload/m_BtnTakePhoto");
            // A photo for upload is no shared screenshot: no capture effect ends in the sharing window.
            Harness.Run("wait 2");
            Assert.False(UIMgr.IsUIShowing(UIFlag.UI_CommunitySharing));
            // The upload with a photo closes the upload window.
            Harness.Run("click UI_PhotoUpload/m_BtnUpload");
            Assert.True(Until(() => !UIMgr.IsUIShowing(UIFlag.UI_PhotoUpload)));

            // The card opens through the handler the lobby registers once it has been up.
            Harness.Run("click UI_World/m_ShortCutBoard/m_BtnLobby");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_Lobby)));
            // The card is asked for with the game's own role ID, so the card shows its own photo.
            MainLogic.RequestViewInfocard(NewPlayer.MainPlayer.RoleAttr.RoleID);
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_InfoCard) && Harness.Run("tree UI_InfoCard/m_Infomation").Contains("m_PhotoTexture")));
            // Tapping the small photo opens the large view, which has the photo and no empty-photo
            // marker.
            Harness.Run("click UI_InfoCard/m_Infomation/m_PhotoTexture");
            Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_PhotoScan) && Harness.Run("tree UI_PhotoScan").Contains("m_PhotoTexture")));
            Assert.DoesNotContain("m_NoPhoto", Harness.Run("tree UI_PhotoScan"));
            Harness.Run("click UI_PhotoScan/m_BtnClose");
            Harness.Run("click UI_InfoCard/m_BtnClose");
            Assert.False(UIMgr.IsUIShowing(UIFlag.UI_InfoCard));
            Harness.Run("click UI_Lobby/m_BackBtn");
            // The lobby's back returns to the world window.
            Assert.True(Until(() => InWorld() && UIMgr.IsUIShowing(UIFlag.UI_World)));
            Assert.DoesNotContain(Harness.Log.GetRange(logStart, Harness.Log.Count - logStart), l => l.StartsWith("EXCEPTION"));
        }

        // A game master (its account named in the harness's server's setting while it asks) with a live room for the
        // dancer named.
        static Client Operator(uint nDancerID)
        {
            // A new wire role on the harness's server acts as the operator; the caller disposes
            // it.
            Client op = new Client(Sex_Type.Male, Harness.Server);
            op.Send(new GameMsg_C2S_EnterLiveLobby());
            // Before naming, the lobby entry reports no game master.
            Assert.False(op.Expect<GameMsg_S2C_EnterLiveLobbyRes>().m_bIsGM);
            NameMaster(op.Name);
            try
            {
                // The lobby is entered again, as its answer is where the flag is read: now it
                // reports a game master.
                op.Send(new GameMsg_C2S_EnterLiveLobby());
                Assert.True(op.Expect<GameMsg_S2C_EnterLiveLobbyRes>().m_bIsGM);
                // A personal room for the dancer, with the other three player slots zero; the
                // creator is its operator.
                op.Send(new GameMsg_C2S_CreateLiveRoom { mLiveMode = (byte)CreateRoomType.Personal, mPlayerID = new uint[] { nDancerID, 0, 0, 0 } });
                Assert.Equal((byte)RoleRoomType.Operator, op.Expect<GameMsg_S2C_CreateLiveRoomSuc>().m_RoomInfo.m_nSelfRoomType);
            }
            finally
            {
                // The name comes off the file at once, whether the creation passed or not; the
                // room keeps its operator.
                UnnameMaster(op.Name);
            }
            return op;
        }

        [Fact]
        public void ALiveRoomIsListedAndEnteredByItsDancerAndTheAudience()
        {
            using (Client dancer = new Client(Sex_Type.Female, Harness.Server))
            using (Client fan = new Client(Sex_Type.Male, Harness.Server))
            using (Client op = Operator(dancer.RoleID))
            {
                // Only an operator opens live rooms.
                fan.Send(new GameMsg_C2S_EnterLiveLobby());
                Assert.False(fan.Expect<GameMsg_S2C_EnterLiveLobbyRes>().m_bIsGM);
                // An empty create from a non-master fails with the not-operator error string.
                fan.Send(new GameMsg_C2S_CreateLiveRoom());
                Assert.Equal("CreateLiveRoom_NotOperator", fan.Expect<GameMsg_S2C_CreateLiveRoomFail>().mErrorString);

                // The room is found in the list by its name, which is the operator's; before the
                // dancer enters, the list already names it as the room's one player.
                fan.Send(new GameMsg_C2S_GetLiveRoomList());
                LiveRoomBriefInfo brief = fan.Expect<GameMsg_S2C_GetLiveRoomListRes>().m_RoomInfoList.Find(r => r.m_nRoomName == op.Name);
                Assert.Equal(new List<string> { dancer.Name }, brief.m_szPlayerName);

                // Entering as the room's named player makes the dancer a dancer, and the operator
                // is told of it.
                dancer.Send(new GameMsg_C2S_EnterLiveRoom { m_nRoomID = brief.m_nRoomID });
                Assert.Equal((byte)RoleRoomType.Dancer, dancer.Expect<GameMsg_S2C_CreateLiveRoomSuc>().m_RoomInfo.m_nSelfRoomType);
                Assert.Equal(dancer.RoleID, op.Expect<GameMsg_S2C_LiveRoomEnterPlayer>().m_PlayerInfo.m_nRoleID);
                // A role not named for the room comes in as audience, sees the one dancer, and the
                // dancer is told of it.
                fan.Send(new GameMsg_C2S_EnterLiveRoom { m_nRoomID = brief.m_nRoomID });
                RoomWholeInfo room = fan.Expect<GameMsg_S2C_CreateLiveRoomSuc>().m_RoomInfo;
                Assert.Equal(dancer.RoleID, Assert.Single(room.m_Dancers).m_nRoleID);
                Assert.Equal(fan.RoleID, dancer.Expect<GameMsg_S2C_LiveRoomEnterAudience>().m_PlayerInfo.m_nRoleID);

                // Quitting to the world is reported to the dancer with the quitter's role ID.
                fan.Send(new GameMsg_C2S_QuitLiveRoom { m_nQuitTo = (byte)RoomQuitTo.World });
                Assert.Equal(fan.RoleID, dancer.Expect<GameMsg_S2C_QuitLiveRoomSuc>().m_nRoleID);
            }
        }

        [Fact]
        public void TheOperatorSendsADancerToTheAudienceAndClosesTheRoom()
        {
            using (Client dancer = new Client(Sex_Type.Female, Harness.Server))
            using (Client op = Operator(dancer.RoleID))
            {
                dancer.Send(new GameMsg_C2S_GetLiveRoomList());
                uint nRoomID = dancer.Expect<GameMsg_S2C_GetLiveRoomListRes>().m_RoomInfoList.Find(r => r.m_nRoomName == op.Name).m_nRoomID;
                dancer.Send(new GameMsg_C2S_EnterLiveRoom { m_nRoomID = nRoomID });
                dancer.Expect<GameMsg_S2C_CreateLiveRoomSuc>();

                // A dancer cannot move itself to the audience: only the operator's request
                // succeeds.
                dancer.Send(new GameMsg_C2S_SetDancerToAudience { mDancerRoldId = dancer.RoleID });
                dancer.Expect<GameMsg_S2C_SetDancerToAudienceFail>();
                op.Send(new GameMsg_C2S_SetDancerToAudience { mDancerRoldId = dancer.RoleID });
                // The moved dancer is told it is now audience and sees no dancers left; the
                // operator sees it as the one audience member.
                GameMsg_S2C_UpdateLiveRoomDancerSuc update = dancer.Expect<GameMsg_S2C_UpdateLiveRoomDancerSuc>();
                Assert.Equal((byte)RoleRoomType.Audience, update.mSelfRoomType);
                Assert.Empty(update.mDancerList);
                Assert.Equal(dancer.RoleID, Assert.Single(op.Expect<GameMsg_S2C_UpdateLiveRoomDancerSuc>().mAudienceList).m_nRoleID);

                // Closing the room gives the dancer a countdown above zero, then its own quit with
                // NoRoom; the predicate picks the quit for the dancer's role ID.
                op.Send(new GameMsg_C2S_CloseLiveRoom());
                Assert.True(dancer.Expect<GameMsg_S2C_CloseLiveRoomSuc>().m_nCountDownTime > 0);
                Assert.Equal((byte)RoomQuitType.NoRoom, dancer.Expect<GameMsg_S2C_QuitLiveRoomSuc>(q => q.m_nRoleID == dancer.RoleID).m_nQuitType);
            }
        }

        [Fact]
        public void TheAudiencesVotesSpendVoteCardsAndCountForTheDancer()
        {
            using (Client dancer = new Client(Sex_Type.Female, Harness.Server))
            using (Client fan = new Client(Sex_Type.Male, Harness.Server))
            using (Client op = Operator(dancer.RoleID))
            {
                fan.Send(new GameMsg_C2S_GetLiveRoomList());
                uint nRoomID = fan.Expect<GameMsg_S2C_GetLiveRoomListRes>().m_RoomInfoList.Find(r => r.m_nRoomName == op.Name).m_nRoomID;
                fan.Send(new GameMsg_C2S_EnterLiveRoom { m_nRoomID = nRoomID });
                fan.Expect<GameMsg_S2C_CreateLiveRoomSuc>();
                // The fan buys five vote cards before voting, so it holds exactly five.
                GameMsg_C2S_MallBuy buy = new GameMsg_C2S_MallBuy();
                buy.AddGood(new PeddleGood { m_nType = LiveRoomArea.VoteCard, m_nSelIndex = 1, m_nPayType = 3 });  // five cards for gold
                fan.Send(buy);
                Assert.Equal(0, fan.Expect<GameMsg_S2C_MallMallBuyResult>().nResult);

                // Closed vote: nothing is taken.
                fan.Send(new GameMsg_C2S_Vote { m_RoleID = dancer.RoleID, m_VoteNum = 2 });
                fan.Expect<GameMsg_S2C_VoteFail>();
                op.Send(new GameMsg_C2S_OpenVote { m_OpenVote = true });
                Assert.True(fan.Expect<GameMsg_S2C_OpenVoteSuc>().m_OpenVote);
                // With the vote open the two votes pass, and the operator gets the dancer's hot of
                // 2.
                fan.Send(new GameMsg_C2S_Vote { m_RoleID = dancer.RoleID, m_VoteNum = 2 });
                fan.Expect<GameMsg_S2C_VoteSuc>();
                DancerHotInfo hot = Assert.Single(op.Expect<GameMsg_S2C_DancerVoteInfo>().m_ListPlayerHotInfo);
                Assert.Equal(dancer.RoleID, hot.m_RoleId);
                Assert.Equal(2, hot.m_HotCount);
                // Three cards are left: four votes are too many.
                fan.Send(new GameMsg_C2S_Vote { m_RoleID = dancer.RoleID, m_VoteNum = 4 });
                fan.Expect<GameMsg_S2C_VoteFail>();
                // The server's own count shows the failed vote took nothing: 5 bought less 2 spent
                // is 3.
                Assert.Equal(3, Harness.Server.World.FindRole(fan.RoleID).FindItem(LiveRoomArea.VoteCard).m_nCount);
                // The votes are the dancer's hot, ranked.
                fan.Send(new GameMsg_C2S_GetLiveRoomHotList { m_HotType = HotType.AllServer });
                LiveRoomHotInfo row = fan.Expect<GameMsg_S2C_GetLiveRoomHotListRes>().mLiveRoomHotList.Find(r => r.m_RoleID == dancer.RoleID);
                // The two votes are the dancer's hot in the all-server ranking.
                Assert.Equal(2u, row.m_Hot);
            }
        }

        [Fact]
        public void TwoAuditioningRolesDanceAndTheirMarksRankThem()
        {
            using (Client a = new Client(Sex_Type.Male))
            using (Client b = new Client(Sex_Type.Female))
            {
                // Both roles join, so the audition has two to start with.
                a.Send(new GameMsg_C2S_LiveRoomJoinAudition());
                b.Send(new GameMsg_C2S_LiveRoomJoinAudition());
                uint nMark = 500;
                foreach (Client c in new[] { a, b })
                {
                    // Each role gets three answers in this order: prepare, the audition's live
                    // room, and the dance room in audition mode.
                    c.Expect<GameMsg_S2C_LiveRoomPrepareAudition>();
                    Assert.Equal((byte)CreateRoomType.Audition, c.Expect<GameMsg_S2C_CreateLiveRoomSuc>().m_RoomInfo.m_nRoomType);
                    Assert.Equal((byte)SongMode.Audition, c.Expect<GameMsg_S2C_PrepareRoom>().m_nMode);
                }
                foreach (Client c in new[] { a, b })
                {
                    c.Send(new GameMsg_C2S_LoadingStartRoomProgress { m_nRate = 100 });
                    // The mark grows by 100 before each send: a reports 600, b reports 700.
                    c.Send(new GameMsg_C2S_ReportRoundMark { m_nRound = 1, m_nMark = nMark += 100 });
                    c.Send(new GameMsg_C2S_EndRoom());
                }
                // b's score for the round and its total are both its one mark, 700.
                GameMsg_S2C_SyncMyAuditionScore score = b.Expect<GameMsg_S2C_SyncMyAuditionScore>();
                Assert.Equal(700, score.m_PerScore);
                Assert.Equal(700, score.m_TotalScore);

                b.Send(new GameMsg_C2S_GetMyAuditionScore());
                GameMsg_S2C_GetMyAuditionScore mine = b.Expect<GameMsg_S2C_GetMyAuditionScore>();
                Assert.Equal(700u, mine.m_Score);
                a.Send(new GameMsg_C2S_GetMyAuditionScore());
                // a's 600 ranks directly below b's 700.
                Assert.Equal(mine.m_Place + 1, a.Expect<GameMsg_S2C_GetMyAuditionScore>().m_Place);
                // Pages hold six places, counted from 0: place 7 gives page (7 - 1) / 6 = 1.
                a.Send(new GameMsg_C2S_GetLiveRoomAuditionScoreList { m_nPage = (ushort)((mine.m_Place - 1) / 6) });
                List<LiveRoomAuditionScoreInfo> rows = a.Expect<GameMsg_S2C_GetLiveRoomAuditionScoreListRes>().mLiveRoomHotList;
                Assert.Equal(b.Name, rows.Find(r => r.m_Place == mine.m_Place).m_RoleName);

                // Back out of the audition room as the live room's window leaves it.
                a.Send(new GameMsg_C2S_QuitLiveRoom { m_nQuitTo = (byte)RoomQuitTo.World });
                // Leaving the audition room is answered with the dance room's quit, not the live
                // room's.
                a.Expect<GameMsg_S2C_QuitRoomSuc>();
            }
        }

        // The game's role asks for a park room by the festival window's button and comes into the park;
        // it invites another role (the tip that the invitation was sent answered), who comes in; its pose reaches the
        // room; it leaves for the world.
        [Fact]
        public void TheGamesRoleOpensAParkRoomWhereItsGuestAndPoseArrive()
        {
            Assert.True(s_InWorld.Value);
            int logStart = Harness.Log.Count;
            using (Other guest = new Other("Fair" + Environment.ProcessId))
            {
                // The festival window's find button asks for a park room; the wait ends once the
                // room window shows and creation is over.
                Harness.Run("send map_of_World OnXuliangClick");
                Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_ActivityXuliang)));
                Harness.Run("click UI_ActivityXuliang/m_BtnFindHim");
                Assert.True(Until(() => UIMgr.IsUIShowing(UIFlag.UI_AmusementRoom) && !AmusementData.m_IsCreatingRoom));
                // The role that asked for the room is its host.
                Assert.True(AmusementData.m_IsHost);

                // The invite goes through the park window's control; its success tip is answered
                // with OK.
                AmusementUI_Control.amusementcontrol.RequestInvitePlayer(new List<uint> { guest.RoleID });
                Assert.True(Until(() => Harness.Run("tree TipsBoxControl").Contains(SystemTips.GetTipsContent("Amusement_InviteSuc"))));
                Harness.Run("click TipsBoxControl/m_OkButton");
                // The guest accepts with the room ID the game holds, and appears in the game's
                // player list.
                guest.Send(new GameMsg_C2S_AmusementInviteResponse { m_bAccept = true, m_nRoomID = AmusementData.m_RoomId });
                Assert.True(Until(() => AmusementData.GetAmusementPlayerById(guest.RoleID) != null));

                // The action button sends a pose; the game's own pose ID is set once the server's
                // answer is handled.
                Harness.Run("click UI_AmusementRoom/m_BtnAction");
                Assert.True(Until(() => AmusementData.m_MePoseID != 0));

                // Back asks for confirmation; after Yes the room ID is 0 and the role is in the
                // world.
                Harness.Run("click UI_AmusementRoom/m_BackBtn");
                Harness.Run("click TipsBoxControl/m_YesButton");
                Assert.True(Until(() => AmusementData.m_RoomId == 0 && InWorld()));
            }
            Assert.DoesNotContain(Harness.Log.GetRange(logStart, Harness.Log.Count - logStart), l => l.StartsWith("EXCEPTION"));
        }

        // A park room its host made, with an invited role come in.
        static Client Park(Client guest, out Client host)
        {
            // The host makes the room itself, with the name park, title 1 and scene 1.
            host = new Client(Sex_Type.Male);
            host.Send(new GameMsg_C2S_AmuseApplyMatch { m_bCreate = true, m_strRoomName = "park", m_intTitleID = 1, m_intSceneID = 1 });
            AmusementRoomInfo room = host.Expect<GameMsg_S2C_RequestCreateAmusementRoomSuc>().m_RoomInfo;
            Assert.True(room.m_IsHost);
            host.Send(new GameMsg_C2S_InviteAmusementPlayer { mInviteList = new List<uint> { guest.RoleID } });
            host.Expect<GameMsg_S2C_InviteAmusementPlayerSuc>();
            // The guest's invite notice names the host's room, and its acceptance brings the guest
            // in.
            GameMsg_S2C_AmusementInviteNotice notice = guest.Expect<GameMsg_S2C_AmusementInviteNotice>();
            Assert.Equal(room.m_RoomID, notice.m_RoomID);
            guest.Send(new GameMsg_C2S_AmusementInviteResponse { m_bAccept = true, m_nRoomID = notice.m_RoomID });
            // The guest sees two players, itself and the host, and the host is told the guest
            // entered.
            Assert.Equal(2, guest.Expect<GameMsg_S2C_RequestCreateAmusementRoomSuc>().m_RoomInfo.m_PlayerList.Count);
            Assert.Equal(guest.RoleID, host.Expect<GameMsg_S2C_EnterAmusementPlayer>().m_PlayerInfo.m_RoleId);
            // The guest is returned so the caller can put it in a using; the host comes out
            // through the out parameter.
            return guest;
        }

        [Fact]
        public void AnInvitedRoleComesIntoTheParkAndTheMerryGoRoundTurnsForBoth()
        {
            Client host;
            // Both roles are disposed at the end: the guest by the first using, the host by the
            // second.
            using (Client guest = Park(new Client(Sex_Type.Female), out host))
            using (host)
            {
                // Host and guest each get the merry-go-round event, with a music name.
                foreach (Client c in new[] { host, guest })
                {
                    GameMsg_S2C_AmusementEventNotic round = c.Expect<GameMsg_S2C_AmusementEventNotic>();
                    Assert.Equal((byte)AmusementEvent.MerryGoRound, round.m_EventID);
                    Assert.NotEmpty(((AmusementEventParam_MerryGoRound)round.m_Param).m_MusicName);
                }
                // The guest's own quit is an active quit, and the host is told who left.
                guest.Send(new GameMsg_C2S_QuitAmusementRoom());
                Assert.Equal((byte)AmusementQuitType.Active, guest.Expect<GameMsg_S2C_QuitAmusementRoomSuc>().m_QuitType);
                Assert.Equal(guest.RoleID, host.Expect<GameMsg_S2C_QuitAmusementPlayer>().m_QuitPlayerId);
            }
        }

        [Fact]
        public void AGuestsPoseAndDeviceReachTheOthers()
        {
            Client host;
            using (Client guest = Park(new Client(Sex_Type.Female), out host))
            using (host)
            {
                // A pose the guest sends reaches the host with the guest's role ID and the pose
                // number.
                guest.Send(new GameMsg_C2S_DoAmusementAction { m_ActionType = (byte)AmusementActionType.Pose, m_Param = new AmusementActionParam_Pose { m_PoseAniID = 2 } });
                AmusementActionParam_Pose pose = (AmusementActionParam_Pose)host.Expect<GameMsg_S2C_DoAmusementActionSuc>().m_Param;
                Assert.Equal(guest.RoleID, pose.m_RoleID);
                Assert.Equal(2, pose.m_PoseAniID);
                // Amusement.bytes has no pose 9.
                guest.Send(new GameMsg_C2S_DoAmusementAction { m_ActionType = (byte)AmusementActionType.Pose, m_Param = new AmusementActionParam_Pose { m_PoseAniID = 9 } });
                Assert.Equal("Amusement_NoPose", guest.Expect<GameMsg_S2C_DoAmusementActionFail>().m_strError);

                // The host on a device asks the guest to join it; the guest accepts and sits beside it.
                host.Send(new GameMsg_C2S_DoAmusementAction { m_ActionType = (byte)AmusementActionType.UseDevice, m_Param = new AmusementActionParam_UseItem { m_ItemIndex = 4 } });
                host.Send(new GameMsg_C2S_DoAmusementAction { m_ActionType = (byte)AmusementActionType.InviteDevice, m_Param = new AmusementActionParam_Invite { m_RoleID = guest.RoleID } });
                // The predicate picks the guest's device-request notice from the action notices.
                AmusementActionParam_GetRequest request = (AmusementActionParam_GetRequest)guest.Expect<GameMsg_S2C_DoAmusementActionSuc>(m => m.m_ActionType == (byte)AmusementActionType.RequestDevice).m_Param;
                Assert.Equal(host.RoleID, request.m_RoleID);
                // The guest accepts with the role and device index the request named.
                guest.Send(new GameMsg_C2S_DoAmusementAction { m_ActionType = (byte)AmusementActionType.ResponseDevice, m_Param = new AmusementActionParam_Response { m_RoleID = request.m_RoleID, m_ItemIndex = request.m_ItemIndex, m_Accept = true } });
                // The host sees the guest using device 4, the same as its own.
                AmusementActionParam_UseItem use = (AmusementActionParam_UseItem)host.Expect<GameMsg_S2C_DoAmusementActionSuc>(m => m.m_Param is AmusementActionParam_UseItem u && u.m_RoleID == guest.RoleID).m_Param;
                Assert.Equal(4, use.m_ItemIndex);
            }
        }

        [Fact]
        public void TheHostRenamesHandsOverAndSendsAGuestOut()
        {
            Client host;
            using (Client guest = Park(new Client(Sex_Type.Female), out host))
            using (host)
            {
                // A guest may not rename the room.
                guest.Send(new GameMsg_C2S_ChangeAmusementRoomInfo { m_NewName = "mine" });
                Assert.Equal("Amusement_NotHost", guest.Expect<GameMsg_S2C_ChangeAmusementRoomInfoFail>().m_strError);
                // The guest sees the new name and that there is a password, but gets it empty.
                host.Send(new GameMsg_C2S_ChangeAmusementRoomInfo { m_NewName = "fair", m_NewPwd = "pw" });
                GameMsg_S2C_ChangeAmusementRoomInfoSuc info = guest.Expect<GameMsg_S2C_ChangeAmusementRoomInfoSuc>();
                Assert.Equal("fair", info.m_NewName);
                Assert.True(info.m_HasPwd);
                Assert.Equal(string.Empty, info.m_NewPwd);

                // Handing the room over gives the new host the password.
                host.Send(new GameMsg_C2S_ChangeAmusementRoomHost { m_NewHostID = guest.RoleID });
                Assert.Equal("pw", guest.Expect<GameMsg_S2C_ChangeAmusementRoomHostSuc>().m_RoomPwd);
                // The new host kicks the old one, who quits with HostKick and the kicker's role
                // ID.
                guest.Send(new GameMsg_C2S_KickAmusementPlayer { m_RoleId = host.RoleID });
                GameMsg_S2C_QuitAmusementRoomSuc kicked = host.Expect<GameMsg_S2C_QuitAmusementRoomSuc>();
                Assert.Equal((byte)AmusementQuitType.HostKick, kicked.m_QuitType);
                Assert.Equal(guest.RoleID, kicked.m_KickerID);
            }
        }
    }
}

// The server stand-in's rules, through the game's own client messages on the wire: a server in this process on a
// port of its own, and clients that send what the game sends and read the answers with the game's message classes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using GameServer.Areas;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Couple;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Login;
using PrideLor.Client.Network.Mail;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Network.Room;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network.Quest;
using PrideLor.Client.Network.Chat;
using PrideLor.Client.Network.Player;
using PrideLor.Client.Network.SignIn;
using PrideLor.Client.Data.Quest;
using Xunit;

namespace Game.Tests
{
    public class ServerTests
    {
        /// <summary>
        /// Built once, on first use by any test, and then shared by every test in the process. Port
        /// 0 on the loopback address lets the system pick a free port, so this server takes no
        /// fixed port.
        /// </summary>
        internal static readonly Lazy<Server> s_Server = new Lazy<Server>(() =>
        {
            // The harness's server first: it sets the servers' log (one for all) to its own, which this one keeps.
            _ = Harness.Server;
            // Reading Harness.Server first fixes the start order, so the harness's server has set
            // the shared log before this server starts.
            return Server.Start(UnityPlayer.Player.FindDataFolder(), new List<IPEndPoint> { new IPEndPoint(IPAddress.Loopback, 0) });
        });

        // A client that made an account and a role (named uniquely) and came into the world.
        internal sealed class Client : Harness.OtherRole
        {
            /// <summary>
            /// Most tests run against the shared s_Server; only the payment-string test passes a
            /// server of its own.
            /// </summary>
            public Client(Sex_Type sex) : this(sex, s_Server.Value)
            {
            }

            // On another server (the harness's, where the game's own role is).
            public Client(Sex_Type sex, Server server) : base(NextName("Role"), sex, server, "pw")
            {
            }
        }

        /// <summary>
        /// Builds one mall line: the good's type, the index of its price tier (for the jacket,
        /// index 1 is the 30-day tier), and a pay type. Going by the prices in the comments, the
        /// tests use pay type 3 for gold and 1 for M-coins.
        /// </summary>
        static PeddleGood Line(uint nType, byte nTier, byte nPayType)
        {
            return new PeddleGood { m_nType = nType, m_nSelIndex = nTier, m_nPayType = nPayType };
        }

        [Fact]
        public void BuyingLowersTheMoneyAndPutsTheItemInTheBag()
        {
            using (Client a = new Client(Sex_Type.Male))
            {
                // Taking the mall list first confirms the role is in the world and the good is on
                // sale before anything is bought.
                a.Expect<GameMsg_S2C_AllMallGoodsInfo>(m => m.aGoodMap.ContainsKey(10201u));
                GameMsg_C2S_MallBuy buy = new GameMsg_C2S_MallBuy();
                buy.AddGood(Line(10201, 1, 3));      // a jacket for 30 days: 300 gold
                a.Send(buy);
                // Gold starts at 20000, and the server answers with the money refresh before the
                // item refresh and the result. The Expect calls follow that order.
                Assert.Equal(20000u - 300, a.Expect<GameMsg_S2C_RefreshMoney>().nMoney);
                GameMsg_S2C_RefreshItem item = a.Expect<GameMsg_S2C_RefreshItem>();
                Assert.Equal(10201u, item.nItemType);
                Assert.Equal((ushort)Item_Column.ItemBagColumn_ClothCapsule, item.nColumn);
                // A result of 0 is success here and in the mall and gift tests below.
                Assert.Equal(0, a.Expect<GameMsg_S2C_MallMallBuyResult>().nResult);

                // Three badges for 500 M-coins each are more than the 1000 held: nothing is taken.
                buy = new GameMsg_C2S_MallBuy();
                buy.AddGood(Line(20002, 3, 1));
                a.Send(buy);
                // The first two sends are answered one at a time. The Expect with a predicate
                // below picks out the first answer that is not a success.
                a.Send(buy);
                Assert.Equal(0, a.Expect<GameMsg_S2C_MallMallBuyResult>().nResult);
                a.Send(buy);
                Assert.Equal((byte)MallReturnType.MALL_BILL_CASH_NOTENOUGH, a.Expect<GameMsg_S2C_MallMallBuyResult>(m => m.nResult != 0).nResult);
                // The M-coin balance is read straight from the server's own role object, not from
                // a message.
                Assert.Equal(0u, s_Server.Value.World.FindRole(a.Name).m_nPt);
            }
        }

        [Fact]
        public void AFriendRequestAndAGiftReachTheOtherRole()
        {
            using (Client a = new Client(Sex_Type.Male))
            using (Client b = new Client(Sex_Type.Female))
            {
                // A request sent by one client shows up on the other client's connection, carrying
                // the asker's role id.
                a.Send(new GameMsg_C2S_FriendApplication { m_nRoleID = b.RoleID });
                Assert.Equal(a.RoleID, b.Expect<GameMsg_S2C_FriendApplication>().m_FriendInfo.m_nRoleID);

                GameMsg_C2S_MallSend gift = new GameMsg_C2S_MallSend { nDestRoleID = b.RoleID, strInfo = "for you" };
                // A gift is paid in gold (pay type 3) and reaches the receiver as mail, not as an
                // item refresh.
                gift.AddGood(Line(10202, 0, 3));
                a.Send(gift);
                Assert.Equal(0, a.Expect<GameMsg_S2C_MallMallSendResult>().nResult);
                b.Expect<GameMsg_S2C_ReceiveMail>();
            }
        }

        [Fact]
        public void ALoveLetterBoughtMakesACoupleOnceTheOtherAccepts()
        {
            using (Client a = new Client(Sex_Type.Male))
            using (Client b = new Client(Sex_Type.Female))
            {
                a.Send(new GameMsg_C2S_SendCoupleApply { m_TargetId = b.RoleID });
                // Before buying, the apply fails with error type 5. After the love letter is
                // bought, the same apply goes through.
                Assert.Equal(5, a.Expect<GameMsg_S2C_SendCoupleApplyFail>().m_ErrorType);
                GameMsg_C2S_MallBuy buy = new GameMsg_C2S_MallBuy();
                buy.AddGood(Line(31017, 0, 3));
                a.Send(buy);
                a.Expect<GameMsg_S2C_MallMallBuyResult>();
                a.Send(new GameMsg_C2S_SendCoupleApply { m_TargetId = b.RoleID });
                a.Expect<GameMsg_S2C_SendCoupleApplySuc>();
                Assert.Equal(a.RoleID, b.Expect<GameMsg_S2C_GetCoupleApply>().m_RoleId);
                // Acceptance is confirmed to both sides: b gets the success, and a gets the reply
                // with agreement set.
                b.Send(new GameMsg_C2S_AcceptCoupleApply { m_RoleId = a.RoleID });
                Assert.Equal(a.RoleID, b.Expect<GameMsg_S2C_AcceptCoupleRequestSuc>().m_RoleId);
                GameMsg_S2C_GetCoupleReply reply = a.Expect<GameMsg_S2C_GetCoupleReply>();
                Assert.True(reply.m_Agree);
                Assert.Equal(b.RoleID, reply.m_RoleId);

                // The login answer tells each its couple, in the layout the game reads.
                CoupleData.SerializeCoupleData(LoginPacket(a, "Couple"));
                Assert.Equal(b.RoleID, CoupleData.m_MyCoupleInfo.m_CoupleRoleId);
                // CoupleData keeps its state in static fields. Clearing it stops a later test that
                // reads it from seeing this couple.
                CoupleData.ClearCoupleCache();
            }
        }

        [Fact]
        public void AQuestReportedDoneGivesItsRewardOnce()
        {
            using (Client a = new Client(Sex_Type.Male))
            {
                // The list comes at world entry, unasked: the game's mission list is filled from it alone.
                GameMsg_S2C_GetQuestList list = a.Expect<GameMsg_S2C_GetQuestList>();
                // ConvertAll turns the quest list into its ids, so the assert checks both which
                // quests are there and their order.
                Assert.Equal(new ushort[] { 1, 3, 4 }, list.m_questList.ConvertAll(q => q.m_nQuestID).ToArray());   // quest 2 waits for quest 1
                a.Send(new GameMsg_C2S_GetReward { m_nQuestID = 3 });
                // Asking for a reward before the quest is complete returns 1. Only after
                // completion does it return 0, with 300 gold added to the starting 20000.
                Assert.Equal(1, a.Expect<GameMsg_S2C_GetQuestRewardResult>().m_nResult);
                // The completion is reported the way the client reports a quest done through a
                // game function. The state change it brings is 4.
                a.Send(new GameMsg_C2S_ClientCompleteQuest { m_QuestID = 3, m_QuestType = Quest_Complete_Type.Quest_Complete_UseFunction });
                Assert.Equal(4, a.Expect<GameMsg_S2C_QuestStateChange>().m_nState);
                a.Send(new GameMsg_C2S_GetReward { m_nQuestID = 3 });
                Assert.Equal(20000u + 300, a.Expect<GameMsg_S2C_RefreshMoney>().nMoney);
                Assert.Equal(0, a.Expect<GameMsg_S2C_GetQuestRewardResult>().m_nResult);
                a.Send(new GameMsg_C2S_GetReward { m_nQuestID = 3 });
                // The second claim after completion fails the same way as the early one, so the
                // reward is paid only once.
                Assert.Equal(1, a.Expect<GameMsg_S2C_GetQuestRewardResult>().m_nResult);
            }
        }

        // The signs as the game numbers them (All_Constell_1 is Aquarius): 5 May is Taurus (3), and a birthday changed
        // to 1 January is Capricorn (11), the sign across the year's end.
        [Fact]
        public void ASignIsNumberedFromAquariusAsTheGameShowsIt()
        {
            using (Client a = new Client(Sex_Type.Male))
            {
                // The sign is read from the server's role, as it was set when the role was made.
                Assert.Equal(3, s_Server.Value.World.FindRole(a.Name).m_nConstellation);
                // The birthday goes as three strings, zero-padded the way the client sends them.
                a.Send(new GameMsg_C2S_ChangeConstellation { m_szYear = "1990", m_szMonth = "01", m_szDay = "01" });
                Assert.Equal(11, a.Expect<GameMsg_S2C_ChangeConstellationRes>().m_constellation);
            }
        }

        // A line on the world channel uses up the speaker its horn style names: the big speaker for the classic horn,
        // the star speaker for the star style (EffectInfo.bytes' horn 1).
        [Fact]
        public void TheBigHornUsesUpItsSpeaker()
        {
            using (Client a = new Client(Sex_Type.Female))
            {
                // The role is the server's live object, so its item counts can be read right after
                // each answer without asking over the wire.
                Role role = s_Server.Value.World.FindRole(a.Name);
                // World is changed under Server.Lock, as LoginAnswer also does, so that giving
                // items does not overlap the server's work on the role.
                lock (s_Server.Value.Lock)
                {
                    // Two big speakers and one star speaker. The two sends below each use up
                    // exactly one of the speaker their horn type names.
                    s_Server.Value.World.GiveItem(role, 32002, 2, -1);
                    s_Server.Value.World.GiveItem(role, 32003, 1, -1);
                }
                // Channel 4 is the world channel. The chat echo comes back before the counts are
                // checked, so the server has already handled the send.
                a.Send(new GameMsg_C2S_Chat { m_nChannel = 4, m_strText = "Hello all", m_nHornType = 0 });
                a.Expect<GameMsg_S2C_Chat>();
                Assert.Equal(1, role.FindItem(32002).m_nCount);
                a.Send(new GameMsg_C2S_Chat { m_nChannel = 4, m_strText = "Stars", m_nHornType = 1 });
                a.Expect<GameMsg_S2C_Chat>();
                Assert.Null(role.FindItem(32003));
                // The star-horn line left the big-speaker count at 1, so each horn type takes only
                // its own speaker.
                Assert.Equal(1, role.FindItem(32002).m_nCount);
            }
        }

        // Signing takes today's day of the round; the window is told that day and the time it was signed, from which
        // the game counts the day signed and the next one not yet; a second sign the same day fails.
        [Fact]
        public void TodaysSignInIsTakenAndTheNextDayIsNotYet()
        {
            using (Client a = new Client(Sex_Type.Male))
            {
                a.Send(new GameMsg_C2S_GetCheckInfo());
                GameMsg_S2C_GetCheckInInfoResult info = a.Expect<GameMsg_S2C_GetCheckInInfoResult>();
                // The round is seven days. m_nDayID in this answer is today's day, which the sign
                // below uses.
                Assert.Equal(7, info.m_nDays);
                a.Send(new GameMsg_C2S_Check { m_nDayId = 2 });
                // Signing a day other than today fails with error 2. Once today is signed, the
                // same request fails with 1 instead, at the end of the test.
                Assert.Equal(2u, a.Expect<GameMsg_S2C_CheckInFail>().m_ErrorId);
                a.Send(new GameMsg_C2S_Check { m_nDayId = info.m_nDayID });
                Assert.Equal(info.m_nDayID, a.Expect<GameMsg_S2C_CheckInSuc>().m_nDayId);
                a.Send(new GameMsg_C2S_GetCheckInfo());
                // The answer is fed to the game's static SigninData. Its first two daily states
                // then show today signed and the next day not yet reachable.
                SigninData.SetSigninInfo(a.Expect<GameMsg_S2C_GetCheckInInfoResult>());
                Assert.Equal(new[] { SigninState.FullSign, SigninState.NotYet }, SigninData.m_DailyStates.GetRange(0, 2));
                a.Send(new GameMsg_C2S_Check { m_nDayId = 2 });
                Assert.Equal(1u, a.Expect<GameMsg_S2C_CheckInFail>().m_ErrorId);
            }
        }

        // A server on a copy of the data folder whose server list puts a second server at an address of this
        // process's own, and whose festival setting names a past season.
        static readonly Lazy<Server> s_Copy = new Lazy<Server>(() =>
        {
            // Each copied file's path is made by swapping the source folder's prefix for the
            // temporary one. Directories are created first, and existing files are overwritten.
            string from = UnityPlayer.Player.FindDataFolder();
            // The process id in the folder name keeps test processes that run at the same time
            // from sharing a copy.
            string to = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ServerTests-" + Environment.ProcessId);
            foreach (string file in System.IO.Directory.GetFiles(from, "*", System.IO.SearchOption.AllDirectories))
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file.Replace(from, to)));
                System.IO.File.Copy(file, file.Replace(from, to), true);
            }
            // The copy is removed, with everything in it, when the process exits, not when a test
            // ends.
            AppDomain.CurrentDomain.ProcessExit += (o, e) => System.IO.Directory.Delete(to, true);
            string list = System.IO.File.ReadAllText(to + "/config/ServerList.json");
            // The replace needs the entry's exact text, spacing included. If the text does not
            // match, the file is written back unchanged.
            System.IO.File.WriteAllText(to + "/config/ServerList.json", list.Replace("\"ip\": \"127.0.0.1\", \"str\": \"This machine\", \"section\": \"0\"", "\"ip\": \"" + Second + "\", \"str\": \"This machine\", \"section\": \"0\""));
            // The festival's first day plus Days, 14, gives the end day that
            // TheFestivalsSeasonIsTheDataFoldersSetting asserts.
            System.IO.File.WriteAllText(to + "/config/Festival.ini", "[Festival]\nFirst=2020-12-20\nDays=14\n");
            // The copy's server listens on Second, the same address its server list now shows for
            // this machine.
            return Server.Start(to, new List<IPEndPoint> { new IPEndPoint(Second, 0) });
        });

        /// <summary>
        /// An address in the 127.x loopback range made from the process id: its third byte is the
        /// id's bits 8 to 15, and its last byte is the id's low byte with bit 0 set, so it is never
        /// 0. For example, a process id of 0x1234 gives 127.42.18.53.
        /// </summary>
        static IPAddress Second { get { return new IPAddress(new byte[] { 127, 42, (byte)(Environment.ProcessId >> 8), (byte)(Environment.ProcessId | 1) }); } }

        // The login's payment string ("account_server") names the listed server the game reached.
        [Fact]
        public void ThePaymentStringNamesTheServerReached()
        {
            // This client is made on the copy's server, so the login below arrives at the address
            // that the edited server list names.
            using (Client a = new Client(Sex_Type.Male, s_Copy.Value))
            {
                // Logs in again with the same account and password. The answer carries the payment
                // string: the account name, an underscore, and the number of the listed server.
                a.Send(new GameMsg_C2S_Login { m_nPID = 1, m_strAccountName = a.Name, m_arPwd = "pw" });
                Assert.Equal(a.Name + "_2", a.Expect<GameMsg_S2C_CreateRoleSuc>().m_strPayment);
            }
        }

        // The festival's season is the data folder's setting: the shipped one opens it on the day the server starts,
        // another names its first day and length.
        [Fact]
        public void TheFestivalsSeasonIsTheDataFoldersSetting()
        {
            // The shipped folder's season opens on the day the server starts, so the start is
            // today's UTC date and the festival is open.
            FestivalArea festival = s_Server.Value.Area<FestivalArea>();
            Assert.True(festival.Open);
            Assert.Equal(DateTime.UtcNow.Date, festival.m_Start);
            FestivalArea past = s_Copy.Value.Area<FestivalArea>();
            // A season that ended years ago is closed, and its end is the copy's first day plus
            // its length.
            Assert.False(past.Open);
            Assert.Equal(new DateTime(2021, 1, 3), past.m_End);
        }

        [Fact]
        public void AnEggBoughtHatchesIntoAPet()
        {
            using (Client a = new Client(Sex_Type.Female))
            {
                GameMsg_C2S_MallBuy buy = new GameMsg_C2S_MallBuy();
                buy.AddGood(Line(34001, 0, 3));
                a.Send(buy);
                a.Expect<GameMsg_S2C_MallMallBuyResult>();
                // The egg's bag index is read from the server's role. The client sends that index
                // to start incubation.
                a.Send(new GameMsg_C2S_PetStartIncubation { m_nIndex = s_Server.Value.World.FindRole(a.Name).FindItem(34001).m_nIndex });
                Assert.Equal(0, a.Expect<GameMsg_S2C_PetStartIncubationRes>().m_nErrorCode);
                a.Send(new GameMsg_C2S_PetOpenEgg());
                // An egg that is still incubating cannot be opened. The speed-up lets the next
                // open succeed and hatch the default-named pet.
                Assert.NotEqual(0, a.Expect<GameMsg_S2C_PetOpenEggRes>().m_nErrorCode);     // not hatched yet
                a.Send(new GameMsg_C2S_PetIncubationSpeedUp());
                Assert.Equal(0, a.Expect<GameMsg_S2C_PetIncubationSpeedUpRes>().m_nErrorCode);
                a.Send(new GameMsg_C2S_PetOpenEgg());
                Assert.Equal("Kitty", a.Expect<GameMsg_S2C_PetOpenEggRes>().m_strPetDefaultName);
                // Asks for the first page of up to six pets. The one hatched pet is the only one
                // listed.
                a.Send(new GameMsg_C2S_RequestMyPetList { m_nRequestPage = 0, m_nRequestCount = 6 });
                Assert.Single(a.Expect<GameMsg_S2C_RequestMyPetListRes>().m_ListPetInfo);
            }
        }

        [Fact]
        public void AnInvitedRoleAcceptingEntersTheRoom()
        {
            using (Client a = new Client(Sex_Type.Male))
            using (Client b = new Client(Sex_Type.Female))
            {
                // The room has a password. The invited role below still enters through the
                // invitation, with the room id from its notice.
                a.Send(new GameMsg_C2S_CreateRoom { m_strRoomName = "room", m_strRoomPwd = "secret" });
                a.Expect<GameMsg_S2C_CreateRoomSuc>();
                a.Send(new GameMsg_C2S_InvitePlayer { mInviteList = new List<uint> { b.RoleID } });
                a.Expect<GameMsg_S2C_InvitePlayerSuc>();
                GameMsg_S2C_InviteeNotice notice = b.Expect<GameMsg_S2C_InviteeNotice>();
                Assert.Equal(a.RoleID, notice.m_nInviterId);
                b.Send(new GameMsg_C2S_InviteeResponse { m_bAccept = true, m_nRoomID = notice.m_nRoomID });
                // The invited role gets the same CreateRoomSuc answer the creator got. The creator
                // is told of the new player by EnterPlayer.
                b.Expect<GameMsg_S2C_CreateRoomSuc>();
                Assert.Equal(b.RoleID, a.Expect<GameMsg_S2C_EnterPlayer>().m_PlayerInfo.m_nRoleID);
            }
        }

        [Fact]
        public void TwoRolesAskingAQuickMatchOfAModeDanceTogether()
        {
            using (Client a = new Client(Sex_Type.Male))
            using (Client b = new Client(Sex_Type.Female))
            {
                // Both roles ask for mode 3. The server pairs them into one room and sends each a
                // PrepareMatch.
                a.Send(new GameMsg_C2S_ApplyMatch { m_nMode = 3 });
                b.Send(new GameMsg_C2S_ApplyMatch { m_nMode = 3 });
                GameMsg_S2C_PrepareMatch ma = a.Expect<GameMsg_S2C_PrepareMatch>();
                GameMsg_S2C_PrepareMatch mb = b.Expect<GameMsg_S2C_PrepareMatch>();
                Assert.Equal(3, mb.m_nPlayMode);
                Assert.Equal(ma.m_RoomInfo.m_nRoomID, mb.m_RoomInfo.m_nRoomID);
                // A stage name must come with the match, not just a room id.
                Assert.NotNull(mb.m_szStage);
            }
        }

        [Fact]
        public void TheLoginAnswerHoldsEveryPacketTheGameReads()
        {
            using (Client a = new Client(Sex_Type.Female))
            {
                GameMsg_S2C_CreateRoleSuc suc = LoginAnswer(a);
                // Each named buffer is handed to the game's own loader. A layout mismatch would
                // show up as a read failure or as the wrong values in the asserts.
                PrideLor.Client.Network.SystemSetting.SystemManager.SysMgr.LoadSystemSetInfo(suc.GetPacketBuffer("SystemSetting"));
                Assert.True(PrideLor.Client.Network.SystemSetting.SystemManager.SysMgr.GetFunctionState(FunctionSwitch.PetSystem));
                Assert.NotEmpty(PrideLor.Client.Network.SystemSetting.SystemManager.SysMgr.GetFresherCloth(1, false));
                VIPData.Instance.LoadVIPData(suc.GetPacketBuffer("VIP"));
                Assert.NotNull(VIPData.Instance.GetVIPPrivilegeInfoByLevel(1));
                // PetData reads from the whole answer rather than from one named buffer.
                PetData.SerializePetCommonInfo(suc);
                MsgBoxData.SerializeMsgBoxData(suc.GetPacketBuffer("Notification"));
                CMallCommendData.SerializeData(suc.GetPacketBuffer("MallDataMgr"));
                // These buffers have no loader call here, so the test only checks that each one is
                // present.
                foreach (string strName in new[] { "Attr", "Item", "Gene", "MusicBoard", "BGM", "AllActivitiesConfig", "Couple", "Pet" })
                {
                    Assert.NotNull(suc.GetPacketBuffer(strName));
                }
            }
        }

        /// <summary>
        /// Returns one named buffer of the role's login answer, as the client would look it up.
        /// </summary>
        static NetReadBuffer LoginPacket(Client client, string strName)
        {
            return LoginAnswer(client).GetPacketBuffer(strName);
        }

        // The role's login answer as the game receives it.
        static GameMsg_S2C_CreateRoleSuc LoginAnswer(Client client)
        {
            // Always uses the shared server, so the client must be a role on s_Server.
            Server server = s_Server.Value;
            GameMsg_S2C_CreateRoleSuc suc = new GameMsg_S2C_CreateRoleSuc();
            lock (server.Lock)
            {
                // The packets are built under the server's lock, from the server's role object
                // looked up by id.
                suc.m_PacketBuffers = server.MakeLoginPackets(server.World.FindRole(client.RoleID));
            }
            NetWriteBuffer DataOut = new NetWriteBuffer();
            // Encoding and then decoding puts the packets through the real wire layout, so the
            // game reads the same bytes it would receive.
            suc.encodeMessage(DataOut);
            NetReadBuffer DataIn = new NetReadBuffer(DataOut.GetBytes());
            // Reads past the leading ushort that encodeMessage writes ahead of the fields. Without
            // this, decodeMessage would start two bytes early.
            DataIn.GetUShort();
            GameMsg_S2C_CreateRoleSuc read = new GameMsg_S2C_CreateRoleSuc();
            read.decodeMessage(DataIn);
            return read;
        }
    }
}

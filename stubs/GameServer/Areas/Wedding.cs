// Stand-in for the game server, wedding hall: the couples of the world (its records), each couple's blessing card
// and the ranking by blessings; a role blesses a couple once, or sends it red envelopes (M-coins that go to the
// couple); a role's look for the card (PersonInfo: its items and genes as the login answer writes them).
// Wedding rooms: a couple not yet married creates one with a wedding card (31018) and a style of WeddingInfo.bytes,
// others enter it (with its password when it has one) and see each other; once the groom and the bride are both
// in, the ceremony starts by itself: they are married, everyone in the room goes to the ceremony, and when it is
// over the room is no longer valid and everyone leaves it. The couple's friends elsewhere hear of the ceremony.
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Couple;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Wedding;

namespace GameServer.Areas
{
    /// <summary>
    /// A wedding room: its couple, password, style and the sessions in it.
    /// </summary>
    public sealed class WeddingRoom
    {
        public uint m_nRoomID;
        public string m_strName = string.Empty;
        public string m_strPwd = string.Empty;
        public byte m_nType;
        public uint m_nPairID;
        public Role m_Groom;
        public Role m_Bride;
        public bool m_bStarted;
        public bool m_bClosed;
        public readonly List<Session> m_Players = new List<Session>();
    }

    public sealed class WeddingArea : IArea
    {
        const int RankPage = 10;
        const int RoomPage = 6;             // WeddingHallUI_WeddingRoomUnit's rooms a page
        const int GuestSeats = 8;           // guests a room takes besides its couple: the ceremony's audience stands
        const uint WeddingCard = 31018;
        const double StartDelay = 3;        // seconds from the couple being together to the ceremony
        const double CeremonySeconds = 8;

        // MyWeddingRoomData.WeddingPlayerType
        const byte Groom = 1;
        const byte Bride = 2;
        const byte Guest = 6;

        Server m_Server;
        // Per couple (pair id): the roles that blessed it.
        readonly Dictionary<uint, HashSet<uint>> m_Blessings = new Dictionary<uint, HashSet<uint>>();
        readonly SortedDictionary<uint, WeddingRoom> m_Rooms = new SortedDictionary<uint, WeddingRoom>();
        readonly StaticDataTable<WeddingRoomSceneInfo> m_Styles = new StaticDataTable<WeddingRoomSceneInfo>();
        uint m_nNextRoomID = 1;
        // Per couple: the worth of the red envelopes it got.
        readonly Dictionary<uint, uint> m_RedEnvelopes = new Dictionary<uint, uint>();

        public void Register(Server server)
        {
            m_Server = server;
            XQFileStream file = new XQFileStream();
            if (file.Open(server.World.StaticDir + "WeddingInfo.bytes"))
            {
                m_Styles.Load(file, "GameServer wedding styles");
                file.Close();
            }
            server.Places.Add(session => RoomOf(session));
            server.RoleLeft += session => Leave(session);
            server.On<GameMsg_C2S_GetWeddingRecordList>((session, msg) =>
            {
                GameMsg_S2C_GetWeddingRecordListResult res = new GameMsg_S2C_GetWeddingRecordListResult();
                foreach (Role[] pair in Couples())
                {
                    uint nPairID = pair[0].Get<CoupleState>().m_nPairID;
                    WeddingRoom room = RoomOfPair(nPairID);
                    res.m_WeddingInfoList.Add(new WeddingStatusItemInfo { m_nPairId = nPairID, m_nRoomId = room != null ? room.m_nRoomID : 0, m_strGroomName = pair[0].m_strRoleName, m_strBrideName = pair[1].m_strRoleName, m_bIsRunning = room != null && room.m_bStarted });
                }
                session.Send(res);
            });
            server.On<GameMsg_C2S_MoneyBlessingPair>(OnMoneyBlessing);
            server.On<GameMsg_C2S_RequestWeddingRoomList>(OnRoomList);
            server.On<GameMsg_C2S_RequestCreateWeddingRoom>(OnCreateRoom);
            server.On<GameMsg_C2S_TryEnterWeddingRoom>(OnTryEnter);
            server.On<GameMsg_C2S_RequestEnterMyOwnWeddingRoom>((session, msg) =>
            {
                WeddingRoom room = session.Role == null ? null : RoomOfPair(session.Role.Get<CoupleState>().m_nPairID);
                string strError = room == null || session.Role.Get<CoupleState>().m_Partner == null ? "Wedding_NoOwnRoom" : EnterError(session, room);
                if (strError != null)
                {
                    session.Send(new GameMsg_S2C_RequestEnterMyOwnWeddingRoomFail { m_strError = strError });
                    return;
                }
                Enter(session, room);
            });
            server.On<GameMsg_C2S_QuitWeddingRoom>((session, msg) =>
            {
                if (RoomOf(session) == null)
                {
                    // The wedding room's failures are shown as sent.
                    session.Send(new GameMsg_S2C_QuitWeddingRoomFail { m_ErrorType = 1, m_Error = "You are not in a wedding room." });
                    return;
                }
                Leave(session);
                session.Send(new GameMsg_S2C_QuitWeddingRoomSuc());
            });
            server.On<GameMsg_C2S_ChangeWeddingRoomPwd>((session, msg) =>
            {
                WeddingRoom room = RoomOf(session);
                if (room == null || TypeOf(room, session.Role) == Guest)
                {
                    session.Send(new GameMsg_S2C_ChangeWeddingRoomPwdFail { m_Error = "Only the couple can change the room's password." });
                    return;
                }
                room.m_strPwd = msg.m_NewPwd ?? string.Empty;
                foreach (Session player in room.m_Players)
                {
                    player.Send(new GameMsg_S2C_ChangeWeddingRoomPwdSuc { m_NewPwd = room.m_strPwd });
                }
            });
            server.On<GameMsg_C2S_GetBlessingRankList>((session, msg) =>
            {
                List<Role[]> couples = Couples();
                couples.Sort((a, b) => Blessings(b[0]).CompareTo(Blessings(a[0])));
                GameMsg_S2C_GetBlessingRankListResult res = new GameMsg_S2C_GetBlessingRankListResult { m_pageIndex = msg.m_pageIndex, m_nTotalCount = (ushort)couples.Count };
                for (int i = msg.m_pageIndex * RankPage; i < couples.Count && i < (msg.m_pageIndex + 1) * RankPage; i++)
                {
                    res.m_RankInfoList.Add(new WeddingBlessingRankInfo { m_nRank = (ushort)(i + 1), m_nCoupleID = couples[i][0].Get<CoupleState>().m_nPairID, m_strMaleName = couples[i][0].m_strRoleName, m_strFemaleName = couples[i][1].m_strRoleName, m_nBlessingValue = Blessings(couples[i][0]) });
                }
                session.Send(res);
            });
            server.On<GameMsg_C2S_GetCoupleInfo>((session, msg) =>
            {
                List<Role[]> couples = Couples();
                couples.Sort((a, b) => Blessings(b[0]).CompareTo(Blessings(a[0])));
                int nRank = couples.FindIndex(p => p[0].Get<CoupleState>().m_nPairID == msg.coupleID);
                if (nRank < 0)
                {
                    session.Send(new GameMsg_S2C_BlessingError { m_errorCode = "Wedding_NoCouple" });
                    return;
                }
                Role male = couples[nRank][0], female = couples[nRank][1];
                CoupleState couple = male.Get<CoupleState>();
                WeddingBlessCardInfo card = new WeddingBlessCardInfo { m_coupleId = couple.m_nPairID, m_maleRoleId = male.m_nRoleID, m_maleRoleName = male.m_strRoleName, m_femaleRoleId = female.m_nRoleID, m_femaleRoleName = female.m_strRoleName, m_nSmallRoleId = male.m_Sex == female.m_Sex ? Math.Min(male.m_nRoleID, female.m_nRoleID) : 0, m_coupleData = couple.m_nCoupleDate, m_marriageData = couple.m_nWeddingDate, m_blessingValue = Blessings(male), m_rankId = nRank + 1, m_intimacy = couple.m_nIntimacy, m_loveDeclaration = couple.m_strDeclaration };
                session.Send(new GameMsg_S2C_GetCoupleInfoResult { m_BlessCardInfo = card });
            });
            server.On<GameMsg_C2S_BlessingPair>((session, msg) =>
            {
                Role[] pair = Couples().Find(p => p[0].Get<CoupleState>().m_nPairID == msg.m_nPairID);
                HashSet<uint> blessed;
                if (!m_Blessings.TryGetValue(msg.m_nPairID, out blessed))
                {
                    blessed = new HashSet<uint>();
                }
                if (pair == null || !blessed.Add(session.Role.m_nRoleID))
                {
                    session.Send(new GameMsg_S2C_BlessingError { m_errorCode = pair == null ? "Wedding_NoCouple" : "Wedding_AlreadyBlessed" });
                    return;
                }
                m_Blessings[msg.m_nPairID] = blessed;
                session.Send(new GameMsg_S2C_BlessingPairSuc());
            });
            server.On<GameMsg_C2S_GetPersonInfo>((session, msg) =>
            {
                Role role = m_Server.World.FindRole(msg.m_RoleID);
                if (role == null)
                {
                    return;
                }
                PersonInfo info = new PersonInfo { m_nRoleId = role.m_nRoleID, m_roleName = role.m_strRoleName, m_cSex = (byte)role.m_Sex, m_cSkin = role.m_nSkin };
                info.m_ItemBytes = RoleArea.Packet(DataOut => RoleArea.WriteItems(DataOut, role));
                info.m_GeneBytes = RoleArea.Packet(DataOut => ItemsArea.WriteGenes(DataOut, role));
                session.Send(new GameMsg_S2C_GetPersonInfoResult { personInfo = info });
            });
        }

        /// <summary>
        /// Red envelopes for a couple: the sender pays their worth in M-coins, which the two share.
        /// </summary>
        void OnMoneyBlessing(Session session, GameMsg_C2S_MoneyBlessingPair msg)
        {
            Role role = session.Role;
            Role[] pair = Couples().Find(p => p[0].Get<CoupleState>().m_nPairID == msg.m_nCoupleID);
            uint nTotal = msg.m_nRedEnvelopeValue * WorldArea.RedEnvelopeValue;
            string strError = pair == null ? "Wedding_NoCouple" : msg.m_nRedEnvelopeValue == 0 ? "RedEnvelopeCount_Null" : role.m_nPt < nTotal ? "Mall_Bill_Cash_Not_Enough" : null;
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_BlessingError { m_errorCode = strError });
                return;
            }
            role.m_nPt -= nTotal;
            session.Send(new GameMsg_S2C_RefreshPt { nPt = role.m_nPt, m_nMCoinCount = RoleArea.RechargedPt });
            uint nHad;
            m_RedEnvelopes.TryGetValue(msg.m_nCoupleID, out nHad);
            m_RedEnvelopes[msg.m_nCoupleID] = nHad + nTotal;
            for (int i = 0; i < 2; i++)
            {
                pair[i].m_nPt += nTotal / 2 + (i == 0 ? nTotal % 2 : 0);
                Session partner = m_Server.SessionOf(pair[i].m_nRoleID);
                if (partner != null)
                {
                    partner.Send(new GameMsg_S2C_RefreshPt { nPt = pair[i].m_nPt, m_nMCoinCount = RoleArea.RechargedPt });
                    partner.Send(new GameMsg_S2C_GetCoupleRedEnvelopeGiftInfoResult { m_nCoupleID = msg.m_nCoupleID, m_nRedEnvelopeValue = nHad + nTotal });
                }
            }
            session.Send(new GameMsg_S2C_MoneyBlessingPairSuc());
        }

        WeddingRoom RoomOf(Session session)
        {
            foreach (WeddingRoom room in m_Rooms.Values)
            {
                if (room.m_Players.Contains(session))
                {
                    return room;
                }
            }
            return null;
        }

        /// <summary>
        /// The couple's room that is still open, or null.
        /// </summary>
        WeddingRoom RoomOfPair(uint nPairID)
        {
            foreach (WeddingRoom room in m_Rooms.Values)
            {
                if (room.m_nPairID == nPairID && !room.m_bClosed)
                {
                    return room;
                }
            }
            return null;
        }

        static byte TypeOf(WeddingRoom room, Role role)
        {
            return role == room.m_Groom ? Groom : role == room.m_Bride ? Bride : Guest;
        }

        void OnRoomList(Session session, GameMsg_C2S_RequestWeddingRoomList msg)
        {
            List<WeddingRoom> open = new List<WeddingRoom>();
            foreach (WeddingRoom room in m_Rooms.Values)
            {
                if (!room.m_bClosed)
                {
                    open.Add(room);
                }
            }
            GameMsg_S2C_RequestWeddingRoomListRes res = new GameMsg_S2C_RequestWeddingRoomListRes { m_nCurPage = msg.m_nPage, m_nTotalCount = (ushort)open.Count };
            for (int i = msg.m_nPage * RoomPage; i < open.Count && i < (msg.m_nPage + 1) * RoomPage; i++)
            {
                WeddingRoom room = open[i];
                WeddingRoomBriefInfo brief = new WeddingRoomBriefInfo { m_nRoomID = room.m_nRoomID, m_strRoomName = room.m_strName, m_bHasPwd = room.m_strPwd.Length > 0, m_strGroomName = room.m_Groom.m_strRoleName, m_strBrideName = room.m_Bride.m_strRoleName, m_szPlayerSex = new byte[GuestSeats] };
                int nSeat = 0;
                foreach (Session player in room.m_Players)
                {
                    if (TypeOf(room, player.Role) == Guest)
                    {
                        brief.m_szPlayerSex[nSeat++] = (byte)player.Role.m_Sex;
                    }
                }
                res.m_RoomList.Add(brief);
            }
            session.Send(res);
        }

        void OnCreateRoom(Session session, GameMsg_C2S_RequestCreateWeddingRoom msg)
        {
            Role role = session.Role;
            CoupleState couple = role.Get<CoupleState>();
            int nType = 1;
            string strError = null;
            if (couple.m_Partner == null)
            {
                strError = "Wedding_NoCouple";
            }
            else if (couple.m_bMarried)
            {
                nType = 2;
                strError = "Wedding_HasMarried";
            }
            else if (RoomOfPair(couple.m_nPairID) != null)
            {
                nType = 4;
                strError = "Wedding_RoomExist";
            }
            else if (m_Styles.Get(msg.m_nWeddingType) == null)
            {
                nType = 6;
                strError = "Wedding_NoStyle";
            }
            else if (role.FindItem(WeddingCard) == null)
            {
                nType = 5;
                strError = "Wedding_NoWeddingCard";
            }
            else if (m_Server.PlaceOf(session) != null)
            {
                strError = "Wedding_InOtherPlace";
            }
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_RequestCreateWeddingRoomFail { m_ErrorType = nType, m_strError = strError, m_ItemNum = nType == 5 ? 1 : 0 });
                return;
            }
            ItemsArea.UseUp(session, role.FindItem(WeddingCard));
            Role partner = couple.m_Partner;
            // The man is the groom; in a couple of one sex the smaller role is the bride.
            bool bGroom = role.m_Sex != partner.m_Sex ? role.IsBoy : role.m_nRoleID > partner.m_nRoleID;
            WeddingRoom room = new WeddingRoom { m_nRoomID = m_nNextRoomID++, m_strName = msg.m_strRoomName, m_strPwd = msg.m_strRoomPwd ?? string.Empty, m_nType = msg.m_nWeddingType, m_nPairID = couple.m_nPairID, m_Groom = bGroom ? role : partner, m_Bride = bGroom ? partner : role };
            m_Rooms[room.m_nRoomID] = room;
            Enter(session, room);
        }

        void OnTryEnter(Session session, GameMsg_C2S_TryEnterWeddingRoom msg)
        {
            WeddingRoom room;
            string strError = !m_Rooms.TryGetValue(msg.m_nRoomID, out room) || room.m_bClosed ? "Wedding_RoomNotExist" : EnterError(session, room);
            if (strError == null && TypeOf(room, session.Role) == Guest && room.m_strPwd.Length > 0 && room.m_strPwd != msg.m_strRoomPwd)
            {
                strError = "Wedding_WrongPwd";
            }
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_TryEnterWeddingRoomFail { m_strError = strError });
                return;
            }
            Enter(session, room);
        }

        /// <summary>
        /// Why the role cannot come into the room (null: it can).
        /// </summary>
        string EnterError(Session session, WeddingRoom room)
        {
            if (m_Server.PlaceOf(session) != null)
            {
                return "Wedding_InOtherPlace";
            }
            if (room.m_bStarted)
            {
                return "Wedding_HasStarted";
            }
            if (TypeOf(room, session.Role) == Guest && room.m_Players.FindAll(p => TypeOf(room, p.Role) == Guest).Count >= GuestSeats)
            {
                return "Wedding_RoomFull";
            }
            return null;
        }

        WeddingRoomPlayer PlayerInfo(WeddingRoom room, Role role)
        {
            WeddingRoomPlayer info = new WeddingRoomPlayer { m_RoleId = role.m_nRoleID, m_RoleName = role.m_strRoleName, m_PlayerType = TypeOf(room, role), m_RoleSex = (byte)role.m_Sex, m_RoleSkin = role.m_nSkin, m_IsVIP = role.m_nVIPLevel > 0, m_VIPLevel = (ushort)role.m_nVIPLevel, m_nMoveType = 1 };
            info.m_ItemPacket = new NetReadBuffer(RoleArea.Packet(DataOut => RoleArea.WriteItems(DataOut, role)));
            info.m_GenePacket = new NetReadBuffer(RoleArea.Packet(DataOut => ItemsArea.WriteGenes(DataOut, role)));
            return info;
        }

        /// <summary>
        /// The role comes into the room: it gets the room with everyone in it, the others get it; once the couple
        /// is together the ceremony is on its way.
        /// </summary>
        void Enter(Session session, WeddingRoom room)
        {
            WeddingRoomPlayer me = PlayerInfo(room, session.Role);
            foreach (Session player in room.m_Players)
            {
                player.Send(new GameMsg_S2C_EnterWeddingPlayer { m_PlayerInfo = me });
            }
            room.m_Players.Add(session);
            WeddingRoomInfo info = new WeddingRoomInfo { m_nRoomID = room.m_nRoomID, m_strRoomName = room.m_strName, m_strRoomPwd = TypeOf(room, session.Role) == Guest ? string.Empty : room.m_strPwd, m_bHasPwd = room.m_strPwd.Length > 0, m_nWeddingType = room.m_nType, m_nSelfPlayerType = me.m_PlayerType, m_nGroomID = room.m_Groom.m_nRoleID, m_strGroomName = room.m_Groom.m_strRoleName, m_nBrideID = room.m_Bride.m_nRoleID, m_strBrideName = room.m_Bride.m_strRoleName };
            foreach (Session player in room.m_Players)
            {
                info.m_Players.Add(PlayerInfo(room, player.Role));
            }
            session.Send(new GameMsg_S2C_EnterWeddingRoomSuc { m_RoomInfo = info });
            if (CoupleIn(room))
            {
                m_Server.After(StartDelay, () => Start(room));
            }
        }

        bool CoupleIn(WeddingRoom room)
        {
            return room.m_Players.Exists(p => p.Role == room.m_Groom) && room.m_Players.Exists(p => p.Role == room.m_Bride);
        }

        /// <summary>
        /// The ceremony: the couple are married, everyone in the room goes to it; when it is over the room closes.
        /// </summary>
        void Start(WeddingRoom room)
        {
            if (room.m_bStarted || room.m_bClosed || !CoupleIn(room))
            {
                return;
            }
            room.m_bStarted = true;
            uint nDate = WorldArea.Seconds(DateTime.UtcNow);
            foreach (Role role in new[] { room.m_Groom, room.m_Bride })
            {
                role.Get<CoupleState>().m_bMarried = true;
                role.Get<CoupleState>().m_nWeddingDate = nDate;
            }
            GameMsg_S2C_NotifyWeddingStart start = new GameMsg_S2C_NotifyWeddingStart { m_GroomId = room.m_Groom.m_nRoleID, m_Brideid = room.m_Bride.m_nRoleID, m_WeddingDate = nDate, m_BlessValue = Blessings(room.m_Groom) };
            foreach (Session player in room.m_Players)
            {
                player.Send(start);
            }
            // The couple's friends away from the room hear of it.
            HashSet<uint> friends = new HashSet<uint>(room.m_Groom.Get<FriendBook>().m_Friends.Keys);
            friends.UnionWith(room.m_Bride.Get<FriendBook>().m_Friends.Keys);
            foreach (uint nFriendID in friends)
            {
                Session friend = m_Server.SessionOf(nFriendID);
                if (friend != null && !room.m_Players.Contains(friend))
                {
                    friend.Send(new GameMsg_S2C_BlessingNotify { m_FirstPeople = room.m_Groom.m_strRoleName, m_SecondPeople = room.m_Bride.m_strRoleName });
                }
            }
            m_Server.After(CeremonySeconds, () =>
            {
                room.m_bClosed = true;
                foreach (Session player in room.m_Players)
                {
                    player.Send(new GameMsg_S2C_WeddingRoomStateChanged { m_IsValid = false });
                }
                if (room.m_Players.Count == 0)
                {
                    m_Rooms.Remove(room.m_nRoomID);
                }
            });
        }

        /// <summary>
        /// The role leaves its room (if in one); the others are told; a closed room goes once empty.
        /// </summary>
        void Leave(Session session)
        {
            WeddingRoom room = RoomOf(session);
            if (room == null)
            {
                return;
            }
            room.m_Players.Remove(session);
            foreach (Session player in room.m_Players)
            {
                player.Send(new GameMsg_S2C_QuitWeddingPlayer { m_QuitPlayerId = session.Role.m_nRoleID });
            }
            if (room.m_bClosed && room.m_Players.Count == 0)
            {
                m_Rooms.Remove(room.m_nRoomID);
            }
        }

        uint Blessings(Role role)
        {
            HashSet<uint> blessed;
            return m_Blessings.TryGetValue(role.Get<CoupleState>().m_nPairID, out blessed) ? (uint)blessed.Count : 0;
        }

        /// <summary>
        /// Each couple once, the man first (or the smaller id of two of one sex).
        /// </summary>
        List<Role[]> Couples()
        {
            List<Role[]> couples = new List<Role[]>();
            foreach (Role role in m_Server.World.Roles)
            {
                Role partner = role.Get<CoupleState>().m_Partner;
                if (partner != null && (role.IsBoy && !partner.IsBoy || role.IsBoy == partner.IsBoy && role.m_nRoleID < partner.m_nRoleID))
                {
                    couples.Add(new[] { role, partner });
                }
            }
            couples.Sort((a, b) => a[0].Get<CoupleState>().m_nPairID.CompareTo(b[0].Get<CoupleState>().m_nPairID));
            return couples;
        }
    }
}

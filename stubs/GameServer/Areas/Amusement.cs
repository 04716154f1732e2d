// Stand-in for the game server, amusement park area: a role asks for a park room (a new one it hosts, or the
// first open room without a password, else a new one); the room lists its guests to whoever comes in and tells
// those inside of each coming and going. The host renames it, sets its password, hands the host over and sends a
// guest out; guests invite roles of the world, who come in by accepting. What a guest does reaches everyone in the
// room: a pose (one of Amusement.bytes) and its end, a device taken or left, a partner invited onto the device,
// who accepts or refuses. The merry-go-round turns now and then, with one of the world's songs, for the whole room.
// The hall lists the rooms six a page; a room with a password asks for it before letting a role in.
// The time egg: two guests on one device (the scene's egg; the server knows no device's kind) each commit a message
// (and a gift the other gets, its price not taken here), then the inviter seals the egg; it costs nothing (the game
// ships no cost table) and opens a minute later. Each of the two opens its share once, at the device or from the egg's
// window (QueryTimeEggReward: every egg of the role ready to open): the other's message and gift, 200 gold and one of
// the first expendable item. The role's eggs are told at login and on each change.
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.Amusement;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Amusement;
using PrideLor.Client.Network.Music;
using PrideLor.Client.Network.TimeEgg;

namespace GameServer.Areas
{
    public sealed class AmusementRoom
    {
        public sealed class Guest
        {
            public Session m_Session;
            public int m_nItemIndex = -1;
            public byte m_nPose;
            public byte m_nSlot;
            // The time egg's message and gift committed on the device, until the egg is sealed or the device left.
            public string m_strEggWords;
            public List<RewardItemElem> m_EggGift = new List<RewardItemElem>();
        }

        public uint m_nRoomID;
        public string m_strName = string.Empty;
        public string m_strPwd = string.Empty;
        public byte m_nTitle;
        public byte m_nScene;
        public Session m_Host;
        public readonly List<Guest> m_Guests = new List<Guest>();
        public readonly List<uint> m_Invited = new List<uint>();
        // Device invitations waiting for an answer: the invitee's role id -> the inviter.
        public readonly Dictionary<uint, Guest> m_DeviceInvites = new Dictionary<uint, Guest>();
        public DateTime m_RoundStart = DateTime.MinValue;
        public string m_strRoundMusic = string.Empty;

        public Guest GuestOf(uint nRoleID)
        {
            return m_Guests.Find(g => g.m_Session.Role.m_nRoleID == nRoleID);
        }
    }

    /// <summary>
    /// A time egg two roles sealed in a park scene: each one's message and gift for the other; who opened a share.
    /// </summary>
    public sealed class TimeEgg
    {
        public int m_nID;
        public byte m_nScene;
        public DateTime m_End;
        public readonly Dictionary<uint, string> m_Names = new Dictionary<uint, string>();
        public readonly Dictionary<uint, string> m_Words = new Dictionary<uint, string>();
        public readonly Dictionary<uint, List<RewardItemElem>> m_Gifts = new Dictionary<uint, List<RewardItemElem>>();

        public uint PartnerOf(uint nRoleID)
        {
            foreach (uint nID in m_Names.Keys)
            {
                if (nID != nRoleID)
                {
                    return nID;
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// The role's time eggs not yet opened by it.
    /// </summary>
    public sealed class TimeEggState
    {
        public readonly List<TimeEgg> m_Eggs = new List<TimeEgg>();
    }

    public sealed class AmusementArea : IArea
    {
        const int Capacity = 8;
        const double FirstRoundSeconds = 2;
        const double RoundEverySeconds = 20;
        const int RoundSeconds = 10;
        const int DeviceSeconds = 60;
        const int RoomsPerPage = 6;
        public static int EggSeconds = 60;
        const int EggGold = 200;

        Server m_Server;
        uint m_nNextRoomID = 1;
        readonly StaticDataTable<AmusementPoseData> m_Poses = new StaticDataTable<AmusementPoseData>();
        readonly SortedDictionary<uint, AmusementRoom> m_Rooms = new SortedDictionary<uint, AmusementRoom>();
        readonly Dictionary<Session, AmusementRoom> m_RoomOf = new Dictionary<Session, AmusementRoom>();
        readonly Random m_Random = new Random();
        int m_nNextEggID = 1;
        readonly List<uint> m_EggGifts = new List<uint>();
        RewardItemElem m_EggReward;

        public void Register(Server server)
        {
            m_Server = server;
            XQFileStream file = new XQFileStream();
            if (file.Open(server.World.StaticDir + "Amusement.bytes"))
            {
                m_Poses.Load(file, "GameServer poses");
                file.Close();
            }
            server.On<GameMsg_C2S_AmuseApplyMatch>(OnApplyMatch);
            server.On<GameMsg_C2S_RequestAmusementRoomList>(OnRoomList);
            server.On<GameMsg_C2S_RequestCreateAmusementRoom>(OnCreateRoom);
            server.On<GameMsg_C2S_TryEnterAmusementRoom>((session, msg) => OnEnterRoom(session, msg.m_RoomId, null));
            server.On<GameMsg_C2S_RequestEnterAmusementRoom>((session, msg) => OnEnterRoom(session, msg.m_RoomId, msg.m_RoomPwd ?? string.Empty));
            server.On<GameMsg_C2S_QuitAmusementRoom>((session, msg) =>
            {
                if (RoomOf(session) == null)
                {
                    session.Send(new GameMsg_S2C_QuitAmusementRoomFail { m_strError = "Amusement_NotInRoom" });
                    return;
                }
                Leave(session, AmusementQuitType.Active, 0);
            });
            server.On<GameMsg_C2S_ChangeAmusementRoomInfo>(OnChangeInfo);
            server.On<GameMsg_C2S_ChangeAmusementRoomHost>(OnChangeHost);
            server.On<GameMsg_C2S_KickAmusementPlayer>(OnKick);
            server.On<GameMsg_C2S_InviteAmusementPlayer>(OnInvite);
            server.On<GameMsg_C2S_AmusementInviteResponse>(OnInviteResponse);
            server.On<GameMsg_C2S_DoAmusementAction>(OnAction);
            server.On<GameMsg_C2S_QueryTimeEggReward>(OnQueryEggReward);
            server.RoleEntered += SyncEggs;
            foreach (CItemInfo info in server.World.Items.List)
            {
                if (info.IsCloth() && info.m_SexNeed == Sex_Type.None && m_EggGifts.Count < 2)
                {
                    m_EggGifts.Add(info.m_nType);
                }
                if (m_EggReward == null && info.IsExpandable() && info.m_anType[1] == CItemInfo.Expendable_Normal)
                {
                    m_EggReward = new RewardItemElem { m_nItemID = info.m_nType, m_nCount = 1, m_nMatune = -1 };
                }
            }
            server.RoleLeft += session => Leave(session, AmusementQuitType.Logout, 0);
            server.Places.Add(session => RoomOf(session));
        }

        AmusementRoom RoomOf(Session session)
        {
            AmusementRoom room;
            m_RoomOf.TryGetValue(session, out room);
            return room;
        }

        /// <summary>
        /// A new room the role hosts, or (not asked to create) the first open room without a password.
        /// </summary>
        void OnApplyMatch(Session session, GameMsg_C2S_AmuseApplyMatch msg)
        {
            if (m_Server.PlaceOf(session) != null)
            {
                session.Send(new GameMsg_S2C_RequestCreateAmusementRoomFail { m_strError = "Amusement_AlreadyIn" });
                return;
            }
            AmusementRoom room = null;
            if (!msg.m_bCreate)
            {
                foreach (AmusementRoom open in m_Rooms.Values)
                {
                    if (open.m_strPwd.Length == 0 && open.m_Guests.Count < Capacity)
                    {
                        room = open;
                        break;
                    }
                }
            }
            if (room == null)
            {
                room = NewRoom(session, msg.m_strRoomName, string.Empty, msg.m_intTitleID, msg.m_intSceneID);
            }
            Enter(session, room);
        }

        AmusementRoom NewRoom(Session host, string strName, string strPwd, byte nTitle, byte nScene)
        {
            AmusementRoom room = new AmusementRoom();
            room.m_nRoomID = m_nNextRoomID++;
            room.m_strName = strName ?? string.Empty;
            room.m_strPwd = strPwd ?? string.Empty;
            room.m_nTitle = nTitle;
            room.m_nScene = nScene;
            room.m_Host = host;
            m_Rooms[room.m_nRoomID] = room;
            Turn(room, FirstRoundSeconds);
            return room;
        }

        /// <summary>
        /// A page of the hall's rooms, by number.
        /// </summary>
        void OnRoomList(Session session, GameMsg_C2S_RequestAmusementRoomList msg)
        {
            List<AmusementRoom> rooms = new List<AmusementRoom>(m_Rooms.Values);
            GameMsg_S2C_RequestAmusementRoomListRes res = new GameMsg_S2C_RequestAmusementRoomListRes();
            res.m_nTotalCount = (ushort)rooms.Count;
            res.m_nCurPage = rooms.Count > msg.m_RequestPage * RoomsPerPage ? msg.m_RequestPage : (ushort)0;
            for (int i = res.m_nCurPage * RoomsPerPage; i < rooms.Count && i < (res.m_nCurPage + 1) * RoomsPerPage; i++)
            {
                AmusementRoom room = rooms[i];
                AmusementRoomBrief brief = new AmusementRoomBrief { m_RoomID = room.m_nRoomID, m_RoomName = room.m_strName, m_HasPwd = room.m_strPwd.Length > 0, m_Title = room.m_nTitle, m_Scene = room.m_nScene };
                for (int n = 0; n < room.m_Guests.Count && n < brief.m_PlayerSex.Length; n++)
                {
                    brief.m_PlayerSex[n] = (byte)room.m_Guests[n].m_Session.Role.m_Sex;
                }
                res.m_RoomInfoList.Add(brief);
            }
            session.Send(res);
        }

        /// <summary>
        /// A new room of the hall, named and (or not) locked, which the role hosts.
        /// </summary>
        void OnCreateRoom(Session session, GameMsg_C2S_RequestCreateAmusementRoom msg)
        {
            string strError = m_Server.PlaceOf(session) != null ? "Amusement_AlreadyIn" : string.IsNullOrEmpty(msg.m_RoomName) ? "Amusement_NameEmpty" : null;
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_RequestCreateAmusementRoomFail { m_strError = strError });
                return;
            }
            Enter(session, NewRoom(session, msg.m_RoomName, msg.m_Password, msg.m_TitleID, msg.m_SceneID));
        }

        /// <summary>
        /// A room of the hall entered: its password asked first (null: not given yet) when it has one.
        /// </summary>
        void OnEnterRoom(Session session, uint nRoomID, string strPwd)
        {
            AmusementRoom room;
            m_Rooms.TryGetValue(nRoomID, out room);
            string strError = m_Server.PlaceOf(session) != null ? "Amusement_AlreadyIn" : room == null ? "Amusement_RoomNotExist" : room.m_Guests.Count >= Capacity ? "Amusement_RoomFull" : null;
            if (strError == null && room.m_strPwd.Length > 0 && strPwd == null)
            {
                session.Send(new GameMsg_S2C_RequestAmusementRoomPwd { m_RoomId = nRoomID });
                return;
            }
            if (strError == null && room.m_strPwd.Length > 0 && strPwd != room.m_strPwd)
            {
                strError = "Amusement_WrongPwd";
            }
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_EnterAmusementRoomFail { m_strError = strError });
                return;
            }
            Enter(session, room);
        }

        /// <summary>
        /// A new room of the scene for the roles together (the first its host): where a pair matched elsewhere (an
        /// encounter, the constellation lobby) goes on talking.
        /// </summary>
        public void Open(byte nScene, string strName, params Session[] roles)
        {
            AmusementRoom room = new AmusementRoom { m_nRoomID = m_nNextRoomID++, m_strName = strName, m_nScene = nScene, m_Host = roles[0] };
            m_Rooms[room.m_nRoomID] = room;
            Turn(room, FirstRoundSeconds);
            foreach (Session role in roles)
            {
                Enter(role, room);
            }
        }

        /// <summary>
        /// The merry-go-round turns after the wait, for the room's guests, and again and again while the room is.
        /// </summary>
        void Turn(AmusementRoom room, double dAfter)
        {
            m_Server.After(dAfter, () =>
            {
                if (!m_Rooms.ContainsKey(room.m_nRoomID))
                {
                    return;
                }
                List<CMusicInfo> songs = m_Server.World.Musics.List;
                room.m_RoundStart = DateTime.UtcNow;
                room.m_strRoundMusic = songs.Count > 0 ? songs[m_Random.Next(songs.Count)].m_strMusicSource : string.Empty;
                GameMsg_S2C_AmusementEventNotic notice = new GameMsg_S2C_AmusementEventNotic();
                notice.m_EventID = (byte)AmusementEvent.MerryGoRound;
                notice.m_Param = Round(room);
                foreach (AmusementRoom.Guest guest in room.m_Guests)
                {
                    guest.m_Session.Send(notice);
                }
                Turn(room, RoundEverySeconds);
            });
        }

        /// <summary>
        /// The merry-go-round's turn so far (its seconds gone), or null when it stands.
        /// </summary>
        static AmusementEventParam_MerryGoRound Round(AmusementRoom room)
        {
            double dGone = (DateTime.UtcNow - room.m_RoundStart).TotalSeconds;
            if (dGone >= RoundSeconds)
            {
                return null;
            }
            return new AmusementEventParam_MerryGoRound { m_Duration = (int)dGone, m_MusicName = room.m_strRoundMusic };
        }

        void Enter(Session session, AmusementRoom room)
        {
            AmusementRoom.Guest guest = new AmusementRoom.Guest { m_Session = session };
            while (room.m_Guests.Exists(g => g.m_nSlot == guest.m_nSlot))
            {
                guest.m_nSlot++;
            }
            room.m_Guests.Add(guest);
            m_RoomOf[session] = room;
            session.Send(new GameMsg_S2C_RequestCreateAmusementRoomSuc { m_RoomInfo = RoomInfo(room, session) });
            GameMsg_S2C_EnterAmusementPlayer enter = new GameMsg_S2C_EnterAmusementPlayer { m_PlayerInfo = Player(room, guest) };
            foreach (AmusementRoom.Guest other in room.m_Guests)
            {
                if (other != guest)
                {
                    other.m_Session.Send(enter);
                }
            }
        }

        AmusementRoomInfo RoomInfo(AmusementRoom room, Session self)
        {
            AmusementRoomInfo info = new AmusementRoomInfo();
            info.m_RoomID = room.m_nRoomID;
            info.m_RoomName = room.m_strName;
            info.m_RoomPwd = self == room.m_Host ? room.m_strPwd : string.Empty;
            info.m_HasPwd = room.m_strPwd.Length > 0;
            info.m_IsHost = self == room.m_Host;
            info.m_TitelID = room.m_nTitle;
            info.m_SceneID = room.m_nScene;
            info.m_RoomCapacity = Capacity;
            foreach (AmusementRoom.Guest guest in room.m_Guests)
            {
                info.m_PlayerList.Add(Player(room, guest));
                if (guest.m_nPose != 0)
                {
                    info.m_ActionList.Add(new AmusementActionParam_Pose { m_RoleID = guest.m_Session.Role.m_nRoleID, m_PoseAniID = guest.m_nPose });
                }
                if (guest.m_nItemIndex >= 0)
                {
                    info.m_ActionList.Add(UseItem(guest, false));
                }
            }
            AmusementEventParam_MerryGoRound round = Round(room);
            if (round != null)
            {
                info.m_EventList.Add(round);
            }
            return info;
        }

        static AmusementPlayer Player(AmusementRoom room, AmusementRoom.Guest guest)
        {
            Role role = guest.m_Session.Role;
            AmusementPlayer player = new AmusementPlayer();
            player.m_RoleId = role.m_nRoleID;
            player.m_RoleName = role.m_strRoleName;
            player.m_IsHost = guest.m_Session == room.m_Host;
            player.m_RoleSex = (byte)role.m_Sex;
            player.m_RoleSkin = role.m_nSkin;
            player.m_IsVIP = role.m_nVIPLevel > 0;
            player.m_VIPLevel = (ushort)role.m_nVIPLevel;
            // Side by side, a step apart.
            player.m_fPosX = guest.m_nSlot;
            player.m_ItemPacket = new NetReadBuffer(RoleArea.Packet(DataOut => RoleArea.WriteItems(DataOut, role)));
            player.m_GenePacket = new NetReadBuffer(RoleArea.Packet(DataOut => ItemsArea.WriteGenes(DataOut, role)));
            return player;
        }

        /// <summary>
        /// The guest leaves: it goes back to the world (told why unless it logged out), the others hear of it;
        /// the host's leaving makes the first guest left the host; the last one's closes the room.
        /// </summary>
        void Leave(Session session, AmusementQuitType type, uint nKickerID)
        {
            AmusementRoom room = RoomOf(session);
            if (room == null)
            {
                return;
            }
            AmusementRoom.Guest guest = room.GuestOf(session.Role.m_nRoleID);
            room.m_Guests.Remove(guest);
            m_RoomOf.Remove(session);
            room.m_DeviceInvites.Remove(session.Role.m_nRoleID);
            foreach (KeyValuePair<uint, AmusementRoom.Guest> invite in new List<KeyValuePair<uint, AmusementRoom.Guest>>(room.m_DeviceInvites))
            {
                if (invite.Value == guest)
                {
                    room.m_DeviceInvites.Remove(invite.Key);
                }
            }
            if (type != AmusementQuitType.Logout)
            {
                session.Send(new GameMsg_S2C_QuitAmusementRoomSuc { m_QuitType = (byte)type, m_KickerID = nKickerID, m_HallId = RoomQuitToOther.World });
            }
            if (room.m_Guests.Count == 0)
            {
                m_Rooms.Remove(room.m_nRoomID);
                return;
            }
            GameMsg_S2C_QuitAmusementPlayer quit = new GameMsg_S2C_QuitAmusementPlayer { m_QuitType = (byte)type, m_QuitPlayerId = session.Role.m_nRoleID };
            if (room.m_Host == session)
            {
                room.m_Host = room.m_Guests[0].m_Session;
                quit.m_NewHostId = room.m_Host.Role.m_nRoleID;
            }
            foreach (AmusementRoom.Guest other in room.m_Guests)
            {
                quit.m_Passward = other.m_Session == room.m_Host ? room.m_strPwd : string.Empty;
                other.m_Session.Send(quit);
            }
        }

        /// <summary>
        /// The host's room (null, after the failure is sent, when the role hosts none).
        /// </summary>
        AmusementRoom Hosted(Session session, Func<string, GameMsgBase> fail)
        {
            AmusementRoom room = RoomOf(session);
            if (room == null || room.m_Host != session)
            {
                session.Send(fail(room == null ? "Amusement_NotInRoom" : "Amusement_NotHost"));
                return null;
            }
            return room;
        }

        void OnChangeInfo(Session session, GameMsg_C2S_ChangeAmusementRoomInfo msg)
        {
            AmusementRoom room = Hosted(session, e => new GameMsg_S2C_ChangeAmusementRoomInfoFail { m_strError = e });
            if (room == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(msg.m_NewName))
            {
                session.Send(new GameMsg_S2C_ChangeAmusementRoomInfoFail { m_strError = "Amusement_NameEmpty" });
                return;
            }
            room.m_strName = msg.m_NewName;
            room.m_strPwd = msg.m_NewPwd ?? string.Empty;
            foreach (AmusementRoom.Guest guest in room.m_Guests)
            {
                guest.m_Session.Send(new GameMsg_S2C_ChangeAmusementRoomInfoSuc { m_NewName = room.m_strName, m_NewPwd = guest.m_Session == session ? room.m_strPwd : string.Empty, m_HasPwd = room.m_strPwd.Length > 0 });
            }
        }

        void OnChangeHost(Session session, GameMsg_C2S_ChangeAmusementRoomHost msg)
        {
            AmusementRoom room = Hosted(session, e => new GameMsg_S2C_ChangeAmusementRoomHostFail { m_strError = e });
            if (room == null)
            {
                return;
            }
            AmusementRoom.Guest host = room.GuestOf(msg.m_NewHostID);
            if (host == null || host.m_Session == session)
            {
                session.Send(new GameMsg_S2C_ChangeAmusementRoomHostFail { m_strError = "Amusement_NotInRoom" });
                return;
            }
            room.m_Host = host.m_Session;
            foreach (AmusementRoom.Guest guest in room.m_Guests)
            {
                guest.m_Session.Send(new GameMsg_S2C_ChangeAmusementRoomHostSuc { m_OldHostID = session.Role.m_nRoleID, m_NewHostID = msg.m_NewHostID, m_RoomPwd = guest == host ? room.m_strPwd : string.Empty });
            }
        }

        void OnKick(Session session, GameMsg_C2S_KickAmusementPlayer msg)
        {
            AmusementRoom room = Hosted(session, e => new GameMsg_S2C_KickAmusementPlayerFail { m_strError = e });
            if (room == null)
            {
                return;
            }
            AmusementRoom.Guest guest = room.GuestOf(msg.m_RoleId);
            if (guest == null || guest.m_Session == session)
            {
                session.Send(new GameMsg_S2C_KickAmusementPlayerFail { m_strError = "Amusement_NotInRoom" });
                return;
            }
            Leave(guest.m_Session, AmusementQuitType.HostKick, session.Role.m_nRoleID);
        }

        /// <summary>
        /// Each role invited (in the world, in no place) is told; the room keeps the invitation until answered.
        /// </summary>
        void OnInvite(Session session, GameMsg_C2S_InviteAmusementPlayer msg)
        {
            AmusementRoom room = RoomOf(session);
            if (room == null)
            {
                session.Send(new GameMsg_S2C_InviteAmusementPlayerFail { m_strError = "Amusement_NotInRoom" });
                return;
            }
            int nSent = 0;
            foreach (uint nRoleID in msg.mInviteList)
            {
                Session other = m_Server.SessionOf(nRoleID);
                if (other == null || m_Server.PlaceOf(other) != null)
                {
                    continue;
                }
                room.m_Invited.Add(nRoleID);
                other.Send(new GameMsg_S2C_AmusementInviteNotice { m_InviterID = session.Role.m_nRoleID, m_InviterName = session.Role.m_strRoleName, m_RoomID = room.m_nRoomID, m_RoomName = room.m_strName });
                nSent++;
            }
            if (nSent > 0)
            {
                session.Send(new GameMsg_S2C_InviteAmusementPlayerSuc());
            }
            else
            {
                session.Send(new GameMsg_S2C_InviteAmusementPlayerFail { m_strError = "Amusement_NoInvitee" });
            }
        }

        /// <summary>
        /// An invited role accepting comes in (no password asked) while there is room.
        /// </summary>
        void OnInviteResponse(Session session, GameMsg_C2S_AmusementInviteResponse msg)
        {
            AmusementRoom room;
            m_Rooms.TryGetValue(msg.m_nRoomID, out room);
            if (room == null || !room.m_Invited.Remove(session.Role.m_nRoleID))
            {
                if (msg.m_bAccept)
                {
                    session.Send(new GameMsg_S2C_AmusementInviteResponseFail { m_strError = "Amusement_RoomNotExist" });
                }
                return;
            }
            if (!msg.m_bAccept)
            {
                return;
            }
            string strError = m_Server.PlaceOf(session) != null ? "Amusement_AlreadyIn" : room.m_Guests.Count >= Capacity ? "Amusement_RoomFull" : null;
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_AmusementInviteResponseFail { m_strError = strError });
                return;
            }
            Enter(session, room);
        }

        static AmusementActionParam_UseItem UseItem(AmusementRoom.Guest guest, bool bInviter)
        {
            return new AmusementActionParam_UseItem { m_RoleID = guest.m_Session.Role.m_nRoleID, m_ItemIndex = (byte)guest.m_nItemIndex, m_Duration = DeviceSeconds, m_bIsInviter = bInviter };
        }

        /// <summary>
        /// A guest's action, told to everyone in the room as done (a device invitation only to the one invited,
        /// a refusal only to the inviter).
        /// </summary>
        void OnAction(Session session, GameMsg_C2S_DoAmusementAction msg)
        {
            AmusementRoom room = RoomOf(session);
            AmusementRoom.Guest guest = room != null ? room.GuestOf(session.Role.m_nRoleID) : null;
            AmusementActionParam done = null;
            string strError = guest == null ? "Amusement_NotInRoom" : null;
            if (guest != null)
            {
                switch ((AmusementActionType)msg.m_ActionType)
                {
                    case AmusementActionType.Pose:
                        AmusementActionParam_Pose pose = (AmusementActionParam_Pose)msg.m_Param;
                        if (m_Poses.Get(pose.m_PoseAniID) == null)
                        {
                            strError = "Amusement_NoPose";
                            break;
                        }
                        guest.m_nPose = pose.m_PoseAniID;
                        done = new AmusementActionParam_Pose { m_RoleID = session.Role.m_nRoleID, m_PoseAniID = pose.m_PoseAniID };
                        break;
                    case AmusementActionType.StopPose:
                        guest.m_nPose = 0;
                        done = new AmusementActionParam_StopPose { m_RoleID = session.Role.m_nRoleID };
                        break;
                    case AmusementActionType.UseDevice:
                        byte nItem = ((AmusementActionParam_UseItem)msg.m_Param).m_ItemIndex;
                        if (guest.m_nItemIndex >= 0 || room.m_Guests.Exists(g => g.m_nItemIndex == nItem))
                        {
                            strError = "Amusement_DeviceInUse";
                            break;
                        }
                        guest.m_nItemIndex = nItem;
                        done = UseItem(guest, true);
                        break;
                    case AmusementActionType.LeaveDevice:
                        if (guest.m_nItemIndex < 0)
                        {
                            strError = "Amusement_NoDevice";
                            break;
                        }
                        guest.m_nItemIndex = -1;
                        guest.m_strEggWords = null;
                        done = new AmusementActionParam_StopUseItem { m_RoleID = session.Role.m_nRoleID };
                        break;
                    case AmusementActionType.InviteDevice:
                        AmusementRoom.Guest invitee = room.GuestOf(((AmusementActionParam_Invite)msg.m_Param).m_RoleID);
                        if (guest.m_nItemIndex < 0 || invitee == null || invitee == guest || invitee.m_nItemIndex >= 0)
                        {
                            strError = "Amusement_CannotInvite";
                            break;
                        }
                        room.m_DeviceInvites[invitee.m_Session.Role.m_nRoleID] = guest;
                        Role role = session.Role;
                        invitee.m_Session.Send(new GameMsg_S2C_DoAmusementActionSuc
                        {
                            m_ActionType = (byte)AmusementActionType.RequestDevice,
                            m_Param = new AmusementActionParam_GetRequest { m_RoleID = role.m_nRoleID, m_RoleName = role.m_strRoleName, m_RoleSex = (byte)role.m_Sex, m_bIsVIP = role.m_nVIPLevel > 0, m_nVIPLevel = (ushort)role.m_nVIPLevel, m_ItemIndex = (byte)guest.m_nItemIndex, m_Notice = "Amusement_DeviceInvite_" },
                        });
                        return;
                    case AmusementActionType.ResponseDevice:
                        AmusementActionParam_Response response = (AmusementActionParam_Response)msg.m_Param;
                        AmusementRoom.Guest inviter;
                        if (!room.m_DeviceInvites.TryGetValue(session.Role.m_nRoleID, out inviter) || inviter.m_Session.Role.m_nRoleID != response.m_RoleID || inviter.m_nItemIndex != response.m_ItemIndex)
                        {
                            strError = "Amusement_NoInvite";
                            break;
                        }
                        room.m_DeviceInvites.Remove(session.Role.m_nRoleID);
                        if (!response.m_Accept || guest.m_nItemIndex >= 0)
                        {
                            inviter.m_Session.Send(new GameMsg_S2C_DoAmusementActionSuc { m_ActionType = msg.m_ActionType, m_Param = new AmusementActionParam_Response { m_Accept = false } });
                            return;
                        }
                        guest.m_nItemIndex = inviter.m_nItemIndex;
                        done = UseItem(guest, false);
                        break;
                    case AmusementActionType.GetTimeEggGiftList:
                        AmusementActionParam_GetTimeEggGiftList gifts = new AmusementActionParam_GetTimeEggGiftList { m_Rebate = 100 };
                        gifts.m_listGift.AddRange(m_EggGifts);
                        session.Send(new GameMsg_S2C_DoAmusementActionSuc { m_ActionType = msg.m_ActionType, m_Param = gifts });
                        return;
                    case AmusementActionType.CommitTimeEggInfo:
                        if (Partner(room, guest) == null)
                        {
                            strError = "TimeEgg_CoupleNoReady";
                            break;
                        }
                        AmusementActionParam_CommitTimeEggInfo commit = (AmusementActionParam_CommitTimeEggInfo)msg.m_Param;
                        guest.m_strEggWords = commit.m_strWords ?? string.Empty;
                        guest.m_EggGift.Clear();
                        foreach (PrideLor.Client.Network.Mall.PeddleGood good in commit.m_PeddleGoodList)
                        {
                            guest.m_EggGift.Add(new RewardItemElem { m_nItemID = good.m_nType, m_nCount = 1, m_nMatune = -1 });
                        }
                        GameMsg_S2C_DoAmusementActionSuc committed = new GameMsg_S2C_DoAmusementActionSuc { m_ActionType = msg.m_ActionType, m_Param = new AmusementActionParam_CommitTimeEggInfo { m_nRoleID = session.Role.m_nRoleID } };
                        session.Send(committed);
                        Partner(room, guest).m_Session.Send(committed);
                        return;
                    case AmusementActionType.CreateTimeEgg:
                        strError = SealEgg(room, guest);
                        if (strError == null)
                        {
                            return;
                        }
                        break;
                    case AmusementActionType.OpenTimeEgg:
                        AmusementActionParam_OpenTimeEgg open = (AmusementActionParam_OpenTimeEgg)msg.m_Param;
                        TimeEgg egg = session.Role.Get<TimeEggState>().m_Eggs.Find(e => e.m_nScene == room.m_nScene);
                        strError = egg == null ? "TimeEgg_NoEgg" : egg.m_End > DateTime.UtcNow ? "TimeEgg_NotYet" : null;
                        if (strError != null)
                        {
                            break;
                        }
                        session.Send(new GameMsg_S2C_DoAmusementActionSuc { m_ActionType = msg.m_ActionType, m_Param = OpenEgg(session, egg, open.m_bOpenType) });
                        SyncEggs(session);
                        return;
                    default:
                        strError = "Amusement_NoAction";
                        break;
                }
            }
            if (done == null)
            {
                session.Send(new GameMsg_S2C_DoAmusementActionFail { m_strError = strError });
                return;
            }
            GameMsg_S2C_DoAmusementActionSuc suc = new GameMsg_S2C_DoAmusementActionSuc { m_ActionType = done.ActionType, m_Param = done };
            foreach (AmusementRoom.Guest other in room.m_Guests)
            {
                other.m_Session.Send(suc);
            }
        }
    
        /// <summary>
        /// The other guest on the guest's device, or null.
        /// </summary>
        static AmusementRoom.Guest Partner(AmusementRoom room, AmusementRoom.Guest guest)
        {
            return guest.m_nItemIndex < 0 ? null : room.m_Guests.Find(g => g != guest && g.m_nItemIndex == guest.m_nItemIndex);
        }

        /// <summary>
        /// Both on the device have committed: the egg is sealed for the two and told to each (the egg's windows
        /// close). Else the error's tip key.
        /// </summary>
        string SealEgg(AmusementRoom room, AmusementRoom.Guest guest)
        {
            AmusementRoom.Guest partner = Partner(room, guest);
            if (partner == null || guest.m_strEggWords == null || partner.m_strEggWords == null)
            {
                return "TimeEgg_CoupleNoReady";
            }
            foreach (AmusementRoom.Guest one in new[] { guest, partner })
            {
                if (one.m_Session.Role.Get<TimeEggState>().m_Eggs.Exists(e => e.m_nScene == room.m_nScene))
                {
                    return "TimeEgg_HasEgg";
                }
            }
            TimeEgg egg = new TimeEgg { m_nID = m_nNextEggID++, m_nScene = room.m_nScene, m_End = DateTime.UtcNow.AddSeconds(EggSeconds) };
            foreach (AmusementRoom.Guest one in new[] { guest, partner })
            {
                Role role = one.m_Session.Role;
                egg.m_Names[role.m_nRoleID] = role.m_strRoleName;
                egg.m_Words[role.m_nRoleID] = one.m_strEggWords;
                egg.m_Gifts[role.m_nRoleID] = new List<RewardItemElem>(one.m_EggGift);
                role.Get<TimeEggState>().m_Eggs.Add(egg);
            }
            foreach (AmusementRoom.Guest one in new[] { guest, partner })
            {
                one.m_strEggWords = null;
                SyncEggs(one.m_Session);
                one.m_Session.Send(new GameMsg_S2C_DoAmusementActionSuc { m_ActionType = (byte)AmusementActionType.QuitTimeEggDevice });
            }
            TellEggOpened(egg);
            return null;
        }

        /// <summary>
        /// The egg's opening told to its two when it comes (a timer that fires a little early waits the rest, so that
        /// the egg is told ready and not a second away).
        /// </summary>
        void TellEggOpened(TimeEgg egg)
        {
            m_Server.After(Math.Max(0, (egg.m_End - DateTime.UtcNow).TotalSeconds), () =>
            {
                if (egg.m_End > DateTime.UtcNow)
                {
                    TellEggOpened(egg);
                    return;
                }
                foreach (uint nRoleID in egg.m_Names.Keys)
                {
                    Session session = m_Server.SessionOf(nRoleID);
                    if (session != null)
                    {
                        SyncEggs(session);
                    }
                }
            });
        }

        /// <summary>
        /// The role's share of the egg, given and told: the partner's message and gift, the gold and the item.
        /// </summary>
        AmusementActionParam_OpenTimeEgg OpenEgg(Session session, TimeEgg egg, byte nOpenType)
        {
            Role role = session.Role;
            uint nPartner = egg.PartnerOf(role.m_nRoleID);
            AmusementActionParam_OpenTimeEgg open = new AmusementActionParam_OpenTimeEgg { m_bOpenType = nOpenType, m_nSelfID = role.m_nRoleID, m_nPartnerID = nPartner };
            open.m_strPartnerName = egg.m_Names[nPartner];
            open.m_strWords = egg.m_Words[nPartner];
            open.m_listExtraReward.AddRange(egg.m_Gifts[nPartner]);
            if (m_EggReward != null)
            {
                open.m_listFixedReward.Add(m_EggReward);
            }
            open.m_nFixedMoneyReward = EggGold;
            role.Get<TimeEggState>().m_Eggs.Remove(egg);
            List<RewardItemElem> items = new List<RewardItemElem>(open.m_listFixedReward);
            items.AddRange(open.m_listExtraReward);
            ActivitiesArea.Give(session, items, EggGold, 0);
            return open;
        }

        /// <summary>
        /// Every egg of the role ready to open, opened (its shares summed); nothing ready answers nothing.
        /// </summary>
        void OnQueryEggReward(Session session, GameMsg_C2S_QueryTimeEggReward msg)
        {
            GameMsg_S2C_QueryTimeEggReward res = new GameMsg_S2C_QueryTimeEggReward();
            foreach (TimeEgg egg in session.Role.Get<TimeEggState>().m_Eggs.FindAll(e => e.m_End <= DateTime.UtcNow))
            {
                AmusementActionParam_OpenTimeEgg open = OpenEgg(session, egg, (byte)OpenEggType.OpenAlone);
                res.mListReward.AddRange(open.m_listFixedReward);
                res.mExtraListReward.AddRange(open.m_listExtraReward);
                res.m_nMoney += open.m_nFixedMoneyReward;
            }
            if (res.m_nMoney > 0)
            {
                session.Send(res);
                SyncEggs(session);
            }
        }

        /// <summary>
        /// The role's eggs with the seconds left to each.
        /// </summary>
        void SyncEggs(Session session)
        {
            GameMsg_S2C_SyncRoleTimeEggInfo sync = new GameMsg_S2C_SyncRoleTimeEggInfo { m_strEggTitle = "Time Egg", m_strEggContent = "A message for each other, sealed in the park until the egg opens." };
            foreach (TimeEgg egg in session.Role.Get<TimeEggState>().m_Eggs)
            {
                uint nPartner = egg.PartnerOf(session.Role.m_nRoleID);
                sync.m_TimeEggList.Add(new TimeEggInfo { m_bEggID = egg.m_nID, m_AmusementSceneID = egg.m_nScene, m_EndTime = (float)Math.Max(0, Math.Ceiling((egg.m_End - DateTime.UtcNow).TotalSeconds)), m_CoupleRoleID = nPartner, m_CoupleRoleName = egg.m_Names[nPartner] });
            }
            session.Send(sync);
        }
    }
}

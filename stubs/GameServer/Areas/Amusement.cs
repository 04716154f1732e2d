// Stand-in for the game server, amusement park area: a role asks for a park room (a new one it hosts, or the
// first open room without a password, else a new one); the room lists its guests to whoever comes in and tells
// those inside of each coming and going. The host renames it, sets its password, hands the host over and sends a
// guest out; guests invite roles of the world, who come in by accepting. What a guest does reaches everyone in the
// room: a pose (one of Amusement.bytes) and its end, a device taken or left, a partner invited onto the device,
// who accepts or refuses. The merry-go-round turns now and then, with one of the world's songs, for the whole room.
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Amusement;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Amusement;
using PrideLor.Client.Network.Music;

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

    public sealed class AmusementArea : IArea
    {
        const int Capacity = 8;
        const double FirstRoundSeconds = 2;
        const double RoundEverySeconds = 20;
        const int RoundSeconds = 10;
        const int DeviceSeconds = 60;

        Server m_Server;
        uint m_nNextRoomID = 1;
        readonly StaticDataTable<AmusementPoseData> m_Poses = new StaticDataTable<AmusementPoseData>();
        readonly SortedDictionary<uint, AmusementRoom> m_Rooms = new SortedDictionary<uint, AmusementRoom>();
        readonly Dictionary<Session, AmusementRoom> m_RoomOf = new Dictionary<Session, AmusementRoom>();
        readonly Random m_Random = new Random();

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
                room = new AmusementRoom();
                room.m_nRoomID = m_nNextRoomID++;
                room.m_strName = msg.m_strRoomName ?? string.Empty;
                room.m_nTitle = msg.m_intTitleID;
                room.m_nScene = msg.m_intSceneID;
                room.m_Host = session;
                m_Rooms[room.m_nRoomID] = room;
                Turn(room, FirstRoundSeconds);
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
            player.m_GenePacket = new NetReadBuffer(RoleArea.Packet(DataOut => DataOut.PutUShort(0)));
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
                            m_Param = new AmusementActionParam_GetRequest { m_RoleID = role.m_nRoleID, m_RoleName = role.m_strRoleName, m_RoleSex = (byte)role.m_Sex, m_bIsVIP = role.m_nVIPLevel > 0, m_nVIPLevel = (ushort)role.m_nVIPLevel, m_ItemIndex = (byte)guest.m_nItemIndex },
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
    }
}

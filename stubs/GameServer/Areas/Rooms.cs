// Stand-in for the game server, rooms area: the dance lobby's rooms. A room is created, listed and entered (it
// lists its dancers and audience to whoever comes in, and tells those inside of each coming and going); its host
// chooses the song; the dancers get ready; the host starts the dance: every player gets the song's stage file
// (data/res/Music/<song source>_<mode>.txt), reports its loading, and when all dancers have loaded the dance
// starts (a spectator, also one who comes in during the dance, is given the stage and starts once it has loaded);
// each dancer's round marks and combos are relayed to the others with its total, and when every dancer has ended, the
// result gives each seat its mark, place (by total), grade and counts, and experience (100 for the dance, a tenth of
// the mark, 10 for each place above the last), which raises the level by LevExp.bytes.
using System;
using System.Collections.Generic;
using System.IO;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network.Music;
using PrideLor.Client.Network.Room;
using PrideLor.Client.Network.Item;

namespace GameServer.Areas
{
    public sealed class DanceRoom
    {
        public sealed class Seat
        {
            public Session m_Session;
            public RoleRoomState m_State = RoleRoomState.Wait;
            public uint m_nMark;
            public int m_nSpecial;
            public byte m_nRate;
            public bool m_bEnded;
            public byte m_nTeam;           // RoomTeamColor: none, red or blue
            public readonly ushort[] m_Ranks = new ushort[(int)BeatResultRank.Max];
        }

        public const int SeatCount = 4;

        public uint m_nRoomID;
        public string m_strName = string.Empty;
        public string m_strPwd = string.Empty;
        public byte m_nType;
        public byte m_nScene = 1;
        public short m_nMusic;         // 0: a song picked at random at each start
        public short m_nPlayMusic;     // the song being danced
        public readonly List<uint> m_Invited = new List<uint>();
        public string m_strCheckKey = string.Empty;
        public byte m_nMode = 1;
        public byte m_nLevel = 1;
        public byte m_nTeamMode;       // RoomDanceMode: a team room while any dancer is in a team
        public bool m_bPlaying;
        public bool m_bStarted;        // every dancer has loaded: the dance runs
        public GameMsgBase m_Prepare;  // the dance's stage, for a spectator who comes in during it
        public Session m_Host;
        public readonly Seat[] m_Seats = new Seat[SeatCount];
        public readonly RoomPosState[] m_PosState = new RoomPosState[SeatCount];
        public readonly List<Session> m_Audience = new List<Session>();
        public Action<DanceRoom> m_Ended;   // another area's dance (a lantern stage): it gives the result itself

        public IEnumerable<Session> Everyone()
        {
            foreach (Seat seat in m_Seats)
            {
                if (seat != null)
                {
                    yield return seat.m_Session;
                }
            }
            foreach (Session session in m_Audience)
            {
                yield return session;
            }
        }

        public int DancerCount
        {
            get
            {
                int n = 0;
                foreach (Seat seat in m_Seats)
                {
                    n += seat != null ? 1 : 0;
                }
                return n;
            }
        }

        public int SeatOf(Session session)
        {
            for (int i = 0; i < SeatCount; i++)
            {
                if (m_Seats[i] != null && m_Seats[i].m_Session == session)
                {
                    return i;
                }
            }
            return -1;
        }

        public int FreeSeat()
        {
            for (int i = 0; i < SeatCount; i++)
            {
                if (m_Seats[i] == null && m_PosState[i] == RoomPosState.Open)
                {
                    return i;
                }
            }
            return -1;
        }
    }

    public sealed class RoomsArea : IArea
    {
        const int PageSize = 6;
        const ushort CountDownSeconds = 3;
        const double MatchWaitSeconds = 5;

        // The roles waiting for a quick match, with the mode asked.
        readonly List<KeyValuePair<Session, byte>> m_Waiting = new List<KeyValuePair<Session, byte>>();

        Server m_Server;
        uint m_nNextRoomID = 1;
        readonly SortedDictionary<uint, DanceRoom> m_Rooms = new SortedDictionary<uint, DanceRoom>();
        readonly Dictionary<Session, DanceRoom> m_RoomOf = new Dictionary<Session, DanceRoom>();

        // A room's dance has ended (its seats hold the marks).
        public event Action<DanceRoom> DanceEnded;

        public void Register(Server server)
        {
            m_Server = server;
            server.On<GameMsg_C2S_EnterLobby>((session, msg) => { });
            server.On<GameMsg_C2S_ExitLobby>((session, msg) => { });
            server.On<GameMsg_C2S_GetRoomList>(OnGetRoomList);
            server.On<GameMsg_C2S_CreateRoom>(OnCreateRoom);
            server.On<GameMsg_C2S_TryEnterRoom>(OnTryEnterRoom);
            server.On<GameMsg_C2S_EnterRoom>(OnEnterRoom);
            server.On<GameMsg_C2S_QuitRoom>((session, msg) => Quit(session, RoomQuitType.Active, msg.m_nQuitTo));
            server.On<GameMsg_C2S_ChangeMusicInfo>(OnChangeMusic);
            server.On<GameMsg_C2S_ReadyRoom>(OnReady);
            // A dancer gone to the mall to change is shown changing until back.
            server.On<GameMsg_C2S_InEquip>((session, msg) => SetState(session, RoleRoomState.Equip));
            server.On<GameMsg_C2S_OutEquip>((session, msg) => SetState(session, RoleRoomState.Wait));
            server.On<GameMsg_C2S_StartRoom>(OnStart);
            server.On<GameMsg_C2S_LoadingStartRoomProgress>(OnLoading);
            server.On<GameMsg_C2S_ReportRoundMark>(OnRoundMark);
            server.On<GameMsg_C2S_ReportEffectChange>(OnEffectChange);
            server.On<GameMsg_C2S_EndRoom>(OnEnd);
            server.On<GameMsg_C2S_QuitMarkAward>((session, msg) => { });
            server.On<GameMsg_C2S_GetInviteeList>(OnGetInvitees);
            server.On<GameMsg_C2S_ApplyMatch>(OnApplyMatch);
            server.On<GameMsg_C2S_CancelMatch>((session, msg) => m_Waiting.RemoveAll(w => w.Key == session));
            server.On<GameMsg_C2S_InvitePlayer>(OnInvite);
            server.On<GameMsg_C2S_InviteeResponse>(OnInviteeResponse);
            server.On<GameMsg_C2S_JoinRoomTeam>(OnJoinTeam);
            server.RoleLeft += session =>
            {
                m_Waiting.RemoveAll(w => w.Key == session);
                Quit(session, RoomQuitType.Logout, (byte)RoomQuitTo.World);
            };
            server.Places.Add(session => RoomOf(session));
        }

        public DanceRoom RoomOf(Session session)
        {
            DanceRoom room;
            m_RoomOf.TryGetValue(session, out room);
            return room;
        }

        void OnGetRoomList(Session session, GameMsg_C2S_GetRoomList msg)
        {
            List<DanceRoom> rooms = new List<DanceRoom>();
            foreach (DanceRoom room in m_Rooms.Values)
            {
                if ((msg.m_bAll || (!room.m_bPlaying && room.FreeSeat() >= 0)) && (msg.m_nMode == 0 || msg.m_nMode == room.m_nMode))
                {
                    rooms.Add(room);
                }
            }
            GameMsg_S2C_GetRoomListRes res = new GameMsg_S2C_GetRoomListRes();
            res.m_nCurPage = msg.m_nPage;
            res.m_nTotalCount = (ushort)rooms.Count;
            for (int i = msg.m_nPage * PageSize; i < rooms.Count && i < (msg.m_nPage + 1) * PageSize; i++)
            {
                DanceRoom room = rooms[i];
                RoomBriefInfo brief = new RoomBriefInfo();
                brief.m_nRoomID = room.m_nRoomID;
                brief.m_strRoomName = room.m_strName;
                brief.m_bHasPwd = room.m_strPwd.Length > 0;
                brief.m_nRoomState = (byte)(room.m_bPlaying ? 1 : 0);
                brief.m_nSceneID = room.m_nScene;
                brief.m_nMusicID = room.m_nMusic;
                brief.m_nMode = room.m_nMode;
                brief.m_nLevel = room.m_nLevel;
                brief.m_nPlayerCount = (byte)room.DancerCount;
                res.m_RoomInfoList.Add(brief);
            }
            session.Send(res);
        }

        void OnCreateRoom(Session session, GameMsg_C2S_CreateRoom msg)
        {
            if (session.Role == null || RoomOf(session) != null)
            {
                session.Send(new GameMsg_S2C_CreateRoomFail { m_strError = "Room_AlreadyIn" });
                return;
            }
            DanceRoom room = new DanceRoom();
            room.m_nRoomID = m_nNextRoomID++;
            room.m_strName = msg.m_strRoomName;
            room.m_strPwd = msg.m_strRoomPwd ?? string.Empty;
            room.m_nType = msg.m_nRoomType;
            room.m_nMusic = (short)FirstSong();
            room.m_Host = session;
            m_Rooms[room.m_nRoomID] = room;
            Enter(session, room, false);
        }

        ushort FirstSong()
        {
            // The first song of the table that has stage files (the guide's song has none of its own).
            foreach (CMusicInfo music in m_Server.World.Musics.List)
            {
                if (StageFiles(music).Length > 0)
                {
                    return music.m_nMusicID;
                }
            }
            return 0;
        }

        readonly Random m_Random = new Random();

        ushort RandomSong()
        {
            List<ushort> songs = new List<ushort>();
            foreach (CMusicInfo music in m_Server.World.Musics.List)
            {
                if (StageFiles(music).Length > 0)
                {
                    songs.Add(music.m_nMusicID);
                }
            }
            return songs.Count > 0 ? songs[m_Random.Next(songs.Count)] : (ushort)0;
        }

        string[] StageFiles(CMusicInfo music)
        {
            string dir = Path.Combine(m_Server.World.DataFolder, "res", "Music");
            if (!Directory.Exists(dir) || music.m_strMusicSource.Length == 0)
            {
                return new string[0];
            }
            string[] files = Directory.GetFiles(dir, music.m_strMusicSource + "_*.txt");
            Array.Sort(files, StringComparer.Ordinal);
            return files;
        }

        void OnTryEnterRoom(Session session, GameMsg_C2S_TryEnterRoom msg)
        {
            DanceRoom room;
            m_Rooms.TryGetValue(msg.m_nRoomID, out room);
            if (room != null && room.m_strPwd.Length > 0 && CanEnter(session, room, msg.m_bAudience))
            {
                session.Send(new GameMsg_S2C_RoomRequriePwd { m_nRoomID = room.m_nRoomID });
                return;
            }
            TryEnter(session, room, msg.m_bAudience);
        }

        void OnEnterRoom(Session session, GameMsg_C2S_EnterRoom msg)
        {
            DanceRoom room;
            m_Rooms.TryGetValue(msg.m_nRoomID, out room);
            if (room != null && room.m_strPwd != msg.m_strRoomPwd)
            {
                session.Send(new GameMsg_S2C_EnterRoomFail { m_strError = "Room_WrongPwd" });
                return;
            }
            TryEnter(session, room, msg.m_bAudience);
        }

        /// <summary>
        /// Whom a dancer may invite: the roles in the world in no room.
        /// </summary>
        void OnGetInvitees(Session session, GameMsg_C2S_GetInviteeList msg)
        {
            if (RoomOf(session) == null)
            {
                session.Send(new GameMsg_S2C_GetInviteeListFail());
                return;
            }
            GameMsg_S2C_GetInviteeListSuc res = new GameMsg_S2C_GetInviteeListSuc();
            foreach (Session other in m_Server.InWorld())
            {
                if (other != session && RoomOf(other) == null)
                {
                    Role role = other.Role;
                    res.m_InviteeInfoList.Add(new InviteePlayerInfo { m_nRoleID = role.m_nRoleID, m_strRoleName = role.m_strRoleName, m_nLevel = role.m_nLevel, m_nSex = (byte)role.m_Sex, m_bIsVIP = role.m_nVIPLevel > 0, m_nVIPLevel = (ushort)role.m_nVIPLevel });
                }
            }
            session.Send(res);
        }

        /// <summary>
        /// Each role invited (in the world, in no room) is told; the room keeps the invitation until answered.
        /// </summary>
        void OnInvite(Session session, GameMsg_C2S_InvitePlayer msg)
        {
            DanceRoom room = RoomOf(session);
            if (room == null || room.m_bPlaying)
            {
                session.Send(new GameMsg_S2C_InvitePlayerFail());
                return;
            }
            int nSent = 0;
            foreach (uint nRoleID in msg.mInviteList)
            {
                Session other = m_Server.SessionOf(nRoleID);
                if (other == null || other == session || RoomOf(other) != null)
                {
                    continue;
                }
                room.m_Invited.Add(nRoleID);
                other.Send(new GameMsg_S2C_InviteeNotice { m_nInviterId = session.Role.m_nRoleID, m_strInviterName = session.Role.m_strRoleName, m_bIsVIP = session.Role.m_nVIPLevel > 0, m_nVIPLevel = (ushort)session.Role.m_nVIPLevel, m_nRoomID = room.m_nRoomID, m_nSongMode = room.m_nMode });
                nSent++;
            }
            if (nSent > 0)
            {
                session.Send(new GameMsg_S2C_InvitePlayerSuc());
            }
            else
            {
                session.Send(new GameMsg_S2C_InvitePlayerFail());
            }
        }

        /// <summary>
        /// An invited role accepting comes in as a dancer (no password asked); a refusal just ends the invitation.
        /// </summary>
        void OnInviteeResponse(Session session, GameMsg_C2S_InviteeResponse msg)
        {
            DanceRoom room;
            m_Rooms.TryGetValue(msg.m_nRoomID, out room);
            if (room == null || !room.m_Invited.Remove(session.Role.m_nRoleID))
            {
                if (msg.m_bAccept)
                {
                    session.Send(new GameMsg_S2C_InviteeFail { m_strError = "Room_NotExist" });
                }
                return;
            }
            if (!msg.m_bAccept)
            {
                return;
            }
            string strError = EnterError(session, room, false);
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_InviteeFail { m_strError = strError });
                return;
            }
            Enter(session, room, false);
        }

        /// <summary>
        /// A dancer joins the red or the blue team, or leaves its team (none), while the room is not dancing. The
        /// room is a team room while any of its dancers is in a team: the first to join switches it, the last to
        /// leave switches it back; everyone is told of the switch, the others of the dancer's team.
        /// </summary>
        void OnJoinTeam(Session session, GameMsg_C2S_JoinRoomTeam msg)
        {
            DanceRoom room = RoomOf(session);
            int nSeat = room != null ? room.SeatOf(session) : -1;
            if (nSeat < 0 || room.m_bPlaying || msg.m_TeamType >= (byte)RoomTeamColor.MAX)
            {
                session.Send(new GameMsg_S2C_JoinRoomTeamFail());
                return;
            }
            room.m_Seats[nSeat].m_nTeam = msg.m_TeamType;
            SwitchTeamMode(room);
            session.Send(new GameMsg_S2C_JoinRoomTeamSuc { m_TeamType = msg.m_TeamType });
            GameMsg_S2C_UpdateRoleRoomTeamInfo update = new GameMsg_S2C_UpdateRoleRoomTeamInfo();
            update.m_RoleTeamInfo.m_nRoleID = session.Role.m_nRoleID;
            update.m_RoleTeamInfo.m_eRoomTeamColor = msg.m_TeamType;
            foreach (Session other in room.Everyone())
            {
                if (other != session)
                {
                    other.Send(update);
                }
            }
        }

        bool CanEnter(Session session, DanceRoom room, bool bAudience)
        {
            return EnterError(session, room, bAudience) == null;
        }

        string EnterError(Session session, DanceRoom room, bool bAudience)
        {
            if (session.Role == null || RoomOf(session) != null)
            {
                return "Room_AlreadyIn";
            }
            if (room == null)
            {
                return "Room_NotExist";
            }
            if (!bAudience && room.m_bPlaying)
            {
                return "Room_Playing";
            }
            if (!bAudience && room.FreeSeat() < 0)
            {
                return "Room_Full";
            }
            return null;
        }

        void TryEnter(Session session, DanceRoom room, bool bAudience)
        {
            string strError = EnterError(session, room, bAudience);
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_EnterRoomFail { m_strError = strError });
                return;
            }
            Enter(session, room, bAudience);
        }

        void Enter(Session session, DanceRoom room, bool bAudience)
        {
            if (bAudience)
            {
                room.m_Audience.Add(session);
            }
            else
            {
                room.m_Seats[room.FreeSeat()] = new DanceRoom.Seat { m_Session = session };
            }
            m_RoomOf[session] = room;
            session.Send(new GameMsg_S2C_CreateRoomSuc { m_RoomInfo = WholeInfo(room, session) });
            if (bAudience && room.m_bPlaying)
            {
                session.Send(room.m_Prepare);
            }
            GameMsg_S2C_EnterPlayer enter = new GameMsg_S2C_EnterPlayer { m_PlayerInfo = PlayerInfo(room, session) };
            foreach (Session other in room.Everyone())
            {
                if (other != session)
                {
                    other.Send(enter);
                }
            }
        }

        RoomWholeInfo WholeInfo(DanceRoom room, Session self)
        {
            RoomWholeInfo info = new RoomWholeInfo();
            info.m_nRoomID = room.m_nRoomID;
            info.m_strRoomName = room.m_strName;
            info.m_strRoomPwd = room.m_strPwd;
            info.m_bHasPwd = room.m_strPwd.Length > 0;
            info.m_nRoomType = room.m_nType;
            info.m_nSceneID = room.m_nScene;
            info.m_nMusicID = room.m_nMusic;
            info.m_nMode = room.m_nMode;
            info.m_nLevel = room.m_nLevel;
            info.m_nTeamMode = room.m_nTeamMode;
            int nSeat = room.SeatOf(self);
            info.m_nSelfRoomType = (byte)(nSeat >= 0 ? RoleRoomType.Dancer : RoleRoomType.Audience);
            info.m_nSelfRoomPos = (byte)(nSeat >= 0 ? nSeat : room.m_Audience.IndexOf(self));
            info.m_bIsHost = room.m_Host == self;
            for (int i = 0; i < DanceRoom.SeatCount; i++)
            {
                info.m_DancerPosState.Add((byte)room.m_PosState[i]);
                if (room.m_Seats[i] != null)
                {
                    info.m_Dancers.Add(PlayerInfo(room, room.m_Seats[i].m_Session));
                }
            }
            foreach (Session audience in room.m_Audience)
            {
                info.m_Audiences.Add(PlayerInfo(room, audience));
            }
            return info;
        }

        public RoomPlayerInfo PlayerInfo(DanceRoom room, Session session)
        {
            Role role = session.Role;
            int nSeat = room.SeatOf(session);
            RoomPlayerInfo info = new RoomPlayerInfo();
            info.m_nRoleID = role.m_nRoleID;
            info.m_strRoleName = role.m_strRoleName;
            info.m_nRoleType = (byte)(nSeat >= 0 ? RoleRoomType.Dancer : RoleRoomType.Audience);
            info.m_nRolePos = (byte)(nSeat >= 0 ? nSeat : room.m_Audience.IndexOf(session));
            info.m_nRoleState = (byte)(nSeat >= 0 ? room.m_Seats[nSeat].m_State : RoleRoomState.Wait);
            info.m_bIsHost = room.m_Host == session;
            info.m_nColor = (byte)(nSeat >= 0 ? room.m_Seats[nSeat].m_nTeam : 0);
            info.m_nSex = (byte)role.m_Sex;
            info.m_nSkin = role.m_nSkin;
            info.m_nLevel = role.m_nLevel;
            info.m_bIsVIP = role.m_nVIPLevel > 0;
            info.m_nVIPLevel = (ushort)role.m_nVIPLevel;
            info.m_strDanceGroupName = m_Server.Area<DanceGroupArea>().Title(role, out info.m_nDanceGroupPos, out info.m_nDanceGroupBadgeId, out info.m_nDanceGroupEffectId);
            info.m_ItemPacket = new NetReadBuffer(RoleArea.Packet(DataOut => RoleArea.WriteItems(DataOut, role)));
            info.m_GenePacket = new NetReadBuffer(RoleArea.Packet(DataOut => ItemsArea.WriteGenes(DataOut, role)));
            return info;
        }

        // The room's mode follows its dancers' teams; everyone is told of a switch.
        static void SwitchTeamMode(DanceRoom room)
        {
            byte nTeamMode = (byte)RoomDanceMode.SINGLE;
            foreach (DanceRoom.Seat seat in room.m_Seats)
            {
                if (seat != null && seat.m_nTeam != (byte)RoomTeamColor.NONE)
                {
                    nTeamMode = (byte)RoomDanceMode.TEAM;
                }
            }
            if (nTeamMode != room.m_nTeamMode)
            {
                room.m_nTeamMode = nTeamMode;
                foreach (Session other in room.Everyone())
                {
                    other.Send(new GameMsg_S2C_SwitchRoomTeamModeSuc { m_TeamType = nTeamMode });
                }
            }
        }

        public void Quit(Session session, RoomQuitType type, byte nQuitTo)
        {
            DanceRoom room = RoomOf(session);
            if (room == null)
            {
                if (type == RoomQuitType.Active)
                {
                    session.Send(new GameMsg_S2C_QuitRoomFail());
                }
                return;
            }
            int nSeat = room.SeatOf(session);
            GameMsg_S2C_QuitPlayer quit = new GameMsg_S2C_QuitPlayer();
            quit.m_nQuitType = (byte)type;
            quit.m_nRoleRoomType = (byte)(nSeat >= 0 ? RoleRoomType.Dancer : RoleRoomType.Audience);
            quit.m_nRoleRoomPos = (byte)(nSeat >= 0 ? nSeat : room.m_Audience.IndexOf(session));
            if (nSeat >= 0)
            {
                room.m_Seats[nSeat] = null;
                if (!room.m_bPlaying)
                {
                    SwitchTeamMode(room);
                }
            }
            room.m_Audience.Remove(session);
            m_RoomOf.Remove(session);
            if (type != RoomQuitType.Logout)
            {
                session.Send(new GameMsg_S2C_QuitRoomSuc { m_nQuitType = (byte)type, m_nQuitTo = nQuitTo });
            }
            if (room.DancerCount == 0)
            {
                // A room without dancers closes; its audience leaves with it.
                m_Rooms.Remove(room.m_nRoomID);
                foreach (Session audience in new List<Session>(room.m_Audience))
                {
                    m_RoomOf.Remove(audience);
                    audience.Send(new GameMsg_S2C_QuitRoomSuc { m_nQuitType = (byte)RoomQuitType.NoRoom, m_nQuitTo = (byte)RoomQuitTo.Lobby });
                }
                return;
            }
            if (room.m_Host == session)
            {
                // The first dancer left becomes the host.
                foreach (DanceRoom.Seat seat in room.m_Seats)
                {
                    if (seat != null)
                    {
                        room.m_Host = seat.m_Session;
                        quit.m_strRoomPwd = room.m_strPwd;
                        break;
                    }
                }
            }
            int nHostSeat = room.SeatOf(room.m_Host);
            quit.m_nHostRoomType = (byte)RoleRoomType.Dancer;
            quit.m_nHostRoomPos = (byte)nHostSeat;
            quit.m_nHostRoomState = (byte)room.m_Seats[nHostSeat].m_State;
            foreach (Session other in room.Everyone())
            {
                other.Send(quit);
            }
            if (room.m_bPlaying)
            {
                CheckLoaded(room);
                CheckEnded(room);
            }
        }

        void OnChangeMusic(Session session, GameMsg_C2S_ChangeMusicInfo msg)
        {
            DanceRoom room = RoomOf(session);
            CMusicInfo music = m_Server.World.Musics.Get((uint)msg.m_nMusic);
            if (room == null || room.m_Host != session || room.m_bPlaying || (music == null && msg.m_nMusic != 0))
            {
                session.Send(new GameMsg_S2C_ChangeMusicInfoFail());
                return;
            }
            room.m_nScene = msg.m_nScene;
            room.m_nMusic = msg.m_nMusic;
            room.m_nMode = msg.m_nMode;
            room.m_nLevel = msg.m_nLevel;
            GameMsg_S2C_ChangeMusicInfoSuc suc = new GameMsg_S2C_ChangeMusicInfoSuc { m_nScene = room.m_nScene, m_nMusic = room.m_nMusic, m_nMode = room.m_nMode, m_nLevel = room.m_nLevel };
            foreach (Session other in room.Everyone())
            {
                other.Send(suc);
            }
        }

        void SendState(DanceRoom room, int nSeat)
        {
            GameMsg_S2C_ChangeRoleRoomStateSuc state = new GameMsg_S2C_ChangeRoleRoomStateSuc();
            state.m_nRoleRoomType = (byte)RoleRoomType.Dancer;
            state.m_nRoleRoomPos = (byte)nSeat;
            state.m_nRoleRoomState = (byte)room.m_Seats[nSeat].m_State;
            foreach (Session other in room.Everyone())
            {
                other.Send(state);
            }
        }

        void SetState(Session session, RoleRoomState state)
        {
            DanceRoom room = RoomOf(session);
            int nSeat = room != null ? room.SeatOf(session) : -1;
            if (nSeat >= 0 && !room.m_bPlaying)
            {
                room.m_Seats[nSeat].m_State = state;
                SendState(room, nSeat);
            }
        }

        void OnReady(Session session, GameMsg_C2S_ReadyRoom msg)
        {
            DanceRoom room = RoomOf(session);
            int nSeat = room != null ? room.SeatOf(session) : -1;
            if (nSeat < 0 || room.m_bPlaying)
            {
                return;
            }
            DanceRoom.Seat seat = room.m_Seats[nSeat];
            seat.m_State = seat.m_State == RoleRoomState.Ready ? RoleRoomState.Wait : RoleRoomState.Ready;
            SendState(room, nSeat);
        }

        void OnStart(Session session, GameMsg_C2S_StartRoom msg)
        {
            DanceRoom room = RoomOf(session);
            bool bAllReady = room != null && room.m_Host == session && !room.m_bPlaying;
            CMusicInfo music = room != null ? m_Server.World.Musics.Get(room.m_nMusic != 0 ? (uint)room.m_nMusic : RandomSong()) : null;
            byte[] stage = music != null ? Stage(music, room.m_nMode) : null;
            if (bAllReady)
            {
                foreach (DanceRoom.Seat seat in room.m_Seats)
                {
                    bAllReady &= seat == null || seat.m_Session == session || seat.m_State == RoleRoomState.Ready;
                    // A team room dances only when each of its dancers is in a team.
                    bAllReady &= seat == null || room.m_nTeamMode != (byte)RoomDanceMode.TEAM || seat.m_nTeam != (byte)RoomTeamColor.NONE;
                }
            }
            if (!bAllReady || stage == null)
            {
                session.Send(new GameMsg_S2C_StartRoomFail());
                return;
            }
            Begin(room, music, stage, null);
        }

        /// <summary>
        /// The dance starts: every dancer is made ready to load and told the stage (PrepareRoom, or PrepareMatch with
        /// the room itself when matched automatically).
        /// </summary>
        void Begin(DanceRoom room, CMusicInfo music, byte[] stage, Func<Session, GameMsgBase> matched)
        {
            room.m_bPlaying = true;
            room.m_bStarted = false;
            room.m_nPlayMusic = (short)music.m_nMusicID;
            GameMsg_S2C_PrepareRoom prepare = new GameMsg_S2C_PrepareRoom();
            prepare.m_nScene = room.m_nScene;
            prepare.m_nMusic = room.m_nPlayMusic;
            prepare.m_nMode = room.m_nMode;
            prepare.m_nLevel = room.m_nLevel;
            prepare.m_szStage = stage;
            prepare.m_strCheckKey = Guid.NewGuid().ToString("N");
            prepare.m_CountDownTime = CountDownSeconds;
            room.m_strCheckKey = prepare.m_strCheckKey;
            room.m_Prepare = prepare;
            foreach (DanceRoom.Seat seat in room.m_Seats)
            {
                if (seat != null)
                {
                    seat.m_State = RoleRoomState.ToStart;
                    seat.m_nMark = 0;
                    seat.m_nSpecial = 0;
                    seat.m_nRate = 0;
                    seat.m_bEnded = false;
                    Array.Clear(seat.m_Ranks, 0, seat.m_Ranks.Length);
                }
            }
            foreach (Session other in room.Everyone())
            {
                other.Send(matched != null ? matched(other) : prepare);
            }
        }

        /// <summary>
        /// Quick play: a role waits for another asking for the same mode; two waiting are put in a new room and
        /// start at once. One alone after a while dances alone.
        /// </summary>
        void OnApplyMatch(Session session, GameMsg_C2S_ApplyMatch msg)
        {
            if (session.Role == null || RoomOf(session) != null || m_Waiting.Exists(w => w.Key == session))
            {
                return;
            }
            KeyValuePair<Session, byte> other = m_Waiting.Find(w => w.Value == msg.m_nMode);
            if (other.Key != null)
            {
                m_Waiting.Remove(other);
                Match(msg.m_nMode, 0, null, other.Key, session);
                return;
            }
            KeyValuePair<Session, byte> waiting = new KeyValuePair<Session, byte>(session, msg.m_nMode);
            m_Waiting.Add(waiting);
            m_Server.After(MatchWaitSeconds, () =>
            {
                if (m_Waiting.Remove(waiting) && session.Role != null)
                {
                    Match(waiting.Value, 0, null, session);
                }
            });
        }

        /// <summary>
        /// The dancers in a new room of that type, started at once: told by PrepareMatch, or (entered given) by
        /// the message entered makes of the room and then PrepareRoom. Null when no song has a stage.
        /// </summary>
        public DanceRoom Match(byte nMode, byte nType, Func<RoomWholeInfo, GameMsgBase> entered, params Session[] dancers)
        {
            CMusicInfo music = m_Server.World.Musics.Get(RandomSong());
            byte[] stage = music != null ? Stage(music, nMode) : null;
            if (stage == null)
            {
                return null;
            }
            DanceRoom room = new DanceRoom();
            room.m_nRoomID = m_nNextRoomID++;
            room.m_strName = dancers[0].Role.m_strRoleName;
            room.m_nType = nType;
            room.m_nMode = nMode;
            room.m_nMusic = 0;
            room.m_Host = dancers[0];
            m_Rooms[room.m_nRoomID] = room;
            for (int i = 0; i < dancers.Length; i++)
            {
                room.m_Seats[i] = new DanceRoom.Seat { m_Session = dancers[i] };
                m_RoomOf[dancers[i]] = room;
            }
            if (entered != null)
            {
                foreach (Session dancer in dancers)
                {
                    dancer.Send(entered(WholeInfo(room, dancer)));
                }
                Begin(room, music, stage, null);
                return room;
            }
            Begin(room, music, stage, dancer => new GameMsg_S2C_PrepareMatch
            {
                m_RoomInfo = WholeInfo(room, dancer),
                m_nPlayScene = room.m_nScene,
                m_nPlayMusic = room.m_nPlayMusic,
                m_nPlayMode = room.m_nMode,
                m_nPlayLevel = room.m_nLevel,
                m_strCheckKey = room.m_strCheckKey,
                m_szStage = stage,
            });
            return room;
        }

        /// <summary>
        /// The dancers go into a new room of that type and start the song at once, each told by start(room, dancer,
        /// stage file). With ended (another area's dance, not listed in the lobby) the room closes when all have
        /// ended, and ended gives the result from the room's marks. Null when the song has no stage file.
        /// </summary>
        public DanceRoom Play(byte nType, CMusicInfo music, byte nMode, byte nLevel, Func<DanceRoom, Session, byte[], GameMsgBase> start, Action<DanceRoom> ended, params Session[] dancers)
        {
            byte[] stage = music != null ? Stage(music, nMode) : null;
            if (stage == null)
            {
                return null;
            }
            DanceRoom room = new DanceRoom();
            room.m_nRoomID = m_nNextRoomID++;
            room.m_strName = dancers[0].Role.m_strRoleName;
            room.m_nType = nType;
            room.m_nMode = nMode;
            room.m_nLevel = nLevel;
            room.m_Host = dancers[0];
            room.m_Ended = ended;
            for (int i = 0; i < dancers.Length; i++)
            {
                room.m_Seats[i] = new DanceRoom.Seat { m_Session = dancers[i] };
                m_RoomOf[dancers[i]] = room;
            }
            Begin(room, music, stage, dancer => start(room, dancer, stage));
            return room;
        }

        /// <summary>
        /// The song's stage file for the mode (by the mode's name; the song's first one when the mode has no
        /// file of its own), or null when the song has none.
        /// </summary>
        byte[] Stage(CMusicInfo music, byte nMode)
        {
            string[] files = StageFiles(music);
            if (files.Length == 0)
            {
                return null;
            }
            string strMode = Enum.GetName(typeof(SongMode), (int)nMode);
            foreach (string file in files)
            {
                if (strMode != null && Path.GetFileNameWithoutExtension(file) == music.m_strMusicSource + "_" + strMode)
                {
                    return File.ReadAllBytes(file);
                }
            }
            return File.ReadAllBytes(files[0]);
        }

        void OnLoading(Session session, GameMsg_C2S_LoadingStartRoomProgress msg)
        {
            DanceRoom room = RoomOf(session);
            if (room == null || !room.m_bPlaying)
            {
                return;
            }
            int nSeat = room.SeatOf(session);
            if (nSeat >= 0)
            {
                room.m_Seats[nSeat].m_nRate = msg.m_nRate;
            }
            else if (msg.m_nRate >= 100 && room.m_bStarted)
            {
                // A spectator whose match has loaded after the dance started starts it now.
                session.Send(new GameMsg_S2C_StartRoomSuc());
            }
            GameMsg_S2C_LoadingStartRoomProgress progress = new GameMsg_S2C_LoadingStartRoomProgress { m_nRoleID = session.Role.m_nRoleID, m_nRate = msg.m_nRate };
            foreach (Session other in room.Everyone())
            {
                if (other != session)
                {
                    other.Send(progress);
                }
            }
            CheckLoaded(room);
        }

        void CheckLoaded(DanceRoom room)
        {
            foreach (DanceRoom.Seat seat in room.m_Seats)
            {
                if (seat != null && (seat.m_State != RoleRoomState.ToStart || seat.m_nRate < 100))
                {
                    return;
                }
            }
            foreach (DanceRoom.Seat seat in room.m_Seats)
            {
                if (seat != null)
                {
                    seat.m_State = RoleRoomState.Start;
                }
            }
            room.m_bStarted = true;
            foreach (Session other in room.Everyone())
            {
                other.Send(new GameMsg_S2C_StartRoomSuc());
            }
            if (room.m_nMode == (byte)SongMode.HeartBeat)
            {
                m_Server.Area<HeartBeatArea>().Started(room, Stage(m_Server.World.Musics.Get((ushort)room.m_nPlayMusic), room.m_nMode));
            }
        }

        DanceRoom.Seat DancingSeat(Session session, out DanceRoom room, out int nSeat)
        {
            room = RoomOf(session);
            nSeat = room != null ? room.SeatOf(session) : -1;
            return nSeat >= 0 && room.m_bPlaying ? room.m_Seats[nSeat] : null;
        }

        void OnRoundMark(Session session, GameMsg_C2S_ReportRoundMark msg)
        {
            DanceRoom room;
            int nSeat;
            DanceRoom.Seat seat = DancingSeat(session, out room, out nSeat);
            if (seat == null)
            {
                return;
            }
            seat.m_nMark += msg.m_nMark;
            foreach (byte nRank in msg.m_lstRoundRank)
            {
                if (nRank < seat.m_Ranks.Length)
                {
                    seat.m_Ranks[nRank]++;
                }
            }
            GameMsg_S2C_SyncRoundMark sync = new GameMsg_S2C_SyncRoundMark { m_nDancerPos = (byte)nSeat, m_nRound = msg.m_nRound, m_nRank = msg.m_nKeyRank, m_nMark = seat.m_nMark, m_nSpecial = seat.m_nSpecial };
            foreach (Session other in room.Everyone())
            {
                if (other != session)
                {
                    other.Send(sync);
                }
            }
            if (room.m_nMode == (byte)SongMode.HeartBeat)
            {
                m_Server.Area<HeartBeatArea>().Marked(room);
            }
        }

        void OnEffectChange(Session session, GameMsg_C2S_ReportEffectChange msg)
        {
            DanceRoom room;
            int nSeat;
            DanceRoom.Seat seat = DancingSeat(session, out room, out nSeat);
            if (seat == null)
            {
                return;
            }
            seat.m_nMark = msg.m_nMark;
            seat.m_nSpecial = msg.m_nSpecial;
            GameMsg_S2C_SyncEffectState sync = new GameMsg_S2C_SyncEffectState { m_nDancerPos = (byte)nSeat, m_nRound = msg.m_nRound, m_nMark = seat.m_nMark, m_nSpecial = seat.m_nSpecial };
            foreach (Session other in room.Everyone())
            {
                if (other != session)
                {
                    other.Send(sync);
                }
            }
        }

        void OnEnd(Session session, GameMsg_C2S_EndRoom msg)
        {
            DanceRoom room;
            int nSeat;
            DanceRoom.Seat seat = DancingSeat(session, out room, out nSeat);
            if (seat == null)
            {
                return;
            }
            seat.m_bEnded = true;
            seat.m_State = RoleRoomState.ToEnd;
            CheckEnded(room);
        }

        void CheckEnded(DanceRoom room)
        {
            foreach (DanceRoom.Seat seat in room.m_Seats)
            {
                if (seat != null && !seat.m_bEnded)
                {
                    return;
                }
            }
            if (room.m_Ended != null)
            {
                room.m_bPlaying = false;
                foreach (Session dancer in room.Everyone())
                {
                    m_RoomOf.Remove(dancer);
                }
                room.m_Ended(room);
                return;
            }
            if (room.m_nMode == (byte)SongMode.HeartBeat)
            {
                m_Server.Area<HeartBeatArea>().Ended(room);
                m_Server.Area<HeartBeatArea>().Marked(room);
            }
            const int n = DanceRoom.SeatCount;
            GameMsg_S2C_EndRoomSuc end = new GameMsg_S2C_EndRoomSuc();
            end.m_szDancerPlace = new byte[n];
            end.m_szDancerGrade = new byte[n];
            end.m_szDancerMark = new uint[n];
            end.m_szDancerExp = new uint[n];
            end.m_szDancerPerfect = new ushort[n];
            end.m_szDancerCool = new ushort[n];
            end.m_szDancerGood = new ushort[n];
            end.m_szDancerBad = new ushort[n];
            end.m_szDancerMiss = new ushort[n];
            end.m_szDancerSpecial = new ushort[n];
            // A team room's marks: each team's (red, then blue) is the sum of its dancers'.
            end.m_szDanceTeamMark = new uint[room.m_nTeamMode == (byte)RoomDanceMode.TEAM ? (int)RoomTeamColor.MAX - 1 : 0];
            foreach (DanceRoom.Seat seat in room.m_Seats)
            {
                if (seat != null && seat.m_nTeam != (byte)RoomTeamColor.NONE && end.m_szDanceTeamMark.Length > 0)
                {
                    end.m_szDanceTeamMark[seat.m_nTeam - 1] += seat.m_nMark;
                }
            }
            for (int i = 0; i < n; i++)
            {
                DanceRoom.Seat seat = room.m_Seats[i];
                if (seat == null)
                {
                    continue;
                }
                byte nPlace = 1;
                foreach (DanceRoom.Seat other in room.m_Seats)
                {
                    if (other != null && other.m_nMark > seat.m_nMark)
                    {
                        nPlace++;
                    }
                }
                end.m_szDancerPlace[i] = nPlace;
                end.m_szDancerMark[i] = seat.m_nMark;
                end.m_szDancerPerfect[i] = seat.m_Ranks[(int)BeatResultRank.Perfect];
                end.m_szDancerCool[i] = seat.m_Ranks[(int)BeatResultRank.Cool];
                end.m_szDancerGood[i] = seat.m_Ranks[(int)BeatResultRank.Good];
                end.m_szDancerBad[i] = seat.m_Ranks[(int)BeatResultRank.Bad];
                end.m_szDancerMiss[i] = seat.m_Ranks[(int)BeatResultRank.Miss];
                end.m_szDancerSpecial[i] = (ushort)Math.Max(0, Math.Min(ushort.MaxValue, seat.m_nSpecial));
                end.m_szDancerGrade[i] = (byte)Grade(seat);
                // Experience (the game ships no figures): 100 for the dance, a tenth of the mark, and 10 for each place
                // above the last; with LevExp.bytes (100 at level 1, 20 more a level) a few dances reach level 5.
                uint nExp = 100 + seat.m_nMark / 10 + (uint)(n - nPlace) * 10;
                end.m_szDancerExp[i] = nExp;
                seat.m_Session.Role.m_nExp += nExp;
                if (m_Server.World.LevelUp(seat.m_Session.Role))
                {
                    seat.m_Session.Send(new GameMsg_S2C_RefreshLevel { nLevel = seat.m_Session.Role.m_nLevel, nExp = seat.m_Session.Role.m_nExp });
                    // The quests the new level opens or completes: the game's mission list is filled from the list.
                    m_Server.Area<QuestsArea>().SendList(seat.m_Session);
                }
                else
                {
                    seat.m_Session.Send(new GameMsg_S2C_RefreshExp { nExp = seat.m_Session.Role.m_nExp });
                }
                seat.m_Session.Role.Get<ActivityLog>().m_nSongs++;
                seat.m_State = RoleRoomState.End;
            }
            if (room.m_nMode == (byte)SongMode.HeartBeat)
            {
                m_Server.Area<HeartBeatArea>().Marks(room, end.m_HeartBeatMarkInfo);
            }
            room.m_bPlaying = false;
            ushort nMusic = (ushort)room.m_nPlayMusic;
            int nPlays;
            m_Server.World.SongPlays.TryGetValue(nMusic, out nPlays);
            m_Server.World.SongPlays[nMusic] = nPlays + 1;
            foreach (Session other in room.Everyone())
            {
                other.Send(end);
            }
            if (DanceEnded != null)
            {
                DanceEnded(room);
            }
            foreach (DanceRoom.Seat seat in room.m_Seats)
            {
                if (seat != null)
                {
                    seat.m_State = RoleRoomState.Wait;
                    // The dancers become each other's play mates.
                    foreach (DanceRoom.Seat mate in room.m_Seats)
                    {
                        if (mate != null && mate != seat)
                        {
                            seat.m_Session.Role.Get<FriendBook>().Met(PlayMate, mate.m_Session.Role.m_nRoleID);
                        }
                    }
                }
            }
        }

        const int PlayMate = 0;

        static RoomDanceGrade Grade(DanceRoom.Seat seat)
        {
            int nNotes = 0;
            foreach (ushort nCount in seat.m_Ranks)
            {
                nNotes += nCount;
            }
            if (nNotes == 0)
            {
                return RoomDanceGrade.D;
            }
            double dScore = (seat.m_Ranks[(int)BeatResultRank.Perfect] + 0.8 * seat.m_Ranks[(int)BeatResultRank.Cool]
                + 0.5 * seat.m_Ranks[(int)BeatResultRank.Good] + 0.2 * seat.m_Ranks[(int)BeatResultRank.Bad]) / nNotes;
            return dScore >= 0.95 ? RoomDanceGrade.SS : dScore >= 0.85 ? RoomDanceGrade.S : dScore >= 0.7 ? RoomDanceGrade.A
                : dScore >= 0.5 ? RoomDanceGrade.B : dScore >= 0.3 ? RoomDanceGrade.C : RoomDanceGrade.D;
        }
    }
}

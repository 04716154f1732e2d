// Stand-in for the game server, live rooms area: the live lobby (its title and rule, the cloths a live room's
// dancers wear, whether the role operates live rooms: a game master does (Server.IsMaster)), the live rooms an
// operator opens for up to four dancers it names, listed six a page and entered by the dancers named (as dancers)
// and by anyone else (as audience); the operator sets the dancers again or sends one back to the audience, opens
// the vote, and closes the room after a count-down; the audience's votes spend vote cards and are counted for each
// dancer. The auditions: roles waiting are matched two at a time (one alone after a while) into an audition room
// of the rooms area, which dances at once; each dancer's mark adds to its audition score, ranked in the list. The
// dancers' hot ranking (the game asks for the whole server's): the roles with hot from votes, hottest first.
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network.Room;

namespace GameServer.Areas
{
    public sealed class LiveRoom
    {
        public uint m_nRoomID;
        public string m_strName = string.Empty;
        public byte m_nMode;
        public string m_strOtherContent = string.Empty;
        public Session m_Operator;
        public readonly uint[] m_Dancers = new uint[DanceRoom.SeatCount];
        public readonly List<Session> m_Present = new List<Session>();
        public readonly Dictionary<Session, byte> m_AudiencePos = new Dictionary<Session, byte>();
        public bool m_bVoteOpen;
        public readonly Dictionary<uint, int> m_Votes = new Dictionary<uint, int>();
    }

    public sealed class LiveRoomArea : IArea
    {
        public const int RequiredLevel = 1;
        public const uint VoteCard = 31030;
        const int PageSize = 6;
        const int CloseSeconds = 3;
        const double AuditionWaitSeconds = 5;

        // A role's audition score and its place in the list before the last change.
        sealed class Audition
        {
            public uint m_nScore;
            public int m_nFormerPlace;
        }

        Server m_Server;
        uint m_nNextRoomID = 1;
        readonly SortedDictionary<uint, LiveRoom> m_Rooms = new SortedDictionary<uint, LiveRoom>();
        readonly Dictionary<Session, LiveRoom> m_RoomOf = new Dictionary<Session, LiveRoom>();
        readonly List<Session> m_Waiting = new List<Session>();
        readonly Dictionary<uint, Audition> m_Auditions = new Dictionary<uint, Audition>();

        public void Register(Server server)
        {
            m_Server = server;
            server.On<GameMsg_C2S_EnterLiveLobby>(OnEnterLobby);
            server.On<GameMsg_C2S_ExitLiveLobby>((session, msg) => m_Waiting.Remove(session));
            server.On<GameMsg_C2S_GetLiveRoomList>(OnGetList);
            server.On<GameMsg_C2S_CreateLiveRoom>(OnCreate);
            server.On<GameMsg_C2S_EnterLiveRoom>(OnEnter);
            server.On<GameMsg_C2S_QuitLiveRoom>(OnQuit);
            server.On<GameMsg_C2S_CloseLiveRoom>(OnClose);
            server.On<GameMsg_C2S_UpdateLiveRoomDancer>(OnUpdateDancers);
            server.On<GameMsg_C2S_SetDancerToAudience>(OnSetToAudience);
            server.On<GameMsg_C2S_OpenVote>(OnOpenVote);
            server.On<GameMsg_C2S_Vote>(OnVote);
            server.On<GameMsg_C2S_LiveRoomJoinAudition>(OnJoinAudition);
            server.On<GameMsg_C2S_LiveRoomCancelAudition>((session, msg) => m_Waiting.Remove(session));
            server.On<GameMsg_C2S_GetLiveRoomAuditionScoreList>(OnGetScoreList);
            server.On<GameMsg_C2S_GetMyAuditionScore>(OnGetMyScore);
            server.On<GameMsg_C2S_GetLiveRoomHotList>(OnGetHotList);
            server.Area<RoomsArea>().DanceEnded += OnDanceEnded;
            server.RoleLeft += session =>
            {
                m_Waiting.Remove(session);
                Leave(session, RoomQuitType.Logout, (byte)RoomQuitTo.World);
            };
            server.Places.Add(session => RoomOf(session));
        }

        LiveRoom RoomOf(Session session)
        {
            LiveRoom room;
            m_RoomOf.TryGetValue(session, out room);
            return room;
        }

        bool IsOperator(Session session)
        {
            return m_Server.IsMaster(session);
        }

        void OnEnterLobby(Session session, GameMsg_C2S_EnterLiveLobby msg)
        {
            Role role = session.Role;
            GameMsg_S2C_EnterLiveLobbyRes res = new GameMsg_S2C_EnterLiveLobbyRes();
            if (role.m_nLevel < RequiredLevel)
            {
                res.m_strError = "EnterLiveLobby_LevelTooLow";
                session.Send(res);
                return;
            }
            res.m_bIsGM = IsOperator(session);
            res.mLiveRoomTitle = "Live Stage";
            res.mLiveRoomRule = "Join the audition: your marks rank you. The best dance live, and the audience votes.";
            res.m_MaleDefaultCloth = WorldArea.FresherSet(m_Server.World, Sex_Type.Male);
            res.m_FemaleDefaultCloth = WorldArea.FresherSet(m_Server.World, Sex_Type.Female);
            session.Send(res);
        }

        void OnGetList(Session session, GameMsg_C2S_GetLiveRoomList msg)
        {
            List<LiveRoom> rooms = new List<LiveRoom>(m_Rooms.Values);
            GameMsg_S2C_GetLiveRoomListRes res = new GameMsg_S2C_GetLiveRoomListRes();
            res.m_nCurPage = msg.m_nPage;
            res.m_nTotalCount = (ushort)rooms.Count;
            for (int i = msg.m_nPage * PageSize; i < rooms.Count && i < (msg.m_nPage + 1) * PageSize; i++)
            {
                LiveRoom room = rooms[i];
                LiveRoomBriefInfo brief = new LiveRoomBriefInfo();
                brief.m_nRoomID = room.m_nRoomID;
                brief.m_nRoomName = room.m_strName;
                brief.m_RoomStatus = (byte)LiveRoomStatus.Idle;
                brief.m_nModeID = room.m_nMode;
                brief.m_nAudienceCount = (ushort)room.m_AudiencePos.Count;
                brief.m_strOtherContent = room.m_strOtherContent;
                foreach (uint nRoleID in room.m_Dancers)
                {
                    Role dancer = nRoleID != 0 ? m_Server.World.FindRole(nRoleID) : null;
                    if (dancer != null)
                    {
                        brief.m_szPlayerName.Add(dancer.m_strRoleName);
                    }
                }
                res.m_RoomInfoList.Add(brief);
            }
            session.Send(res);
        }

        /// <summary>
        /// An operator opens a room for the dancers it names (each must be a role of the world).
        /// </summary>
        void OnCreate(Session session, GameMsg_C2S_CreateLiveRoom msg)
        {
            string strError = null;
            if (!IsOperator(session))
            {
                strError = "CreateLiveRoom_NotOperator";
            }
            else if (m_Server.PlaceOf(session) != null)
            {
                strError = "LiveRoom_AlreadyIn";
            }
            else if (!AllRoles(msg.mPlayerID))
            {
                strError = "LiveRoom_InputInValidID";
            }
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_CreateLiveRoomFail { mErrorString = strError });
                return;
            }
            LiveRoom room = new LiveRoom();
            room.m_nRoomID = m_nNextRoomID++;
            room.m_strName = session.Role.m_strRoleName;
            room.m_nMode = msg.mLiveMode;
            room.m_strOtherContent = msg.m_strOtherContent ?? string.Empty;
            room.m_Operator = session;
            Array.Copy(msg.mPlayerID, room.m_Dancers, room.m_Dancers.Length);
            m_Rooms[room.m_nRoomID] = room;
            Enter(session, room);
        }

        bool AllRoles(uint[] roleIDs)
        {
            foreach (uint nRoleID in roleIDs)
            {
                if (nRoleID != 0 && m_Server.World.FindRole(nRoleID) == null)
                {
                    return false;
                }
            }
            return true;
        }

        void OnEnter(Session session, GameMsg_C2S_EnterLiveRoom msg)
        {
            LiveRoom room;
            m_Rooms.TryGetValue(msg.m_nRoomID, out room);
            string strError = room == null ? "LiveRoom_NotExist" : m_Server.PlaceOf(session) != null || m_Waiting.Contains(session) ? "LiveRoom_AlreadyIn" : null;
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_EnterLiveRoomFail { mErrorString = strError });
                return;
            }
            Enter(session, room);
        }

        void Enter(Session session, LiveRoom room)
        {
            room.m_Present.Add(session);
            m_RoomOf[session] = room;
            if (TypeOf(room, session) == RoleRoomType.Audience)
            {
                byte nPos = 0;
                while (room.m_AudiencePos.ContainsValue(nPos))
                {
                    nPos++;
                }
                room.m_AudiencePos[session] = nPos;
            }
            session.Send(new GameMsg_S2C_CreateLiveRoomSuc { m_RoomInfo = WholeInfo(room, session) });
            RoomPlayerInfo info = PlayerInfo(room, session);
            foreach (Session other in room.m_Present)
            {
                if (other != session)
                {
                    other.Send(info.m_nRoleType == (byte)RoleRoomType.Audience ? (GameMsgBase)new GameMsg_S2C_LiveRoomEnterAudience { m_PlayerInfo = info } : new GameMsg_S2C_LiveRoomEnterPlayer { m_PlayerInfo = info });
                }
            }
        }

        static RoleRoomType TypeOf(LiveRoom room, Session session)
        {
            if (session == room.m_Operator)
            {
                return RoleRoomType.Operator;
            }
            return Array.IndexOf(room.m_Dancers, session.Role.m_nRoleID) >= 0 ? RoleRoomType.Dancer : RoleRoomType.Audience;
        }

        static byte PosOf(LiveRoom room, Session session)
        {
            switch (TypeOf(room, session))
            {
                case RoleRoomType.Dancer: return (byte)Array.IndexOf(room.m_Dancers, session.Role.m_nRoleID);
                case RoleRoomType.Audience: return room.m_AudiencePos[session];
                default: return 0;
            }
        }

        RoomWholeInfo WholeInfo(LiveRoom room, Session self)
        {
            RoomWholeInfo info = new RoomWholeInfo();
            info.m_nRoomID = room.m_nRoomID;
            info.m_strRoomName = room.m_strName;
            info.m_nRoomType = room.m_nMode;
            info.m_nSceneID = 1;
            info.m_nMode = (byte)SongMode.Tradition;
            info.m_nLevel = 1;
            info.m_nSelfRoomType = (byte)TypeOf(room, self);
            info.m_nSelfRoomPos = PosOf(room, self);
            info.m_bIsHost = self == room.m_Operator;
            for (int i = 0; i < DanceRoom.SeatCount; i++)
            {
                info.m_DancerPosState.Add((byte)RoomPosState.Open);
            }
            foreach (Session session in room.m_Present)
            {
                (TypeOf(room, session) == RoleRoomType.Dancer ? info.m_Dancers : info.m_Audiences).Add(PlayerInfo(room, session));
            }
            return info;
        }

        static RoomPlayerInfo PlayerInfo(LiveRoom room, Session session)
        {
            Role role = session.Role;
            RoomPlayerInfo info = new RoomPlayerInfo();
            info.m_nRoleID = role.m_nRoleID;
            info.m_strRoleName = role.m_strRoleName;
            info.m_nRoleType = (byte)TypeOf(room, session);
            info.m_nRolePos = PosOf(room, session);
            info.m_nRoleState = (byte)RoleRoomState.Wait;
            info.m_bIsHost = session == room.m_Operator;
            info.m_nSex = (byte)role.m_Sex;
            info.m_nSkin = role.m_nSkin;
            info.m_nLevel = role.m_nLevel;
            info.m_bIsVIP = role.m_nVIPLevel > 0;
            info.m_nVIPLevel = (ushort)role.m_nVIPLevel;
            info.m_ItemPacket = new NetReadBuffer(RoleArea.Packet(DataOut => RoleArea.WriteItems(DataOut, role)));
            info.m_GenePacket = new NetReadBuffer(RoleArea.Packet(DataOut => ItemsArea.WriteGenes(DataOut, role)));
            return info;
        }

        /// <summary>
        /// Out of a live room; one who went into an audition room leaves it through the rooms area.
        /// </summary>
        void OnQuit(Session session, GameMsg_C2S_QuitLiveRoom msg)
        {
            if (RoomOf(session) != null)
            {
                Leave(session, RoomQuitType.Active, msg.m_nQuitTo);
                return;
            }
            RoomsArea rooms = m_Server.Area<RoomsArea>();
            DanceRoom dance = rooms.RoomOf(session);
            if (dance != null && dance.m_nType == (byte)CreateRoomType.Audition)
            {
                rooms.Quit(session, RoomQuitType.Active, msg.m_nQuitTo);
                return;
            }
            session.Send(new GameMsg_S2C_QuitLiveRoomFail());
        }

        /// <summary>
        /// Everyone in the room hears of the one leaving (itself too, unless it logged out). The room closes with
        /// its operator.
        /// </summary>
        void Leave(Session session, RoomQuitType type, byte nQuitTo)
        {
            LiveRoom room = RoomOf(session);
            if (room == null)
            {
                return;
            }
            GameMsg_S2C_QuitLiveRoomSuc quit = new GameMsg_S2C_QuitLiveRoomSuc();
            quit.m_RoleRoomType = (byte)TypeOf(room, session);
            quit.m_nRolePos = PosOf(room, session);
            quit.m_nRoleID = session.Role.m_nRoleID;
            quit.m_nQuitType = (byte)type;
            quit.m_bQuitTo = nQuitTo;
            foreach (Session other in room.m_Present)
            {
                if (other != session || type != RoomQuitType.Logout)
                {
                    other.Send(quit);
                }
            }
            room.m_Present.Remove(session);
            room.m_AudiencePos.Remove(session);
            m_RoomOf.Remove(session);
            if (session == room.m_Operator && m_Rooms.Remove(room.m_nRoomID))
            {
                CloseNow(room);
            }
        }

        /// <summary>
        /// Everyone left in the room (taken off the list) goes out.
        /// </summary>
        void CloseNow(LiveRoom room)
        {
            foreach (Session other in new List<Session>(room.m_Present))
            {
                Leave(other, RoomQuitType.NoRoom, (byte)RoomQuitTo.World);
            }
        }

        /// <summary>
        /// The operator's room (null, after the failure is sent, when the role operates none).
        /// </summary>
        LiveRoom Operated(Session session, GameMsgBase fail)
        {
            LiveRoom room = RoomOf(session);
            if (room == null || room.m_Operator != session)
            {
                session.Send(fail);
                return null;
            }
            return room;
        }

        void OnClose(Session session, GameMsg_C2S_CloseLiveRoom msg)
        {
            LiveRoom room = Operated(session, new GameMsg_S2C_CloseLiveRoomFail());
            if (room == null)
            {
                return;
            }
            foreach (Session other in room.m_Present)
            {
                other.Send(new GameMsg_S2C_CloseLiveRoomSuc { m_nCountDownTime = CloseSeconds });
            }
            m_Server.After(CloseSeconds, () =>
            {
                if (m_Rooms.Remove(room.m_nRoomID))
                {
                    CloseNow(room);
                }
            });
        }

        void OnUpdateDancers(Session session, GameMsg_C2S_UpdateLiveRoomDancer msg)
        {
            LiveRoom room = Operated(session, new GameMsg_S2C_UpdateLiveRoomDancerFail());
            if (room == null)
            {
                return;
            }
            if (!AllRoles(msg.mDancerRoldId) || Array.IndexOf(msg.mDancerRoldId, session.Role.m_nRoleID) >= 0)
            {
                session.Send(new GameMsg_S2C_UpdateLiveRoomDancerFail());
                return;
            }
            Array.Copy(msg.mDancerRoldId, room.m_Dancers, room.m_Dancers.Length);
            SendDancers(room);
        }

        void OnSetToAudience(Session session, GameMsg_C2S_SetDancerToAudience msg)
        {
            LiveRoom room = Operated(session, new GameMsg_S2C_SetDancerToAudienceFail());
            if (room == null)
            {
                return;
            }
            int nSeat = Array.IndexOf(room.m_Dancers, msg.mDancerRoldId);
            if (msg.mDancerRoldId == 0 || nSeat < 0)
            {
                session.Send(new GameMsg_S2C_SetDancerToAudienceFail());
                return;
            }
            room.m_Dancers[nSeat] = 0;
            SendDancers(room);
        }

        /// <summary>
        /// The dancers changed: the audience seats follow, and each in the room is told its own place, the
        /// dancers, and (the operator) the audience.
        /// </summary>
        void SendDancers(LiveRoom room)
        {
            foreach (Session session in room.m_Present)
            {
                bool bAudience = TypeOf(room, session) == RoleRoomType.Audience;
                if (!bAudience)
                {
                    room.m_AudiencePos.Remove(session);
                }
                else if (!room.m_AudiencePos.ContainsKey(session))
                {
                    byte nPos = 0;
                    while (room.m_AudiencePos.ContainsValue(nPos))
                    {
                        nPos++;
                    }
                    room.m_AudiencePos[session] = nPos;
                }
            }
            foreach (Session session in room.m_Present)
            {
                GameMsg_S2C_UpdateLiveRoomDancerSuc update = new GameMsg_S2C_UpdateLiveRoomDancerSuc();
                update.mSelfRoomType = (byte)TypeOf(room, session);
                update.mIsOperator = session == room.m_Operator;
                foreach (Session other in room.m_Present)
                {
                    RoleRoomType type = TypeOf(room, other);
                    if (type == RoleRoomType.Dancer)
                    {
                        update.mDancerList.Add(PlayerInfo(room, other));
                    }
                    else if (type == RoleRoomType.Audience)
                    {
                        update.mAudienceList.Add(PlayerInfo(room, other));
                    }
                }
                session.Send(update);
            }
        }

        void OnOpenVote(Session session, GameMsg_C2S_OpenVote msg)
        {
            LiveRoom room = Operated(session, new GameMsg_S2C_OpenVoteFail());
            if (room == null)
            {
                return;
            }
            room.m_bVoteOpen = msg.m_OpenVote;
            foreach (Session other in room.m_Present)
            {
                other.Send(new GameMsg_S2C_OpenVoteSuc { m_OpenVote = room.m_bVoteOpen });
            }
        }

        /// <summary>
        /// While the vote is open, one in the room gives a dancer (not itself) votes, a vote card each; the
        /// dancer's hot value grows with them and the room hears each dancer's votes.
        /// </summary>
        void OnVote(Session session, GameMsg_C2S_Vote msg)
        {
            LiveRoom room = RoomOf(session);
            CItemBase cards = session.Role.FindItem(VoteCard);
            Role dancer = m_Server.World.FindRole(msg.m_RoleID);
            if (room == null || !room.m_bVoteOpen || msg.m_RoleID == 0 || Array.IndexOf(room.m_Dancers, msg.m_RoleID) < 0
                || dancer == session.Role || msg.m_VoteNum == 0 || cards == null || cards.m_nCount < msg.m_VoteNum)
            {
                session.Send(new GameMsg_S2C_VoteFail());
                return;
            }
            cards.m_nCount -= (ushort)msg.m_VoteNum;
            Item_Column column = (Item_Column)cards.m_nColumn;
            if (cards.m_nCount == 0)
            {
                session.Role.Column(column).Remove(cards.m_nIndex);
            }
            ItemsArea.SendSlot(session, column, cards.m_nIndex, cards.m_nCount > 0 ? cards : null, VoteCard);
            int nVotes;
            room.m_Votes.TryGetValue(msg.m_RoleID, out nVotes);
            room.m_Votes[msg.m_RoleID] = nVotes + (int)msg.m_VoteNum;
            dancer.m_nHot += msg.m_VoteNum;
            session.Send(new GameMsg_S2C_VoteSuc());
            GameMsg_S2C_DancerVoteInfo info = new GameMsg_S2C_DancerVoteInfo();
            foreach (uint nRoleID in room.m_Dancers)
            {
                if (nRoleID != 0)
                {
                    room.m_Votes.TryGetValue(nRoleID, out nVotes);
                    info.m_ListPlayerHotInfo.Add(new DancerHotInfo { m_RoleId = nRoleID, m_HotCount = nVotes });
                }
            }
            foreach (Session other in room.m_Present)
            {
                other.Send(info);
            }
        }

        /// <summary>
        /// A role (no operator, in no place) waits for an audition; a second one waiting makes the pair dance.
        /// </summary>
        void OnJoinAudition(Session session, GameMsg_C2S_LiveRoomJoinAudition msg)
        {
            string strError = IsOperator(session) ? "JoinAudition_Operator"
                : m_Server.PlaceOf(session) != null || m_Waiting.Contains(session) ? "JoinAudition_AlreadyIn" : null;
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_LiveRoomJoinAutitionFail { m_strError = strError });
                return;
            }
            // One who went elsewhere while waiting waits no more.
            m_Waiting.RemoveAll(other => m_Server.PlaceOf(other) != null);
            if (m_Waiting.Count > 0)
            {
                Session other = m_Waiting[0];
                m_Waiting.RemoveAt(0);
                StartAudition(other, session);
                return;
            }
            m_Waiting.Add(session);
            m_Server.After(AuditionWaitSeconds, () =>
            {
                if (m_Waiting.Remove(session) && session.Role != null && m_Server.PlaceOf(session) == null)
                {
                    StartAudition(session);
                }
            });
        }

        void StartAudition(params Session[] dancers)
        {
            foreach (Session dancer in dancers)
            {
                dancer.Send(new GameMsg_S2C_LiveRoomPrepareAudition());
            }
            DanceRoom room = m_Server.Area<RoomsArea>().Match((byte)SongMode.Audition, (byte)CreateRoomType.Audition,
                info => new GameMsg_S2C_CreateLiveRoomSuc { m_RoomInfo = info }, dancers);
            if (room == null)
            {
                foreach (Session dancer in dancers)
                {
                    dancer.Send(new GameMsg_S2C_LiveRoomJoinAutitionFail { m_strError = "JoinAudition_NoSong" });
                }
            }
        }

        /// <summary>
        /// An audition's marks add to each dancer's score, which the dancer is told with this song's mark.
        /// </summary>
        void OnDanceEnded(DanceRoom room)
        {
            if (room.m_nType != (byte)CreateRoomType.Audition)
            {
                return;
            }
            List<uint> ranking = Ranking();
            foreach (KeyValuePair<uint, Audition> audition in m_Auditions)
            {
                audition.Value.m_nFormerPlace = ranking.IndexOf(audition.Key) + 1;
            }
            foreach (DanceRoom.Seat seat in room.m_Seats)
            {
                if (seat == null)
                {
                    continue;
                }
                Audition audition;
                if (!m_Auditions.TryGetValue(seat.m_Session.Role.m_nRoleID, out audition))
                {
                    audition = new Audition();
                    m_Auditions[seat.m_Session.Role.m_nRoleID] = audition;
                }
                audition.m_nScore += seat.m_nMark;
                seat.m_Session.Send(new GameMsg_S2C_SyncMyAuditionScore { m_TotalScore = (int)audition.m_nScore, m_PerScore = (int)seat.m_nMark });
            }
        }

        /// <summary>
        /// The roles with an audition score, best first.
        /// </summary>
        List<uint> Ranking()
        {
            List<uint> ranking = new List<uint>();
            foreach (KeyValuePair<uint, Audition> audition in m_Auditions)
            {
                if (audition.Value.m_nScore > 0)
                {
                    ranking.Add(audition.Key);
                }
            }
            ranking.Sort((a, b) => b == a ? 0 : m_Auditions[b].m_nScore != m_Auditions[a].m_nScore ? m_Auditions[b].m_nScore.CompareTo(m_Auditions[a].m_nScore) : a.CompareTo(b));
            return ranking;
        }

        /// <summary>
        /// A page of the ranking; the total counts the pages, as the score window reads it.
        /// </summary>
        void OnGetScoreList(Session session, GameMsg_C2S_GetLiveRoomAuditionScoreList msg)
        {
            List<uint> ranking = Ranking();
            GameMsg_S2C_GetLiveRoomAuditionScoreListRes res = new GameMsg_S2C_GetLiveRoomAuditionScoreListRes();
            res.m_nCurPage = msg.m_nPage;
            res.m_nTotalCount = (ushort)((ranking.Count + PageSize - 1) / PageSize);
            for (int i = msg.m_nPage * PageSize; i < ranking.Count && i < (msg.m_nPage + 1) * PageSize; i++)
            {
                Audition audition = m_Auditions[ranking[i]];
                LiveRoomAuditionScoreInfo row = new LiveRoomAuditionScoreInfo();
                row.m_RoleID = ranking[i];
                row.m_RoleName = m_Server.World.FindRole(ranking[i]).m_strRoleName;
                row.m_Place = (ushort)(i + 1);
                row.m_Score = audition.m_nScore;
                row.m_bTide = audition.m_nFormerPlace == 0 || audition.m_nFormerPlace > i + 1 ? LiveRoomAuditionScoreTide.Up
                    : audition.m_nFormerPlace < i + 1 ? LiveRoomAuditionScoreTide.Down : LiveRoomAuditionScoreTide.NoChange;
                res.mLiveRoomHotList.Add(row);
            }
            session.Send(res);
        }

        /// <summary>
        /// A page of the roles with hot, hottest first; the total counts them.
        /// </summary>
        void OnGetHotList(Session session, GameMsg_C2S_GetLiveRoomHotList msg)
        {
            List<Role> ranking = new List<Role>(m_Server.World.Roles).FindAll(role => role.m_nHot > 0);
            ranking.Sort((a, b) => a.m_nHot != b.m_nHot ? b.m_nHot.CompareTo(a.m_nHot) : a.m_nRoleID.CompareTo(b.m_nRoleID));
            GameMsg_S2C_GetLiveRoomHotListRes res = new GameMsg_S2C_GetLiveRoomHotListRes();
            res.m_nCurPage = msg.m_nPage;
            res.m_nTotalCount = (ushort)ranking.Count;
            for (int i = msg.m_nPage * PageSize; i < ranking.Count && i < (msg.m_nPage + 1) * PageSize; i++)
            {
                res.mLiveRoomHotList.Add(new LiveRoomHotInfo { m_RoleID = ranking[i].m_nRoleID, m_RoleName = ranking[i].m_strRoleName, m_Place = (ushort)(i + 1), m_Hot = ranking[i].m_nHot });
            }
            session.Send(res);
        }

        /// <summary>
        /// The role's score and place (0: not ranked); the ranking is kept up to date, so no refresh is due.
        /// </summary>
        void OnGetMyScore(Session session, GameMsg_C2S_GetMyAuditionScore msg)
        {
            Audition audition;
            m_Auditions.TryGetValue(session.Role.m_nRoleID, out audition);
            session.Send(new GameMsg_S2C_GetMyAuditionScore
            {
                m_Score = audition != null ? audition.m_nScore : 0,
                m_Place = Ranking().IndexOf(session.Role.m_nRoleID) + 1,
            });
        }
    }
}

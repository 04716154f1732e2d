// Stand-in for the game server, studio area: the photo studios. A role rents a studio of a theme (the theme's level
// and studio cards, PhotoStudioInfo.bytes) for a while and enters it; it may leave and come back while the time
// lasts, renew it (cards again) or close it. The host invites friends (the theme's most players), who accept and
// come in; the guests get ready, the host starts the group shooting and chooses the curtain and the group pose
// (a pose not owned costs energy cards); everything is told to everyone inside. The host may kick a guest. When
// the time runs out, everyone inside is told and put out.
using System;
using System.Collections.Generic;
using System.IO;
using PrideLor.Client.Common;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Studio;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Studio;

namespace GameServer.Areas
{
    public sealed class PhotoStudio
    {
        public uint m_nID;
        public string m_strName = string.Empty;
        public CStudioThemeInfo m_Theme;
        public Role m_Owner;
        public DateTime m_End;
        public ushort m_nCurtain;
        public StudioState m_State = StudioState.Free;
        // Who is inside, in the order they came (the host first while there), and each guest's state.
        public readonly List<Session> m_Inside = new List<Session>();
        public readonly Dictionary<Session, byte> m_Ready = new Dictionary<Session, byte>();
        public readonly List<uint> m_Invited = new List<uint>();

        public StudioType Type { get { return (StudioType)m_Theme.m_nThemeID; } }

        public int SecondsLeft { get { return Math.Max(0, (int)(m_End - DateTime.UtcNow).TotalSeconds); } }

        public bool IsHost(Session session) { return session.Role == m_Owner; }

        public IEnumerable<Session> Others(Session session)
        {
            foreach (Session other in m_Inside)
            {
                if (other != session)
                {
                    yield return other;
                }
            }
        }
    }

    // The photos a role took in studios.
    public sealed class StudioPhotos
    {
        public int m_nCount;
    }

    public sealed class StudioArea : IArea
    {
        const uint StudioCard = 31020;
        const uint EnergyCard = 31021;
        // How long a rent or a renewal lasts, and when before its end the studio is told.
        const int RentSeconds = 30 * 60;
        const int WarnSeconds = 5 * 60;

        // CreateStudioError / TryEnterMyStudioError.
        const byte CreateRoomTypeError = 1, CreateLevelNotEnough = 2, CreateNoItem = 3, CreateHasOwn = 4, CreateInPhotoRoom = 5, CreateInDanceRoom = 6, CreateUnknown = 10;
        const byte EnterNoSuchRoom = 1, EnterInPhotoRoom = 2, EnterInDanceRoom = 3, EnterHasAnother = 6, EnterUnknown = 7;
        // CloseStudioError, KickStudioPlayerError, InviteStudioError, StudioInviteeResponseError.
        const byte CloseNotInRoom = 1, CloseNotHost = 2;
        const byte KickNotHost = 1, KickNotInRoom = 2, KickNotThere = 3, KickSelf = 4;
        const byte InviteNotInRoom = 1, InviteNotSupport = 2, InviteNotHost = 3, InviteNotCouple = 4, InviteTooMany = 5, InviteInOtherPlace = 7, InviteSelf = 8, InviteInvalid = 9, InviteInStudio = 10;
        const byte AnswerInDanceRoom = 1, AnswerNoRoom = 3, AnswerFull = 5, AnswerNoInvitation = 6, AnswerInOtherPlace = 7, AnswerStarted = 9;
        // ChangeStudioStateError, StudioPlayerChangeStateError, ChangeStudioBGError, ChangeStudioActionError, RenewStudioError.
        const byte StateNotInRoom = 1, StateNotHost = 2, StateNotAllReady = 3, StateNotExist = 4, StateNotChange = 5;
        const byte PlayerNotInRoom = 1, PlayerRoomStart = 2, PlayerInvalid = 3;
        const byte BGNotInRoom = 1, BGNotHost = 2, BGNoSuch = 4;
        const byte ActionNotInRoom = 1, ActionNotHost = 2, ActionNotStarted = 3, ActionNoSuch = 4, ActionNoItem = 6;
        const byte RenewNoRoom = 1, RenewNotInRoom = 2, RenewNoItem = 4;
        // GameMsg_S2C_StudioClosedNotification's kinds (the tips Studio_Closed_0/1).
        const byte ClosedTimeUp = 0, ClosedByHost = 1;

        Server m_Server;
        uint m_nNextID = 1;
        readonly List<PhotoStudio> m_Studios = new List<PhotoStudio>();
        readonly Dictionary<Session, PhotoStudio> m_StudioOf = new Dictionary<Session, PhotoStudio>();
        readonly StaticDataTable<CStudioThemeInfo> m_Themes = new StaticDataTable<CStudioThemeInfo>();
        readonly StaticDataTable<CStudioBGInfo> m_BGs = new StaticDataTable<CStudioBGInfo>();
        readonly StaticDataTable<CStudioGroupActionInfo> m_Actions = new StaticDataTable<CStudioGroupActionInfo>();

        public void Register(Server server)
        {
            m_Server = server;
            XQFileStream file = new XQFileStream();
            string path = server.World.StaticDir + "PhotoStudioInfo.bytes";
            if (!file.Open(path) || !m_Themes.Load(file, "GameServer studio themes") || !m_BGs.Load(file, "GameServer studio curtains")
                || !m_Actions.Load(file, "GameServer studio poses"))
            {
                throw new InvalidDataException("cannot read " + path);
            }
            file.Close();
            server.On<GameMsg_C2S_GetMyStudioInfo>(OnGetMyStudioInfo);
            server.On<GameMsg_C2S_CreateStudio>(OnCreate);
            server.On<GameMsg_C2S_TryEnterMyStudio>(OnTryEnterMine);
            server.On<GameMsg_C2S_QuitStudio>((session, msg) => Quit(session, true));
            server.On<GameMsg_C2S_CloseStudio>(OnClose);
            server.On<GameMsg_C2S_StudioRenew>(OnRenew);
            server.On<GameMsg_C2S_InviteStudioPlayer>(OnInvite);
            server.On<GameMsg_C2S_InviteeStudioResponse>(OnInviteeResponse);
            server.On<GameMsg_C2S_StudioKickOutPlayer>(OnKick);
            server.On<GameMsg_C2S_StudioChangeState>(OnChangeState);
            server.On<GameMsg_C2S_StudioChangePlayerState>(OnChangePlayerState);
            server.On<GameMsg_C2S_ChangeCurtain>(OnChangeCurtain);
            server.On<GameMsg_C2S_ChangeMovement>(OnChangeMovement);
            server.On<GameMsg_C2S_PressPhotoButtonAction>((session, msg) =>
            {
                if (StudioOf(session) != null)
                {
                    session.Role.Get<StudioPhotos>().m_nCount++;
                }
            });
            server.RoleLeft += session => Quit(session, false);
            server.Places.Add(session => StudioOf(session));
        }

        public PhotoStudio StudioOf(Session session)
        {
            PhotoStudio studio;
            m_StudioOf.TryGetValue(session, out studio);
            return studio;
        }

        PhotoStudio Owned(Role role)
        {
            return m_Studios.Find(studio => studio.m_Owner == role);
        }

        void OnGetMyStudioInfo(Session session, GameMsg_C2S_GetMyStudioInfo msg)
        {
            PhotoStudio studio = Owned(session.Role);
            GameMsg_S2C_GetMyStudioInfoSuc suc = new GameMsg_S2C_GetMyStudioInfoSuc();
            if (studio != null)
            {
                suc.m_StudioID = studio.m_nID;
                suc.m_StudioThemeID = studio.m_Theme.m_nThemeID;
                suc.m_StudioRemainTime = studio.SecondsLeft;
            }
            session.Send(suc);
        }

        /// <summary>
        /// Why the role cannot go into a studio from where it is (0: it can).
        /// </summary>
        byte PlaceError(Session session, byte nInStudio, byte nInDanceRoom, byte nElsewhere)
        {
            object place = m_Server.PlaceOf(session);
            return place == null ? (byte)0 : place is PhotoStudio ? nInStudio : place is DanceRoom ? nInDanceRoom : nElsewhere;
        }

        void OnCreate(Session session, GameMsg_C2S_CreateStudio msg)
        {
            Role role = session.Role;
            CStudioThemeInfo theme = msg.m_nStudioType != 0 ? m_Themes.Get(msg.m_nStudioType) : null;
            byte nError = PlaceError(session, CreateInPhotoRoom, CreateInDanceRoom, CreateUnknown);
            if (nError == 0)
            {
                nError = theme == null ? CreateRoomTypeError : role.m_nLevel < theme.m_RequiredLevel ? CreateLevelNotEnough
                    : Owned(role) != null ? CreateHasOwn : !TakeCards(session, StudioCard, theme.m_nRequiredItemCount) ? CreateNoItem : (byte)0;
            }
            if (nError != 0)
            {
                session.Send(new GameMsg_S2C_CreateStudioFail { m_ErrorType = nError });
                return;
            }
            PhotoStudio studio = new PhotoStudio();
            studio.m_nID = m_nNextID++;
            studio.m_strName = role.m_strRoleName;
            studio.m_Theme = theme;
            studio.m_Owner = role;
            CStudioBGInfo curtain = m_BGs.List.Find(bg => bg.m_nThemeID == theme.m_nThemeID);
            studio.m_nCurtain = curtain != null ? curtain.m_nBGID : (ushort)0;
            m_Studios.Add(studio);
            Extend(studio);
            Enter(session, studio);
        }

        /// <summary>
        /// Takes that many cards of the type from the role's bag (telling it), or answers false when it has fewer.
        /// </summary>
        static bool TakeCards(Session session, uint nType, int nCount)
        {
            if (nCount == 0)
            {
                return true;
            }
            CItemBase cards = session.Role.FindItem(nType);
            if (cards == null || cards.m_nCount < nCount)
            {
                return false;
            }
            for (int i = 0; i < nCount; i++)
            {
                ItemsArea.UseUp(session, cards);
            }
            return true;
        }

        /// <summary>
        /// The rent runs another while; the host hears when it is about to end, and at its end the studio closes.
        /// </summary>
        void Extend(PhotoStudio studio)
        {
            DateTime now = DateTime.UtcNow;
            studio.m_End = (studio.m_End > now ? studio.m_End : now).AddSeconds(RentSeconds);
            DateTime end = studio.m_End;
            m_Server.After(Math.Max(0, studio.SecondsLeft - WarnSeconds), () =>
            {
                if (studio.m_End == end && m_Studios.Contains(studio))
                {
                    GameMsg_S2C_NotifyStudioSoonClose soon = new GameMsg_S2C_NotifyStudioSoonClose { m_Time = studio.SecondsLeft, m_NotifyType = 1 };
                    foreach (Session inside in studio.m_Inside)
                    {
                        inside.Send(soon);
                    }
                }
            });
            m_Server.After(studio.SecondsLeft, () =>
            {
                if (studio.m_End == end && m_Studios.Contains(studio))
                {
                    Close(studio, ClosedTimeUp);
                }
            });
        }

        void OnTryEnterMine(Session session, GameMsg_C2S_TryEnterMyStudio msg)
        {
            PhotoStudio studio = Owned(session.Role);
            byte nError = PlaceError(session, EnterInPhotoRoom, EnterInDanceRoom, EnterUnknown);
            if (nError == 0)
            {
                nError = studio == null ? EnterNoSuchRoom : studio.m_Theme.m_nThemeID != msg.m_StudioType ? EnterHasAnother : (byte)0;
            }
            if (nError != 0)
            {
                session.Send(new GameMsg_S2C_TryEnterMyStudioFail { m_ErrorType = nError });
                return;
            }
            Enter(session, studio);
        }

        void Enter(Session session, PhotoStudio studio)
        {
            if (studio.IsHost(session))
            {
                studio.m_Inside.Insert(0, session);
            }
            else
            {
                studio.m_Inside.Add(session);
            }
            studio.m_Ready[session] = (byte)StudioPlayerState.Free;
            m_StudioOf[session] = studio;
            GameMsg_S2C_EnterStudioSuc enter = new GameMsg_S2C_EnterStudioSuc();
            StudioMsgInfo info = enter.m_StudioMsgInfo;
            info.m_nStudioId = studio.m_nID;
            info.m_strStudioName = studio.m_strName;
            info.m_nStudioType = studio.m_Theme.m_nThemeID;
            info.m_nStudioTimeRemain = studio.SecondsLeft;
            info.m_StudioCurtainID = studio.m_nCurtain;
            foreach (CStudioBGInfo bg in m_BGs.List)
            {
                if (bg.m_nThemeID == studio.m_Theme.m_nThemeID)
                {
                    info.m_OwnedBg.Add(bg.m_nBGID);
                }
            }
            foreach (Session inside in studio.m_Inside)
            {
                info.m_GuestList.Add(Player(studio, inside));
            }
            session.Send(enter);
            GameMsg_S2C_EnterStudioPlayer player = new GameMsg_S2C_EnterStudioPlayer { m_PlayerInfo = Player(studio, session) };
            foreach (Session other in studio.Others(session))
            {
                other.Send(player);
            }
        }

        static StudioMsgPlayer Player(PhotoStudio studio, Session session)
        {
            Role role = session.Role;
            StudioMsgPlayer player = new StudioMsgPlayer();
            player.m_nRoleId = role.m_nRoleID;
            player.m_strRoleName = role.m_strRoleName;
            player.m_nRoleSex = (byte)role.m_Sex;
            player.m_nRoleSkin = role.m_nSkin;
            player.m_bHost = studio.IsHost(session);
            player.m_State = studio.m_Ready[session];
            player.m_bIsVip = role.m_nVIPLevel > 0;
            player.m_VipLevel = (ushort)role.m_nVIPLevel;
            player.m_ItemPacket = new PrideLor.Client.Network.NetReadBuffer(RoleArea.Packet(DataOut => RoleArea.WriteItems(DataOut, role)));
            player.m_GenePacket = new PrideLor.Client.Network.NetReadBuffer(RoleArea.Packet(DataOut => ItemsArea.WriteGenes(DataOut, role)));
            return player;
        }

        /// <summary>
        /// The role goes out of its studio (asked, or leaving the world); the others see it go. The studio stays
        /// open for its time.
        /// </summary>
        void Quit(Session session, bool bAsked)
        {
            PhotoStudio studio = StudioOf(session);
            if (studio == null)
            {
                if (bAsked)
                {
                    session.Send(new GameMsg_S2C_QuitStudioFail());
                }
                return;
            }
            Leave(session, studio);
            if (bAsked)
            {
                session.Send(new GameMsg_S2C_QuitStudioSuc { m_nRoleID = session.Role.m_nRoleID });
            }
        }

        void Leave(Session session, PhotoStudio studio)
        {
            studio.m_Inside.Remove(session);
            studio.m_Ready.Remove(session);
            m_StudioOf.Remove(session);
            GameMsg_S2C_QuitStudioPlayer quit = new GameMsg_S2C_QuitStudioPlayer { m_QuitPlayerId = session.Role.m_nRoleID };
            foreach (Session other in studio.m_Inside)
            {
                other.Send(quit);
            }
        }

        void OnClose(Session session, GameMsg_C2S_CloseStudio msg)
        {
            PhotoStudio studio = StudioOf(session);
            if (studio == null || !studio.IsHost(session))
            {
                session.Send(new GameMsg_S2C_CloseStudioFail { m_ErrorType = studio == null ? CloseNotInRoom : CloseNotHost });
                return;
            }
            Close(studio, ClosedByHost);
        }

        void Close(PhotoStudio studio, byte nWhy)
        {
            m_Studios.Remove(studio);
            foreach (Session inside in studio.m_Inside)
            {
                m_StudioOf.Remove(inside);
                inside.Send(new GameMsg_S2C_StudioClosedNotification { m_CloseType = nWhy });
            }
            studio.m_Inside.Clear();
            studio.m_Ready.Clear();
        }

        void OnRenew(Session session, GameMsg_C2S_StudioRenew msg)
        {
            PhotoStudio studio = Owned(session.Role);
            byte nError = studio == null ? RenewNoRoom : StudioOf(session) != studio ? RenewNotInRoom
                : !TakeCards(session, StudioCard, studio.m_Theme.m_nRenewRequirtedItemCount) ? RenewNoItem : (byte)0;
            if (nError != 0)
            {
                session.Send(new GameMsg_S2C_StudioRenewFail { m_ErrorType = nError });
                return;
            }
            Extend(studio);
            GameMsg_S2C_StudioRenewSuc suc = new GameMsg_S2C_StudioRenewSuc { m_Time = studio.SecondsLeft };
            foreach (Session inside in studio.m_Inside)
            {
                inside.Send(suc);
            }
        }

        /// <summary>
        /// The host asks roles in the world to come: each one asked hears of it, the studio keeps the invitation.
        /// </summary>
        void OnInvite(Session session, GameMsg_C2S_InviteStudioPlayer msg)
        {
            PhotoStudio studio = StudioOf(session);
            byte nError = studio == null ? InviteNotInRoom : studio.Type == StudioType.Single ? InviteNotSupport
                : !studio.IsHost(session) ? InviteNotHost : msg.mInviteList.Count == 0 ? InviteInvalid
                : studio.m_Inside.Count + msg.mInviteList.Count > studio.m_Theme.m_MaxPlayerCount ? InviteTooMany : (byte)0;
            List<Session> invitees = new List<Session>();
            Role partner = session.Role.Get<CoupleState>().m_Partner;
            foreach (uint nRoleID in msg.mInviteList)
            {
                if (nError != 0)
                {
                    break;
                }
                Session other = m_Server.SessionOf(nRoleID);
                nError = other == null ? InviteInvalid : other == session ? InviteSelf
                    : studio.Type == StudioType.Lover && other.Role != partner ? InviteNotCouple
                    : PlaceError(other, InviteInStudio, InviteInOtherPlace, InviteInOtherPlace);
                invitees.Add(other);
            }
            if (nError != 0)
            {
                session.Send(new GameMsg_S2C_InviteStudioPlayerFail { m_ErrorType = nError });
                return;
            }
            foreach (Session other in invitees)
            {
                studio.m_Invited.Add(other.Role.m_nRoleID);
                other.Send(new GameMsg_S2C_InviteeStudioNotice { m_nRoomID = studio.m_nID, m_RoomType = studio.m_Theme.m_nThemeID, m_nInviterId = session.Role.m_nRoleID, m_strInviterName = session.Role.m_strRoleName });
            }
            session.Send(new GameMsg_S2C_InviteStudioPlayerSuc());
        }

        void OnInviteeResponse(Session session, GameMsg_C2S_InviteeStudioResponse msg)
        {
            PhotoStudio studio = m_Studios.Find(s => s.m_nID == msg.m_nRoomID);
            bool bInvited = studio != null && studio.m_Invited.Remove(session.Role.m_nRoleID);
            if (!msg.m_bAccept)
            {
                return;
            }
            byte nError = studio == null ? AnswerNoRoom : !bInvited ? AnswerNoInvitation
                : PlaceError(session, AnswerInOtherPlace, AnswerInDanceRoom, AnswerInOtherPlace);
            if (nError == 0)
            {
                nError = studio.m_Inside.Count >= studio.m_Theme.m_MaxPlayerCount ? AnswerFull : studio.m_State == StudioState.Ready ? AnswerStarted : (byte)0;
            }
            if (nError != 0)
            {
                session.Send(new GameMsg_S2C_InviteeStudioResponseFail { m_ErrorType = nError });
                return;
            }
            Enter(session, studio);
        }

        void OnKick(Session session, GameMsg_C2S_StudioKickOutPlayer msg)
        {
            PhotoStudio studio = StudioOf(session);
            Session kicked = studio != null ? studio.m_Inside.Find(s => s.Role.m_nRoleID == msg.m_PlayerRoleId) : null;
            byte nError = studio == null ? KickNotInRoom : !studio.IsHost(session) ? KickNotHost : kicked == session ? KickSelf
                : kicked == null ? KickNotThere : (byte)0;
            if (nError != 0)
            {
                session.Send(new GameMsg_S2C_StudioKickOutPlayerFail { m_ErrorType = nError });
                return;
            }
            Leave(kicked, studio);
            kicked.Send(new GameMsg_S2C_QuitStudioSuc { m_nRoleID = kicked.Role.m_nRoleID });
            session.Send(new GameMsg_S2C_StudioKickOutPlayerSuc { m_PlayerRoleId = msg.m_PlayerRoleId });
        }

        /// <summary>
        /// The host starts the group shooting (every guest ready) or stops it.
        /// </summary>
        void OnChangeState(Session session, GameMsg_C2S_StudioChangeState msg)
        {
            PhotoStudio studio = StudioOf(session);
            StudioState state = (StudioState)msg.m_StudioState;
            byte nError = studio == null ? StateNotInRoom : !studio.IsHost(session) ? StateNotHost
                : state != StudioState.Free && state != StudioState.Ready ? StateNotExist : state == studio.m_State ? StateNotChange : (byte)0;
            if (nError == 0 && state == StudioState.Ready)
            {
                foreach (Session guest in studio.Others(session))
                {
                    nError = studio.m_Ready[guest] != (byte)StudioPlayerState.Ready ? StateNotAllReady : nError;
                }
            }
            if (nError != 0)
            {
                session.Send(new GameMsg_S2C_StudioChangeStateFail { m_ErrorType = nError });
                return;
            }
            studio.m_State = state;
            session.Send(new GameMsg_S2C_StudioChangeStateSuc { m_StudioState = (byte)state });
            ToOthers(studio, session, new GameMsg_S2C_NotifyChangeStudioState { m_StudioState = (byte)state });
        }

        static void ToOthers(PhotoStudio studio, Session session, PrideLor.Client.Network.GameMsgBase msg)
        {
            foreach (Session other in studio.Others(session))
            {
                other.Send(msg);
            }
        }

        /// <summary>
        /// A guest gets ready or not, while the shooting has not started.
        /// </summary>
        void OnChangePlayerState(Session session, GameMsg_C2S_StudioChangePlayerState msg)
        {
            PhotoStudio studio = StudioOf(session);
            byte nError = studio == null ? PlayerNotInRoom : studio.m_State == StudioState.Ready ? PlayerRoomStart
                : msg.m_State > (byte)StudioPlayerState.Ready ? PlayerInvalid : (byte)0;
            if (nError != 0)
            {
                session.Send(new GameMsg_S2C_StudioChangePlayerStateFail { m_ErrorType = nError });
                return;
            }
            studio.m_Ready[session] = msg.m_State;
            session.Send(new GameMsg_S2C_StudioChangePlayerStateSuc { m_State = msg.m_State });
            ToOthers(studio, session, new GameMsg_S2C_NotifyStudioPlayerState { m_nRoleID = session.Role.m_nRoleID, m_nRoleState = msg.m_State });
        }

        void OnChangeCurtain(Session session, GameMsg_C2S_ChangeCurtain msg)
        {
            PhotoStudio studio = StudioOf(session);
            CStudioBGInfo bg = m_BGs.Get(msg.m_CurtainIndex);
            byte nError = studio == null ? BGNotInRoom : !studio.IsHost(session) ? BGNotHost
                : bg == null || bg.m_nThemeID != studio.m_Theme.m_nThemeID ? BGNoSuch : (byte)0;
            if (nError != 0)
            {
                session.Send(new GameMsg_S2C_ChangeCurtainFail { m_ErrorType = nError });
                return;
            }
            studio.m_nCurtain = bg.m_nBGID;
            session.Send(new GameMsg_S2C_ChangeCurtainSuc { m_CurtainIndex = (byte)bg.m_nBGID });
            ToOthers(studio, session, new GameMsg_S2C_NotifyChangeCurtain { m_CurtainIndex = (byte)bg.m_nBGID });
        }

        /// <summary>
        /// The host plays a group pose of the theme while shooting; each play costs the pose's energy cards.
        /// </summary>
        void OnChangeMovement(Session session, GameMsg_C2S_ChangeMovement msg)
        {
            PhotoStudio studio = StudioOf(session);
            CStudioGroupActionInfo action = m_Actions.Get(msg.m_bMovementID);
            byte nError = studio == null ? ActionNotInRoom : !studio.IsHost(session) ? ActionNotHost
                : studio.m_State != StudioState.Ready ? ActionNotStarted
                : action == null || action.m_nThemeID != studio.m_Theme.m_nThemeID ? ActionNoSuch
                : !TakeCards(session, EnergyCard, action.m_nConsumeItemCount) ? ActionNoItem : (byte)0;
            if (nError != 0)
            {
                session.Send(new GameMsg_S2C_ChangeMovementFail { m_ErrorType = nError });
                return;
            }
            session.Send(new GameMsg_S2C_ChangeMovementSuc { m_bMovementID = msg.m_bMovementID });
            ToOthers(studio, session, new GameMsg_S2C_NotifyChangeMovement { m_bMovementID = msg.m_bMovementID });
        }
    }
}

// Stand-in for the game server, friends area: a friend request reaches the other role (at once when it is in the
// world, else kept for its next login's "Notification" packet), accepting makes both friends, and friends and the
// blacklist come with each login (the blacklist is one of the three things world entry waits for), and a role coming
// into the world or leaving it is told to its friends there (its entry online or offline), as is a new friend's
// entry to both roles; finding roles
// by id or name, a role's card, notes on friends, the roles met lately (danced or whispered with) and those nearby
// (the nearby setting on at entry);
// the roles recommended as friends (roles in the world that are neither friends nor blacklisted, as many as the
// window asks for (its refresh count), in turn: refresh type 0 shows the list as it stands, type 1 moves on to the
// next roles, at most five times a day and ten seconds apart).
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network.Player;

namespace GameServer.Areas
{
    /// <summary>
    /// A role's friends (with what each calls the other), blacklist, and the requests waiting for its answer.
    /// </summary>
    public sealed class FriendBook
    {
        public sealed class Link
        {
            public byte m_nCallBy;     // what the friend calls this role
            public byte m_nCallTo;     // what this role calls the friend
            public string m_strNotes = string.Empty;
        }

        public readonly Dictionary<uint, Link> m_Friends = new Dictionary<uint, Link>();
        public readonly List<uint> m_Black = new List<uint>();
        // The roles met lately: danced with in a room (FriendTempType.PlayMate 0) and whispered with (ChatMate 1).
        public readonly List<uint>[] m_Mates = { new List<uint>(), new List<uint>() };
        // Where the role's device last said it is (longitude, latitude); 0, 0 until it says.
        public float m_fX;
        public float m_fY;

        /// <summary>
        /// Puts the role first among the mates of the kind (the last 20 are kept).
        /// </summary>
        public void Met(int nKind, uint nRoleID)
        {
            List<uint> mates = m_Mates[nKind];
            mates.Remove(nRoleID);
            mates.Insert(0, nRoleID);
            if (mates.Count > 20)
            {
                mates.RemoveAt(20);
            }
        }
        // Requests from others: the applicant and what it asked to be called.
        public readonly Dictionary<uint, Link> m_Applications = new Dictionary<uint, Link>();
        // The friend recommendation: where the turn of roles stands, the refreshes left on that day, the next one's time.
        public int m_nRecommendFrom;
        public int m_nRefreshes = FriendsArea.RefreshesADay;
        public DateTime m_RefreshDay = DateTime.UtcNow.Date;
        public DateTime m_NextRefresh = DateTime.MinValue;
    }

    public sealed class FriendsArea : IArea
    {
        const byte RelationFriend = 1;
        public const int RefreshesADay = 5;
        const int RefreshSeconds = 10;

        Server m_Server;

        public void Register(Server server)
        {
            m_Server = server;
            server.On<GameMsg_C2S_FriendApplication>(OnApply);
            server.On<GameMsg_C2S_AcceptApplication>(OnAccept);
            server.On<GameMsg_C2S_RefuseApplication>(OnRefuse);
            server.On<GameMsg_C2S_RemoveFriend>(OnRemove);
            server.On<GameMsg_C2S_AddBlackList>(OnAddBlack);
            server.On<GameMsg_C2S_RemoveBlackList>(OnRemoveBlack);
            server.On<GameMsg_C2S_AddBlackFriend>(OnBlackFriend);
            server.On<GameMsg_C2S_GetBlackListOnlineInfo>((session, msg) =>
            {
                GameMsg_S2C_GetBlackListOnlineInfoSuc res = new GameMsg_S2C_GetBlackListOnlineInfoSuc();
                foreach (uint nRoleID in session.Role.Get<FriendBook>().m_Black)
                {
                    res.list.Add(OnlineInfo(session.Role, nRoleID));
                }
                session.Send(res);
            });
            server.On<GameMsg_C2S_GetTempListPlayerOnlineInfo>((session, msg) =>
            {
                GameMsg_S2C_GetTempListPlayerOnlineInfoSuc res = new GameMsg_S2C_GetTempListPlayerOnlineInfoSuc { m_nListType = msg.m_nListType };
                if (msg.m_nListType < 2)
                {
                    foreach (uint nRoleID in session.Role.Get<FriendBook>().m_Mates[msg.m_nListType])
                    {
                        res.list.Add(OnlineInfo(session.Role, nRoleID));
                    }
                }
                session.Send(res);
            });
            server.On<GameMsg_C2S_ReworkFriendNotes>((session, msg) =>
            {
                FriendBook.Link link;
                if (session.Role.Get<FriendBook>().m_Friends.TryGetValue(msg.m_nSelectRoleID, out link))
                {
                    link.m_strNotes = msg.m_strNotes;
                    session.Send(new GameMsg_S2C_UpdateFriendInfo { m_FriendInfo = OnlineInfo(session.Role, msg.m_nSelectRoleID) });
                }
            });
            server.On<GameMsg_C2S_FindPlayer>(OnFindPlayer);
            server.On<GameMsg_C2S_UpdateLBSPositon>((session, msg) =>
            {
                FriendBook book = session.Role.Get<FriendBook>();
                book.m_fX = msg.m_fX;
                book.m_fY = msg.m_fY;
            });
            server.On<GameMsg_C2S_GetNearbyPlayers>(OnNearby);
            server.On<GameMsg_C2S_GetRecommendFriends>(OnRecommend);
            server.On<GameMsg_C2S_AskPlayerInfo>((session, msg) =>
            {
                Role other = m_Server.World.FindRole(msg.m_nRoleID);
                if (other != null)
                {
                    session.Send(new GameMsg_S2C_AskPlayInfo { pPlayerCardInfo = Card(other) });
                }
            });
            // Friend requests that came while the role was away (MsgBoxData's order), and the news keys.
            server.LoginPackets += (role, packets) => packets["Notification"] = RoleArea.Packet(DataOut =>
            {
                Dictionary<uint, FriendBook.Link> asked = role.Get<FriendBook>().m_Applications;
                DataOut.PutUShort((ushort)asked.Count);
                foreach (KeyValuePair<uint, FriendBook.Link> entry in asked)
                {
                    Role from = m_Server.World.FindRole(entry.Key);
                    DataOut.PutUInt(from.m_nRoleID);
                    DataOut.PutString(from.m_strRoleName);
                    DataOut.PutByte(entry.Value.m_nCallBy);
                    DataOut.PutByte(entry.Value.m_nCallTo);
                    DataOut.PutBool(from.m_nVIPLevel > 0);
                    DataOut.PutUShort((ushort)from.m_nVIPLevel);
                }
                m_Server.Area<SocialArea>().WriteInfoKeys(DataOut);
            });
            server.LoginPackets += (role, packets) => packets["Notification"] = RoleArea.Packet(DataOut =>
            {
                // Friend requests made while away, then the news keys.
                FriendBook book = role.Get<FriendBook>();
                DataOut.PutUShort((ushort)book.m_Applications.Count);
                foreach (KeyValuePair<uint, FriendBook.Link> application in book.m_Applications)
                {
                    Role applicant = m_Server.World.FindRole(application.Key);
                    DataOut.PutUInt(applicant.m_nRoleID);
                    DataOut.PutString(applicant.m_strRoleName);
                    DataOut.PutByte(application.Value.m_nCallBy);
                    DataOut.PutByte(application.Value.m_nCallTo);
                    DataOut.PutBool(applicant.m_nVIPLevel > 0);
                    DataOut.PutUShort((ushort)applicant.m_nVIPLevel);
                }
                m_Server.Area<SocialArea>().WriteInfoKeys(DataOut);
            });
            server.RoleEntered += OnRoleEntered;
            server.RoleLeft += session => TellFriends(session.Role, false);
        }

        void OnRoleEntered(Session session)
        {
            FriendBook book = session.Role.Get<FriendBook>();
            GameMsg_S2C_BlackList black = new GameMsg_S2C_BlackList();
            foreach (uint nRoleID in book.m_Black)
            {
                FriendMsgInfo info = MsgInfo(session.Role, nRoleID);
                FriendInfo entry = new FriendInfo();
                entry.SetFriendMsgInfo(info);
                black.m_BlackList.Add(entry);
            }
            session.Send(black);

            GameMsg_S2C_GetFrindInfoListResult friends = new GameMsg_S2C_GetFrindInfoListResult();
            friends.m_FriendList = new List<FriendMsgOnlineInfo>();
            foreach (uint nRoleID in book.m_Friends.Keys)
            {
                friends.m_FriendList.Add(OnlineInfo(session.Role, nRoleID));
            }
            session.Send(friends);
            TellFriends(session.Role, true);
            // The role's settings: the nearby page's (GameSettingType.LBS) on, as no request of the game changes it.
            GameMSG_S2C_SendPlayerSetting setting = new GameMSG_S2C_SendPlayerSetting();
            setting.m_data.m_SomePlayerSetting[(byte)GameSettingType.LBS] = 1;
            session.Send(setting);
        }

        /// <summary>
        /// Tells the role's friends in the world that it came in or left: its entry in their friend lists, online or
        /// offline (line -1).
        /// </summary>
        void TellFriends(Role role, bool bOnline)
        {
            foreach (uint nRoleID in role.Get<FriendBook>().m_Friends.Keys)
            {
                Session friend = m_Server.SessionOf(nRoleID);
                if (friend == null || !friend.Role.Get<FriendBook>().m_Friends.ContainsKey(role.m_nRoleID))
                {
                    continue;
                }
                FriendMsgOnlineInfo info = OnlineInfo(friend.Role, role.m_nRoleID);
                if (!bOnline)
                {
                    info.m_nLine = -1;
                    info.m_strLineName = string.Empty;
                }
                friend.Send(new GameMsg_S2C_UpdateFriendInfo { m_FriendInfo = info });
            }
        }

        /// <summary>
        /// The other role as the owner's friend or blacklist entry.
        /// </summary>
        FriendMsgInfo MsgInfo(Role owner, uint nRoleID)
        {
            Role other = m_Server.World.FindRole(nRoleID);
            FriendBook.Link link;
            owner.Get<FriendBook>().m_Friends.TryGetValue(nRoleID, out link);
            FriendMsgInfo info = new FriendMsgInfo();
            info.m_nRoleID = other.m_nRoleID;
            info.m_strName = other.m_strRoleName;
            info.m_strNotes = link != null ? link.m_strNotes : string.Empty;
            info.m_nSex = (byte)other.m_Sex;
            info.m_nLevel = other.m_nLevel;
            info.m_nRelationType = link != null ? RelationFriend : (byte)0;
            info.m_bCallBy = link != null ? link.m_nCallBy : (byte)0;
            info.m_bCallTo = link != null ? link.m_nCallTo : (byte)0;
            info.m_bIsVIP = other.m_nVIPLevel > 0;
            info.m_nVIPLevel = (ushort)other.m_nVIPLevel;
            return info;
        }

        FriendMsgOnlineInfo OnlineInfo(Role owner, uint nRoleID)
        {
            FriendMsgInfo info = MsgInfo(owner, nRoleID);
            bool bOnline = m_Server.SessionOf(nRoleID) != null;
            FriendMsgOnlineInfo online = new FriendMsgOnlineInfo();
            online.m_nRoleID = info.m_nRoleID;
            online.m_strName = info.m_strName;
            online.m_strNotes = info.m_strNotes;
            online.m_nSex = info.m_nSex;
            online.m_nLevel = info.m_nLevel;
            online.m_nLine = bOnline ? 1 : -1;
            online.m_strLineName = bOnline ? "Line 1" : string.Empty;
            online.m_nRoomID = 0;
            online.m_bState = 0;
            online.m_nRelationType = info.m_nRelationType;
            online.m_bCallBy = info.m_bCallBy;
            online.m_bCallTo = info.m_bCallTo;
            online.m_bIsVIP = info.m_bIsVIP;
            online.m_nVIPLevel = info.m_nVIPLevel;
            return online;
        }

        void OnApply(Session session, GameMsg_C2S_FriendApplication msg)
        {
            Role role = session.Role;
            Role other = m_Server.World.FindRole(msg.m_nRoleID);
            string strError = null;
            if (role == null || other == null)
            {
                strError = "Fri_NoPlayer";
            }
            else if (other == role)
            {
                strError = "Fri_Self";
            }
            else if (role.Get<FriendBook>().m_Friends.ContainsKey(other.m_nRoleID))
            {
                strError = "Fri_AlreadyFriend";
            }
            else if (other.Get<FriendBook>().m_Black.Contains(role.m_nRoleID))
            {
                strError = "Fri_InBlackList";
            }
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_SendFriendApplyFail { m_strError = strError });
                return;
            }
            // The request as the other role sees it: what it is called and what it is asked to call.
            FriendBook.Link asked = new FriendBook.Link { m_nCallBy = msg.m_callTo, m_nCallTo = msg.m_callBy };
            other.Get<FriendBook>().m_Applications[role.m_nRoleID] = asked;
            session.Send(new GameMsg_S2C_SendFriendApplySuc { m_strName = other.m_strRoleName });
            Session otherSession = m_Server.SessionOf(other.m_nRoleID);
            if (otherSession != null)
            {
                GameMsg_S2C_FriendApplication application = new GameMsg_S2C_FriendApplication();
                application.m_bInsertMsgBox = msg.m_bInsertMsgBox;
                application.m_FriendInfo = MsgInfo(other, role.m_nRoleID);
                application.m_FriendInfo.m_bCallBy = asked.m_nCallBy;
                application.m_FriendInfo.m_bCallTo = asked.m_nCallTo;
                otherSession.Send(application);
            }
        }

        void OnAccept(Session session, GameMsg_C2S_AcceptApplication msg)
        {
            Role role = session.Role;
            Role other = m_Server.World.FindRole(msg.m_nRoleID);
            FriendBook book = role != null ? role.Get<FriendBook>() : null;
            if (other == null || book == null || !book.m_Applications.Remove(msg.m_nRoleID))
            {
                session.Send(new GameMsg_S2C_AcceptApplicationFail { m_strError = "Fri_NoApplication" });
                return;
            }
            FriendBook otherBook = other.Get<FriendBook>();
            book.m_Friends[other.m_nRoleID] = new FriendBook.Link { m_nCallBy = msg.m_nCallBy, m_nCallTo = msg.m_nCallTo };
            otherBook.m_Friends[role.m_nRoleID] = new FriendBook.Link { m_nCallBy = msg.m_nCallTo, m_nCallTo = msg.m_nCallBy };
            otherBook.m_Applications.Remove(role.m_nRoleID);
            session.Send(new GameMsg_S2C_AcceptApplicationSuc { m_FriendInfo = MsgInfo(role, other.m_nRoleID) });
            session.Send(new GameMsg_S2C_UpdateFriendInfo { m_FriendInfo = OnlineInfo(role, other.m_nRoleID) });
            Session otherSession = m_Server.SessionOf(other.m_nRoleID);
            if (otherSession != null)
            {
                otherSession.Send(new GameMsg_S2C_NotifyHasBeenAccepted { m_FriendInfo = MsgInfo(other, role.m_nRoleID) });
                otherSession.Send(new GameMsg_S2C_UpdateFriendInfo { m_FriendInfo = OnlineInfo(other, role.m_nRoleID) });
            }
        }

        void OnRefuse(Session session, GameMsg_C2S_RefuseApplication msg)
        {
            if (session.Role == null || !session.Role.Get<FriendBook>().m_Applications.Remove(msg.m_nRoleId))
            {
                session.Send(new GameMsg_S2C_RefuseApplicaionFail { m_strError = "Fri_NoApplication" });
                return;
            }
            session.Send(new GameMsg_S2C_RefuseApplicaionSuc { m_nRoleID = msg.m_nRoleId });
        }

        void OnRemove(Session session, GameMsg_C2S_RemoveFriend msg)
        {
            Role role = session.Role;
            Role other = m_Server.World.FindRole(msg.m_nRoleId);
            if (role == null || other == null || !role.Get<FriendBook>().m_Friends.Remove(msg.m_nRoleId))
            {
                session.Send(new GameMsg_S2C_RemoveFriendFail { m_strError = "Fri_NotFriend" });
                return;
            }
            other.Get<FriendBook>().m_Friends.Remove(role.m_nRoleID);
            session.Send(new GameMsg_S2C_RemoveFriendSuc { m_nRoleId = msg.m_nRoleId });
            Session otherSession = m_Server.SessionOf(other.m_nRoleID);
            if (otherSession != null)
            {
                otherSession.Send(new GameMsg_S2C_HasBeenRemovedFriend { m_nRoleId = role.m_nRoleID });
            }
        }

        /// <summary>
        /// A friend goes on the blacklist: the friendship ends on both sides first.
        /// </summary>
        void OnBlackFriend(Session session, GameMsg_C2S_AddBlackFriend msg)
        {
            Role role = session.Role;
            if (!role.Get<FriendBook>().m_Friends.ContainsKey(msg.m_nRoleID))
            {
                session.Send(new GameMsg_S2C_AddBlackFriendFail { m_strError = "Fri_NotFriend" });
                return;
            }
            OnRemove(session, new GameMsg_C2S_RemoveFriend { m_nRoleId = msg.m_nRoleID });
            OnAddBlack(session, new GameMsg_C2S_AddBlackList { m_nRoleId = msg.m_nRoleID });
        }

        /// <summary>
        /// The roles in the world, nearest first (km on the earth from longitude x and latitude y; a role whose device
        /// told no place, as none here does, stands at 0, 0).
        /// </summary>
        void OnNearby(Session session, GameMsg_C2S_GetNearbyPlayers msg)
        {
            FriendBook mine = session.Role.Get<FriendBook>();
            GameMsg_S2C_NearbyPlayers res = new GameMsg_S2C_NearbyPlayers { m_LBSGetInfoType = msg.m_LBSGetInfoType };
            foreach (Session other in m_Server.InWorld())
            {
                FriendBook book = other.Role.Get<FriendBook>();
                if (other == session)
                {
                    continue;
                }
                FriendBook.Link link;
                mine.m_Friends.TryGetValue(other.Role.m_nRoleID, out link);
                double dLat1 = mine.m_fY * Math.PI / 180, dLat2 = book.m_fY * Math.PI / 180;
                double dLat = dLat2 - dLat1, dLon = (book.m_fX - mine.m_fX) * Math.PI / 180;
                double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(dLat1) * Math.Cos(dLat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
                float fDist = (float)(6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a)));
                res.m_NearbyPlayers.Add(new NearbyPlayer { m_nRoleID = other.Role.m_nRoleID, m_strRoleName = other.Role.m_strRoleName, m_nLevel = other.Role.m_nLevel, m_nVIPLevel = (ushort)other.Role.m_nVIPLevel, m_nSex = (byte)other.Role.m_Sex, m_nLine = 1, m_fDist = fDist, m_fX = book.m_fX, m_fY = book.m_fY, m_callTo = link != null ? link.m_nCallTo : (byte)0 });
            }
            res.m_NearbyPlayers.Sort((a, b) => a.m_fDist.CompareTo(b.m_fDist));
            if (res.m_NearbyPlayers.Count > 50)
            {
                res.m_NearbyPlayers.RemoveRange(50, res.m_NearbyPlayers.Count - 50);
            }
            session.Send(res);
        }

        void OnRecommend(Session session, GameMsg_C2S_GetRecommendFriends msg)
        {
            FriendBook mine = session.Role.Get<FriendBook>();
            DateTime now = DateTime.UtcNow;
            if (mine.m_RefreshDay != now.Date)
            {
                mine.m_RefreshDay = now.Date;
                mine.m_nRefreshes = RefreshesADay;
            }
            List<Session> others = m_Server.InWorld().FindAll(other => other != session && !mine.m_Friends.ContainsKey(other.Role.m_nRoleID) && !mine.m_Black.Contains(other.Role.m_nRoleID));
            RecommendFriendsError error = RecommendFriendsError.RecommendFriendsError_Success;
            if (msg.m_nRefreshType > 1)
            {
                error = RecommendFriendsError.RecommendFriendsError_InvalidType;
            }
            else if (msg.m_nRefreshType == 1 && mine.m_nRefreshes == 0)
            {
                error = RecommendFriendsError.RecommendFriendsError_NotReset;
            }
            else if (msg.m_nRefreshType == 1 && now < mine.m_NextRefresh)
            {
                error = RecommendFriendsError.RecommendFriendsError_InCD;
            }
            else if (msg.m_nRefreshType == 1)
            {
                mine.m_nRefreshes--;
                mine.m_NextRefresh = now.AddSeconds(RefreshSeconds);
                mine.m_nRecommendFrom += Math.Max(msg.m_nRefreshCount, 0);
            }
            GameMsg_S2C_GetRecommendFriendsResult res = new GameMsg_S2C_GetRecommendFriendsResult { m_nErrorType = (byte)error, m_nRefreshChance = (ushort)mine.m_nRefreshes };
            res.m_nRefreshCDTime = now < mine.m_NextRefresh ? (float)(mine.m_NextRefresh - now).TotalSeconds : 0f;
            for (int i = 0; i < others.Count && i < msg.m_nRefreshCount; i++)
            {
                Role other = others[(mine.m_nRecommendFrom + i) % others.Count].Role;
                res.m_ListPlayerInfos.Add(new PlayerInfo { m_nRoleID = other.m_nRoleID, m_strName = other.m_strRoleName, m_nLevel = other.m_nLevel, m_nSex = (byte)other.m_Sex, m_nConstellation = other.m_nConstellation, m_nVIPLevel = (ushort)other.m_nVIPLevel });
            }
            session.Send(res);
        }

        /// <summary>
        /// By id, or by a part of the name (and the sex chosen: 1 male, 2 female).
        /// </summary>
        void OnFindPlayer(Session session, GameMsg_C2S_FindPlayer msg)
        {
            GameMsg_S2C_FindPlayerResult res = new GameMsg_S2C_FindPlayerResult();
            foreach (Role other in m_Server.World.Roles)
            {
                bool bMatch = msg.m_nFindFriendTypeIndex == 0 ? other.m_nRoleID == msg.m_nFindRoleID
                    : msg.m_strFindRoleName.Length > 0 && other.m_strRoleName.IndexOf(msg.m_strFindRoleName, StringComparison.OrdinalIgnoreCase) >= 0
                        && (msg.m_nFindSexIndex == 0 || msg.m_nFindSexIndex == (byte)other.m_Sex);
                if (bMatch && other != session.Role && res.list.Count < 50)
                {
                    res.list.Add(new PlayerInfo { m_nRoleID = other.m_nRoleID, m_strName = other.m_strRoleName, m_nLevel = other.m_nLevel, m_nSex = (byte)other.m_Sex, m_nConstellation = other.m_nConstellation, m_nVIPLevel = (ushort)other.m_nVIPLevel });
                }
            }
            if (res.list.Count == 0)
            {
                session.Send(new GameMsg_S2C_FindPlayerFail { m_strError = "Fri_FindNoPlayer" });
                return;
            }
            session.Send(res);
        }

        /// <summary>
        /// The role's card as others see it: its look, what it wears and wishes for, its couple.
        /// </summary>
        PlayerCardInfo Card(Role other)
        {
            PlayerCardInfo card = new PlayerCardInfo();
            card.m_nRoleID = other.m_nRoleID;
            card.m_strName = other.m_strRoleName;
            card.m_nSex = (byte)other.m_Sex;
            card.m_strBirthDay = other.m_strBirthday;
            card.m_nConstellation = other.m_nConstellation;
            card.m_strSign = other.m_strSignature;
            card.m_bSkin = other.m_nSkin;
            card.m_bVip = (byte)(other.m_nVIPLevel > 0 ? 1 : 0);
            card.m_nVipLev = (byte)other.m_nVIPLevel;
            card.m_nLev = other.m_nLevel;
            card.m_nRenQi = other.m_nHot;
            card.m_nExp = other.m_nExp;
            bool bOnline = m_Server.SessionOf(other.m_nRoleID) != null;
            card.m_nLineId = bOnline ? 1 : -1;
            card.m_strLineName = bOnline ? "Line 1" : string.Empty;
            // The room the role is in (3 while its match plays, else waiting), which the card's find enters.
            DanceRoom room = bOnline ? m_Server.Area<RoomsArea>().RoomOf(m_Server.SessionOf(other.m_nRoleID)) : null;
            if (room != null)
            {
                card.m_nRoomId = (ushort)room.m_nRoomID;
                card.m_nState = (byte)(room.m_bPlaying ? 3 : 1);
            }
            foreach (Item_Column column in new[] { Item_Column.ItemPlayerColumn_DefaultCloth, Item_Column.ItemPlayerColumn_ClothCapsule })
            {
                foreach (CItemBase item in other.Column(column).Values)
                {
                    card.m_ListEquip.Add(item.m_ItemInfo.m_nType);
                }
            }
            foreach (CItemBase item in other.Column(Item_Column.ItemBagColumn_Desire).Values)
            {
                card.m_ListDesire.Add(item.m_ItemInfo.m_nType);
            }
            byte nPos;
            ushort nBadge, nEffect;
            card.m_nDanceGroupId = other.Get<GroupMembership>().m_nGroupID;
            card.m_strDanceGroup = m_Server.Area<DanceGroupArea>().Title(other, out nPos, out nBadge, out nEffect);
            card.m_ItemPacket = new NetReadBuffer(RoleArea.Packet(DataOut => RoleArea.WriteItems(DataOut, other)));
            card.m_GenePacket = new NetReadBuffer(RoleArea.Packet(DataOut => ItemsArea.WriteGenes(DataOut, other)));
            CoupleState couple = other.Get<CoupleState>();
            if (couple.m_Partner != null)
            {
                card.m_nCoupleRoleId = couple.m_Partner.m_nRoleID;
                card.m_strCoupleRoleName = couple.m_Partner.m_strRoleName;
                card.m_nCoupleDate = couple.m_nCoupleDate;
                card.m_nWeddingDate = couple.m_nWeddingDate;
                card.m_nSmallRoleId = Math.Min(other.m_nRoleID, couple.m_Partner.m_nRoleID);
            }
            return card;
        }

        void OnAddBlack(Session session, GameMsg_C2S_AddBlackList msg)
        {
            Role role = session.Role;
            Role other = m_Server.World.FindRole(msg.m_nRoleId);
            FriendBook book = role != null ? role.Get<FriendBook>() : null;
            if (other == null || other == role || book.m_Black.Contains(msg.m_nRoleId))
            {
                session.Send(new GameMsg_S2C_AddBlackListFail { m_strError = "Fri_BlackFail" });
                return;
            }
            book.m_Black.Add(other.m_nRoleID);
            book.m_Applications.Remove(other.m_nRoleID);
            session.Send(new GameMsg_S2C_AddBlackListSuc { m_FriendInfo = MsgInfo(role, other.m_nRoleID) });
        }

        void OnRemoveBlack(Session session, GameMsg_C2S_RemoveBlackList msg)
        {
            if (session.Role == null || !session.Role.Get<FriendBook>().m_Black.Remove(msg.m_nRoleId))
            {
                session.Send(new GameMsg_S2C_RemoveBlackListFail { m_strError = "Fri_NotInBlackList" });
                return;
            }
            session.Send(new GameMsg_S2C_RemoveBlackListSuc { m_nRoleId = msg.m_nRoleId });
        }
    }
}

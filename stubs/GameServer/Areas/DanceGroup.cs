// Stand-in for the game server, dance group area: the world's groups (listed in the group hall, in the order they
// were made; made by CreateDanceGroup, which the hall sends; joined by invitation or by an accepted application,
// which the applicant may withdraw first; left by any member but the leader), each with its record, members, applicants,
// log and unlocked badges and effects. The role's own group comes after each login (GameMsg_S2C_DanceGroupInfo,
// which world entry waits for); what the leader and officers change (announcement, profile, title names, a
// member's position, the leader, the name, the badge, a kick, dismissing after seven days) reaches every member
// online, and what shows over a role's head reaches everyone in the world. Members give the group its resource
// items (contribution), which the group spends to rise a level and the member spends in the group shop (the item
// table's expendables). The entry ceremony: a member's joining announces one for the group's newcomers (every
// member online hears it); the leader holds it, its entry opening the ceremony's room (before that another member's
// entry is refused), which others then enter (a newcomer as a rookie); it starts PrepareSeconds after the leader
// opened it (the rookies listed) and is over ShowSeconds later, when everyone in it is sent back.
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.GeneEffect;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network;
using PrideLor.Client.Network.DanceGroup;
using PrideLor.Client.Network.DanceGroupCeremony;
using PrideLor.Client.Network.Item;

namespace GameServer.Areas
{
    /// <summary>
    /// The group a role belongs to (0 for none), its exchanges in the group shop and its ceremony introduction.
    /// </summary>
    public sealed class GroupMembership
    {
        public uint m_nGroupID;
        public readonly Dictionary<ushort, ushort> m_ShopUses = new Dictionary<ushort, ushort>();
        public string m_strCeremonyIntro = string.Empty;
        public DateTime m_OffAt;
    }

    public sealed class DanceGroupArea : IArea
    {
        // The item types a member gives as the group's resources A, B and C.
        static readonly uint[] s_ResItems = { 31012, 31013, 31014 };
        // Seconds a dismissal waits, and that a cancelled one blocks another (as the dismiss page counts them).
        const int DismissSeconds = 604800;
        const int CancelSeconds = 86400;
        // A time not yet reached ("never"), in the info's seconds since the click.
        const uint Never = 10000000;
        // Exchanges of one good a member may make.
        const ushort ShopLimit = 5;
        // Seconds an application waits for its answer; an application's info carries the seconds it has left (the
        // application page shows them as days, hours and minutes).
        const int ApplySeconds = 604800;
        // Seconds from the opening of the ceremony's room to its start, and from the start to its end.
        public static int PrepareSeconds = 20;
        public static int ShowSeconds = 30;

        sealed class Group
        {
            public readonly MyDanceGroupInfo m_Info = new MyDanceGroupInfo();
            public readonly List<DanceGroupMember> m_Members = new List<DanceGroupMember>();
            public readonly List<ApplyMemberInfo> m_Applies = new List<ApplyMemberInfo>();
            public readonly Dictionary<uint, DateTime> m_ApplyEnds = new Dictionary<uint, DateTime>();
            public readonly List<DanceGroupRecordInfo> m_Records = new List<DanceGroupRecordInfo>();
            public readonly HashSet<uint> m_Invited = new HashSet<uint>();
            public readonly HashSet<ushort> m_Badges = new HashSet<ushort>();
            public readonly HashSet<ushort> m_Effects = new HashSet<ushort>();
            public DateTime m_DismissAt = DateTime.MinValue;
            public DateTime m_CancelAt = DateTime.MinValue;
            // The members who joined since the last ceremony, the ceremony's state (eDanceGroupCeremonyState) and
            // its room once the leader opened it.
            public readonly List<uint> m_Newcomers = new List<uint>();
            public byte m_nCeremonyState = (byte)eDanceGroupCeremonyState.DCS_NONE;
            public CeremonyRoomInfo m_CeremonyRoom;

            public DanceGroupMember Member(uint nRoleID)
            {
                return m_Members.Find(m => m.m_nRoleId == nRoleID);
            }
        }

        Server m_Server;
        readonly Dictionary<uint, Group> m_Groups = new Dictionary<uint, Group>();
        uint m_nNextGroupID = 1;
        readonly StaticDataTable<CTuanhuiBadgeInfo> m_BadgeTable = new StaticDataTable<CTuanhuiBadgeInfo>();
        readonly StaticDataTable<CTuanhuiEffectInfo> m_EffectTable = new StaticDataTable<CTuanhuiEffectInfo>();
        readonly SortedDictionary<ushort, DanceGroupShopItemInfo> m_Shop = new SortedDictionary<ushort, DanceGroupShopItemInfo>();

        public void Register(Server server)
        {
            m_Server = server;
            // The badges and effects are EffectInfo.bytes' first two tables.
            XQFileStream file = new XQFileStream();
            if (file.Open(server.World.StaticDir + "EffectInfo.bytes"))
            {
                m_BadgeTable.Load(file, "GameServer group badges");
                m_EffectTable.Load(file, "GameServer group effects");
                file.Close();
            }
            foreach (CItemInfo info in server.World.Items.List)
            {
                if (!info.IsEquip() && Array.IndexOf(s_ResItems, info.m_nType) < 0)
                {
                    ushort nId = (ushort)(m_Shop.Count + 1);
                    m_Shop[nId] = new DanceGroupShopItemInfo { m_nId = nId, m_itemId = info.m_nType, m_nCount = 1, m_nMatune = -1, m_nExchangeCount = ShopLimit, m_nNeedContributionValue = (ushort)(10 * nId) };
                }
            }

            server.RoleEntered += session =>
            {
                SendInfo(session, 0);
                Group group = GroupOf(session.Role);
                if (group != null)
                {
                    TellMember(group, session.Role.m_nRoleID);
                    if (group.m_nCeremonyState != (byte)eDanceGroupCeremonyState.DCS_NONE)
                    {
                        session.Send(StateOf(group));
                    }
                }
            };
            server.RoleLeft += session =>
            {
                Group group = GroupOf(session.Role);
                if (group != null)
                {
                    session.Role.Get<GroupMembership>().m_OffAt = DateTime.UtcNow;
                    DanceGroupMember member = Refresh(group.Member(session.Role.m_nRoleID));
                    member.m_nState = 0;
                    ToMembers(group, new GameMsg_S2C_UpdateDanceGroupMember { m_MemberInfo = member }, session.Role.m_nRoleID);
                }
            };
            // The same answer to a screen asking again, tagged with the place it asked from.
            server.On<GameMsg_C2S_RequestMyDanceGroup>((session, msg) => SendInfo(session, msg.m_ClickPlace));
            server.On<GameMsg_C2S_CreateDanceGroup>(OnCreate);
            server.On<GameMsg_C2S_InviteDanceGroupMember>(OnInvite);
            server.On<GameMsg_C2S_AcceptDanceGroupMemberInvitation>(OnAccept);
            server.On<GameMsg_C2S_RequestEnterDanceGroup>(OnApply);
            server.On<GameMsg_C2S_CancelRequestEnterDanceGroup>(OnCancelApply);
            server.On<GameMsg_C2S_GetDanceGroupInfoList>(OnGetList);
            server.On<GameMsg_C2S_ExitDanceGroup>(OnExit);
            server.On<GameMsg_C2S_ReplyRequestListEnterDanceGroup>(OnReplyApplies);
            server.On<GameMsg_C2S_GetDanceGroupInfo>(OnGetInfo);
            server.On<GameMsg_C2S_ChangeDanceGroupLeader>(OnChangeLeader);
            server.On<GameMsg_C2S_ChangeDanceGroupTitle>(OnChangeTitle);
            server.On<GameMsg_C2S_KickOutDanceGroupMember>(OnKickOut);
            server.On<GameMsg_C2S_DismissDanceGroup>(OnDismiss);
            server.On<GameMsg_C2S_CancelDismissDanceGroup>(OnCancelDismiss);
            server.On<GameMsg_C2S_UpdateDanceGroupAnnouncement>(OnAnnouncement);
            server.On<GameMsg_C2S_UpdateDanceGroupProfile>(OnProfile);
            server.On<GameMsg_C2S_UpdateDanceGroupTitleName>(OnTitleName);
            server.On<GameMsg_C2S_RequestChangeDanceGroupName>(OnRename);
            server.On<GameMsg_C2S_DanceGroupGetRecords>(OnGetRecords);
            server.On<GameMsg_C2S_RequestContribute>(OnContribute);
            server.On<GameMsg_C2S_RequestUpgradeGroup>(OnUpgrade);
            server.On<GameMsg_C2S_DanceGroupShopGetInfo>(OnShopInfo);
            server.On<GameMsg_C2S_DanceGroupShopExchange>(OnShopExchange);
            server.On<GameMsg_C2S_SelectDanceGroupTuanhui>(OnSelectTuanhui);
            server.On<GameMsg_C2S_UnlockDanceGroupTuanhui>(OnUnlockTuanhui);
            server.On<GameMsg_C2S_SaveDanceGroupTuanhui>(OnSaveTuanhui);
            server.On<GameMsg_C2S_RequestEnterCeremony>(OnEnterCeremony);
            server.On<GameMsg_C2S_SaveCeremonyIntruduction>((session, msg) =>
            {
                session.Role.Get<GroupMembership>().m_strCeremonyIntro = msg.m_strIntruduction;
                session.Send(new GameMsg_S2C_SaveCeremonyIntruductionRes());
            });
        }

        #region the world's groups
        Group GroupOf(Role role)
        {
            Group group;
            m_Groups.TryGetValue(role.Get<GroupMembership>().m_nGroupID, out group);
            return group;
        }

        /// <summary>
        /// What a role's title shows of its group (for the other areas' player records): the group's name (empty for
        /// none), the role's position and the group's badge and effect.
        /// </summary>
        public string Title(Role role, out byte nPosition, out ushort nBadge, out ushort nEffect)
        {
            Group group = GroupOf(role);
            DanceGroupMember member = group != null ? group.Member(role.m_nRoleID) : null;
            nPosition = member != null ? member.m_nPosition : (byte)0;
            nBadge = group != null ? group.m_Info.m_nBadge : (ushort)0;
            nEffect = group != null ? group.m_Info.m_nEffect : (ushort)0;
            return group != null ? group.m_Info.m_strGroupName : string.Empty;
        }

        /// <summary>
        /// The member's entry with what the world holds of its role now.
        /// </summary>
        DanceGroupMember Refresh(DanceGroupMember member)
        {
            Role role = m_Server.World.FindRole(member.m_nRoleId);
            member.m_strRoleName = role.m_strRoleName;
            member.m_nSex = (byte)role.m_Sex;
            member.m_nLevel = role.m_nLevel;
            member.m_bIsVIP = role.m_nVIPLevel > 0;
            member.m_nVIPLevel = (ushort)role.m_nVIPLevel;
            // Online is 1 (as the member lists read it); else the seconds since the role left.
            bool bOnline = m_Server.SessionOf(member.m_nRoleId) != null;
            member.m_nState = (byte)(bOnline ? 1 : 0);
            member.m_nLastOffLineTime = bOnline ? 0 : (uint)Since(role.Get<GroupMembership>().m_OffAt);
            return member;
        }

        /// <summary>
        /// The group's record as a member sees it: the dismiss clocks as seconds since their clicks.
        /// </summary>
        MyDanceGroupInfo Info(Group group)
        {
            MyDanceGroupInfo info = group.m_Info;
            info.m_nLastDismissTime = Since(group.m_DismissAt);
            info.m_nLastCancelDismissTime = Since(group.m_CancelAt);
            info.m_nMaxMemberCount = MaxMembers(info.m_nLevel);
            return info;
        }

        static float Since(DateTime time)
        {
            return time == DateTime.MinValue ? Never : (float)Math.Floor((DateTime.UtcNow - time).TotalSeconds);
        }

        static uint MaxMembers(ushort nLevel)
        {
            return 20u + 10u * nLevel;
        }

        // The resources each of A, B and C must reach for the next level.
        static uint ResMax(ushort nLevel)
        {
            return 100u * nLevel;
        }

        // What the position may do (as the game's MyDanceGroupData.HasPower reads it).
        static bool HasPower(DanceGroupMember member, AuthorityType type)
        {
            switch ((PositionLev)member.m_nPosition)
            {
                case PositionLev.Leader:
                    return true;
                case PositionLev.ViceLeader:
                    return type != AuthorityType.Auth_ChangeLeader && type != AuthorityType.Auth_Dismiss;
                case PositionLev.Operater:
                    return type == AuthorityType.Auth_Briefing || type == AuthorityType.Auth_MemberControl
                        || type == AuthorityType.Auth_Application || type == AuthorityType.Auth_Records;
                default:
                    return type == AuthorityType.Auth_Records;
            }
        }

        /// <summary>
        /// The session's group and its member entry when the member's position may do that; else null.
        /// </summary>
        Group Allowed(Session session, AuthorityType type, out DanceGroupMember member)
        {
            member = null;
            Group group = GroupOf(session.Role);
            if (group == null)
            {
                return null;
            }
            member = group.Member(session.Role.m_nRoleID);
            return HasPower(member, type) ? group : null;
        }

        void ToMembers(Group group, GameMsgBase msg, uint nExceptRoleID = 0)
        {
            foreach (DanceGroupMember member in group.m_Members)
            {
                Session session = member.m_nRoleId != nExceptRoleID ? m_Server.SessionOf(member.m_nRoleId) : null;
                if (session != null)
                {
                    session.Send(msg);
                }
            }
        }

        void ToWorld(GameMsgBase msg)
        {
            foreach (Session session in m_Server.InWorld())
            {
                session.Send(msg);
            }
        }

        void TellMember(Group group, uint nRoleID)
        {
            ToMembers(group, new GameMsg_S2C_UpdateDanceGroupMember { m_MemberInfo = Refresh(group.Member(nRoleID)) });
        }

        void TellBaseInfo(Group group)
        {
            ToMembers(group, new GameMsg_S2C_UpdateDanceGroupBaseInfo { m_MyGroupInfo = Info(group) });
        }

        // What shows over a member's head: its group's name and its position.
        void TellTitle(uint nRoleID, string strGroupName, byte nPosition)
        {
            ToWorld(new GameMsg_S2C_ChangeDanceGroupName { m_nRoleID = nRoleID, m_strDanceGroup = strGroupName });
            ToWorld(new GameMsg_S2C_ChangeDanceGroupMemberInfo { m_nRoleID = nRoleID, m_nPosition = nPosition });
        }

        void Record(Group group, uint nRoleID, string strContent)
        {
            DanceGroupRecordInfo record = new DanceGroupRecordInfo { m_nGroupId = group.m_Info.m_nGroupID, m_nRoleId = nRoleID, m_strContent = strContent, m_nRecordTime = WorldArea.Seconds(DateTime.UtcNow), m_nDay = 1 };
            group.m_Records.Add(record);
            ToMembers(group, new GameMsg_S2C_DanceGroupAddRecrodsNotify { m_Record = record });
        }

        /// <summary>
        /// The role's own group (or none), tagged with the place the screen asked from.
        /// </summary>
        void SendInfo(Session session, ushort nClickPlace)
        {
            GameMsg_S2C_DanceGroupInfo info = new GameMsg_S2C_DanceGroupInfo();
            Group group = GroupOf(session.Role);
            info.m_nGroupID = group != null ? group.m_Info.m_nGroupID : 0;
            info.m_HasDanceGroup = group != null;
            info.m_bIsValid = info.m_HasDanceGroup;
            info.m_ClickPlace = nClickPlace;
            if (group != null)
            {
                info.m_MyGroupInfo = Info(group);
                info.m_ApplyMemberList = Applies(group);
                info.m_DanceGroupMemberList = group.m_Members.ConvertAll(Refresh);
            }
            session.Send(info);
        }

        void SendGroup(Session session, Group group)
        {
            GameMsg_S2C_SendDanceGroupInfo send = new GameMsg_S2C_SendDanceGroupInfo();
            send.m_GroupInfo = Info(group);
            send.m_ApplyMemberList.AddRange(Applies(group));
            send.m_DanceGroupMemberList.AddRange(group.m_Members.ConvertAll(Refresh));
            session.Send(send);
        }

        /// <summary>
        /// The role comes into the group as a junior member: it gets the whole group, the others the new member.
        /// </summary>
        void Join(Group group, Role role, byte nPosition)
        {
            RemoveApply(group, role.m_nRoleID);
            group.m_Invited.Remove(role.m_nRoleID);
            role.Get<GroupMembership>().m_nGroupID = group.m_Info.m_nGroupID;
            DanceGroupMember member = Refresh(new DanceGroupMember { m_nRoleId = role.m_nRoleID, m_nPosition = nPosition });
            group.m_Members.Add(member);
            Session session = m_Server.SessionOf(role.m_nRoleID);
            if (session != null)
            {
                session.Send(new GameMsg_S2C_EnterDanceGroupSuccess { m_nGroupID = group.m_Info.m_nGroupID });
                SendGroup(session, group);
            }
            ToMembers(group, new GameMsg_S2C_AddDanceGroupMember { m_MemberInfo = member }, role.m_nRoleID);
            TellTitle(role.m_nRoleID, group.m_Info.m_strGroupName, nPosition);
            Record(group, role.m_nRoleID, role.m_strRoleName + " joined the group.");
            if (nPosition != (byte)PositionLev.Leader)
            {
                group.m_Newcomers.Add(role.m_nRoleID);
                if (group.m_nCeremonyState == (byte)eDanceGroupCeremonyState.DCS_NONE || group.m_nCeremonyState == (byte)eDanceGroupCeremonyState.DCS_OVER)
                {
                    SetCeremonyState(group, eDanceGroupCeremonyState.DCS_START);
                }
            }
        }

        /// <summary>
        /// The member leaves the group (left, kicked out or the group gone).
        /// </summary>
        void Leave(Group group, uint nRoleID)
        {
            group.m_Members.RemoveAll(m => m.m_nRoleId == nRoleID);
            group.m_Newcomers.Remove(nRoleID);
            Role role = m_Server.World.FindRole(nRoleID);
            role.Get<GroupMembership>().m_nGroupID = 0;
            role.Get<GroupMembership>().m_ShopUses.Clear();
            TellTitle(nRoleID, string.Empty, 0);
        }

        List<ApplyMemberInfo> Applies(Group group)
        {
            foreach (ApplyMemberInfo apply in group.m_Applies)
            {
                apply.m_nExpiredTime = (uint)Math.Max(0, (group.m_ApplyEnds[apply.m_nRoleID] - DateTime.UtcNow).TotalSeconds);
            }
            return group.m_Applies;
        }

        void RemoveApply(Group group, uint nRoleID)
        {
            if (group.m_Applies.RemoveAll(a => a.m_nRoleID == nRoleID) > 0)
            {
                ToMembers(group, new GameMsg_S2C_NotifyRemoveRequestEnter { m_nRoleID = nRoleID });
            }
        }

        bool NameTaken(string strName)
        {
            foreach (Group group in m_Groups.Values)
            {
                if (group.m_Info.m_strGroupName == strName)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region making, joining and leaving
        // Results: 0 made, 1 already in a group, 2 no name or the name is taken.
        void OnCreate(Session session, GameMsg_C2S_CreateDanceGroup msg)
        {
            Role role = session.Role;
            ushort nResult = 0;
            if (GroupOf(role) != null)
            {
                nResult = 1;
            }
            else if (string.IsNullOrEmpty(msg.m_strGroupName) || NameTaken(msg.m_strGroupName))
            {
                nResult = 2;
            }
            session.Send(new GameMsg_S2C_CreateDanceGroupResult { m_nResult = nResult });
            if (nResult != 0)
            {
                return;
            }
            Group group = new Group();
            MyDanceGroupInfo info = group.m_Info;
            info.m_nGroupID = m_nNextGroupID++;
            info.m_strGroupName = msg.m_strGroupName;
            info.m_strProfile = msg.m_GroupIntro;
            info.m_nBadge = msg.m_nGroupLogo;
            info.m_nLeaderRoleID = role.m_nRoleID;
            info.m_strLeaderRoleName = role.m_strRoleName;
            info.m_nLevel = 1;
            info.m_nResAMax = info.m_nResBMax = info.m_nResCMax = ResMax(1);
            info.m_nCreateTime = WorldArea.Seconds(DateTime.UtcNow);
            info.m_bCanRequestEnter = true;
            m_Groups[info.m_nGroupID] = group;
            Join(group, role, (byte)PositionLev.Leader);
        }

        void OnInvite(Session session, GameMsg_C2S_InviteDanceGroupMember msg)
        {
            DanceGroupMember member;
            Group group = Allowed(session, AuthorityType.Auth_Application, out member);
            Session invitee = m_Server.SessionOf(msg.m_nRoleID);
            EInviteDanceGroupMemberResult result = EInviteDanceGroupMemberResult.EInviteDanceGroupMemberResult_Success;
            if (member == null)
            {
                result = EInviteDanceGroupMemberResult.EInviteDanceGroupMemberResult_NoInGroup;
            }
            else if (group == null)
            {
                result = EInviteDanceGroupMemberResult.EInviteDanceGroupMemberResult_NoAuthority;
            }
            else if (group.m_Members.Count >= MaxMembers(group.m_Info.m_nLevel))
            {
                result = EInviteDanceGroupMemberResult.EInviteDanceGroupMemberResult_MaxCount;
            }
            else if (invitee == null)
            {
                result = EInviteDanceGroupMemberResult.EInviteDanceGroupMemberResult_NotInSameLine;
            }
            else if (GroupOf(invitee.Role) != null)
            {
                result = EInviteDanceGroupMemberResult.EInviteDanceGroupMemberResult_InviteeHasGroup;
            }
            else if (invitee.Role.Get<FriendBook>().m_Black.Contains(session.Role.m_nRoleID))
            {
                result = EInviteDanceGroupMemberResult.EInviteDanceGroupMemberResult_InBlackList;
            }
            session.Send(new GameMsg_S2C_InviteDanceGroupMemberResult { m_nError = (ushort)result });
            if (result == EInviteDanceGroupMemberResult.EInviteDanceGroupMemberResult_Success)
            {
                group.m_Invited.Add(msg.m_nRoleID);
                invitee.Send(new GameMsg_S2C_BeInvitedAsDanceGroupMember { m_InviterName = session.Role.m_strRoleName, m_DanceGroupId = group.m_Info.m_nGroupID, m_DanceGroupName = group.m_Info.m_strGroupName });
            }
        }

        void OnAccept(Session session, GameMsg_C2S_AcceptDanceGroupMemberInvitation msg)
        {
            Group group;
            m_Groups.TryGetValue(msg.m_DanceGroupId, out group);
            EAcceptDanceGroupMemberResult result = EAcceptDanceGroupMemberResult.EAcceptDanceGroupMemberResult_Success;
            if (GroupOf(session.Role) != null)
            {
                result = EAcceptDanceGroupMemberResult.EAcceptDanceGroupMemberResult_HasGroup;
            }
            else if (group == null || !group.m_Invited.Contains(session.Role.m_nRoleID))
            {
                result = EAcceptDanceGroupMemberResult.EAcceptDanceGroupMemberResult_GroupNotExist;
            }
            else if (group.m_Members.Count >= MaxMembers(group.m_Info.m_nLevel))
            {
                result = EAcceptDanceGroupMemberResult.EAcceptDanceGroupMemberResult_MaxCount;
            }
            session.Send(new GameMsg_S2C_AcceptDanceGroupMemberInvitationResult { m_nError = (ushort)result });
            if (result == EAcceptDanceGroupMemberResult.EAcceptDanceGroupMemberResult_Success)
            {
                Join(group, session.Role, (byte)PositionLev.JuniorMem);
            }
        }

        // Results: 0 applied, 1 already in a group, 2 no such group or it takes no applications, 3 applied already.
        void OnApply(Session session, GameMsg_C2S_RequestEnterDanceGroup msg)
        {
            Role role = session.Role;
            Group group;
            m_Groups.TryGetValue(msg.m_nGroupID, out group);
            ushort nResult = 0;
            if (GroupOf(role) != null)
            {
                nResult = 1;
            }
            else if (group == null || !group.m_Info.m_bCanRequestEnter)
            {
                nResult = 2;
            }
            else if (group.m_Applies.Exists(a => a.m_nRoleID == role.m_nRoleID))
            {
                nResult = 3;
            }
            session.Send(new GameMsg_S2C_RequestEnterDanceGroupResult { m_nResult = nResult });
            if (nResult == 0)
            {
                ApplyMemberInfo apply = new ApplyMemberInfo { m_nRoleID = role.m_nRoleID, m_strRoleName = role.m_strRoleName, m_nSex = (byte)role.m_Sex, m_nLevel = role.m_nLevel, m_nExpiredTime = ApplySeconds, m_bIsVIP = role.m_nVIPLevel > 0, m_nVIPLevel = (ushort)role.m_nVIPLevel };
                group.m_Applies.Add(apply);
                group.m_ApplyEnds[role.m_nRoleID] = DateTime.UtcNow.AddSeconds(ApplySeconds);
                ToMembers(group, new GameMsg_S2C_NotifyRequestEnterDanceGroup { m_ApplyInfo = apply });
            }
        }

        // Each applicant's answer: 0 done, 1 not allowed to answer, 2 no such application, 3 it has a group now or
        // the group is full.
        void OnReplyApplies(Session session, GameMsg_C2S_ReplyRequestListEnterDanceGroup msg)
        {
            DanceGroupMember member;
            Group group = Allowed(session, AuthorityType.Auth_Application, out member);
            foreach (uint nRoleID in msg.m_nRoleIDList)
            {
                ushort nResult = 0;
                Role applicant = m_Server.World.FindRole(nRoleID);
                if (group == null)
                {
                    nResult = 1;
                }
                else if (applicant == null || !group.m_Applies.Exists(a => a.m_nRoleID == nRoleID))
                {
                    nResult = 2;
                }
                else if (msg.m_bAllow && (GroupOf(applicant) != null || group.m_Members.Count >= MaxMembers(group.m_Info.m_nLevel)))
                {
                    nResult = 3;
                }
                if (nResult == 0 || nResult == 3)
                {
                    RemoveApply(group, nRoleID);
                }
                if (nResult == 0 && msg.m_bAllow)
                {
                    Join(group, applicant, (byte)PositionLev.JuniorMem);
                }
                session.Send(new GameMsg_S2C_ReplyRequestListEnterDanceGroupResult { m_nRoleId = nRoleID, m_nAllowCount = group != null ? (uint)group.m_Members.Count : 0, m_nResult = nResult, m_bAllow = msg.m_bAllow });
            }
        }

        // A group's card (from a role's info card or the group hall): the result, and the group when there is one.
        void OnGetInfo(Session session, GameMsg_C2S_GetDanceGroupInfo msg)
        {
            Group group;
            m_Groups.TryGetValue(msg.m_nGroupID, out group);
            session.Send(new GameMsg_S2C_GetDanceGroupInfoResult { m_nResult = (ushort)(group != null ? 0 : 1) });
            if (group != null)
            {
                session.Send(new GameMsg_S2C_SendSimpleDanceGroupInfo { m_GroupInfo = Card(group, session.Role) });
            }
        }

        /// <summary>
        /// The group as one who is not its member sees it (whether that role applied to it).
        /// </summary>
        DanceGroupInfo Card(Group group, Role role)
        {
            MyDanceGroupInfo info = group.m_Info;
            Role leader = m_Server.World.FindRole(info.m_nLeaderRoleID);
            return new DanceGroupInfo
            {
                m_nGroupID = info.m_nGroupID, m_strGroupName = info.m_strGroupName, m_nLeaderRoleID = info.m_nLeaderRoleID,
                m_strLeaderRoleName = info.m_strLeaderRoleName, m_nGroupLevel = info.m_nLevel, m_nGroupLogoID = info.m_nBadge,
                m_nHonor = info.m_nHonor, m_strGroupIntro = info.m_strProfile, m_strCreateDate = info.m_nCreateTime,
                m_bCanRequestEnter = info.m_bCanRequestEnter, m_bHaveRequest = group.m_Applies.Exists(a => a.m_nRoleID == role.m_nRoleID),
                m_nMemberCount = (ushort)group.m_Members.Count, m_nMaxMemberCount = (ushort)MaxMembers(info.m_nLevel),
                m_bLeaderIsVIP = leader.m_nVIPLevel > 0, m_nLeaderVIPLevel = (ushort)leader.m_nVIPLevel, m_nEffectID = info.m_nEffect,
            };
        }

        // The group hall's page: the groups in the order they were made, from the begin index on.
        void OnGetList(Session session, GameMsg_C2S_GetDanceGroupInfoList msg)
        {
            GameMsg_S2C_SendDanceGroupInfoList res = new GameMsg_S2C_SendDanceGroupInfoList { m_nBeginIndex = msg.m_nBeginIndex, m_nTotal = (uint)m_Groups.Count };
            int nIndex = 0;
            foreach (Group group in new SortedDictionary<uint, Group>(m_Groups).Values)
            {
                if (nIndex >= msg.m_nBeginIndex && res.m_GroupInfoList.Count < msg.m_nCount)
                {
                    DanceGroupInfo card = Card(group, session.Role);
                    card.m_index = nIndex;
                    res.m_GroupInfoList.Add(card);
                }
                nIndex++;
            }
            res.m_nCount = (ushort)res.m_GroupInfoList.Count;
            session.Send(res);
        }

        // Results: 0 the application is withdrawn, 1 there is none to that group.
        void OnCancelApply(Session session, GameMsg_C2S_CancelRequestEnterDanceGroup msg)
        {
            Group group;
            m_Groups.TryGetValue(msg.m_nGroupID, out group);
            bool bApplied = group != null && group.m_Applies.Exists(a => a.m_nRoleID == session.Role.m_nRoleID);
            session.Send(new GameMsg_S2C_CancelRequestEnterDanceGroupResult { m_nResult = (ushort)(bApplied ? 0 : 1) });
            if (bApplied)
            {
                RemoveApply(group, session.Role.m_nRoleID);
            }
        }

        // A member leaves its group. Results: 0 left, 1 not in a group, 2 the leader (it hands the lead on or
        // dismisses the group instead).
        void OnExit(Session session, GameMsg_C2S_ExitDanceGroup msg)
        {
            Role role = session.Role;
            Group group = GroupOf(role);
            ushort nResult = (ushort)(group == null ? 1 : group.m_Info.m_nLeaderRoleID == role.m_nRoleID ? 2 : 0);
            session.Send(new GameMsg_S2C_ExitDanceGroupResult { m_nResult = nResult });
            if (nResult != 0)
            {
                return;
            }
            ToMembers(group, new GameMsg_S2C_RemoveDanceGroupMember { m_nRoleID = role.m_nRoleID }, role.m_nRoleID);
            Leave(group, role.m_nRoleID);
            Record(group, role.m_nRoleID, role.m_strRoleName + " left the group.");
        }

        // Results: 0 done, 1 not the leader, 2 not a member of the group (or the leader itself).
        void OnChangeLeader(Session session, GameMsg_C2S_ChangeDanceGroupLeader msg)
        {
            DanceGroupMember leader;
            Group group = Allowed(session, AuthorityType.Auth_ChangeLeader, out leader);
            DanceGroupMember heir = group != null && msg.m_nNewLeaderID != session.Role.m_nRoleID ? group.Member(msg.m_nNewLeaderID) : null;
            session.Send(new GameMsg_S2C_ChangeDanceGroupLeaderResult { m_nResult = (ushort)(group == null ? 1 : heir == null ? 2 : 0) });
            if (heir == null)
            {
                return;
            }
            // The former leader takes the heir's position.
            leader.m_nPosition = heir.m_nPosition;
            heir.m_nPosition = (byte)PositionLev.Leader;
            group.m_Info.m_nLeaderRoleID = heir.m_nRoleId;
            group.m_Info.m_strLeaderRoleName = Refresh(heir).m_strRoleName;
            TellMember(group, leader.m_nRoleId);
            TellMember(group, heir.m_nRoleId);
            TellBaseInfo(group);
            TellTitle(leader.m_nRoleId, group.m_Info.m_strGroupName, leader.m_nPosition);
            TellTitle(heir.m_nRoleId, group.m_Info.m_strGroupName, heir.m_nPosition);
            Record(group, heir.m_nRoleId, heir.m_strRoleName + " leads the group now.");
        }

        // Results: 0 done, 1 not allowed (the position must be above the member's and the new one), 2 no such member.
        void OnChangeTitle(Session session, GameMsg_C2S_ChangeDanceGroupTitle msg)
        {
            DanceGroupMember member;
            Group group = Allowed(session, AuthorityType.Auth_MemberControl, out member);
            DanceGroupMember target = group != null ? group.Member(msg.m_nTargetRoleID) : null;
            ushort nResult = 0;
            if (group == null || (target != null && (target.m_nPosition >= member.m_nPosition || msg.m_nNewTitle >= member.m_nPosition)))
            {
                nResult = 1;
            }
            else if (target == null)
            {
                nResult = 2;
            }
            session.Send(new GameMsg_S2C_ChangeDanceGroupTitleResult { m_nResult = nResult });
            if (nResult == 0)
            {
                target.m_nPosition = (byte)msg.m_nNewTitle;
                TellMember(group, target.m_nRoleId);
                ToWorld(new GameMsg_S2C_ChangeDanceGroupMemberInfo { m_nRoleID = target.m_nRoleId, m_nPosition = target.m_nPosition });
            }
        }

        // Results: 0 done, 1 not allowed (the position must be above the member's), 2 no such member.
        void OnKickOut(Session session, GameMsg_C2S_KickOutDanceGroupMember msg)
        {
            DanceGroupMember member;
            Group group = Allowed(session, AuthorityType.Auth_MemberControl, out member);
            DanceGroupMember target = group != null ? group.Member(msg.m_nTargetRoleID) : null;
            ushort nResult = (ushort)(group == null || (target != null && target.m_nPosition >= member.m_nPosition) ? 1 : target == null ? 2 : 0);
            session.Send(new GameMsg_S2C_KickOutDanceGroupMemberResult { m_nResult = nResult });
            if (nResult != 0)
            {
                return;
            }
            Session kicked = m_Server.SessionOf(target.m_nRoleId);
            if (kicked != null)
            {
                kicked.Send(new GameMsg_S2C_KickedOutDanceGroup());
            }
            ToMembers(group, new GameMsg_S2C_RemoveDanceGroupMember { m_nRoleID = target.m_nRoleId }, target.m_nRoleId);
            Leave(group, target.m_nRoleId);
            Record(group, target.m_nRoleId, target.m_strRoleName + " was put out of the group.");
        }

        // Results: 0 the seven days run, 1 not the leader, 2 running already or a cancelled one blocks it still.
        void OnDismiss(Session session, GameMsg_C2S_DismissDanceGroup msg)
        {
            DanceGroupMember leader;
            Group group = Allowed(session, AuthorityType.Auth_Dismiss, out leader);
            ushort nResult = (ushort)(group == null ? 1 : group.m_DismissAt > group.m_CancelAt || Since(group.m_CancelAt) < CancelSeconds ? 2 : 0);
            if (nResult == 0)
            {
                DateTime at = group.m_DismissAt = DateTime.UtcNow;
                m_Server.After(DismissSeconds, () =>
                {
                    if (group.m_DismissAt == at && group.m_CancelAt < at && m_Groups.Remove(group.m_Info.m_nGroupID))
                    {
                        ToMembers(group, new GameMsg_S2C_DanceGroupRemoved());
                        foreach (DanceGroupMember member in group.m_Members.ToArray())
                        {
                            Leave(group, member.m_nRoleId);
                        }
                    }
                });
            }
            session.Send(new GameMsg_S2C_DismissDanceGroupResult { m_nResult = nResult });
            if (nResult == 0)
            {
                TellBaseInfo(group);
            }
        }

        // Results: 0 cancelled, 1 not the leader, 2 no dismissal runs.
        void OnCancelDismiss(Session session, GameMsg_C2S_CancelDismissDanceGroup msg)
        {
            DanceGroupMember leader;
            Group group = Allowed(session, AuthorityType.Auth_Dismiss, out leader);
            ushort nResult = (ushort)(group == null ? 1 : group.m_DismissAt <= group.m_CancelAt ? 2 : 0);
            if (nResult == 0)
            {
                group.m_CancelAt = DateTime.UtcNow;
            }
            session.Send(new GameMsg_S2C_CancelDismissDanceGroupResult { m_nResult = nResult });
            if (nResult == 0)
            {
                TellBaseInfo(group);
            }
        }
        #endregion

        #region what the officers change
        // Results of the changes below: 0 done, 1 the position may not.
        void OnAnnouncement(Session session, GameMsg_C2S_UpdateDanceGroupAnnouncement msg)
        {
            DanceGroupMember member;
            Group group = Allowed(session, AuthorityType.Auth_Briefing, out member);
            session.Send(new GameMsg_S2C_UpdateDanceGroupAnnouncementResult { m_nResult = (ushort)(group == null ? 1 : 0) });
            if (group != null)
            {
                group.m_Info.m_strAnnouncement = msg.m_strAnnouncement;
                ToMembers(group, new GameMsg_S2C_UpdateDanceGroupAnnounce { m_NewAnnounce = msg.m_strAnnouncement });
            }
        }

        void OnProfile(Session session, GameMsg_C2S_UpdateDanceGroupProfile msg)
        {
            DanceGroupMember member;
            Group group = Allowed(session, AuthorityType.Auth_ChangeInfo, out member);
            session.Send(new GameMsg_S2C_UpdateDanceGroupProfileResult { m_nResult = (ushort)(group == null ? 1 : 0) });
            if (group != null)
            {
                group.m_Info.m_strProfile = msg.m_strProfile;
                ToMembers(group, new GameMsg_S2C_UpdateDanceGroupProfile { m_NewProfile = msg.m_strProfile });
            }
        }

        // 2: no such position.
        void OnTitleName(Session session, GameMsg_C2S_UpdateDanceGroupTitleName msg)
        {
            DanceGroupMember member;
            Group group = Allowed(session, AuthorityType.Auth_ChangeInfo, out member);
            ushort nResult = (ushort)(group == null ? 1 : msg.m_nTitle > (ushort)PositionLev.Leader ? 2 : 0);
            session.Send(new GameMsg_S2C_UpdateDanceGroupTitleNameResult { m_nResult = nResult });
            if (nResult != 0)
            {
                return;
            }
            MyDanceGroupInfo info = group.m_Info;
            switch ((PositionLev)msg.m_nTitle)
            {
                case PositionLev.JuniorMem: info.m_nTitleName1 = msg.m_strTitleName; break;
                case PositionLev.SeniorMem: info.m_nTitleName2 = msg.m_strTitleName; break;
                case PositionLev.Operater: info.m_nTitleName3 = msg.m_strTitleName; break;
                case PositionLev.ViceLeader: info.m_nTitleName4 = msg.m_strTitleName; break;
                case PositionLev.Leader: info.m_nTitleName5 = msg.m_strTitleName; break;
            }
            TellBaseInfo(group);
        }

        // Only the leader renames (its position alone may hand over the lead). 2: no name or the name is taken. Every
        // member gets the new name, and everyone in the world the members' new titles.
        void OnRename(Session session, GameMsg_C2S_RequestChangeDanceGroupName msg)
        {
            DanceGroupMember member;
            Group group = Allowed(session, AuthorityType.Auth_ChangeLeader, out member);
            ushort nResult = (ushort)(group == null ? 1 : string.IsNullOrEmpty(msg.m_strNewName) || NameTaken(msg.m_strNewName) ? 2 : 0);
            if (nResult != 0)
            {
                session.Send(new GameMsg_S2C_RequestChangeDanceGroupNameResult { m_nResult = nResult });
                return;
            }
            group.m_Info.m_strGroupName = msg.m_strNewName;
            ToMembers(group, new GameMsg_S2C_RequestChangeDanceGroupNameResult { m_strNewName = msg.m_strNewName });
            foreach (DanceGroupMember other in group.m_Members)
            {
                ToWorld(new GameMsg_S2C_ChangeDanceGroupName { m_nRoleID = other.m_nRoleId, m_strDanceGroup = msg.m_strNewName });
            }
        }

        // The badges (type 1) or effects (2) in id order, each with whether the group has it.
        void OnSelectTuanhui(Session session, GameMsg_C2S_SelectDanceGroupTuanhui msg)
        {
            Group group = GroupOf(session.Role);
            GameMsg_S2C_SelectDanceGroupTuanhuiResult res = new GameMsg_S2C_SelectDanceGroupTuanhuiResult();
            res.m_nErrorCode = (ushort)(group == null ? 1 : 0);
            if (group != null)
            {
                if (msg.m_nType == 2)
                {
                    foreach (CTuanhuiEffectInfo info in m_EffectTable.List)
                    {
                        res.m_idList.Add(info.m_nID);
                        res.m_stateList.Add(group.m_Effects.Contains(info.m_nID));
                    }
                }
                else
                {
                    foreach (CTuanhuiBadgeInfo info in m_BadgeTable.List)
                    {
                        res.m_idList.Add(info.m_nID);
                        res.m_stateList.Add(group.m_Badges.Contains(info.m_nID));
                    }
                }
            }
            session.Send(res);
        }

        // Errors: 1 the position may not, 2 no such badge or effect, 3 unlocked already.
        void OnUnlockTuanhui(Session session, GameMsg_C2S_UnlockDanceGroupTuanhui msg)
        {
            DanceGroupMember member;
            Group group = Allowed(session, AuthorityType.Auth_ChangeInfo, out member);
            HashSet<ushort> owned = group == null ? null : msg.m_nTye == 2 ? group.m_Effects : group.m_Badges;
            bool bKnown = msg.m_nTye == 2 ? m_EffectTable.Get(msg.m_nUnlockId) != null : m_BadgeTable.Get(msg.m_nUnlockId) != null;
            ushort nError = (ushort)(group == null ? 1 : !bKnown ? 2 : owned.Contains(msg.m_nUnlockId) ? 3 : 0);
            if (nError == 0)
            {
                owned.Add(msg.m_nUnlockId);
            }
            session.Send(new GameMsg_S2C_UnlockDanceGroupTuanhuiResult { m_nErrorCode = nError, m_nType = msg.m_nTye, m_nLockId = msg.m_nUnlockId });
        }

        // CHANGE_BADGE_SUCCESS (0) to the one who saved, 9 to the other members (their titles change too),
        // CHANGE_BADGE_FAILED (1) when the position may not or a part is locked.
        void OnSaveTuanhui(Session session, GameMsg_C2S_SaveDanceGroupTuanhui msg)
        {
            DanceGroupMember member;
            Group group = Allowed(session, AuthorityType.Auth_ChangeInfo, out member);
            bool bOwned = group != null
                && (msg.m_nBadgeId == group.m_Info.m_nBadge || group.m_Badges.Contains(msg.m_nBadgeId))
                && (msg.m_nEffectId == group.m_Info.m_nEffect || msg.m_nEffectId == 0 || group.m_Effects.Contains(msg.m_nEffectId));
            if (!bOwned)
            {
                session.Send(new GameMsg_S2C_SaveDanceGroupTuanhuiResult { m_nErrorCode = (ushort)EChangeBadgeRet.CHANGE_BADGE_FAILED, m_nRoleId = session.Role.m_nRoleID });
                return;
            }
            group.m_Info.m_nBadge = msg.m_nBadgeId;
            group.m_Info.m_nEffect = msg.m_nEffectId;
            foreach (DanceGroupMember other in group.m_Members)
            {
                Session to = m_Server.SessionOf(other.m_nRoleId);
                if (to != null)
                {
                    to.Send(new GameMsg_S2C_SaveDanceGroupTuanhuiResult { m_nErrorCode = (ushort)(to == session ? 0 : 9), m_nRoleId = other.m_nRoleId, m_nBadge = msg.m_nBadgeId, m_nEffect = msg.m_nEffectId });
                }
            }
        }
        #endregion

        #region resources, level, shop and log
        // The member gives resource items from its bag: each goes to the group's resource of its kind and counts to
        // the member's contribution. Results: 0 given (sent after the member's and the group's news, which the upgrade
        // page draws then), 1 not in a group, 2 the bag lacks them (or none is given).
        void OnContribute(Session session, GameMsg_C2S_RequestContribute msg)
        {
            Role role = session.Role;
            Group group = GroupOf(role);
            uint[] counts = { msg.m_nResACount, msg.m_nResBCount, msg.m_nResCCount };
            ushort nResult = (ushort)(group == null ? 1 : counts[0] + counts[1] + counts[2] == 0 ? 2 : 0);
            for (int i = 0; i < 3 && nResult == 0; i++)
            {
                CItemBase item = role.FindItem(s_ResItems[i]);
                if (counts[i] > 0 && (item == null || item.m_nCount < counts[i]))
                {
                    nResult = 2;
                }
            }
            if (nResult != 0)
            {
                session.Send(new GameMsg_S2C_RequestContributeResult { m_nResult = nResult });
                return;
            }
            uint nTotal = 0;
            for (int i = 0; i < 3; i++)
            {
                for (uint n = 0; n < counts[i]; n++)
                {
                    ItemsArea.UseUp(session, role.FindItem(s_ResItems[i]));
                }
                nTotal += counts[i];
            }
            MyDanceGroupInfo info = group.m_Info;
            info.m_nResA += counts[0];
            info.m_nResB += counts[1];
            info.m_nResC += counts[2];
            DanceGroupMember member = group.Member(role.m_nRoleID);
            member.m_nContribution += nTotal;
            member.m_nTotalContibution += nTotal;
            TellMember(group, role.m_nRoleID);
            TellBaseInfo(group);
            session.Send(new GameMsg_S2C_RequestContributeResult { m_nResult = nResult });
            Record(group, role.m_nRoleID, role.m_strRoleName + " gave " + nTotal + " to the group.");
        }

        // The group spends each resource's maximum to rise a level. Results: 0 risen, 1 the position may not, 2 a
        // resource is short.
        void OnUpgrade(Session session, GameMsg_C2S_RequestUpgradeGroup msg)
        {
            DanceGroupMember member;
            Group group = Allowed(session, AuthorityType.Auth_Upgrade, out member);
            MyDanceGroupInfo info = group != null ? group.m_Info : null;
            ushort nResult = (ushort)(info == null ? 1 : info.m_nResA < info.m_nResAMax || info.m_nResB < info.m_nResBMax || info.m_nResC < info.m_nResCMax ? 2 : 0);
            if (nResult != 0)
            {
                session.Send(new GameMsg_S2C_RequestUpgradeGroupResult { m_nResult = nResult, m_nCurLevel = info != null ? info.m_nLevel : (ushort)0 });
                return;
            }
            info.m_nResA -= info.m_nResAMax;
            info.m_nResB -= info.m_nResBMax;
            info.m_nResC -= info.m_nResCMax;
            info.m_nLevel++;
            info.m_nResAMax = info.m_nResBMax = info.m_nResCMax = ResMax(info.m_nLevel);
            ToMembers(group, new GameMsg_S2C_RequestUpgradeGroupResult { m_nCurLevel = info.m_nLevel, m_nNewMaxResA = info.m_nResAMax, m_nNewMaxResB = info.m_nResBMax, m_nNewMaxResC = info.m_nResCMax });
            TellBaseInfo(group);
            Record(group, session.Role.m_nRoleID, "The group rose to level " + info.m_nLevel + ".");
        }

        void OnShopInfo(Session session, GameMsg_C2S_DanceGroupShopGetInfo msg)
        {
            GameMsg_S2C_DanceGroupShopGetInfoResult res = new GameMsg_S2C_DanceGroupShopGetInfoResult();
            Dictionary<ushort, ushort> uses = session.Role.Get<GroupMembership>().m_ShopUses;
            foreach (DanceGroupShopItemInfo good in m_Shop.Values)
            {
                ushort nUsed;
                uses.TryGetValue(good.m_nId, out nUsed);
                res.m_shopItemList[good.m_nId] = new DanceGroupShopItemInfo { m_nId = good.m_nId, m_itemId = good.m_itemId, m_nCount = good.m_nCount, m_nMatune = good.m_nMatune, m_nExchangeCount = good.m_nExchangeCount, m_nNeedContributionValue = good.m_nNeedContributionValue, m_useCount = nUsed };
            }
            session.Send(res);
        }

        // Errors (with the tip the game shows): 1 not in a group, 2 no such good, 3 exchanged as often as allowed,
        // 4 too little contribution.
        void OnShopExchange(Session session, GameMsg_C2S_DanceGroupShopExchange msg)
        {
            Role role = session.Role;
            Group group = GroupOf(role);
            DanceGroupMember member = group != null ? group.Member(role.m_nRoleID) : null;
            DanceGroupShopItemInfo good;
            m_Shop.TryGetValue((ushort)msg.m_nIndex, out good);
            Dictionary<ushort, ushort> uses = role.Get<GroupMembership>().m_ShopUses;
            ushort nUsed = 0;
            if (good != null)
            {
                uses.TryGetValue(good.m_nId, out nUsed);
            }
            GameMsg_S2C_DanceGroupShopExchangeResult res = new GameMsg_S2C_DanceGroupShopExchangeResult();
            if (member == null)
            {
                res.m_nErrorCode = 1;
                res.m_strError = "MyDanceGroupInFo_UnFinished";
            }
            else if (good == null)
            {
                res.m_nErrorCode = 2;
                res.m_strError = "DanceGroup_LoadError";
            }
            else if (nUsed >= good.m_nExchangeCount)
            {
                res.m_nErrorCode = 3;
                res.m_strError = "DanceGroup_ShopExchangeFull";
            }
            else if (member.m_nContribution < good.m_nNeedContributionValue)
            {
                res.m_nErrorCode = 4;
                res.m_strError = "DanceGroup_ShopContributionLack";
            }
            if (res.m_nErrorCode == 0)
            {
                member.m_nContribution -= good.m_nNeedContributionValue;
                uses[good.m_nId] = ++nUsed;
                CItemBase item = m_Server.World.GiveItem(role, good.m_itemId, good.m_nCount, good.m_nMatune);
                ItemsArea.SendSlot(session, (Item_Column)item.m_nColumn, item.m_nIndex, item, 0);
                res.m_nId = good.m_nId;
                res.m_nUseCount = nUsed;
                res.m_nContribution = member.m_nContribution;
            }
            session.Send(res);
            if (res.m_nErrorCode == 0)
            {
                TellMember(group, role.m_nRoleID);
            }
        }

        // The log of the last three days, each record with its day (1 today, 2 yesterday, 3 the day before).
        void OnGetRecords(Session session, GameMsg_C2S_DanceGroupGetRecords msg)
        {
            GameMsg_S2C_DanceGroupGetRecrodsResult res = new GameMsg_S2C_DanceGroupGetRecrodsResult();
            Group group = GroupOf(session.Role);
            if (group != null)
            {
                DateTime today = DateTime.UtcNow.Date;
                foreach (DanceGroupRecordInfo record in group.m_Records)
                {
                    int nDays = (int)(today - new DateTime(1970, 1, 1).AddSeconds(record.m_nRecordTime).Date).TotalDays;
                    if (nDays < 3)
                    {
                        record.m_nDay = (ushort)(nDays + 1);
                        res.m_RecordList.Add(record);
                    }
                }
            }
            session.Send(res);
        }
        #endregion

        #region the entry ceremony
        // The ceremony is held on its leader's line.
        GameMsg_S2C_SyncCeremonyState StateOf(Group group)
        {
            CParserServerInfo.ServerInfo line = m_Server.Area<RoleArea>().Line(m_Server.World.FindRole(group.m_Info.m_nLeaderRoleID));
            return new GameMsg_S2C_SyncCeremonyState { m_nCeremonyState = group.m_nCeremonyState, m_nLineID = line.m_ServerId, m_strLineName = line.m_ServerName };
        }

        void SetCeremonyState(Group group, eDanceGroupCeremonyState state)
        {
            group.m_nCeremonyState = (byte)state;
            ToMembers(group, StateOf(group));
        }

        CeremonyPlayerShowInfo CeremonyPlayer(Group group, Role role)
        {
            bool bLeader = group.m_Info.m_nLeaderRoleID == role.m_nRoleID;
            bool bNewcomer = group.m_Newcomers.Contains(role.m_nRoleID);
            CeremonyPlayerShowInfo info = new CeremonyPlayerShowInfo
            {
                m_nPlayerID = role.m_nRoleID, m_strPlayerName = role.m_strRoleName, m_nSex = (byte)role.m_Sex, m_nSkin = role.m_nSkin,
                m_bIsVIP = role.m_nVIPLevel > 0, m_nVIPLevel = (ushort)role.m_nVIPLevel, m_nMoveType = 1,
                m_nDanceGroupProperty = (byte)(bLeader ? DanceGroupProperty.Founder : bNewcomer ? DanceGroupProperty.NewComer : DanceGroupProperty.SeniorMember),
                m_ItemBytes = RoleArea.Packet(DataOut => RoleArea.WriteItems(DataOut, role)),
                m_GeneBytes = RoleArea.Packet(DataOut => ItemsArea.WriteGenes(DataOut, role)),
            };
            if (bLeader)
            {
                info.m_nPlayerType = (byte)CeremonyPlayerType.Applicant;
            }
            else if (bNewcomer)
            {
                // The rookies are numbered from 1 in the order they come in.
                int nIndex = 1;
                while (group.m_CeremonyRoom.m_ListCeremonyPlayers.Exists(p => p.m_nRookieIndex == nIndex))
                {
                    nIndex++;
                }
                info.m_nPlayerType = (byte)CeremonyPlayerType.Rookie;
                info.m_nRookieIndex = nIndex;
            }
            return info;
        }

        void ToCeremony(Group group, GameMsgBase msg, uint nExceptRoleID = 0)
        {
            foreach (CeremonyPlayerShowInfo player in group.m_CeremonyRoom.m_ListCeremonyPlayers)
            {
                Session session = player.m_nPlayerID != nExceptRoleID ? m_Server.SessionOf(player.m_nPlayerID) : null;
                if (session != null)
                {
                    session.Send(msg);
                }
            }
        }

        // A member enters its group's ceremony: none announced or over (StateErr), started already (Running), the
        // room not opened yet by the leader (NotOpen); the leader's entry opens it.
        void OnEnterCeremony(Session session, GameMsg_C2S_RequestEnterCeremony msg)
        {
            Role role = session.Role;
            Group group = GroupOf(role);
            CeremonyErrorTypr error = CeremonyErrorTypr.ECeremonyErrType_OK;
            if (group == null)
            {
                error = CeremonyErrorTypr.ECeremonyErrType_NotMember;
            }
            else if (group.m_nCeremonyState == (byte)eDanceGroupCeremonyState.DCS_BEGIN)
            {
                error = CeremonyErrorTypr.ECeremonyErrType_Running;
            }
            else if (group.m_nCeremonyState != (byte)eDanceGroupCeremonyState.DCS_START)
            {
                error = CeremonyErrorTypr.ECeremonyErrType_StateErr;
            }
            else if (group.m_CeremonyRoom == null && group.m_Info.m_nLeaderRoleID != role.m_nRoleID)
            {
                error = CeremonyErrorTypr.ECeremonyErrType_NotOpen;
            }
            if (error != CeremonyErrorTypr.ECeremonyErrType_OK)
            {
                session.Send(new GameMsg_S2C_EnterCeremonyRes { m_nErrorType = (byte)error });
                return;
            }
            if (group.m_CeremonyRoom == null)
            {
                OpenCeremony(group);
            }
            CeremonyRoomInfo room = group.m_CeremonyRoom;
            if (!room.m_ListCeremonyPlayers.Exists(p => p.m_nPlayerID == role.m_nRoleID))
            {
                CeremonyPlayerShowInfo player = CeremonyPlayer(group, role);
                room.m_ListCeremonyPlayers.Add(player);
                ToCeremony(group, new GameMsg_S2C_OtherPlayerEnterCeremony { m_PlayerInfo = player }, role.m_nRoleID);
            }
            session.Send(new GameMsg_S2C_EnterCeremonyRes { m_CeremonyRoomInfo = room });
        }

        void OpenCeremony(Group group)
        {
            CeremonyRoomInfo room = group.m_CeremonyRoom = new CeremonyRoomInfo { m_nCeremonyState = (byte)CeremonyState.Prepare, m_nCeremontyCD = PrepareSeconds };
            DateTime opened = DateTime.UtcNow;
            m_Server.After(PrepareSeconds, () =>
            {
                if (group.m_CeremonyRoom == room)
                {
                    StartCeremony(group);
                }
            });
            // The countdown the room shows is what is left of it.
            m_Server.After(0.5, () => TickCeremony(room, opened));
        }

        void TickCeremony(CeremonyRoomInfo room, DateTime opened)
        {
            if (room.m_nCeremonyState == (byte)CeremonyState.Prepare)
            {
                room.m_nCeremontyCD = (float)Math.Max(0, PrepareSeconds - (DateTime.UtcNow - opened).TotalSeconds);
                m_Server.After(0.5, () => TickCeremony(room, opened));
            }
        }

        // The ceremony starts: everyone in it gets the rookies (the group's newcomers but its leader, who holds it), the
        // members its new state.
        void StartCeremony(Group group)
        {
            CeremonyRoomInfo room = group.m_CeremonyRoom;
            room.m_nCeremonyState = (byte)CeremonyState.Start;
            room.m_nCeremontyCD = 0;
            GameMsg_S2C_StartCeremonyRes start = new GameMsg_S2C_StartCeremonyRes();
            foreach (uint nRoleID in group.m_Newcomers)
            {
                if (nRoleID == group.m_Info.m_nLeaderRoleID)
                {
                    continue;
                }
                CeremonyPlayerShowInfo player = room.m_ListCeremonyPlayers.Find(p => p.m_nPlayerID == nRoleID);
                start.m_ListRookieInfos.Add(new CeremonyRookieInfo { m_nRookieIndex = player != null ? player.m_nRookieIndex : 0, m_nRoleID = nRoleID, m_strRoleName = m_Server.World.FindRole(nRoleID).m_strRoleName });
            }
            ToCeremony(group, start);
            SetCeremonyState(group, eDanceGroupCeremonyState.DCS_BEGIN);
            m_Server.After(ShowSeconds, () =>
            {
                if (group.m_CeremonyRoom == room)
                {
                    EndCeremony(group);
                }
            });
        }

        // The ceremony is over: everyone in it is sent back, the newcomers are members like the others.
        void EndCeremony(Group group)
        {
            ToCeremony(group, new GameMsg_S2C_QuitCeremonyRes { m_nQuitType = (byte)CeremonyQuitType.DestroyRoom });
            group.m_CeremonyRoom = null;
            group.m_Newcomers.Clear();
            SetCeremonyState(group, eDanceGroupCeremonyState.DCS_OVER);
        }
        #endregion
    }
}

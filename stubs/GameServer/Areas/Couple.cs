// Stand-in for the game server, couple area: a role asks another (of the other sex, both single, the asker holding a
// love letter, which the asking uses up) to be its couple; the other accepts or refuses; either may part. A married
// role files for divorce with a parting letter (31019); the other agrees, or the filer takes it back or forces it
// with another letter; the two chat, send gifts and see the divorce's animation, until either has a new couple. The
// login answer's "Couple" packet tells a role its couple and its divorce (CoupleData's and DivorceData's order),
// then the divorce's actions again.
// The couple's extras: the partner's wish list, and a friend's wish fulfilled by buying it the goods.
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Couple;
using PrideLor.Client.Network.Divorce;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Mail;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Network.Room;

namespace GameServer.Areas
{
    /// <summary>
    /// A role's couple (null partner: single) and the roles asking it.
    /// </summary>
    public sealed class CoupleState
    {
        public Role m_Partner;
        public uint m_nPairID;
        public uint m_nCoupleDate;
        public uint m_nIntimacy;
        public bool m_bMarried;
        public uint m_nWeddingDate;
        public string m_strDeclaration = string.Empty;
        public readonly List<uint> m_Askers = new List<uint>();
        public DivorceCase m_Divorce;
    }

    /// <summary>
    /// A divorce, shared by its two roles: under way (1) until the other agrees or the filer forces it, then done (2).
    /// </summary>
    public sealed class DivorceCase
    {
        public Role m_Filer;
        public Role m_Other;
        public byte m_nState;
        public bool m_bMaleSigned;
        public bool m_bFemaleSigned;
        public readonly List<DivorceActionInfo> m_Actions = new List<DivorceActionInfo>();

        public Role Other(Role role)
        {
            return role == m_Filer ? m_Other : m_Filer;
        }

        /// <summary>
        /// The husband's part: the man, or in a couple of one sex the bigger role.
        /// </summary>
        public bool IsMale(Role role)
        {
            Role other = Other(role);
            return role.m_Sex != other.m_Sex ? role.IsBoy : role.m_nRoleID > other.m_nRoleID;
        }
    }

    public sealed class CoupleArea : IArea
    {
        const uint LoveLetter = 31017;
        // What filing and forcing a divorce take.
        const uint PartingLetter = 31019;
        const int DivorceSongs = 2;

        // SendCoupleApplyFail error types the client tells apart: 5 lacks the love letter.
        const byte ErrOther = 1;
        const byte ErrNoLetter = 5;

        Server m_Server;
        uint m_nNextPairID = 1;

        public void Register(Server server)
        {
            m_Server = server;
            server.On<GameMsg_C2S_SendCoupleApply>(OnApply);
            server.On<GameMsg_C2S_AcceptCoupleApply>(OnAccept);
            server.On<GameMsg_C2S_RefuseCoupleApply>(OnRefuse);
            server.On<GameMsg_C2S_RequestSeparate>(OnSeparate);
            server.On<GameMsg_C2S_RequestDivorce>(OnRequestDivorce);
            server.On<GameMsg_C2S_AgreeDivorce>(OnAgreeDivorce);
            server.On<GameMsg_C2S_RequestCancelDivorce>(OnCancelDivorce);
            server.On<GameMsg_C2S_RequestCompulsoryDivorce>(OnCompulsoryDivorce);
            server.On<GameMsg_C2S_DivorceChat>(OnDivorceChat);
            server.On<GameMsg_C2S_DivorceSendGift>(OnDivorceGift);
            server.On<GameMsg_C2S_RequestEnterDivorceAnimation>(OnEnterDivorceAnimation);
            server.On<GameMsg_C2S_RequestCoupleWish>(OnCoupleWish);
            server.On<GameMsg_C2S_SendFriendDesire>(OnSendFriendDesire);
            server.RoleEntered += session =>
            {
                DivorceCase divorce = session.Role.Get<CoupleState>().m_Divorce;
                if (divorce != null)
                {
                    divorce.m_Actions.ForEach(info => session.Send(new GameMsg_S2C_ReciveDivorceAction { m_ActInfo = info }));
                }
            };
            server.LoginPackets += (role, packets) => packets["Couple"] = RoleArea.Packet(DataOut =>
            {
                CoupleState couple = role.Get<CoupleState>();
                DataOut.PutBool(couple.m_Partner != null);
                if (couple.m_Partner != null)
                {
                    DataOut.PutUInt(couple.m_nPairID);
                    DataOut.PutUInt(couple.m_Partner.m_nRoleID);
                    DataOut.PutString(couple.m_Partner.m_strRoleName);
                    DataOut.PutUInt(couple.m_nCoupleDate);
                    DataOut.PutUInt(couple.m_nIntimacy);
                    DataOut.PutByte(0);
                    DataOut.PutBool(couple.m_bMarried);
                    DataOut.PutUInt(couple.m_nWeddingDate);
                    DataOut.PutString(couple.m_strDeclaration);
                    DataOut.PutUInt(SmallRoleID(role, couple.m_Partner));
                }
                WriteDivorce(DataOut, role);
            });
        }

        /// <summary>
        /// In a couple of one sex the smaller role, which plays the bride's part; 0 for a man and a woman.
        /// </summary>
        static uint SmallRoleID(Role a, Role b)
        {
            return a.m_Sex == b.m_Sex ? Math.Min(a.m_nRoleID, b.m_nRoleID) : 0;
        }

        void OnApply(Session session, GameMsg_C2S_SendCoupleApply msg)
        {
            Role role = session.Role;
            Role other = m_Server.World.FindRole(msg.m_TargetId);
            Session otherSession = m_Server.SessionOf(msg.m_TargetId);
            string strError = null;
            byte nType = ErrOther;
            if (role == null || other == null || other == role || otherSession == null)
            {
                strError = "Couple_TargetOffline";
            }
            else if (role.Get<CoupleState>().m_Partner != null)
            {
                strError = "Couple_SelfHasCouple";
            }
            else if (other.Get<CoupleState>().m_Partner != null)
            {
                strError = "Couple_TargetHasCouple";
            }
            else if (other.m_Sex == role.m_Sex)
            {
                strError = "Couple_SameSex";
            }
            else if (role.FindItem(LoveLetter) == null)
            {
                strError = "Couple_NoLoveLetter";
                nType = ErrNoLetter;
            }
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_SendCoupleApplyFail { m_ErrorType = nType, m_Error = strError });
                return;
            }
            ItemsArea.UseUp(session, role.FindItem(LoveLetter));
            List<uint> askers = other.Get<CoupleState>().m_Askers;
            if (!askers.Contains(role.m_nRoleID))
            {
                askers.Add(role.m_nRoleID);
            }
            session.Send(new GameMsg_S2C_SendCoupleApplySuc());
            otherSession.Send(new GameMsg_S2C_GetCoupleApply { m_RoleId = role.m_nRoleID, m_RoleName = role.m_strRoleName });
        }

        void OnAccept(Session session, GameMsg_C2S_AcceptCoupleApply msg)
        {
            Role role = session.Role;
            Role asker = m_Server.World.FindRole(msg.m_RoleId);
            CoupleState mine = role == null ? null : role.Get<CoupleState>();
            if (mine == null || asker == null || !mine.m_Askers.Remove(asker.m_nRoleID))
            {
                session.Send(new GameMsg_S2C_AcceptCoupleRequestFail { m_strError = "Couple_NoApply" });
                return;
            }
            CoupleState theirs = asker.Get<CoupleState>();
            if (mine.m_Partner != null || theirs.m_Partner != null)
            {
                session.Send(new GameMsg_S2C_AcceptCoupleRequestFail { m_strError = "Couple_HasCouple" });
                return;
            }
            uint nPairID = m_nNextPairID++;
            uint nDate = WorldArea.Seconds(DateTime.UtcNow);
            foreach (CoupleState state in new[] { mine, theirs })
            {
                state.m_nPairID = nPairID;
                state.m_nCoupleDate = nDate;
                state.m_nIntimacy = 0;
                state.m_bMarried = false;
                state.m_strDeclaration = string.Empty;
            }
            mine.m_Partner = asker;
            theirs.m_Partner = role;
            foreach (CoupleState state in new[] { mine, theirs })
            {
                EndDivorce(state.m_Divorce);
            }
            uint nSmall = SmallRoleID(role, asker);
            session.Send(new GameMsg_S2C_AcceptCoupleRequestSuc { m_PairId = nPairID, m_RoleId = asker.m_nRoleID, m_RoleName = asker.m_strRoleName, m_CoupleDate = nDate, m_nSmallRoleId = nSmall });
            Session askerSession = m_Server.SessionOf(asker.m_nRoleID);
            if (askerSession != null)
            {
                askerSession.Send(new GameMsg_S2C_GetCoupleReply { m_PairId = nPairID, m_RoleId = role.m_nRoleID, m_RoleName = role.m_strRoleName, m_CoupleDate = nDate, m_Agree = true, m_nSmallRoleId = nSmall });
            }
        }

        void OnRefuse(Session session, GameMsg_C2S_RefuseCoupleApply msg)
        {
            Role role = session.Role;
            if (role == null || !role.Get<CoupleState>().m_Askers.Remove(msg.m_RoleId))
            {
                return;
            }
            Session askerSession = m_Server.SessionOf(msg.m_RoleId);
            if (askerSession != null)
            {
                askerSession.Send(new GameMsg_S2C_GetCoupleReply { m_RoleId = role.m_nRoleID, m_RoleName = role.m_strRoleName, m_Agree = false, m_Reason = msg.m_Reason });
            }
        }

        void OnSeparate(Session session, GameMsg_C2S_RequestSeparate msg)
        {
            Role role = session.Role;
            CoupleState mine = role == null ? null : role.Get<CoupleState>();
            if (mine == null || mine.m_Partner == null || mine.m_Partner.m_nRoleID != msg.m_TargetId)
            {
                session.Send(new GameMsg_S2C_RequestSeparateFail { m_Error = "Couple_NoCouple" });
                return;
            }
            if (mine.m_bMarried)
            {
                session.Send(new GameMsg_S2C_RequestSeparateFail { m_Error = "Couple_MarriedCannotSeparate" });
                return;
            }
            Role partner = mine.m_Partner;
            mine.m_Partner = null;
            partner.Get<CoupleState>().m_Partner = null;
            session.Send(new GameMsg_S2C_RequestSeparateSuc());
            Session partnerSession = m_Server.SessionOf(partner.m_nRoleID);
            if (partnerSession != null)
            {
                partnerSession.Send(new GameMsg_S2C_NotifyBeSeparated { m_RoleId = role.m_nRoleID, m_RoleName = role.m_strRoleName });
            }
        }
            /// <summary>
        /// The divorce part of the "Couple" packet (DivorceData.SerializeDivorceData's order).
        /// </summary>
        void WriteDivorce(NetWriteBuffer DataOut, Role role)
        {
            DivorceCase divorce = role.Get<CoupleState>().m_Divorce;
            Role ex = divorce == null ? null : divorce.Other(role);
            DataOut.PutByte(divorce == null ? (byte)0 : divorce.m_nState);
            DataOut.PutUInt(ex == null ? 0 : ex.m_nRoleID);
            DataOut.PutString(ex == null ? string.Empty : ex.m_strRoleName);
            DataOut.PutUInt(divorce == null ? 0 : divorce.m_Filer.m_nRoleID);
            DataOut.PutBool(divorce != null && divorce.m_bMaleSigned);
            DataOut.PutBool(divorce != null && divorce.m_bFemaleSigned);
            DataOut.PutUInt(divorce == null ? 0 : SmallRoleID(divorce.m_Filer, divorce.Other(divorce.m_Filer)));
            DataOut.PutUInt(PartingLetter);
            DataOut.PutUInt(PartingLetter);
            DataOut.PutUInt(0);
            List<uint> gifts = m_Server.World.Items.List.FindAll(info => !info.IsEquip()).ConvertAll(info => info.m_nType);
            DataOut.PutUShort((ushort)gifts.Count);
            foreach (uint nType in gifts)
            {
                DataOut.PutUInt(nType);
            }
            int nSongs = Math.Min(DivorceSongs, m_Server.World.Musics.List.Count);
            DataOut.PutUShort((ushort)nSongs);
            for (int i = 0; i < nSongs; i++)
            {
                DataOut.PutString(m_Server.World.Musics.List[i].m_strMusicSource);
            }
        }

        /// <summary>
        /// The role's divorce under way (state 1) or done (state 2), or null.
        /// </summary>
        static DivorceCase DivorceOf(Session session)
        {
            return session.Role == null ? null : session.Role.Get<CoupleState>().m_Divorce;
        }

        /// <summary>
        /// An action of the divorce: kept for the two to see again at login, and told to both now.
        /// </summary>
        void Act(DivorceCase divorce, Role sender, DivorceActionType type, string strContent, RewardItemElem gift)
        {
            Role other = divorce.Other(sender);
            DivorceActionInfo info = new DivorceActionInfo { m_ActionType = (int)type, m_SenderID = sender.m_nRoleID, m_SenderName = sender.m_strRoleName, m_SenderSex = (byte)sender.m_Sex, m_ReciverName = other.m_strRoleName, m_ReciverSex = (byte)other.m_Sex, m_ActionDate = WorldArea.Seconds(DateTime.UtcNow), m_Content = strContent ?? string.Empty };
            if (gift != null)
            {
                info.m_GiftInfo = gift;
            }
            divorce.m_Actions.Add(info);
            foreach (Role role in new[] { sender, other })
            {
                Session session = m_Server.SessionOf(role.m_nRoleID);
                if (session != null)
                {
                    session.Send(new GameMsg_S2C_ReciveDivorceAction { m_ActInfo = info });
                }
            }
        }

        /// <summary>
        /// The two are a couple no more (the divorce stays, done, for its animation, chat and gifts); each is told.
        /// </summary>
        void Part(DivorceCase divorce)
        {
            divorce.m_nState = 2;
            foreach (Role role in new[] { divorce.m_Filer, divorce.m_Other })
            {
                CoupleState state = role.Get<CoupleState>();
                state.m_Partner = null;
                state.m_bMarried = false;
                Session session = m_Server.SessionOf(role.m_nRoleID);
                if (session != null)
                {
                    Role other = divorce.Other(role);
                    session.Send(new GameMsg_S2C_NotifyBeDivorced { m_RoleId = other.m_nRoleID, m_RoleName = other.m_strRoleName });
                }
            }
        }

        /// <summary>
        /// A done divorce ends once either of its two has a new couple; both are told.
        /// </summary>
        void EndDivorce(DivorceCase divorce)
        {
            if (divorce == null || divorce.m_nState != 2)
            {
                return;
            }
            foreach (Role role in new[] { divorce.m_Filer, divorce.m_Other })
            {
                role.Get<CoupleState>().m_Divorce = null;
                Session session = m_Server.SessionOf(role.m_nRoleID);
                if (session != null)
                {
                    session.Send(new GameMsg_S2C_DivorceHaveNewCouple());
                }
            }
        }

        void Sign(DivorceCase divorce, Role role)
        {
            if (divorce.IsMale(role))
            {
                divorce.m_bMaleSigned = true;
            }
            else
            {
                divorce.m_bFemaleSigned = true;
            }
        }

        void OnRequestDivorce(Session session, GameMsg_C2S_RequestDivorce msg)
        {
            Role role = session.Role;
            CoupleState mine = role.Get<CoupleState>();
            byte nError = 0;
            if (mine.m_Partner == null || mine.m_Partner.m_nRoleID != msg.m_TargetId)
            {
                nError = 1;
            }
            else if (!mine.m_bMarried)
            {
                nError = 2;
            }
            else if (mine.m_Divorce != null && mine.m_Divorce.m_nState == 1)
            {
                nError = 3;
            }
            else if (role.FindItem(PartingLetter) == null)
            {
                nError = 4;
            }
            if (nError != 0)
            {
                session.Send(new GameMsg_S2C_RequestDivorceFail { m_ErrorType = nError });
                return;
            }
            ItemsArea.UseUp(session, role.FindItem(PartingLetter));
            DivorceCase divorce = new DivorceCase { m_Filer = role, m_Other = mine.m_Partner, m_nState = 1 };
            mine.m_Divorce = divorce;
            mine.m_Partner.Get<CoupleState>().m_Divorce = divorce;
            Sign(divorce, role);
            session.Send(new GameMsg_S2C_RequestDivorceSuc { m_bSmallRoleId = SmallRoleID(role, mine.m_Partner) });
            Act(divorce, role, DivorceActionType.DA_RequestDivorce, null, null);
        }

        void OnAgreeDivorce(Session session, GameMsg_C2S_AgreeDivorce msg)
        {
            DivorceCase divorce = DivorceOf(session);
            if (divorce == null || divorce.m_nState != 1 || divorce.m_Filer == session.Role)
            {
                session.Send(new GameMsg_S2C_AgreeDivorceFail { m_ErrorType = 1 });
                return;
            }
            Sign(divorce, session.Role);
            session.Send(new GameMsg_S2C_AgreeDivorceSuc());
            Act(divorce, session.Role, DivorceActionType.DA_AgreeDivorce, null, null);
            Part(divorce);
        }

        void OnCancelDivorce(Session session, GameMsg_C2S_RequestCancelDivorce msg)
        {
            DivorceCase divorce = DivorceOf(session);
            if (divorce == null || divorce.m_nState != 1 || divorce.m_Filer != session.Role)
            {
                session.Send(new GameMsg_S2C_RequestCancelDivorceFail { m_ErrorType = 1 });
                return;
            }
            session.Send(new GameMsg_S2C_RequestCancelDivorceSuc());
            Act(divorce, session.Role, DivorceActionType.DA_CancelDivorce, null, null);
            divorce.m_Filer.Get<CoupleState>().m_Divorce = null;
            divorce.m_Other.Get<CoupleState>().m_Divorce = null;
        }

        /// <summary>
        /// The filer ends the marriage without the other's consent, with a parting letter.
        /// </summary>
        void OnCompulsoryDivorce(Session session, GameMsg_C2S_RequestCompulsoryDivorce msg)
        {
            DivorceCase divorce = DivorceOf(session);
            byte nError = divorce == null || divorce.m_nState != 1 ? (byte)1 : divorce.m_Filer != session.Role ? (byte)2 : session.Role.FindItem(PartingLetter) == null ? (byte)5 : (byte)0;
            if (nError != 0)
            {
                session.Send(new GameMsg_S2C_RequestCompulsoryDivorceFail { m_ErrorType = nError });
                return;
            }
            ItemsArea.UseUp(session, session.Role.FindItem(PartingLetter));
            Act(divorce, session.Role, DivorceActionType.DA_CompulsoryDivorce, null, null);
            Part(divorce);
            session.Send(new GameMsg_S2C_RequestCompulsoryDivorceSuc());
        }

        void OnDivorceChat(Session session, GameMsg_C2S_DivorceChat msg)
        {
            DivorceCase divorce = DivorceOf(session);
            byte nError = divorce == null ? (byte)1 : string.IsNullOrEmpty(msg.m_ChatContent) ? (byte)2 : (byte)0;
            if (nError != 0)
            {
                session.Send(new GameMsg_S2C_DivorceChatFail { m_ErrorType = nError });
                return;
            }
            session.Send(new GameMsg_S2C_DivorceChatSuc());
            Act(divorce, session.Role, DivorceActionType.DA_Chat, msg.m_ChatContent, null);
        }

        /// <summary>
        /// A gift to the other of the divorce: bought in the mall and mailed to it.
        /// </summary>
        void OnDivorceGift(Session session, GameMsg_C2S_DivorceSendGift msg)
        {
            DivorceCase divorce = DivorceOf(session);
            if (divorce == null || divorce.Other(session.Role).m_nRoleID != msg.m_TargetId || msg.m_Goods.Count == 0)
            {
                session.Send(new GameMsg_S2C_DivorceSendGiftFail { m_ErrorType = 1 });
                return;
            }
            Dictionary<uint, PeddleGood> lines = new Dictionary<uint, PeddleGood>();
            msg.m_Goods.ForEach(good => lines[good.m_nType] = good);
            if (m_Server.Area<MallArea>().Give(session, msg.m_TargetId, lines, string.Empty) != MallReturnType.MALL_OK)
            {
                session.Send(new GameMsg_S2C_DivorceSendGiftFail { m_ErrorType = 2 });
                return;
            }
            // What the mail brought the other.
            MailItem item = (MailItem)divorce.Other(session.Role).Get<MailBox>().m_Mails[0].m_mapItems[msg.m_Goods[0].m_nType];
            session.Send(new GameMsg_S2C_DivorceSendGiftSuc());
            Act(divorce, session.Role, DivorceActionType.DA_Gift, null, new RewardItemElem { m_nItemID = item.m_nType, m_nCount = item.m_nCount, m_nMatune = item.m_nValiodTime });
        }

        void OnEnterDivorceAnimation(Session session, GameMsg_C2S_RequestEnterDivorceAnimation msg)
        {
            DivorceCase divorce = DivorceOf(session);
            if (divorce == null || divorce.m_nState != 2)
            {
                session.Send(new GameMsg_S2C_EnterDivorceAnimationFail { m_ErrorType = 1 });
                return;
            }
            GameMsg_S2C_EnterDivorceAnimationSuc suc = new GameMsg_S2C_EnterDivorceAnimationSuc();
            foreach (Role role in new[] { session.Role, divorce.Other(session.Role) })
            {
                RoomPlayerInfo info = new RoomPlayerInfo { m_nRoleID = role.m_nRoleID, m_strRoleName = role.m_strRoleName, m_nSex = (byte)role.m_Sex, m_nSkin = role.m_nSkin, m_nLevel = role.m_nLevel, m_bIsVIP = role.m_nVIPLevel > 0, m_nVIPLevel = (ushort)role.m_nVIPLevel };
                info.m_ItemPacket = new NetReadBuffer(RoleArea.Packet(DataOut => RoleArea.WriteItems(DataOut, role)));
                info.m_GenePacket = new NetReadBuffer(RoleArea.Packet(DataOut => ItemsArea.WriteGenes(DataOut, role)));
                suc.m_DivorceRoom.m_Players.Add(info);
            }
            session.Send(suc);
        }

        /// <summary>
        /// The wish list (the desire column's goods) of the role's partner or ex.
        /// </summary>
        void OnCoupleWish(Session session, GameMsg_C2S_RequestCoupleWish msg)
        {
            GameMsg_S2C_RequestCoupleWishRes res = new GameMsg_S2C_RequestCoupleWishRes();
            CoupleState mine = session.Role.Get<CoupleState>();
            Role target = mine.m_Partner != null && mine.m_Partner.m_nRoleID == msg.m_TargetId ? mine.m_Partner : mine.m_Divorce != null && mine.m_Divorce.Other(session.Role).m_nRoleID == msg.m_TargetId ? mine.m_Divorce.Other(session.Role) : null;
            if (target != null)
            {
                foreach (CItemBase wish in target.Column(Item_Column.ItemBagColumn_Desire).Values)
                {
                    res.m_WishList.Add(wish.m_ItemInfo.m_nType);
                }
            }
            session.Send(res);
        }

        /// <summary>
        /// A friend's wish fulfilled: the goods are bought and mailed to it, and leave its wish list.
        /// </summary>
        void OnSendFriendDesire(Session session, GameMsg_C2S_SendFriendDesire msg)
        {
            Role friend = m_Server.World.FindRole(msg.m_nFriendRoleID);
            MallReturnType res = friend == null ? MallReturnType.MALL_PARAM_ERROR : m_Server.Area<MallArea>().Give(session, msg.m_nFriendRoleID, msg.m_aGoodMap, msg.m_strInfo);
            if (res != MallReturnType.MALL_OK)
            {
                session.Send(new GameMsg_S2C_SendFriendDesireFail { m_strError = "Mall_" + res });
                return;
            }
            SortedDictionary<ushort, CItemBase> wishes = friend.Column(Item_Column.ItemBagColumn_Desire);
            Session friendSession = m_Server.SessionOf(friend.m_nRoleID);
            foreach (uint nType in msg.m_aGoodMap.Keys)
            {
                foreach (CItemBase wish in new List<CItemBase>(wishes.Values))
                {
                    if (wish.m_ItemInfo.m_nType == nType)
                    {
                        wishes.Remove(wish.m_nIndex);
                        if (friendSession != null)
                        {
                            ItemsArea.SendSlot(friendSession, Item_Column.ItemBagColumn_Desire, wish.m_nIndex, null, nType);
                        }
                    }
                }
                session.Send(new GameMsg_S2C_SendFriendDesireSec { m_nRoleID = friend.m_nRoleID, m_nItemID = nType });
            }
        }
    }
}

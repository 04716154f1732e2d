// Stand-in for the game server, couple area: a role asks another (of the other sex, both single, the asker holding a
// love letter, which the asking uses up) to be its couple; the other accepts or refuses; either may part. The
// login answer's "Couple" packet tells a role its couple (CoupleData's order) and that no divorce is under way.
using System;
using System.Collections.Generic;
using PrideLor.Client.Network.Couple;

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
    }

    public sealed class CoupleArea : IArea
    {
        const uint LoveLetter = 31017;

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
                // No divorce under way.
                DataOut.PutByte(0);
                DataOut.PutUInt(0);
                DataOut.PutString(string.Empty);
                DataOut.PutUInt(0);
                DataOut.PutBool(false);
                DataOut.PutBool(false);
                DataOut.PutUInt(0);
                DataOut.PutUInt(0);
                DataOut.PutUInt(0);
                DataOut.PutUInt(0);
                DataOut.PutUShort(0);
                DataOut.PutUShort(0);
            });
        }

        static uint SmallRoleID(Role a, Role b)
        {
            return Math.Min(a.m_nRoleID, b.m_nRoleID);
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
    }
}

// Stand-in for the game server, wedding hall: the couples of the world (its records; no wedding room runs here),
// each couple's blessing card and the ranking by blessings; a role blesses a couple once; a role's look for the
// card (PersonInfo: its items and genes as the login answer writes them).
using System.Collections.Generic;
using PrideLor.Client.Network.Wedding;

namespace GameServer.Areas
{
    public sealed class WeddingArea : IArea
    {
        const int RankPage = 10;

        Server m_Server;
        // Per couple (pair id): the roles that blessed it.
        readonly Dictionary<uint, HashSet<uint>> m_Blessings = new Dictionary<uint, HashSet<uint>>();

        public void Register(Server server)
        {
            m_Server = server;
            server.On<GameMsg_C2S_GetWeddingRecordList>((session, msg) =>
            {
                GameMsg_S2C_GetWeddingRecordListResult res = new GameMsg_S2C_GetWeddingRecordListResult();
                foreach (Role[] pair in Couples())
                {
                    res.m_WeddingInfoList.Add(new WeddingStatusItemInfo { m_nPairId = pair[0].Get<CoupleState>().m_nPairID, m_strGroomName = pair[0].m_strRoleName, m_strBrideName = pair[1].m_strRoleName });
                }
                session.Send(res);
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
                WeddingBlessCardInfo card = new WeddingBlessCardInfo { m_coupleId = couple.m_nPairID, m_maleRoleId = male.m_nRoleID, m_maleRoleName = male.m_strRoleName, m_femaleRoleId = female.m_nRoleID, m_femaleRoleName = female.m_strRoleName, m_nSmallRoleId = System.Math.Min(male.m_nRoleID, female.m_nRoleID), m_coupleData = couple.m_nCoupleDate, m_marriageData = couple.m_nWeddingDate, m_blessingValue = Blessings(male), m_rankId = nRank + 1, m_intimacy = couple.m_nIntimacy, m_loveDeclaration = couple.m_strDeclaration };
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
                info.m_GeneBytes = RoleArea.Packet(DataOut => DataOut.PutUShort(0));
                session.Send(new GameMsg_S2C_GetPersonInfoResult { personInfo = info });
            });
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

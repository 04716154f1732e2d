// Stand-in for the game server, rankings: the kinds of ranking (level, popularity, wealth), each listed with its
// leader, and each kind's pages of the world's roles in order (the role's name and its figure).
using System;
using System.Collections.Generic;
using PrideLor.Client.Network.Ranking;

namespace GameServer.Areas
{
    public sealed class RankingArea : IArea
    {
        sealed class Kind
        {
            public byte m_Id;
            public string m_Title;
            public string m_Column;
            public Func<Role, long> m_Figure;
        }

        Server m_Server;
        readonly List<Kind> m_Kinds = new List<Kind>
        {
            new Kind { m_Id = 1, m_Title = "ranking_level", m_Column = "Level", m_Figure = role => role.m_nLevel },
            new Kind { m_Id = 2, m_Title = "ranking_popularity", m_Column = "Popularity", m_Figure = role => role.m_nHot },
            new Kind { m_Id = 3, m_Title = "ranking_wealth", m_Column = "Gold", m_Figure = role => role.m_nMoney },
        };

        public void Register(Server server)
        {
            m_Server = server;
            server.On<GameMsg_C2S_GetRankingTypes>(OnTypes);
            server.On<GameMsg_C2S_GetRankingDatas>(OnDatas);
        }

        /// <summary>
        /// The world's roles by the kind's figure, highest first (a level tie by experience, then by role id).
        /// </summary>
        List<Role> Ranked(Kind kind)
        {
            List<Role> roles = new List<Role>(m_Server.World.Roles);
            roles.Sort((a, b) =>
            {
                int c = kind.m_Figure(b).CompareTo(kind.m_Figure(a));
                if (c == 0 && kind.m_Id == 1)
                {
                    c = b.m_nExp.CompareTo(a.m_nExp);
                }
                return c != 0 ? c : a.m_nRoleID.CompareTo(b.m_nRoleID);
            });
            return roles;
        }

        void OnTypes(Session session, GameMsg_C2S_GetRankingTypes msg)
        {
            int nPer = Math.Max(1, (int)msg.PageSize);
            int nPage = Math.Min(msg.CurrentPage, Math.Max(0, (m_Kinds.Count - 1) / nPer));
            GameMsg_S2C_GetRankingTypesSuc res = new GameMsg_S2C_GetRankingTypesSuc { Total = (ushort)m_Kinds.Count, CurrentPage = (ushort)nPage };
            for (int i = nPage * nPer; i < m_Kinds.Count && i < (nPage + 1) * nPer; i++)
            {
                Kind kind = m_Kinds[i];
                List<Role> ranked = Ranked(kind);
                CRankingTypeInfo info = new CRankingTypeInfo { TypeId = kind.m_Id, IsRankingReady = ranked.Count > 0, TitleSprite = kind.m_Title };
                info.DetailColNames.Add("Role");
                info.DetailColNames.Add(kind.m_Column);
                if (ranked.Count > 0)
                {
                    info.DisplayedData1 = ranked[0].m_strRoleName;
                    info.DisplayedData2 = kind.m_Figure(ranked[0]).ToString();
                }
                res.RankingTypeInfos.Add(info);
            }
            session.Send(res);
        }

        void OnDatas(Session session, GameMsg_C2S_GetRankingDatas msg)
        {
            Kind kind = m_Kinds.Find(k => k.m_Id == msg.TypeId);
            List<Role> ranked = kind != null ? Ranked(kind) : new List<Role>();
            int nPer = Math.Max(1, (int)msg.PageSize);
            int nPage = Math.Min(msg.CurrentPage, Math.Max(0, (ranked.Count - 1) / nPer));
            GameMsg_S2C_GetRankingDatasSuc res = new GameMsg_S2C_GetRankingDatasSuc { TypeId = msg.TypeId, Total = (ushort)ranked.Count, CurrentPage = (ushort)nPage };
            for (int i = nPage * nPer; i < ranked.Count && i < (nPage + 1) * nPer; i++)
            {
                CRankingDataInfo data = new CRankingDataInfo { Rank = (ushort)(i + 1) };
                data.DisplayedDatas.Add(ranked[i].m_strRoleName);
                data.DisplayedDatas.Add(kind.m_Figure(ranked[i]).ToString());
                res.RankingDataInfos.Add(data);
            }
            session.Send(res);
        }
    }
}

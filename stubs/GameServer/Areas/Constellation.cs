// Stand-in for the game server, constellation area: the star-sign lobby. Each role in the world hears when the
// match is open (all day, from the level it asks). A role in the lobby holds three sign cards (the signs of the
// others in the lobby first) and a number of matches a day; picking a card matches it with a role of that sign
// in the lobby: both get the other's card, their match rate and the questions to answer; then the pair goes on
// talking in an amusement room.
using System;
using System.Collections.Generic;
using PrideLor.Client.Network.Amusement;
using PrideLor.Client.Network.Constellation;

namespace GameServer.Areas
{
    // What a role keeps of the lobby: its cards, the day and number of its matches, whether it has been in.
    public sealed class ConstellationCards
    {
        public readonly List<byte> m_Signs = new List<byte>();
        public DateTime m_Day;
        public int m_nUsed;
        public bool m_bEntered;
        public Session m_Mate;
    }

    public sealed class ConstellationArea : IArea
    {
        const ushort MinLevel = 5;
        const ushort MatchesADay = 5;
        const int CardCount = 3;
        const int SignCount = 12;
        const ushort ChatScene = 1;
        const string FirstTip = "Pick a sign's card to meet someone of that sign here.";

        // The questions a matched pair answers, each with its answers.
        static readonly string[][] s_Questions =
        {
            new[] { "Where would you go on a free day?", "The beach", "A concert", "Home" },
            new[] { "Which song do you dance to first?", "A fast one", "A slow one", "Any new one" },
            new[] { "What do you look for in a partner?", "Humour", "Style", "Rhythm" },
        };

        Server m_Server;
        readonly Random m_Random = new Random();
        readonly List<Session> m_Lobby = new List<Session>();

        public void Register(Server server)
        {
            m_Server = server;
            server.On<GameMsg_C2S_EnterConstellationLobby>(OnEnterLobby);
            server.On<GameMsg_C2S_QuitConstellationLobby>((session, msg) => Leave(session));
            server.On<GameMsg_C2S_ConstellationMatch>(OnMatch);
            server.On<GameMsg_C2S_EnterConstellationRoom>(OnEnterRoom);
            server.RoleEntered += session => session.Send(new GameMsg_S2C_GetConstellationMatchInfoRes
            {
                m_nMinRoleLevel = MinLevel,
                m_bIsOpen = true,
                m_nLeftOpenTime = (int)(DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalSeconds,
            });
            server.RoleLeft += Leave;
            server.Places.Add(session => m_Lobby.Contains(session) ? m_Lobby : null);
        }

        static ConstellationCards Cards(Session session)
        {
            ConstellationCards cards = session.Role.Get<ConstellationCards>();
            if (cards.m_Day != DateTime.UtcNow.Date)
            {
                cards.m_Day = DateTime.UtcNow.Date;
                cards.m_nUsed = 0;
            }
            return cards;
        }

        void OnEnterLobby(Session session, GameMsg_C2S_EnterConstellationLobby msg)
        {
            string strError = session.Role.m_nLevel < MinLevel ? "ConstellationMatch_Level_Too_Low"
                : m_Server.PlaceOf(session) != null ? "ConstellationMatch_InOtherPlace" : null;
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_EnterConstellationLobbyFail { m_strError = strError, m_nMaxUseCount = MatchesADay });
                return;
            }
            ConstellationCards cards = Cards(session);
            cards.m_Mate = null;
            Deal(session, cards);
            GameMsg_S2C_EnterConstellationLobbySuc suc = new GameMsg_S2C_EnterConstellationLobbySuc();
            suc.m_bFirstEnter = !cards.m_bEntered;
            suc.m_strFirstEnterTip = FirstTip;
            suc.m_nMaxUseCount = MatchesADay;
            suc.m_nLeftUseCount = (ushort)Math.Max(0, MatchesADay - cards.m_nUsed);
            for (int i = 0; i < cards.m_Signs.Count; i++)
            {
                suc.m_listCard.Add(new ConstellationCardInfo { m_nIndex = (ushort)i, m_nConstellation = cards.m_Signs[i] });
            }
            suc.m_tip = string.Empty;
            cards.m_bEntered = true;
            m_Lobby.Add(session);
            session.Send(suc);
        }

        /// <summary>
        /// Three different signs: those of the others in the lobby first, then any.
        /// </summary>
        void Deal(Session session, ConstellationCards cards)
        {
            cards.m_Signs.Clear();
            foreach (Session other in m_Lobby)
            {
                if (other != session && cards.m_Signs.Count < CardCount && !cards.m_Signs.Contains(other.Role.m_nConstellation))
                {
                    cards.m_Signs.Add(other.Role.m_nConstellation);
                }
            }
            while (cards.m_Signs.Count < CardCount)
            {
                byte nSign = (byte)m_Random.Next(SignCount);
                if (!cards.m_Signs.Contains(nSign))
                {
                    cards.m_Signs.Add(nSign);
                }
            }
        }

        void OnMatch(Session session, GameMsg_C2S_ConstellationMatch msg)
        {
            ConstellationCards cards = m_Lobby.Contains(session) ? Cards(session) : null;
            Session mate = null;
            string strError = cards == null || msg.m_nIndex >= cards.m_Signs.Count ? "ConstellationMatch_Fail"
                : cards.m_nUsed >= MatchesADay ? "ConstellationMatch_Exceed_Limit" : null;
            if (strError == null)
            {
                mate = m_Lobby.Find(other => other != session && other.Role.m_nConstellation == cards.m_Signs[msg.m_nIndex] && other.Role.Get<ConstellationCards>().m_Mate == null);
                strError = mate == null ? "ConstellationMatch_Fail" : null;
            }
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_ConstellationMatchFail { m_strError = strError });
                return;
            }
            cards.m_nUsed++;
            cards.m_Mate = mate;
            mate.Role.Get<ConstellationCards>().m_Mate = session;
            session.Send(MatchSuc(mate, session));
            mate.Send(MatchSuc(session, mate));
        }

        /// <summary>
        /// The match as one of the pair sees it: the other's card and their rate (nearer signs match better).
        /// </summary>
        static GameMsg_S2C_ConstellationMatchSuc MatchSuc(Session other, Session self)
        {
            GameMsg_S2C_ConstellationMatchSuc suc = new GameMsg_S2C_ConstellationMatchSuc();
            int nApart = Math.Abs(other.Role.m_nConstellation - self.Role.m_nConstellation);
            nApart = Math.Min(nApart, SignCount - nApart);
            suc.m_cMatchSucInfo.m_nRoleID = other.Role.m_nRoleID;
            suc.m_cMatchSucInfo.m_strRoleName = other.Role.m_strRoleName;
            suc.m_cMatchSucInfo.m_nLevel = other.Role.m_nLevel;
            suc.m_cMatchSucInfo.m_nConstellation = other.Role.m_nConstellation;
            suc.m_cMatchSucInfo.m_nMatchRate = (byte)(100 - nApart * 8);
            suc.m_cMatchSucInfo.m_strWishWords = other.Role.m_strSignature;
            suc.m_cMatchSucInfo.m_nSceneID = ChatScene;
            foreach (string[] question in s_Questions)
            {
                ConstellationQuestionInfo info = new ConstellationQuestionInfo { question = question[0] };
                info.answers.AddRange(question.Length > 1 ? question[1..] : new string[0]);
                suc.questionInfos.Add(info);
            }
            return suc;
        }

        /// <summary>
        /// The matched pair leaves the lobby for an amusement room of the two.
        /// </summary>
        void OnEnterRoom(Session session, GameMsg_C2S_EnterConstellationRoom msg)
        {
            if (!m_Lobby.Contains(session))
            {
                // Gone already, with the mate that asked first.
                return;
            }
            Session mate = session.Role.Get<ConstellationCards>().m_Mate;
            if (mate == null || !m_Lobby.Contains(mate))
            {
                session.Send(new GameMsg_S2C_EnterAmusementRoomFail { m_strError = "ConstellationMatch_Fail" });
                return;
            }
            Leave(session);
            Leave(mate);
            m_Server.Area<AmusementArea>().Open((byte)ChatScene, mate.Role.m_strRoleName + " & " + session.Role.m_strRoleName, mate, session);
        }

        void Leave(Session session)
        {
            if (m_Lobby.Remove(session))
            {
                ConstellationCards cards = session.Role.Get<ConstellationCards>();
                if (cards.m_Mate != null && cards.m_Mate.Role != null && cards.m_Mate.Role.Get<ConstellationCards>().m_Mate == session)
                {
                    cards.m_Mate.Role.Get<ConstellationCards>().m_Mate = null;
                }
                cards.m_Mate = null;
            }
        }
    }
}

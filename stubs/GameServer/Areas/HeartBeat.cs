// Stand-in for the game server, the heart beat match's partner choice: once a heart beat match starts (the rooms area
// tells), the select phase of its stage (the song's heart beat stage file, read with the game's CHeartBeatStageInfo,
// at the times its match counts them) opens and closes for the room; meanwhile each dancer may pick another dancer of
// the room once, which the room sees; at the close (at the latest when the match ends, whose result shows the
// teams) the dancers are put in two teams, those that picked each other together first. From then on, after each
// round's marks and at the end, the room is told each team's marks (UpdateHeartBeatMark, and at the end EndRoomSuc
// too): the team's mark is the sum of its dancers' marks, its heart value the number of its dancers' notes rated
// Perfect or Cool (the game ships no table for it).
using System.Collections.Generic;
using PrideLor.Client.Network.Room;

namespace GameServer.Areas
{
    public sealed class HeartBeatArea : IArea
    {
        Server m_Server;

        // A match's select phase: the picks made in it (picker's role id to partner's) while it is open.
        sealed class Phase
        {
            public readonly Dictionary<uint, uint> m_Picks = new Dictionary<uint, uint>();
            public bool m_bOpen;
        }

        // The heart beat matches being played, by room.
        readonly Dictionary<DanceRoom, Phase> m_Phases = new Dictionary<DanceRoom, Phase>();
        // The teams of the matches whose select phase has closed, by room.
        readonly Dictionary<DanceRoom, List<HeartBeatTeamInfo>> m_Teams = new Dictionary<DanceRoom, List<HeartBeatTeamInfo>>();

        public void Register(Server server)
        {
            m_Server = server;
            server.On<GameMsg_C2S_SelectPartner>(OnSelectPartner);
        }

        /// <summary>
        /// The room's heart beat match started on this stage: its first select phase is timed from now.
        /// </summary>
        public void Started(DanceRoom room, byte[] stage)
        {
            m_Teams.Remove(room);
            Phase phase = new Phase();
            m_Phases[room] = phase;
            CHeartBeatStageInfo info = new CHeartBeatStageInfo();
            if (stage == null)
            {
                return;
            }
            info.LoadStageInfo(stage);
            if (info.SelectTimeList.Count == 0)
            {
                return;
            }
            HeartBeatSelectTime time = info.SelectTimeList[0];
            // The close is timed from the opening, so that the phase lasts its rounds even when the opening is late.
            m_Server.After(info.mOffset + info.RoundTime * (time.BeginTime - 1), () =>
            {
                Phase now;
                if (!m_Phases.TryGetValue(room, out now) || now != phase)
                {
                    return;
                }
                phase.m_bOpen = true;
                Tell(room, new GameMsg_S2C_BeginToSelectPartner());
                m_Server.After(info.RoundTime * (time.EndTime - time.BeginTime), () => Ended(room, phase));
            });
        }

        /// <summary>
        /// The room's match ended (or its phase closed): the teams are told once.
        /// </summary>
        public void Ended(DanceRoom room)
        {
            Phase phase;
            if (m_Phases.TryGetValue(room, out phase))
            {
                Ended(room, phase);
            }
        }

        void Ended(DanceRoom room, Phase phase)
        {
            Phase now;
            if (m_Phases.TryGetValue(room, out now) && now == phase)
            {
                m_Phases.Remove(room);
                GameMsg_S2C_EndToSelectPartner teams = Teams(room, phase.m_Picks);
                m_Teams[room] = teams.m_HBTeamInfo;
                Tell(room, teams);
            }
        }

        /// <summary>
        /// The room's marks changed (a round's marks, or the end): once the teams are set, everyone is told each
        /// team's mark and heart value.
        /// </summary>
        public void Marked(DanceRoom room)
        {
            GameMsg_S2C_UpdateHeartBeatMark marks = new GameMsg_S2C_UpdateHeartBeatMark();
            if (Marks(room, marks.m_HeartBeatMarkInfo))
            {
                Tell(room, marks);
            }
        }

        /// <summary>
        /// Each team's mark and heart value, once the room's teams are set (the match's end tells them too).
        /// </summary>
        public bool Marks(DanceRoom room, List<HeartBeatMarkInfo> marks)
        {
            List<HeartBeatTeamInfo> teams;
            if (!m_Teams.TryGetValue(room, out teams))
            {
                return false;
            }
            foreach (HeartBeatTeamInfo team in teams)
            {
                HeartBeatMarkInfo info = new HeartBeatMarkInfo { m_HeartBeatTeam = team.m_HeartBeatTeam };
                foreach (DanceRoom.Seat seat in room.m_Seats)
                {
                    if (seat != null && seat.m_Session.Role != null && team.m_TeamMember.Contains(seat.m_Session.Role.m_nRoleID))
                    {
                        info.m_HeartBeatTeamMark += seat.m_nMark;
                        info.m_HeartBeatMark += (uint)(seat.m_Ranks[(int)BeatResultRank.Perfect] + seat.m_Ranks[(int)BeatResultRank.Cool]);
                    }
                }
                marks.Add(info);
            }
            return true;
        }

        static void Tell(DanceRoom room, PrideLor.Client.Network.GameMsgBase msg)
        {
            foreach (Session other in room.Everyone())
            {
                other.Send(msg);
            }
        }

        static List<uint> Dancers(DanceRoom room)
        {
            List<uint> dancers = new List<uint>();
            foreach (DanceRoom.Seat seat in room.m_Seats)
            {
                if (seat != null && seat.m_Session.Role != null)
                {
                    dancers.Add(seat.m_Session.Role.m_nRoleID);
                }
            }
            return dancers;
        }

        void OnSelectPartner(Session session, GameMsg_C2S_SelectPartner msg)
        {
            DanceRoom room = m_Server.PlaceOf(session) as DanceRoom;
            Phase phase;
            uint nMe = session.Role.m_nRoleID;
            if (room == null || !m_Phases.TryGetValue(room, out phase) || !phase.m_bOpen || phase.m_Picks.ContainsKey(nMe) || msg.m_PartnerID == nMe
                || !Dancers(room).Contains(nMe) || !Dancers(room).Contains(msg.m_PartnerID))
            {
                session.Send(new GameMsg_S2C_SelectPartnerFail());
                return;
            }
            phase.m_Picks[nMe] = msg.m_PartnerID;
            Tell(room, new GameMsg_S2C_SelectPartner { m_SelectorID = nMe, m_PartnerID = msg.m_PartnerID });
        }

        /// <summary>
        /// Two teams: the pairs that picked each other first, then the others two by two in seat order.
        /// </summary>
        static GameMsg_S2C_EndToSelectPartner Teams(DanceRoom room, Dictionary<uint, uint> picks)
        {
            List<uint> left = Dancers(room);
            List<HeartBeatTeamInfo> teams = new List<HeartBeatTeamInfo>();
            foreach (uint nDancer in Dancers(room))
            {
                uint nPartner;
                uint nBack;
                if (left.Contains(nDancer) && picks.TryGetValue(nDancer, out nPartner) && left.Contains(nPartner) && picks.TryGetValue(nPartner, out nBack) && nBack == nDancer)
                {
                    teams.Add(new HeartBeatTeamInfo { m_SelectEachOther = true, m_TeamMember = { nDancer, nPartner } });
                    left.Remove(nDancer);
                    left.Remove(nPartner);
                }
            }
            for (int i = 0; i < left.Count; i += 2)
            {
                teams.Add(new HeartBeatTeamInfo { m_TeamMember = left.GetRange(i, System.Math.Min(2, left.Count - i)) });
            }
            GameMsg_S2C_EndToSelectPartner end = new GameMsg_S2C_EndToSelectPartner();
            for (int i = 0; i < teams.Count && i < (int)HeartBeatTeam.MAX - 1; i++)
            {
                teams[i].m_HeartBeatTeam = (byte)(HeartBeatTeam.LEFT + i);
                end.m_HBTeamInfo.Add(teams[i]);
            }
            return end;
        }
    }
}

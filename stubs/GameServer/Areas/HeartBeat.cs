// Stand-in for the game server, the heart beat match's partner choice: once a heart beat match starts (the rooms area
// tells), the select phase of its stage (the song's heart beat stage file, read with the game's CHeartBeatStageInfo,
// at the times its match counts them) opens and closes for the room; meanwhile each dancer may pick another dancer of
// the room once, which the room sees; at the close the dancers are put in two teams, those that picked each other
// together first.
using System.Collections.Generic;
using PrideLor.Client.Network.Room;

namespace GameServer.Areas
{
    public sealed class HeartBeatArea : IArea
    {
        Server m_Server;
        // The rooms in their select phase, and the picks made there (picker's role id to partner's).
        readonly Dictionary<DanceRoom, Dictionary<uint, uint>> m_Picks = new Dictionary<DanceRoom, Dictionary<uint, uint>>();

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
                if (!room.m_bPlaying)
                {
                    return;
                }
                Dictionary<uint, uint> picks = new Dictionary<uint, uint>();
                m_Picks[room] = picks;
                Tell(room, new GameMsg_S2C_BeginToSelectPartner());
                m_Server.After(info.RoundTime * (time.EndTime - time.BeginTime), () =>
                {
                    m_Picks.Remove(room);
                    Tell(room, Teams(room, picks));
                });
            });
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
            Dictionary<uint, uint> picks;
            uint nMe = session.Role.m_nRoleID;
            if (room == null || !m_Picks.TryGetValue(room, out picks) || picks.ContainsKey(nMe) || msg.m_PartnerID == nMe
                || !Dancers(room).Contains(nMe) || !Dancers(room).Contains(msg.m_PartnerID))
            {
                session.Send(new GameMsg_S2C_SelectPartnerFail());
                return;
            }
            picks[nMe] = msg.m_PartnerID;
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

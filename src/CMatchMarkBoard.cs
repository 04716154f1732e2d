/*
 * Keeps the match's mark board: InitBoard gives each seated dancer one of the board's lines,
 * grouped into team boards when the room is in team mode. RefreshMark reads a dancer's mark from
 * the room, sorts the dancers or teams by mark and moves the lines onto the board's place markers.
 * The top and last checks read places from the sorted lists; the heart beat versions instead
 * compare summed marks of heart beat partners taken straight from the room.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;

/// <summary>
/// The match's mark board: one line per dancer, kept in mark order, by team in team mode. Top and
/// last tell a dancer's place (or its team's) on the board.
/// </summary>
public class CMatchMarkBoard : MonoBehaviour
{
    private const int MaxDancer = 4;

    [SerializeField]
    private CMatchMarkElem[] m_MarkElem = new CMatchMarkElem[MaxDancer];
    // Board places, top first.
    [SerializeField]
    private Transform[] m_RankTitle = new Transform[MaxDancer];

    /// <summary>
    /// Board line of each dancer position; only seated dancers that got a line are keys.
    /// </summary>
    private Dictionary<int, CMatchMarkElem> m_DancerElem = new Dictionary<int, CMatchMarkElem>();
    /// <summary>
    /// Solo-mode lines in board order, highest mark first; empty in team mode.
    /// </summary>
    private List<CMatchMarkElem> m_RankDancer = new List<CMatchMarkElem>();
    /// <summary>
    /// Team boards in board order, highest mark first; empty outside team mode.
    /// </summary>
    private List<CTeamMatchMarkBoard> m_RankTeam = new List<CTeamMatchMarkBoard>();
    /// <summary>
    /// Team board of each dancer position; filled only in team mode.
    /// </summary>
    private Dictionary<int, CTeamMatchMarkBoard> m_DancerTeam = new Dictionary<int, CTeamMatchMarkBoard>();

    private bool IsTeamBoard
    {
        // Read from the room each time it is used, so it follows the room's current mode.
        get { return RoomData.DanceMode == RoomDanceMode.TEAM; }
    }

    public void InitBoard()
    {
        m_DancerElem.Clear();
        m_RankDancer.Clear();
        m_RankTeam.Clear();
        m_DancerTeam.Clear();

        int nElem = 0;
        Dictionary<RoomTeamColor, CTeamMatchMarkBoard> teams = new Dictionary<RoomTeamColor, CTeamMatchMarkBoard>();
        for (int pos = 0; pos < MaxDancer; ++pos)
        {
            RoomPlayer player = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, pos);
            if (player == null || nElem >= m_MarkElem.Length || m_MarkElem[nElem] == null)
            {
                continue;
            }

            CMatchMarkElem elem = m_MarkElem[nElem++];
            elem.Init(pos, player.RoleName);
            m_DancerElem.Add(pos, elem);

            if (IsTeamBoard)
            {
                CTeamMatchMarkBoard team = null;
                // Teams are listed in the order their first dancer is seen, and each team board is
                // told its index in that list.
                if (!teams.TryGetValue(player.TeamColor, out team))
                {
                    team = new CTeamMatchMarkBoard(m_RankTeam.Count);
                    team.AddTitlePosArray(m_RankTitle);
                    teams.Add(player.TeamColor, team);
                    m_RankTeam.Add(team);
                }
                // The dancer's slot inside its team is the team's size before it is added.
                elem.UpdatePos(team.TeamCount);
                team.AddMatchMarkElem(pos, team.TeamCount, elem);
                m_DancerTeam.Add(pos, team);
            }
            else
            {
                elem.UpdatePos(m_RankDancer.Count);
                m_RankDancer.Add(elem);
            }
        }

        for (int i = nElem; i < m_MarkElem.Length; ++i)
        {
            if (m_MarkElem[i] != null)
            {
                m_MarkElem[i].gameObject.SetActive(false);
            }
        }
        RefreshPos();
    }

    public void InitHeartBeatMarkBoard()
    {
        InitBoard();
    }

    /// <summary>
    /// Takes the dancer's mark from the room and moves its line (and its team) to its place.
    /// </summary>
    public void RefreshMark(int pos)
    {
        CMatchMarkElem elem = null;
        RoomPlayer player = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, pos);
        if (player == null || !m_DancerElem.TryGetValue(pos, out elem))
        {
            return;
        }

        CTeamMatchMarkBoard team = null;
        if (m_DancerTeam.TryGetValue(pos, out team))
        {
            team.UpdatePlayerPos(pos);
            team.UpdateMark();
            // In team mode the team's mark is refreshed and the teams are sorted, not the single
            // dancers.
            SortByMark(m_RankTeam, delegate(CTeamMatchMarkBoard t) { return t.Mark; }, delegate(CTeamMatchMarkBoard t, int i) { t.UpdatePos(i); });
        }
        else
        {
            elem.UpdateMark(player.MarkInfo.Mark);
            SortByMark(m_RankDancer, delegate(CMatchMarkElem e) { return e.Mark; }, delegate(CMatchMarkElem e, int i) { e.UpdatePos(i); });
        }
        RefreshPos();
    }

    public void RefreshHeartBeatMark(int pos)
    {
        RefreshMark(pos);
    }

    public bool IsTopMark(int pos)
    {
        return GetPlace(pos) == 0;
    }

    public bool IsLastMark(int pos)
    {
        int place = GetPlace(pos);
        // Team places are used when any dancer has a team board. A board with a single entry has
        // no last place.
        int count = m_DancerTeam.Count > 0 ? m_RankTeam.Count : m_RankDancer.Count;
        return count > 1 && place == count - 1;
    }

    /// <summary>
    /// After the partners are chosen, a dancer stands with its heart beat team.
    /// </summary>
    public bool IsTopMark_HeartBeat(int pos, bool bAfterSelect)
    {
        if (!bAfterSelect)
        {
            return IsTopMark(pos);
        }
        uint mark = HeartBeatTeamMark(pos);
        for (int i = 0; i < MaxDancer; ++i)
        {
            // Only a strictly higher sum beats this dancer, so a tie still counts as top. A
            // position with no line is never top.
            if (m_DancerElem.ContainsKey(i) && HeartBeatTeamMark(i) > mark)
            {
                return false;
            }
        }
        return m_DancerElem.ContainsKey(pos);
    }

    public bool IsLastMark_HeartBeat(int pos, bool bAfterSelect)
    {
        if (!bAfterSelect)
        {
            return IsLastMark(pos);
        }
        uint mark = HeartBeatTeamMark(pos);
        bool bOther = false;
        for (int i = 0; i < MaxDancer; ++i)
        {
            // Dancers whose sum equals this one's, partners included, are passed over. The answer
            // is true only when some other sum exists and none of them is lower.
            if (m_DancerElem.ContainsKey(i) && HeartBeatTeamMark(i) != mark)
            {
                bOther = true;
                if (HeartBeatTeamMark(i) < mark)
                {
                    return false;
                }
            }
        }
        return bOther;
    }

    private uint HeartBeatTeamMark(int pos)
    {
        RoomPlayer player = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, pos);
        if (player == null)
        {
            return 0;
        }
        uint mark = 0;
        for (int i = 0; i < MaxDancer; ++i)
        {
            RoomPlayer other = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, i);
            // The dancer's own mark is always counted; others are added only when they share a
            // non-zero HBTeam. With marks of 100 and 50 in HBTeam 1, both dancers get 150.
            if (other != null && (other == player || (player.HBTeam != 0 && other.HBTeam == player.HBTeam)))
            {
                mark += other.MarkInfo.Mark;
            }
        }
        return mark;
    }

    /// <summary>
    /// A dancer's place on the board (its team's in team mode), or -1.
    /// </summary>
    private int GetPlace(int pos)
    {
        CTeamMatchMarkBoard team = null;
        if (m_DancerTeam.TryGetValue(pos, out team))
        {
            // IndexOf returns -1 when the team is no longer in the list, and then the dancer is
            // neither top nor last.
            return m_RankTeam.IndexOf(team);
        }
        CMatchMarkElem elem = null;
        if (m_DancerElem.TryGetValue(pos, out elem))
        {
            return m_RankDancer.IndexOf(elem);
        }
        return -1;
    }

    /// <summary>
    /// Stable: equal marks keep their order, so the one who got there first stays ahead.
    /// </summary>
    private static void SortByMark<T>(List<T> list, System.Func<T, uint> mark, System.Action<T, int> setPos)
    {
        // Insertion sort from highest to lowest mark. With marks [50, 80a, 80b] the result is
        // [80a, 80b, 50], because the strict < stops at an equal mark.
        for (int i = 1; i < list.Count; ++i)
        {
            T cur = list[i];
            int j = i - 1;
            while (j >= 0 && mark(list[j]) < mark(cur))
            {
                list[j + 1] = list[j];
                --j;
            }
            list[j + 1] = cur;
        }
        // After sorting, each entry is told its new index.
        for (int i = 0; i < list.Count; ++i)
        {
            setPos(list[i], i);
        }
    }

    private void RefreshPos()
    {
        if (m_RankTeam.Count > 0)
        {
            // Each team places its lines starting at a running offset. Two teams of two start at
            // places 0 and 2.
            int head = 0;
            foreach (CTeamMatchMarkBoard team in m_RankTeam)
            {
                team.RefreshPos(head);
                head += team.TeamCount;
            }
        }
        else
        {
            // Dancers past the number of place markers keep their old position.
            for (int i = 0; i < m_RankDancer.Count && i < m_RankTitle.Length; ++i)
            {
                if (m_RankTitle[i] != null)
                {
                    m_RankDancer[i].transform.position = m_RankTitle[i].position;
                }
            }
        }
    }
}

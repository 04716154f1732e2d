/*
 * Builds the heart-beat match result screen from the room data. For a dancer it first sends a win
 * or lose event to the result FSM. It then groups the dancers who have a place by their HBTeam
 * value and sorts each group by place. It makes sure both teams 1 and 2 have a score entry, and
 * writes each team's scores into the win or lose panel. Each team's players fill that panel's rank
 * rows in order, and any rows left over are hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Room;
using UnityEngine;

public class HeartBeatScoreUI_Control : MonoBehaviour
{
    [SerializeField]
    private PlayMakerFSM                 m_ResultFsm;
    [SerializeField]
    private ParticleSystem               m_LoseParticle;
    [SerializeField]
    private TeamMatchResultUI_Rank[]     m_WinTeamRank; 
    [SerializeField]
    private TeamMatchResultUI_Rank[]     m_LoseTeamRank;
    [SerializeField]
    private UILabel                      m_WinScore;
    [SerializeField]
    private UILabel                      m_LoseScore;
    [SerializeField]
    private UILabel                      m_WinHeartValue;
    [SerializeField]
    private UILabel                      m_LoseHeartValue;
    
    public void InitHeartBeatResult()
    {
        // Only dancers get the win or lose FSM event; other roles go straight to the score panels
        // below.
        if (RoomData.Me.RoleType == RoleRoomType.Dancer)
        {
            if (RoomData.IsHeartBeatWinner((byte)RoomData.Me.HBTeam))
            {
                m_ResultFsm.SendEvent("win");
            }
            else
            {
                m_ResultFsm.SendEvent("lose");
            }
        }
        
        // The array is indexed directly by the HBTeam value, so slots 1 and 2 hold the two teams'
        // lists and slot 0 is never filled.
        var tempTeamList    = new List<RoomPlayer>[3];

        for (var i = 1; i < 3; ++i)
        {
            tempTeamList[i] = new List<RoomPlayer>();
        }

        // Scans dancer positions 0 to 3. Only players with a place above 0 are kept, so dancers
        // without a result get no rank row.
        for (var i = 0; i < 4; ++i)
        {
            var roomPlayer = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, i);

            if (null != roomPlayer && roomPlayer.MarkInfo.Place > 0)
            {
                tempTeamList[(int)roomPlayer.HBTeam].Add(roomPlayer);
            }
        }

        for (var i = 1; i < 3; ++i)
        {
            if (null != tempTeamList[i])
            {
                // Sorts by place in ascending order, so the best place fills the first row. For
                // example, places 3 and 1 become the order 1, 3.
                tempTeamList[i].Sort((a, b) => 
                    {
                        return a.MarkInfo.Place.CompareTo(b.MarkInfo.Place);
                    }
                );
            }
        }

        var teamInfo = RoomData.GetHeartBeatMarkList();
        var team = HeartBeatTeam.NONE;

        // With fewer than two entries, a zero-mark entry is added for each of teams 1 and 2 that
        // is missing. This way both panels still get a score of 0 and their rank rows still get
        // handled.
        if (teamInfo.Count < 2)
        {
            for (var i = 1; i < 3; ++i)
            {
                if (!ExistTeamInfo(teamInfo, (HeartBeatTeam)i))
                {
                    teamInfo.Add(new HeartBeatMarkInfo
                    {
                        m_HeartBeatTeam      = (byte)i,
                        m_HeartBeatMark      = 0,
                        m_HeartBeatTeamMark  = 0
                    });
                }
            }
        }

        var index = 0;

        for (var i = 0; i < teamInfo.Count; ++i)
        {
            team = (HeartBeatTeam)teamInfo[i].m_HeartBeatTeam;

            TeamMatchResultUI_Rank[] showScoreUIList = null;

            if (RoomData.IsHeartBeatWinner((byte)team))
            {
                m_WinScore.text                    = teamInfo[i].m_HeartBeatTeamMark.ToString();
                m_WinHeartValue.text               = teamInfo[i].m_HeartBeatMark.ToString();
                showScoreUIList                    = m_WinTeamRank;
            }
            else // Note : 这里暂时只选用两个队伍胜负的情况。
            {
                m_LoseScore.text                   = teamInfo[i].m_HeartBeatTeamMark.ToString();
                m_LoseHeartValue.text              = teamInfo[i].m_HeartBeatMark.ToString();
                showScoreUIList                    = m_LoseTeamRank;
            }

            // The index counts the rows used, so the hiding loop below starts right after the last
            // filled row.
            index = 0;

            for (var j = 0; j < tempTeamList[(int)team].Count; ++j)
            {
                showScoreUIList[j].gameObject.SetActive(true);
                showScoreUIList[j].RefreshResult(tempTeamList[(int)team][j]);

                ++index;
            }

            // With two players and four rows, for example, rows 2 and 3 are switched off here.
            for (; index < showScoreUIList.Length; ++index)
            {
                showScoreUIList[index].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 团队中是否存在该团队结果
    /// </summary>
    /// <returns></returns>
    private bool ExistTeamInfo(List<HeartBeatMarkInfo> teamInfo, HeartBeatTeam team)
    {
        // A linear search that matches on the team byte. Null entries are logged and skipped, and
        // the search carries on past them.
        for (int i = 0, length = teamInfo.Count; i < length; ++i )
        {
            var info = teamInfo[i];

            if (null != info)
            {
                if (info.m_HeartBeatTeam == (byte)team)
                    return true;
            }
            else
            {
                Debug.LogError("HeartBeatScoreUI_Control ExistTeamInfo failed.Var can not be null.");
            }
        }

        return false;
    }

}

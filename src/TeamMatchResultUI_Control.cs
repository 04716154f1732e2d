/*
 * Fills the team match result screen with each team's total score, its first- or second-place
 * sprite, a marker over the local player's team and a row per ranked player. PrepareTeamInfo
 * groups the four dancer seats by team colour and orders each group by place. It then sorts
 * RoomData.TeamMarkInfo by score and adds zero-score entries for a missing red or blue team. Last,
 * it writes the UI for each team in score order. Single dance mode hides the screen instead.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Room;

/// <summary>
/// 团队赛的结算界面 Control 脚本
/// </summary>
public class TeamMatchResultUI_Control : MonoBehaviour
{
    [SerializeField]
    private TeamMatchResultUI_Rank[] mRedTeamRank;

    [SerializeField]
    private TeamMatchResultUI_Rank[] mBlueTeamRank;

    /// <summary>
    /// 团队排名 
    /// </summary>
    [SerializeField]
    private UISprite[] mSpriteTeamRank;

    /// <summary>
    /// 红蓝的位置，确定己方标记的位置
    /// </summary>
    [SerializeField]
    private Vector3[] mOwnPos;

    /// <summary>
    /// 己方的 GameObject
    /// </summary>
    [SerializeField]
    private GameObject mOwnGo;

    /// <summary>
    /// 两个队伍的得分
    /// </summary>
    [SerializeField]
    private UILabel[] mLabelTeamScore;

    /// <summary>
    /// 团队排名的Sprite显示;
    /// </summary>
    private string[] mTeamRankSpriteName = new string[] { "zudui_1st", "zudui_2nd" };

    void Start()
    {

    }

    /// <summary>
    /// 显示团队排名信息
    /// </summary>
    public void ShowTeamInfo()
    {
        if (RoomData.DanceMode == RoomDanceMode.SINGLE)
        {
            gameObject.SetActive(false);
        }
        else
        {
            PrepareTeamInfo();
        }
    }

    /// <summary>
    /// 准备PK报告信息
    /// </summary>
    private void PrepareTeamInfo()
    {
        // There is one list per colour value from 0 to 2. Players whose colour is NONE are still
        // collected, but that slot is skipped when sorting.
        List<RoomPlayer>[] redTeam_Red = new List<RoomPlayer>[3];
        for (int i = 0; i < 3; i++)
        {
            redTeam_Red[i] = new List<RoomPlayer>();
        }
        uint[] teamMark = new uint[3] {0, 0, 0 };
        for (int i = 0; i < 4; i++)
        {
            RoomPlayer player = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, i);
            // Seats 0 to 3 are checked; an empty seat or a player with place 0 gets no row.
            if (player != null && player.MarkInfo.Place > 0)
            {
                redTeam_Red[(int)player.TeamColor].Add(player);
                teamMark[(int)player.TeamColor] += player.MarkInfo.Mark;
            }
        }

        for (int i = 0; i < 3; i++)
        {
            if (i == (int)RoomTeamColor.NONE)
            {
                continue;
            }

            if (redTeam_Red[i] != null)
            {
                redTeam_Red[i].Sort(delegate(RoomPlayer a, RoomPlayer b)
                {
                    // Ascending place puts place 1 in the first row.
                    return a.MarkInfo.Place.CompareTo(b.MarkInfo.Place);
                });
            }
        }

        // 按照分数进行排序
        var teamMarkInfoList = RoomData.TeamMarkInfo;
        if (teamMarkInfoList != null)
        {
            teamMarkInfoList.Sort(delegate(RoleTeamMarkInfo a, RoleTeamMarkInfo b)
            {
                // Descending score puts the higher-scoring team first, so it takes the "1st"
                // sprite; the order between equal scores is not fixed.
                return b.m_TeamMark.CompareTo(a.m_TeamMark);
            });
        }

        //设置我方的位置
        RoomTeamColor rankTeamColor = RoomTeamColor.NONE;
        // With fewer than two entries, colours 1 and 2 are checked and a missing one is appended
        // with score 0, so both teams get a label and a sprite. Appended entries come after the
        // sort and rank last. Example: if only blue reported 120, red is added with 0 and shown
        // second.
        if (teamMarkInfoList.Count < 2)
        {
            for (int i = 1; i < 3; i++)
            {
                bool existTeam = ExistTeamInfo(teamMarkInfoList, (RoomTeamColor)i);
                if (!existTeam)
                {
                    RoleTeamMarkInfo roleTeanMarkItem = new RoleTeamMarkInfo();
                    roleTeanMarkItem.m_eRoomTeamColor = (byte)i;
                    roleTeanMarkItem.m_TeamMark = 0;
                    teamMarkInfoList.Add(roleTeanMarkItem);
                }
            }
        }
        // Colour values 1 and 2 map to slots 0 and 1. The marker goes to the local role's own team;
        // a role in no team (a spectator) has none, so the marker is hidden.
        RoomPlayer me = RoomData.Me;
        bool hasOwnTeam = me.TeamColor != RoomTeamColor.NONE;
        mOwnGo.SetActive(hasOwnTeam);
        if (hasOwnTeam)
        {
            mOwnGo.transform.localPosition = mOwnPos[(int)me.TeamColor - 1];
        }
        int teamRank = 0;
        for (int i = 0; i < teamMarkInfoList.Count; i++)
        {
            rankTeamColor = (RoomTeamColor)teamMarkInfoList[i].m_eRoomTeamColor;
            // Colour 1 or 2 becomes index 0 or 1 into the score labels and rank sprites, while
            // position i in the sorted list picks the 1st or 2nd sprite name.
            int teamRankIndex = (int)rankTeamColor - 1;
            mLabelTeamScore[teamRankIndex].text = teamMarkInfoList[i].m_TeamMark.ToString();
            mSpriteTeamRank[teamRankIndex].spriteName = mTeamRankSpriteName[i];

            TeamMatchResultUI_Rank[] TeamRankArr = null;
            if (rankTeamColor == RoomTeamColor.RED)
            {
                TeamRankArr = mRedTeamRank;
            }
            else if (rankTeamColor == RoomTeamColor.BLUE)
            {
                TeamRankArr = mBlueTeamRank;
            }
            teamRank = 0;
            // Rows fill in place order for as many players as the group holds, and the loop below
            // hides the remaining rows. For example, 2 players on a side with 4 rows show rows 0
            // and 1 and hide 2 and 3.
            for (int j = 0; j < redTeam_Red[(int)rankTeamColor].Count; j++)
            {
                TeamRankArr[j].gameObject.SetActive(true);
                TeamRankArr[j].RefreshResult(redTeam_Red[(int)rankTeamColor][j]);
                teamRank++;
            }

            for (; teamRank < TeamRankArr.Length; teamRank++)
            {
                TeamRankArr[teamRank].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Null entries are logged and skipped; the method returns true at the first entry whose colour
    /// byte matches.
    /// </summary>
    private bool ExistTeamInfo(List<RoleTeamMarkInfo> teamInfo, RoomTeamColor teamColor)
    {
        int len = teamInfo.Count;
        for (int i = 0; i < len; i++)
        {
            RoleTeamMarkInfo roleTeanMarkItem = teamInfo[i];
            if (roleTeanMarkItem != null)
            {
                if (roleTeanMarkItem.m_eRoomTeamColor == (byte)teamColor)
                {
                    return true;
                }
            }
            else
            {
                Debug.LogError("TeamMatchResultUI_Control ExistTeamInfo failed.Var can not be null.");
            }
        }
        return false;
    }
}

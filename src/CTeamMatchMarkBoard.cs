/*
 * Keeps one team's dancers on a score board. Each dancer's mark element is stored twice: by player
 * position, and in a ranked list ordered by mark. AddMatchMarkElem fills both stores.
 * UpdatePlayerPos refreshes one dancer's mark and moves that dancer up the ranking, UpdateMark
 * totals the team, and RefreshPos puts each ranked element at a title slot captured earlier by
 * AddTitlePosArray.
 */
using UnityEngine;
using System.Collections.Generic;

public class CTeamMatchMarkBoard
{
    //舞者下标对应的列表
    private Dictionary<int, CMatchMarkElem> mDancerMark = new Dictionary<int, CMatchMarkElem>();
    public uint mTeamMark = 0;
    public int m_Pos;
    /// <summary>
    /// Ranked order with index 0 highest; each element's Pos must equal its index here, because
    /// UpdatePlayerPos uses Pos to find it.
    /// </summary>
    private List<CMatchMarkElem> m_RankDancer = new List<CMatchMarkElem>();
    /// <summary>
    /// List中的位置
    /// </summary>
    private Vector3[] m_RankTitle;

    public CTeamMatchMarkBoard(int pos)
    {
        m_Pos = pos;
    }

    /// <summary>
    /// 获取排行榜团队总分
    /// </summary>
    public uint Mark
    {
        get { return mTeamMark; }
    }

    /// <summary>
    /// 当前队伍的总人数
    /// </summary>
    public int TeamCount
    {
        get { return mDancerMark.Count; }
    }

    /// <summary>
    /// 在排行表上的位置
    /// </summary>
    public int Pos
    {
        get { return m_Pos; }
    }

    public void UpdatePos(int pos)
    {
        m_Pos = pos;
    }

    /// <summary>
    /// 为队伍添加成员
    /// </summary>
    /// <param name="playerPos">成员位置</param>
    /// <param name="markElem">分数栏表</param>
    public void AddMatchMarkElem(int playerPos, int rankPos, CMatchMarkElem markElem)
    {
        // Dictionary.Add throws on a repeated playerPos, and it does so before the list add, so
        // the two stores stay the same size.
        mDancerMark.Add(playerPos, markElem);
        m_RankDancer.Add(markElem);
    }

    /// <summary>
    /// 初始化正常位置下标, 只有初始化的时候调用
    /// </summary>
    /// <param name="rankTitle">该项在总排行上的编号</param>
    public void AddTitlePosArray(Transform[] rankTitle)
    {
        int length = rankTitle.Length;
        m_RankTitle = new Vector3[length];
        for (int index = 0; index < length; index++)
        {
            // Vector3 is a struct, so these are fixed copies of the positions at call time; later
            // moves of the transforms are not followed.
            m_RankTitle[index] = rankTitle[index].position;
        }
    }

    public void UpdateMark()
    {
        // UpdatePlayerPos does not touch the total, so this must be called after marks change.
        mTeamMark = 0;
        for (int i = 0; i < m_RankDancer.Count; i++)
        {
            mTeamMark += m_RankDancer[i].Mark;
        }
    }

    /// <summary>
    /// 当队伍的某个队员分数发生变化，那么刷新分数，刷新排行
    /// </summary>
    public void UpdatePlayerPos(int playerPos)
    {
        RoomPlayer roomPlayer = RoomData.GetPlayerInfoByPos(PrideLor.Client.Common.RoleRoomType.Dancer, playerPos);
        if (mDancerMark.ContainsKey(playerPos) && mDancerMark[playerPos] != null)
        {
            int index = mDancerMark[playerPos].Pos;
            m_RankDancer[index].UpdateMark(roomPlayer.MarkInfo.Mark);
            // Dancers only ever move up. Example: marks are [90,70,50] and the last gets 80. At
            // i=1, 70<80, so slot 2 takes 70, slot 1 takes the dancer, and the result is
            // [90,80,70].
            for (int i = 0; i < index; i++)
            {
                if (m_RankDancer[i].Mark < m_RankDancer[index].Mark)
                {
                    for (int j = index; j > i; j--)
                    {
                        //排行榜的单位交换
                        m_RankDancer[j] = m_RankDancer[j - 1];
                        m_RankDancer[j].UpdatePos(j);
                    }
                    m_RankDancer[i] = mDancerMark[playerPos];
                    m_RankDancer[i].UpdatePos(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 改变坐标排行
    /// </summary>
    public void RefreshPos(int headPos)
    {
        for (int index = 0; index < m_RankDancer.Count; index++)
        {
            // AddTitlePosArray must run first, and headPos plus Count must not exceed the title
            // array length, or the index goes out of range.
            m_RankDancer[index].transform.position = m_RankTitle[index + headPos];
        }
    }
}

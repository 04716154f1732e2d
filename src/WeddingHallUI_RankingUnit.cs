/*
 * A page cell of an overlapped grid that lists rows of the blessing ranking. Selecting or
 * refreshing the cell marks the list as loading and passes the cell to RequestSearch on the
 * WeddingHallUI_Control found among its parents. The reply comes back through InitList, which
 * fills the rows, clears loading, stores the page index and tells the grid the page count. Hiding
 * the cell hands it to DestorySearch and hides all rows. Taps reach OnClickRankRow through
 * UIButtonMessage, and the tapped row is matched to its entry to ask the control for that couple.
 */
using System.Collections.Generic;
using PrideLor.Client.Network.Wedding;
using UnityEngine;

/// <summary>
/// One page of the blessing ranking: a row per couple (rank, the two names, blessing value). The
/// page asks WeddingHallUI_Control for its entries; a tap on a row shows that couple's card.
/// </summary>
public class WeddingHallUI_RankingUnit : UIOverlappedCell
{
    [SerializeField]
    GameObject[] m_Rows = null;
    [SerializeField]
    UILabel[] m_RankLabels = null;
    [SerializeField]
    UILabel[] m_NameLabels = null;
    [SerializeField]
    UILabel[] m_ValueLabels = null;

    WeddingHallUI_Control m_Control = null;
    WeddingHallUI_RankingList m_RankList = null;
    List<WeddingBlessingRankInfo> m_RankInfos = new List<WeddingBlessingRankInfo>();

    public int RankPage
    {
        get { return mCellIndex; }
    }

    public override void OnCellCreate(UIOverlappedGrid parent, int nCellIndex)
    {
        mParentGrid = parent;
        // The index starts at 0 and is only set by OnCellShow or InitList; RankPage reads it.
        mCellIndex = 0;
        m_Control = NGUITools.FindInParents<WeddingHallUI_Control>(gameObject);
        m_RankList = NGUITools.FindInParents<WeddingHallUI_RankingList>(gameObject);
        for (int i = 0; i < m_Rows.Length; i++)
        {
            // UIButtonMessage calls OnClickRankRow on this object and passes the clicked row's
            // GameObject, which is how the handler knows which row was tapped.
            UIButtonMessage btn = m_Rows[i].AddComponent<UIButtonMessage>();
            btn.target = gameObject;
            btn.functionName = "OnClickRankRow";
        }
    }

    public override void OnCellSelect(int nCellIndex)
    {
        RequestInit();
    }

    public override void OnCellRefresh(int nCellIndex)
    {
        RequestInit();
    }

    public override void OnCellShow(int nCellIndex)
    {
        mCellIndex = nCellIndex;
        if (m_RankList != null)
        {
            m_RankList.Loading = false;
        }
    }

    public override void OnCellHide()
    {
        // A hidden cell goes back to index 0 and shows no rows until the next InitList.
        mCellIndex = 0;
        if (m_Control != null)
        {
            m_Control.DestorySearch(this);
        }
        ShowRows(0);
    }

    void RequestInit()
    {
        if (m_RankList != null)
        {
            m_RankList.Loading = true;
        }
        if (m_Control != null)
        {
            m_Control.RequestSearch(this);
        }
    }

    public void InitList(int pageIndex, int totalCount, List<WeddingBlessingRankInfo> rankList)
    {
        if (m_RankList != null)
        {
            m_RankList.Loading = false;
        }
        m_RankInfos = rankList;
        // Only rows that have both a slot and an entry are filled. For example, 10 row slots and 4
        // entries fill and show rows 0 to 3, and 0 entries hide every row.
        int count = Mathf.Min(m_Rows.Length, rankList.Count);
        for (int i = 0; i < count; i++)
        {
            m_RankLabels[i].text = rankList[i].m_nRank.ToString();
            m_NameLabels[i].text = rankList[i].m_strMaleName + " & " + rankList[i].m_strFemaleName;
            m_ValueLabels[i].text = rankList[i].m_nBlessingValue.ToString();
        }
        ShowRows(count);

        mCellIndex = pageIndex;
        // At least one row per page keeps the division safe when no rows are set up.
        int perPage = Mathf.Max(1, m_Rows.Length);
        // The page count is rounded up: 23 entries over 10 rows give 3 pages, 20 give 2, and 0
        // give 0.
        int totalPage = totalCount % perPage == 0 ? totalCount / perPage : totalCount / perPage + 1;
        if (mParentGrid != null)
        {
            mParentGrid.SyncCell(pageIndex, totalPage);
        }
    }

    void ShowRows(int count)
    {
        for (int i = 0; i < m_Rows.Length; i++)
        {
            m_Rows[i].SetActive(i < count);
        }
    }

    void OnClickRankRow(GameObject go)
    {
        // The loop also stops at the cached entries, so a row without an entry sends no request.
        for (int i = 0; i < m_Rows.Length && i < m_RankInfos.Count; i++)
        {
            if (m_Rows[i] == go && m_Control != null)
            {
                m_Control.RequestCoupleInfo(m_RankInfos[i].m_nCoupleID);
                return;
            }
        }
    }
}

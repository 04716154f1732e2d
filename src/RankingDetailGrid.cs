/*
 * Hosts the ranking-detail pages on an overlapped grid and feeds server rows into them. InitGrid
 * destroys and rebuilds the cell children on first use or after a different item prefab was
 * assigned; otherwise it only re-lays the existing cells. RefreshDetailRankingInfos works out the
 * page count from the total and the page size, then hands the rows to whichever child list is
 * active, optionally auto-selecting a default row. UpdatePageLabel formats the page text, and the
 * child lists call it after each fill.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network.Ranking;
using PrideLor.Client.Data.Tips;

public class RankingDetailGrid : MonoBehaviour {

    [SerializeField] byte m_PageSize = 5;
    [SerializeField] UIRankingDetailControl m_DetailControl;
    [SerializeField] UIOverlappedGrid m_OverlappedGrid;
    [SerializeField] int m_DefualtModelIndex = 0;
    [SerializeField] UILabel m_PageLabel;


    bool m_bHasInited = false;
    GameObject m_DetailItemPrefab;
    bool m_bNeedReinit = false;


    public byte PageSize {
        get {
            return m_PageSize;
        }
    }


    public GameObject DetailItemPrefab {
        get {
            return m_DetailItemPrefab;
        }

        // A first or changed prefab sets the reinit flag so the next InitGrid rebuilds the cells;
        // assigning the prefab already held clears the flag.
        set {
            if(m_DetailItemPrefab == null) {
                m_DetailItemPrefab = value;
                m_bNeedReinit = true;
            } else if(value == m_DetailItemPrefab) {
                m_bNeedReinit = false;
            } else {
                m_DetailItemPrefab = value;
                m_bNeedReinit = true;
            }
        }
    }


    public UIRankingDetailControl DetailControl {
        get {
            return m_DetailControl;
        }
    }


    public void InitGrid()
    {
        if (!m_bHasInited || m_bNeedReinit)
        {
            Transform tempTrans = null;
            // Runs once per current child and always takes child 0. Reparenting to the root
            // removes the child from this transform at once, while Destroy only takes effect at
            // the end of the frame, so the next GetChild(0) returns the next child.
            for (int i = transform.childCount; i > 0; --i)
            {
                tempTrans = transform.GetChild(0);
                tempTrans.parent = tempTrans.root;
                Destroy(tempTrans.gameObject);
            }

            m_OverlappedGrid.InitGrid(UIOverlappedGrid.OverlapType.None); //删了之前的重新生成预制体
            m_bHasInited = true;
            m_bNeedReinit = false;
        }
        else
        {
            m_OverlappedGrid.ReInitGrid(); //如果排行榜表格上已有Cell，需要重新拉边线
        }
    }


    public void RefreshDetailRankingInfos(List<CRankingDataInfo> infos,ushort total,ushort curPage,bool needModel)
    {
        RankingDetailItemList tempList = CurrentActiveDetailList();
        if(tempList != null) {
            // Rounds up: total 12 with page size 5 gives 1 + 2 = 3 pages, total 10 gives 2, and
            // total 0 gives 0.
            int totalPage = ((total % m_PageSize == 0) ? 0 : 1);
            totalPage += total / m_PageSize;

            if (needModel)
            {
                // Passing the default model index makes the list click that row after filling, so
                // its details show at once.
                tempList.UpdateItems(infos, (ushort)totalPage, curPage, m_DefualtModelIndex);
            }
            else
            {
                tempList.UpdateItems(infos, (ushort)totalPage, curPage);
            }
            
        } else {
            Debug.LogError("There is no valid RankingDetailItemList object.");
        }
    }


    public void UpdatePageLabel(int curPage,int totalPage) {
        if(m_PageLabel != null) {
            // curPage is zero-based, so curPage 0 with totalPage 3 passes "1" and "3"; with no
            // pages the label reads as page 1 of 1.
            if(totalPage > 0) {
                m_PageLabel.text = SystemTips.GetTipsContent("Lobby_Page",
                    new string[] { string.Empty, (1 + curPage).ToString(), totalPage.ToString() });
            }
            else {
                m_PageLabel.text = SystemTips.GetTipsContent("Lobby_Page",
                    new string[] { string.Empty, "1", "1" });
            }
        }
    }


    /// <summary>
    /// Returns the RankingDetailItemList of the first child that is active in the hierarchy. It
    /// returns null when no child is active or when that child lacks the component.
    /// </summary>
    RankingDetailItemList CurrentActiveDetailList() {
        int totalCount = transform.childCount;
        Transform childTrans = null;

        for (int i = 0; i < totalCount; ++i) {
            childTrans = transform.GetChild(i);
            if (childTrans.gameObject.activeInHierarchy) {
                return childTrans.GetComponent<RankingDetailItemList>();
            }
        }

        return null;
    }
}

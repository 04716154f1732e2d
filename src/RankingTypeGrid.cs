/*
 * Holds the ranking-type page grid and exposes the controls and the page size its cells read. The
 * first InitGrid builds the overlapped grid and caches each child's RankingTypeItemList; later
 * calls only re-lay the grid. CurrentActiveTypeList returns the first cached list that is active
 * in the hierarchy, which UIRankingControl fills with server data.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingTypeGrid : MonoBehaviour {

    [SerializeField] UIRankingControl m_RankingControl;
    [SerializeField] UIRankingDetailControl m_DetailControl;
    [SerializeField] byte m_PageSize = 4;
    [SerializeField] UIOverlappedGrid m_OverlappedGrid;

    bool m_bHasInited = false;
    List<RankingTypeItemList> m_TypeLists = new List<RankingTypeItemList>();


    public UIRankingControl RankingControl {
        get {
            return m_RankingControl;
        }
    }


    public UIRankingDetailControl DetailControl {
        get {
            return m_DetailControl;
        }
    }


    public byte PageSize {
        get {
            return m_PageSize;
        }
    }


    public RankingTypeItemList CurrentActiveTypeList {
        get {
            // Returns null when no cached list is active. UIRankingControl calls InitItems on the
            // result directly.
            for (int i = m_TypeLists.Count,j = 0; j < i; ++j) {
                if (m_TypeLists[j].gameObject.activeInHierarchy) {
                    return m_TypeLists[j];
                }
            }

            return null;
        }
    }



    public void InitGrid() {
        if (!m_bHasInited) {
            m_OverlappedGrid.InitGrid(UIOverlappedGrid.OverlapType.None);

            Transform tempTrans = null;
            RankingTypeItemList tempList = null;
            // Runs after the overlapped grid's InitGrid, so it caches whatever children exist at
            // that point; a child without the component is logged and skipped.
            for (int i = transform.childCount,j = 0; j < i; ++j) {
                tempTrans = transform.GetChild(j);
                tempList = tempTrans.GetComponent<RankingTypeItemList>();
                if(tempList != null) {
                    m_TypeLists.Add(tempList);
                }
                else {
                    Debug.LogError("Can't find script component RankingTypeItemList.");
                }
            }

            // The cache is built once, and later shows of the window reuse it.
            m_bHasInited = true;
        }
        else {
            m_OverlappedGrid.ReInitGrid();
        }
    }
}

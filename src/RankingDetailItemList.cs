/*
 * One page cell of the detail overlapped grid. OnCellCreate finds the RankingDetailGrid on the
 * parent and builds PageSize rows from its item prefab once. UpdateItems hides every row, fills
 * and shows the first rows from the data, then syncs the parent grid and the page label.
 * mCellIndex holds the shown page, and OnCellSelect requests detail data only when the selected
 * index matches it. The show and hide callbacks clear the rows so no stale data stays visible.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network.Ranking;

[RequireComponent(typeof(UISimpleGrid))]
public class RankingDetailItemList : UIOverlappedCell {

    [SerializeField] UISimpleGrid m_SimpleGrid;

    RankingDetailItem[] m_DetailItemArr;
    ushort m_nDetailPageCount = 0;
    RankingDetailGrid m_DetailGrid;


    public override void OnCellCreate(UIOverlappedGrid parent,int nCellIndex) {
        // The cell index starts at 0 whatever nCellIndex is passed; the real page arrives through
        // OnCellShow or UpdateItems.
        mCellIndex = 0;
        m_nDetailPageCount = 0;

        mParentGrid = parent;
        m_DetailGrid = parent.GetComponent<RankingDetailGrid>();
        if (m_DetailGrid != null) {
            CreateItems(m_DetailGrid.DetailItemPrefab);
        } else {
            Debug.LogError("RankingDetailItemList's parent don't have component RankingDetailGrid");
        }
    }


    public override void OnCellSelect(int nCellIndex) {
        // Only a select on the page this cell is showing triggers a request for that page from the
        // detail control; any other index is logged as an error.
        if(mCellIndex == nCellIndex) {
            if(m_DetailGrid.DetailControl != null) {
                m_DetailGrid.DetailControl.RequestRankingDetailDatas((ushort)nCellIndex);
            }
            else {
                Debug.LogError("UIRankingDetailControl.DetailControl is null.");
            }
        }
        else {
            Debug.LogError("Overlapped cell select error!");
        }
    }


    public override void OnCellRefresh(int nCellIndex) {
        
    }


    public override void OnCellShow(int nCellIndex) {
        // Rows stay hidden until UpdateItems fills them for this page.
        mCellIndex = nCellIndex;
        HideAll();
    }


    public override void OnCellHide() {
        mCellIndex = 0;
        m_nDetailPageCount = 0;
        HideAll();
    }


    public void UpdateItems(List<CRankingDataInfo> infos,ushort totalPage,ushort curPage) {
        HideAll();

        // HideAll runs first, so rows beyond the data stay hidden: 3 infos with a page size of 5
        // show rows 0 to 2 and leave rows 3 and 4 hidden.
        m_nDetailPageCount = totalPage;
        mCellIndex = curPage;

        if (infos != null) {
            if (m_DetailItemArr != null) {
                // Infos beyond the number of built rows are dropped.
                int count = (infos.Count < m_DetailItemArr.Length ? infos.Count : m_DetailItemArr.Length);
                RankingDetailItem tempItem = null;
                for (int i = 0; i < count; ++i) {
                    tempItem = m_DetailItemArr[i];
                    tempItem.InitDatas(infos[i], m_DetailGrid.DetailControl);
                    tempItem.gameObject.SetActive(true);
                }
            }
        }
        else {
            Debug.LogError("Function InitItems's parameter is null.");
        }

        if(mParentGrid != null) {
            // The parent grid is told the current page and the total page count.
            mParentGrid.SyncCell(mCellIndex, totalPage);
        }

        if(m_DetailGrid != null) {
            // mCellIndex is zero-based here; UpdatePageLabel adds 1 for display.
            m_DetailGrid.UpdatePageLabel(mCellIndex, m_nDetailPageCount);
        }
    }


    public void UpdateItems(List<CRankingDataInfo> infos, ushort totalPage, ushort curPage,int showIndex) {
        // Fills first, then clicks row showIndex so its players show straight away. infos and the
        // row array must be non-null, because both are read below without a check.
        UpdateItems(infos, totalPage, curPage);

        if(infos.Count > 0) {
            // An out-of-range index, or a row that got no data, is logged as an error. For
            // example, showIndex 2 with only 2 infos hits row 2, which HideAll cleared.
            RankingDetailItem tempItem = ((showIndex >= 0 && showIndex < m_DetailItemArr.Length) ? m_DetailItemArr[showIndex] : null);
            if (tempItem != null && tempItem.CurDataInfo != null) {
                tempItem.OnClickRankingDetail();
            } else {
                Debug.LogError("Init player model falied. m_DetailItemArr.Length=" + m_DetailItemArr.Length + ", showIndex=" + showIndex);
            }
        }
    }


    void HideAll() {
        if (m_DetailItemArr != null) {
            RankingDetailItem tempItem = null;
            // A byte counter is enough because the array length comes from the byte PageSize.
            for (byte i = 0; i < m_DetailItemArr.Length; ++i) {
                tempItem = m_DetailItemArr[i];
                if (tempItem != null) {
                    tempItem.gameObject.SetActive(false);
                    tempItem.ClearItemDatas();
                } else {
                    Debug.LogError("item " + i + " in m_DetailItemArr is null.");
                }
            }
        }
    }


    void CreateItems(GameObject itemPrefab) {
        if (itemPrefab != null) {
            // Rows are built only once for each instance of this component.
            if (m_DetailItemArr == null) {
                if (m_DetailGrid != null) {
                    m_DetailItemArr = new RankingDetailItem[m_DetailGrid.PageSize];
                    GameObject tempGo = null;
                    RankingDetailItem tempItem = null;

                    for (byte i = 0; i < m_DetailItemArr.Length; ++i) {
                        // An instance without RankingDetailItem is destroyed and leaves its slot
                        // null, which HideAll later reports.
                        tempGo = (GameObject)GameObject.Instantiate(itemPrefab, itemPrefab.transform.position, itemPrefab.transform.rotation);

                        tempItem = tempGo.GetComponent<RankingDetailItem>();
                        if (tempItem != null) {
                            if (m_SimpleGrid != null) {
                                m_SimpleGrid.AddItemToGrid(tempGo);
                            } else {
                                Debug.LogWarning("Lost the reference of UISimpleGrid.");
                            }
                            m_DetailItemArr[i] = tempItem;
                            // New rows start hidden until UpdateItems shows them.
                            tempItem.gameObject.SetActive(false);
                        } else {
                            Debug.LogWarning("Can't find RankingDetailItem component in the instance of prefab.");
                            Destroy(tempGo);
                        }
                    }
                }
                else {
                    Debug.LogError("m_DetailGrid is null in RankingDetailItemList.");
                }
            }
        } else {
            Debug.LogWarning("itemPrefab is null, you may lose the reference in RankingDetailItemList.");
        }
    }
}

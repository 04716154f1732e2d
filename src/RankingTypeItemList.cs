/*
 * One page cell of the ranking-type grid. OnCellCreate links to the parent's RankingTypeGrid and
 * builds PageSize type entries once. InitItems hides every entry, fills and shows the first
 * entries from the server list, then syncs the parent grid with the current page and page count.
 * mCellIndex tracks the shown page, and selecting the cell with a matching index asks
 * UIRankingControl to turn to that page.
 */
using System;
using System.Collections.Generic;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.Ranking;
using UnityEngine;


/// <summary>
/// 用于保存预制类型栏中的所有预制类型。
/// </summary>
[RequireComponent(typeof(UISimpleGrid))]
public class RankingTypeItemList : UIOverlappedCell {

    [SerializeField] UISimpleGrid m_SimpleGrid;
    [SerializeField] GameObject m_ItemPrefab;

    RankingTypeGrid m_TypeGrid;
    RankingTypeItem[] m_RankingTypeItemArr;


    public override void OnCellCreate(UIOverlappedGrid parent,int nCellIndex) {
        // The cell index starts at 0; the page arrives through OnCellShow or InitItems.
        mCellIndex = 0;
        mParentGrid = parent;
        // The parent must carry RankingTypeGrid, because CreateItems reads PageSize from it
        // without a null check.
        m_TypeGrid = parent.GetComponent<RankingTypeGrid>();
        CreateItems();
    }


    public override void OnCellSelect(int nCellIndex) {
        // TurnPage moves one page towards nCellIndex: with current page 2, selecting 3 requests
        // page 3, and selecting 2 does nothing.
        if(mCellIndex == nCellIndex) {
            if(m_TypeGrid.RankingControl != null) {
                m_TypeGrid.RankingControl.TurnPage(nCellIndex);
            }
            else {
                Debug.LogError("m_TypeGrid.RankingControl is null in RankingTypeItemList.");
            }
        }
        else {
            Debug.LogError("Overlapped cell select error!");
        }
    }


    public override void OnCellRefresh(int nCellIndex) {
    }


    public override void OnCellShow(int nCellIndex) {
        mCellIndex = nCellIndex;
        HideAllItems();
    }


    public override void OnCellHide() {
        mCellIndex = 0;
        HideAllItems();
    }


    /// <summary>
    /// 创建预制类型栏实例。
    /// </summary>
    public void CreateItems() {
        if (m_ItemPrefab != null) {
            if (m_RankingTypeItemArr == null) {
                if(m_SimpleGrid != null) {
                    // One slot per entry on a page, for example 4 with the default page size.
                    m_RankingTypeItemArr = new RankingTypeItem[m_TypeGrid.PageSize];
                    GameObject tempGo = null;
                    RankingTypeItem tempItem = null;

                    for (byte i = 0; i < m_TypeGrid.PageSize; ++i) {
                        tempGo = GameObject.Instantiate(m_ItemPrefab, m_ItemPrefab.transform.position, m_ItemPrefab.transform.rotation) as GameObject;

                        // The font is applied to each instance before it joins the grid.
                        GlobalFunc.SetFont(tempGo);

                        tempItem = tempGo.GetComponent<RankingTypeItem>();
                        if (tempItem != null) {
                            m_SimpleGrid.AddItemToGrid(tempGo);
                            m_RankingTypeItemArr[i] = tempItem;
                        } else {
                            Debug.LogError("Can't find RankingTypeItem component in the instantiate of m_ItemPrefab.");
                            GameObject.Destroy(tempGo);
                        }
                    }
                }
                else {
                    Debug.LogWarning("Lost the reference of UISimpleGrid.");
                }
            }
        } else {
            Debug.LogWarning("ItemPrefab is null, you may lose the reference in RankingTypeItemList.");
        }
    }


    /// <summary>
    /// 从玩家数据中获取对应的排行榜信息并展现。
    /// </summary>
    /// <param name="items">排行榜信息数组</param>
    public void InitItems(List<CRankingTypeInfo> items,ushort totalPage,ushort curPage) {
        // The page is recorded even when items is null, so the grid sync below still runs.
        mCellIndex = curPage;

        if (items != null) {
            if (m_RankingTypeItemArr != null) {
                // Hiding comes first, so with 2 items and a page size of 4, entries 0 and 1 show
                // and entries 2 and 3 stay hidden.
                HideAllItems();
                int count = (items.Count < m_TypeGrid.PageSize ? items.Count : m_TypeGrid.PageSize);

                for (int i = 0; i < count; ++i) {
                    m_RankingTypeItemArr[i].InitItem(items[i],m_TypeGrid.DetailControl);
                    m_RankingTypeItemArr[i].gameObject.SetActive(true);
                }
            }
            else {
                Debug.LogError("m_RankingTpeItemArr is null, you may not create items.");
            }
        }
        else {
            Debug.LogError("Function InitItems's parameter is null.");
        }

        if (mParentGrid != null) {
            // The parent grid gets the current page and the total page count.
            mParentGrid.SyncCell(mCellIndex, totalPage);
        }
    }


    void HideAllItems() {
        if (m_RankingTypeItemArr != null) {
            for (int i = 0; i < m_RankingTypeItemArr.Length; ++i) {
                // Deactivating an entry fires its OnDisable, which hides its data labels.
                m_RankingTypeItemArr[i].gameObject.SetActive(false);
            }
        }
    }
}

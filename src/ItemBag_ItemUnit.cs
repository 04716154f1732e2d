/*
 * A bag page that lives as a cell of the overlapped grid. OnCellCreate finds the bag grid and the
 * bag control above the page and builds its tiles once. Select and refresh store the page and call
 * RequestSearch on the bag grid, which answers through the InitItems coroutine. InitItems keeps at
 * most m_ItemCount items, fills their tiles, shows only those, marks try-ons and tells the parent
 * grid the page count. OnCellShow shows the stored items again, and OnCellHide empties the page
 * and drops its search.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network.Item;

/// <summary>
/// One page of the bag: m_ItemCount item tiles (GlobUI_GoodsItem) filled by the bag grid on
/// request. A tap on a tile goes to the bag window; a tile the model is trying on is marked.
/// </summary>
[RequireComponent(typeof(UISimpleGrid))]
public class ItemBag_ItemUnit : UIOverlappedCell
{
    [SerializeField]
    private GameObject m_ItemPrefab;
    [SerializeField]
    private UISimpleGrid m_SimpleGrid;
    [SerializeField]
    private int m_ItemCount = 8;
    [SerializeField]
    private Vector3 m_Shifting = Vector3.zero;

    private GlobUI_GoodsItem[] m_Items;
    private List<CItemBase> m_ShowItems = new List<CItemBase>();
    private ItemBagGrid m_BagGrid;
    private ItemBagControl m_BagControl;

    public int ItemPage
    {
        get { return mCellIndex; }
    }

    public int ItemCount
    {
        get { return m_ItemCount; }
    }

    void Awake()
    {
        // There is always at least one tile, since InitItems divides by m_ItemCount to get the
        // page count.
        if (m_ItemCount < 1)
        {
            m_ItemCount = 1;
        }
    }

    public override void OnCellCreate(UIOverlappedGrid parent, int nCellIndex)
    {
        mParentGrid = parent;
        // The page is not known yet; OnCellSelect or OnCellShow sets it.
        mCellIndex = 0;
        m_BagGrid = NGUITools.FindInParents<ItemBagGrid>(gameObject);
        m_BagControl = NGUITools.FindInParents<ItemBagControl>(gameObject);
        CreateItems();
    }

    public override void OnCellSelect(int nCellIndex)
    {
        RequestItems(nCellIndex);
    }

    public override void OnCellRefresh(int nCellIndex)
    {
        RequestItems(nCellIndex);
    }

    public override void OnCellShow(int nCellIndex)
    {
        mCellIndex = nCellIndex;
        ShowItems();
    }

    public override void OnCellHide()
    {
        mCellIndex = 0;
        // The list is emptied first so that ShowItems hides every tile.
        m_ShowItems.Clear();
        ShowItems();
        if (m_BagGrid != null)
        {
            m_BagGrid.DestorySearch(this);
        }
    }

    /// <summary>
    /// Fills the page with its items (the bag grid's answer to RequestSearch).
    /// </summary>
    public IEnumerator InitItems(int nPage, int nTotalCount, List<CItemBase> itemList)
    {
        mCellIndex = nPage;
        // This is a copy, so trimming it leaves the caller's list as it is.
        m_ShowItems = new List<CItemBase>(itemList);
        if (m_ShowItems.Count > m_ItemCount)
        {
            // Only the first m_ItemCount items fit: 10 items on 8 tiles drop the last 2.
            m_ShowItems.RemoveRange(m_ItemCount, m_ShowItems.Count - m_ItemCount);
        }

        for (int i = 0; i < m_ShowItems.Count; i++)
        {
            CItemBase item = m_ShowItems[i];
            // Each tile's loading is stepped one frame at a time, and the tiles become visible
            // only at ShowItems, after all of them are filled.
            IEnumerator itor = m_Items[i].InitGlobItem(item.ItemInfo.m_nType, item.m_nCount, item.m_nValidTime);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
        ShowItems();
        RefresItemDetialInfo();

        if (mParentGrid != null)
        {
            // Ceiling division: 17 items at 8 a page give (17 + 7) / 8 = 3 pages, and 0 items give
            // 0, which is raised to 1.
            int nPageCount = (nTotalCount + m_ItemCount - 1) / m_ItemCount;
            mParentGrid.SyncCell(nPage, nPageCount < 1 ? 1 : nPageCount);
        }
    }

    /// <summary>
    /// Marks the tiles whose cloth the model is trying on.
    /// </summary>
    public void RefresItemDetialInfo()
    {
        for (int i = 0; i < m_ShowItems.Count; i++)
        {
            bool bTryOn = m_BagControl != null && m_BagControl.IsTryOn(m_ShowItems[i]);
            // The first argument is false exactly for the items that IsTryOn reports.
            m_Items[i].SetState(!bTryOn, true);
        }
    }

    private void RequestItems(int nCellIndex)
    {
        mCellIndex = nCellIndex;
        if (m_BagGrid != null)
        {
            m_BagGrid.RequestSearch(this);
        }
    }

    private void CreateItems()
    {
        // Tiles are made once per page object; a second OnCellCreate keeps the same tiles.
        if (m_Items != null)
        {
            return;
        }
        m_Items = new GlobUI_GoodsItem[m_ItemCount];
        for (int i = 0; i < m_ItemCount; i++)
        {
            GameObject go = (GameObject)Object.Instantiate(m_ItemPrefab);
            m_SimpleGrid.AddItemToGrid(go, m_Shifting);
            m_Items[i] = go.GetComponent<GlobUI_GoodsItem>();
            UIEventListener.Get(go).onClick += OnClickItem;
            // Each tile stays hidden until a page's items arrive.
            go.SetActive(false);
        }
    }

    private void ShowItems()
    {
        for (int i = 0; i < m_ItemCount; i++)
        {
            m_Items[i].gameObject.SetActive(i < m_ShowItems.Count);
        }
    }

    private void OnClickItem(GameObject go)
    {
        // Tile i stands for m_ShowItems[i]; tiles past the shown count are never matched.
        for (int i = 0; i < m_ShowItems.Count; i++)
        {
            if (m_Items[i].gameObject == go && m_BagControl != null)
            {
                m_BagControl.OnClickItem(m_ShowItems[i]);
            }
        }
    }
}

/*
 * Shows one page of auction entries inside an overlapped grid, holding at most m_AuctionItemCount
 * item views. Selecting or refreshing the cell marks the parent list as loading and passes this
 * cell to the auction controller's RequestSearch. InitAuctions takes a page of results, refills
 * the pooled item views one coroutine at a time, and reports the current page and the total page
 * count back to the grid. Hiding or disabling the cell calls the controller's DestorySearch and
 * hides every pooled view. The pool is m_AuctionItems, and the first m_OccupyCount entries are the
 * ones in use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network.Mall;

public class MallSpecialUI_AuctionUnit : UIOverlappedCell
{
    /// <summary>
    /// Entries per page. Awake raises values below 1 to 1, so the page-count division in
    /// InitAuctions never divides by zero.
    /// </summary>
    [SerializeField]
    private int m_AuctionItemCount = 2;

    [SerializeField]
    private UISimpleGrid m_SimpleGrid;

    [SerializeField]
    private GameObject m_AuctionItemPrefab;

    [SerializeField]
    private Vector3 m_Shifting = Vector3.zero;

    /// <summary>
    /// Pool of item views. OccupyAuctionItem grows it and nothing here shrinks it. Entries before
    /// m_OccupyCount are in use and the rest are cleared and inactive.
    /// </summary>
    private List<MallSpecialUI_AuctionItem> m_AuctionItems = new List<MallSpecialUI_AuctionItem>();

    /// <summary>
    /// Number of entries on the current page: the smaller of the page size and the received list
    /// length. Refresh and hide reset it to 0.
    /// </summary>
    private int m_ShowCount = 0;
    private int m_OccupyCount = 0;

    private MallSpecialUI_Auction m_Control;
    private MallSpecialUI_AuctionList m_AuctionList;

    public int AuctionPage
    {
        // OnCellCreate and OnCellHide reset the page to 0, and OnCellShow and InitAuctions set it.
        get { return mCellIndex; }
    }

    public int AuctionItemCount
    {
        get { return m_AuctionItemCount; }
    }

    /// <summary>
    /// nCellIndex is ignored and the cell starts at page 0. The controller and list are found among
    /// parent objects, so either may be null, and every use checks for that.
    /// </summary>
    public override void OnCellCreate(UIOverlappedGrid parent, int nCellIndex)
    {
        mParentGrid = parent;
        mCellIndex = 0;

        m_Control = NGUITools.FindInParents<MallSpecialUI_Auction>(gameObject);
        m_AuctionList = NGUITools.FindInParents<MallSpecialUI_AuctionList>(gameObject);
    }

    public override void OnCellSelect(int nCellIndex)
    {
        // A request is sent only when the index matches the one recorded by OnCellShow. Any other
        // index is logged as an error and nothing is requested.
        if (mCellIndex == nCellIndex)
        {
            if (m_AuctionList != null)
            {
                m_AuctionList.Loading = true;
            }
            RequestInit();
        }
        else
        {
            Debug.LogError("Overlapped cell select error!");
        }
    }

    public override void OnCellRefresh(int nCellIndex)
    {
        // m_ShowCount is cleared before the index check, so it is cleared even when the index does
        // not match.
        m_ShowCount = 0;
        if (mCellIndex == nCellIndex)
        {
            if (m_AuctionList != null)
            {
                m_AuctionList.Loading = true;
            }
            RequestInit();
        }
        else
        {
            Debug.LogError("Overlapped cell refresh error!");
        }
    }

    public override void OnCellShow(int nCellIndex)
    {
        mCellIndex = nCellIndex;

        if (m_AuctionList != null)
        {
            m_AuctionList.Loading = false;
        }
    }

    public override void OnCellHide()
    {
        mCellIndex = 0;
        m_ShowCount = 0;

        if (m_Control != null)
        {
            m_Control.DestorySearch(this);
        }

        // Recycling first sets m_OccupyCount to 0, so HideAllGBItem, which starts at
        // m_OccupyCount, clears and hides the whole pool.
        RecycleOccupy();
        HideAllGBItem();
    }

    void Awake()
    {
        if (m_AuctionItemCount < 1)
        {
            m_AuctionItemCount = 1;
        }
    }

    /// <summary>
    /// Disabling the object runs the same teardown as hiding the cell.
    /// </summary>
    void OnDisable()
    {
        OnCellHide();
    }

    void OnDestory()
    {
        if (m_Control != null)
        {
            m_Control.DestorySearch(this);
        }
    }

    public IEnumerator InitAuctions(int nCurPage, int nTotalCount, List<AuctionItem> gbList)
    {
        if (m_AuctionList != null)
        {
            m_AuctionList.Loading = false;
        }

        // Every pooled view is cleared and hidden before the page is refilled from the front of
        // the pool.
        RecycleOccupy();
        HideAllGBItem();

        // Example: page size 2 with 5 results shows 2; with 1 result shows 1; with an empty list
        // shows nothing.
        m_ShowCount = m_AuctionItemCount > gbList.Count ? gbList.Count : m_AuctionItemCount;

        for (int a = 0; a < m_ShowCount; ++a)
        {
            MallSpecialUI_AuctionItem aItem = OccupyAuctionItem();
            if (aItem != null)
            {
                // Each item's UpdateItem coroutine runs to completion, yielding one frame per
                // step, before the next item is filled. If OccupyAuctionItem returns null, that
                // result is skipped.
                IEnumerator itor = aItem.UpdateItem(gbList[a], m_Control);
                while (itor.MoveNext()) yield return null;
            }
        }

        mCellIndex = nCurPage;
        // Ceiling division. With a page size of 2, 5 results give 5/2+1 = 3 pages, 4 results give
        // 2 pages, and 0 results give 0 pages.
        int nTotalPage = (nTotalCount % m_AuctionItemCount == 0) ? (nTotalCount / m_AuctionItemCount) : (nTotalCount / m_AuctionItemCount + 1);

        // A page past the end is pulled back to the last page: page 3 of 3 pages becomes 2. Page 0
        // is never changed, even when there are 0 pages. Only the value sent to SyncCell is
        // clamped; mCellIndex keeps the requested page.
        if (nCurPage > 0 && nCurPage >= nTotalPage)
        {
            nCurPage = nTotalPage - 1;
        }

        if (mParentGrid != null)
        {
            mParentGrid.SyncCell(nCurPage, nTotalPage);
        }
    }

    private void RequestInit()
    {
        if (m_Control != null)
        {
            m_Control.RequestSearch(this);
        }
    }

    private void HideAllGBItem()
    {
        // Starts at m_OccupyCount, so views currently in use are left alone.
        for (int a = m_OccupyCount; a < m_AuctionItems.Count; ++a)
        {
            m_AuctionItems[a].ClearItem();
            m_AuctionItems[a].gameObject.SetActive(false);
        }
    }

    private void RecycleOccupy()
    {
        m_OccupyCount = 0;
    }

    /// <summary>
    /// Returns the next free pooled view and activates it. When the pool is used up, it
    /// instantiates the prefab at the prefab's position and rotation, adds it to the grid offset by
    /// m_Shifting, and adds it to the pool. If the new object lacks the item component, it is
    /// destroyed, m_OccupyCount stays unchanged, and null is returned.
    /// </summary>
    private MallSpecialUI_AuctionItem OccupyAuctionItem()
    {
        MallSpecialUI_AuctionItem aitem = null;
        if (m_OccupyCount < m_AuctionItems.Count)
        {
            aitem = m_AuctionItems[m_OccupyCount];
            aitem.gameObject.SetActive(true);
            m_OccupyCount++;
        }
        else
        {
            GameObject gGo = (GameObject)GameObject.Instantiate(m_AuctionItemPrefab, m_AuctionItemPrefab.transform.position, m_AuctionItemPrefab.transform.rotation);
            if (gGo != null)
            {
                aitem = gGo.GetComponent<MallSpecialUI_AuctionItem>();
                if (aitem != null)
                {
                    m_SimpleGrid.AddItemToGrid(gGo, m_Shifting);
                    m_AuctionItems.Add(aitem);
                    m_OccupyCount++;
                }
                else
                {
                    GameObject.Destroy(gGo);
                }
            }
        }

        return aitem;
    }
}

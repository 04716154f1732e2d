/*
 * Represents one page cell of the overlapped grid, holding a pool of item views that grows on
 * demand. Selecting or refreshing the cell shows the loading state and asks the panel controller
 * for the page numbered by the cell index; the controller later runs InitGroupBuyings with the
 * reply, which refills the pooled views and tells the parent grid the current and total page.
 * Hiding or disabling the cell resets its index, detaches it from the controller and hides every
 * pooled view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network.Mall;

public class MallSpecialUI_GroupBuyingUnit : UIOverlappedCell
{
    [SerializeField]
    private UISimpleGrid m_SimpleGrid;
    [SerializeField]
    private GameObject m_GroupBuyingItemPrefab;
    /// <summary>
    /// Items per page; Awake raises it to at least 1, which keeps the page divisions here and in
    /// the controller's InitList defined.
    /// </summary>
    [SerializeField]
    private int m_GroupBuyingItemCount = 4;

    [SerializeField]
    private Vector3 m_Shifting = Vector3.zero;

    private List<MallSpecialUI_GroupBuyingItem> m_GroupBuyingItems = new List<MallSpecialUI_GroupBuyingItem>();

    private int m_ShowCount;
    /// <summary>
    /// Number of pooled views in use; views from this index on are free and hidden.
    /// </summary>
    private int m_OccupyCount;

    private MallSpecialUI_GroupBuying m_Control;
    private MallSpecialUI_GroupBuyingList m_GroupBuyingList;

    public int GroupBuyingPage
    {
        get
        {
            return mCellIndex;
        }
    }

    public int GroupBuyingItemCount
    {
        get
        {
            return m_GroupBuyingItemCount;
        }
    }

    /// <summary>
    /// The index starts at 0, not at nCellIndex; OnCellShow assigns the real page later.
    /// </summary>
    public override void OnCellCreate(UIOverlappedGrid parent, int nCellIndex)
    {
        mParentGrid = parent;
        mCellIndex = 0;
        m_Control = NGUITools.FindInParents<MallSpecialUI_GroupBuying>(gameObject);
        m_GroupBuyingList = NGUITools.FindInParents<MallSpecialUI_GroupBuyingList>(gameObject);
    }

    /// <summary>
    /// A mismatched index only logs an error and requests nothing.
    /// </summary>
    public override void OnCellSelect(int nCellIndex)
    {
        if(mCellIndex == nCellIndex)
        {
            if(m_GroupBuyingList != null)
            {
                m_GroupBuyingList.Loading = true;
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
        m_ShowCount = 0;
        if(mCellIndex == nCellIndex)
        {
            if(m_GroupBuyingList != null)
            {
                m_GroupBuyingList.Loading = true;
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
        if(m_GroupBuyingList != null)
        {
            m_GroupBuyingList.Loading = false;
        }
    }

    /// <summary>
    /// RecycleOccupy must run before HideAllGBItem so the hide loop starts at 0 and covers every
    /// pooled view.
    /// </summary>
    public override void OnCellHide()
    {
        mCellIndex = 0;
        m_ShowCount = 0;
        if(m_Control != null)
        {
            m_Control.DestorySearch(this);
        }
        RecycleOccupy();
        HideAllGBItem();
    }

    public IEnumerator InitGroupBuyings(int nCurPage, int nTotalCount, List<GroupBuyingItem> gbList)
    {
        if(m_GroupBuyingList != null)
        {
            m_GroupBuyingList.Loading = false;
        }
        RecycleOccupy();
        HideAllGBItem();
 
        // Shows the smaller of the item count and the list size, filling each view's coroutine one
        // frame at a time.
        m_ShowCount = m_GroupBuyingItemCount > gbList.Count ? gbList.Count : m_GroupBuyingItemCount;
        for(int i = 0; i < m_ShowCount ; ++i)
        {
            MallSpecialUI_GroupBuyingItem gbItem = OccupyGroupBuyingItem();
            if(gbItem != null)
            {
                var itor = gbItem.UpdateItem(gbList[i], m_Control);
                while(itor.MoveNext())
                {
                    yield return null;
                }
            }
        }

        mCellIndex = nCurPage;
        // Total pages round up, e.g. 10 offers at 4 per page give 3 pages; a current page of 5 is
        // then clamped to 2 before syncing, while mCellIndex keeps the unclamped 5.
        int nTotalPage = (nTotalCount % m_GroupBuyingItemCount == 0) ? nTotalCount / m_GroupBuyingItemCount : nTotalCount / m_GroupBuyingItemCount + 1;
        if(nCurPage >= nTotalPage)
        {
            nCurPage = nTotalPage - 1;
        }

        if(mParentGrid != null)
        {
            mParentGrid.SyncCell(nCurPage, nTotalPage);
        }
    }

    private void Awake()
    {
        if(m_GroupBuyingItemCount < 1)
        {
            m_GroupBuyingItemCount = 1;
        }
    }

    private void OnDisable()
    {
        OnCellHide();
    }

    private void OnDestory()
    {
        if(m_Control != null)
        {
            m_Control.DestorySearch(this);
        }
    }

    private void RequestInit()
    {
        if(m_Control != null)
        {
            m_Control.RequestSearch(this);
        }
    }

    private void HideAllGBItem()
    {
        for(int i = m_OccupyCount; i < m_GroupBuyingItems.Count; ++i)
        {
            m_GroupBuyingItems[i].ClearItem();
            m_GroupBuyingItems[i].gameObject.SetActive(false);
        }
    }

    private void RecycleOccupy()
    {
        m_OccupyCount = 0;
    }

    /// <summary>
    /// Reuses the next pooled view if there is one, otherwise instantiates the prefab and adds it
    /// to the grid with m_Shifting and to the pool. A prefab without the item component is
    /// destroyed and null is returned without counting a use.
    /// </summary>
    private MallSpecialUI_GroupBuyingItem OccupyGroupBuyingItem()
    {
        MallSpecialUI_GroupBuyingItem gbItem = null;
        if(m_OccupyCount < m_GroupBuyingItems.Count)
        {
            gbItem = m_GroupBuyingItems[m_OccupyCount];
            gbItem.gameObject.SetActive(true);
            ++m_OccupyCount;
        }
        else
        {
            GameObject curItem = (GameObject)Object.Instantiate(m_GroupBuyingItemPrefab, m_GroupBuyingItemPrefab.transform.position, m_GroupBuyingItemPrefab.transform.rotation);
            if(curItem != null)
            {
                gbItem = curItem.GetComponent<MallSpecialUI_GroupBuyingItem>();
                if(gbItem != null)
                {
                    m_SimpleGrid.AddItemToGrid(curItem, m_Shifting);
                    m_GroupBuyingItems.Add(gbItem);
                    ++m_OccupyCount;
                }
                else
                {
                    Object.Destroy(curItem);
                }
            }
        }
        return gbItem;
    }
}

/*
 * Shows paged dance-group data through an UIOverlappedGrid, with a DividePagUseCases object
 * holding the page state. Awake sets the page size once. The first ShowGrid call builds the grid
 * at the requested page. Every later call re-syncs the grid to the use case's current page,
 * clamped to a freshly computed page count. The Loading coroutine covers the panel with a sprite
 * and a blocking collider for m_FlashTime seconds while the view changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Loader;

public class DanceApplyGrid : MonoBehaviour
{
    [SerializeField]
    private UIOverlappedGrid m_OverlappedGrid;                      // 自己管理的UIOverlappedGrid 脚本
    [SerializeField]
    private MyDanceGroupUI_Manage_Application m_DanceApplication;   // MainPanel主界面脚本

    [SerializeField]
    private int m_ItemCount = 0;     // 实际item（舞队数据）数量 （显示小于等于Item数量）

    [SerializeField]
    private UISprite m_LoadingAni;                                  // 整体界面大UI精灵（当界面变更的时候 用来进行遮盖）
    [SerializeField]
    private BoxCollider m_LoadingBlock;                             // 碰撞体（当界面变更的时候 用来进行遮盖）
    [SerializeField]
    private float m_FlashTime = 0.2f;

    /// <summary>
    /// Decides how ShowGrid behaves: false sends the call to InitGrid, and true sends it to
    /// RefreshCurrentGrid.
    /// </summary>
    private bool hasInitGrid = false;                               // 是否已初始化Grid

    // 自己数据控制器
    private DividePagUseCases m_DanceUseCases = new DividePagUseCases();

    // 正在Loading状态（保证单步性）
    private bool m_Loading = false;

    public int ItemCount
    {
        get
        {
            return m_ItemCount;
        }
    }

    public MyDanceGroupUI_Manage_Application DanceApplication
    {
        get
        {
            return m_DanceApplication;
        }
    }

    public DividePagUseCases DanceUseCases
    {
        get
        {
            return m_DanceUseCases;
        }
    }

    // 初始化
    void Awake()
    {
        if (m_ItemCount < 1)
        {
            m_ItemCount = 1;
        }
        m_DanceUseCases.SetPageItemsMaxNum(m_ItemCount);
    }

    /// <summary>
    /// If a run is already in progress, this coroutine ends at once without waiting, so overlapping
    /// calls do not stack or lengthen the cover.
    /// </summary>
    public IEnumerator Loading()
    {
        if (!m_Loading)
        {
            m_Loading = true;
            m_LoadingAni.gameObject.SetActive(true);
            m_LoadingBlock.gameObject.SetActive(true);
            yield return new WaitForSeconds(m_FlashTime);
            m_LoadingAni.gameObject.SetActive(false);
            m_LoadingBlock.gameObject.SetActive(false);
            m_Loading = false;
        }
    }

    // 加载某个页数下的数据
    public void ShowGrid(int page)
    {
        // The page argument is used only on this first call. Later calls take the page from
        // m_DanceUseCases instead.
        if (!hasInitGrid)
        {
            hasInitGrid = true;
            m_OverlappedGrid.InitGrid(page);
        }
        else
        {
            RefreshCurrentGrid();
        }
    }

    // 返回当前页面page
    public int CurPageCount()
    {
        return m_DanceUseCases.CurPageNumber;
    }

    // 返回页数总量 - 用来设置SpringPanel的最大值
    public int PageCount()
    {
        return m_DanceUseCases.PageCount;
    }

    // 刷新当前的页面item
    private void RefreshCurrentGrid()
    {
        // Example: the current page is 5 and the refreshed count is 3, so newPage is 3 and
        // SyncCell gets (2, 3). If the count is 0, newPage becomes 0 and then 1, and SyncCell gets
        // (0, 0).
        int newPage = 0;
        int newPageCount = m_DanceUseCases.GetPageCount();
        int page = m_DanceUseCases.CurPageNumber;

        if (newPageCount < page)
        {
            newPage = newPageCount;                     // 如果刷新后 最大数量小于page 则归最大数量
        }
        else
        {
            newPage = page;                             // 否则默认page
        }

        // 如果结束的页面为0 则处理最后一页为0的刷新
        if (newPage == 0)
        {
            newPage++;
        }

        // SyncCell takes a zero-based page index, which is why 1 is subtracted here. RefreshCell
        // then redraws the cells for that page.
        m_OverlappedGrid.SyncCell(newPage - 1, newPageCount);     // 这一步是最重要设置公式
        m_OverlappedGrid.RefreshCell();
    }
}

using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Network.MsgBox;

/// <summary>
/// Pages news through an overlapped grid. Each shown unit displays one page of ItemCount entries.
/// </summary>
public class MsgBoxUI_NewsList : NetMonoBehaviour
{
    [SerializeField]
    private UIOverlappedGrid m_Grid;
    /// <summary>
    /// List loading animation.
    /// </summary>
    [SerializeField]
    private UISprite m_LoadingAni;
    /// <summary>
    /// List loading block.
    /// </summary>
    [SerializeField]
    private BoxCollider m_LoadingBlock;
    /// <summary>
    /// Scroll control of the whole main control.
    /// </summary>
    [SerializeField]
    private MsgBoxUI_News m_Control;
    /// <summary>
    /// Control of scroll bar.
    /// </summary>
    [SerializeField]
    private GameObject m_scrollBarGroup;

    private bool m_hasInit           = false;   // True means the grid have init.
    private int m_nCurPage           = 0;       // Current page.
    private MsgBoxUI_NewsUnit m_curNewsUnit;         // Current MsgBoxUI_NewsUnit.

    /// <summary>
    /// Current unit #.
    /// </summary>
    public int CurPage { get { return m_nCurPage; } }

    /// <summary>
    /// Loading value.
    /// </summary>
    public bool Loading
    {
        set
        {
            // The animation and the blocking collider are switched together. A missing reference
            // is skipped.
            if (m_LoadingAni != null)
                m_LoadingAni.gameObject.SetActive(value);
            if (m_LoadingBlock != null)
                m_LoadingBlock.gameObject.SetActive(value);
        }
    }

    private void Start()
    {
        // Nothing is loading at start.
        Loading = false;
        // The texts asked for below are drawn once the server's answer is kept.
        NetObserver.AddNetMsgProcessor((int)GameMsgType.Msg_S2C_InfoCenterGetIDRes, OnGetIDRes);
    }

    private void OnGetIDRes(GameMsgBase msg)
    {
        if (m_curNewsUnit != null)
            RefreshNewsList();
    }

    /// <summary>
    /// Initialize the news list.
    /// </summary>
    public void InitNewsList(int nPage)
    {
        // The page is set before the grid is rebuilt, so units built now read the new page.
        m_nCurPage = nPage;
        ReinitList();
    }

    /// <summary>
    /// Change the current unit for detail list.
    /// </summary>
    /// <param name="petHatchUnit"> Current unit. </param>
    public void ChangeCurUnit(MsgBoxUI_NewsUnit petHatchUnit)
    {
        m_curNewsUnit = petHatchUnit;
        // The page follows the unit's cell index, so the refresh below loads that unit's page.
        m_nCurPage    = m_curNewsUnit.CurPage;

        RefreshNewsList();
    }

    /// <summary>
    /// Recreate the news list.
    /// </summary>
    public void RefreshNewsList()
    {
        // Get news list.
        List<uint> newsIDList = MsgBoxData.GetNewsListRange(m_nCurPage * m_Control.ItemCount, m_Control.ItemCount);
        // The range starts at page × ItemCount. For example, page 2 at 5 per page asks for entries
        // 10 to 14. Null means nothing to show, so the scroll bar is hidden and nothing is
        // rebuilt.
        if (newsIDList == null)
        {
            m_scrollBarGroup.SetActive(false);
            return;
        }
        // When have news, must make scroll can work.
        m_scrollBarGroup.SetActive(true);
        // Holds the IDs in the range whose content is not cached yet.
        List<uint> tmpHasNoDataList = MsgBoxData.CheckHasNewsData(newsIDList); // Check has or not news.

        // If news all have in MsgBoxData.
        if (tmpHasNoDataList.Count == 0)
        {
            CreateNewsList(newsIDList);
        }
        // If some news not in MsgBoxData, must send request to server.
        else
        {
            // Only the uncached IDs are requested. Nothing is drawn on this path; it starts
            // waiting for the server reply.
            GameMsg_C2S_InfoCenterGetIDRes getIDRes = new GameMsg_C2S_InfoCenterGetIDRes();
            getIDRes.m_listIDs = tmpHasNoDataList;

            MainLogic.SendMsg(getIDRes);
            MsgWaitControl.StartWaiting(GameMsgType.Msg_S2C_InfoCenterGetIDRes);
        }
    }

    /// <summary>
    /// Create the news list.
    /// </summary>
    private void CreateNewsList(List<uint> newsIDList)
    {
        // m_curNewsUnit must already be set by ChangeCurUnit, or this throws.
        m_curNewsUnit.CreateNewsItems(newsIDList, m_nCurPage, m_Control.MaxCount);
    }


    /// <summary>
    /// Reinitialize the list.
    /// </summary>
    public void ReinitList()
    {
        // The first call builds the grid with 2 cells. Later calls reuse those cells.
        if (!m_hasInit)
        {
            m_Grid.InitGrid(2);
            m_hasInit = true;
        }
        else
        {
            m_Grid.ReInitGrid();
        }
    }

    /// <summary>
    /// Refresh the current cell.
    /// </summary>
    public void RefreshCurrent()
    {
        m_Grid.RefreshCell();
    }
}

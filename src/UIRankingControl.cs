/*
 * Ranking window that pages through ranking types fetched from the server. Showing the window
 * resets the page state, initialises the type grid, requests the page to show and loads the
 * background poster. The success handler, registered on awake, works out the page count, updates
 * the prev/next buttons and fills the active type list. m_nRequestPage is the page sent,
 * m_nCurrentPage is the page the server confirmed, and the loading object stays active while a
 * request is pending. Hiding releases the poster and clears this window and the detail control.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Ranking;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Loader;

/// <summary>
/// 排行榜
/// </summary>
public class UIRankingControl : UIWnd {

    [SerializeField] RankingTypeGrid m_TypeGrid;
    [SerializeField] GameObject m_PrevBtn;
    [SerializeField] GameObject m_NextBtn;
    [SerializeField] UILabel m_TipsLabel;
    [SerializeField] GameObject m_RankLoading;
    [SerializeField] UIRankingDetailControl m_RankingDetailCtrl;
    [SerializeField] UITexture m_TexBackground;

    /// <summary>
    /// Poster key, used for loading, fetching and releasing the background.
    /// </summary>
    string m_strBackgroundName = "BJ_13";

    ushort m_nCurrentPage = 0;
    ushort m_nRequestPage = 0;
    ushort m_nPageCount = 0;




    public override void OnAwake() {
        // Registered once on awake, so the handler runs for each success message, whichever page
        // sent the request.
        NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_GetRankingTypesSuc, OnGetRankingTypesSuc);
    }


    public override void OnShowWnd(WndData wndData) {
        try {
            // Resetting before the request makes each opening start at page 0.
            ClearData();
            m_TipsLabel.text = SystemTips.GetTipsContent("Ranking_Tip");

            m_TypeGrid.InitGrid();
            RequestRankingTypeInfo();
            
            // The poster loads over several frames; ReadyShow is raised only when that finishes.
            StartCoroutine(InitDetailUI());
        } catch (System.Exception e) {
            Debug.LogException(e);
        } finally {

        }
    }


    public override void OnHideWnd() {
        // The texture reference is cleared before the poster is released.
        m_TexBackground.mainTexture = null;
        ExtraLoader.ReleasePosterTexture(m_strBackgroundName);
        ClearData();
        m_RankingDetailCtrl.ClearDatas();
        base.OnHideWnd();
    }


    public void RerequestCurrentPage() {
        // Skipped while a request is pending, which avoids duplicate requests.
        if (!m_RankLoading.activeInHierarchy) {
            m_nRequestPage = m_nCurrentPage;
            RequestRankingTypeInfo();
        }
    }


    /// <summary>
    /// Moves at most one page per call: from current page 2, newPage 5 requests page 3.
    /// </summary>
    public void TurnPage(int newPage) {
        if(newPage < m_nCurrentPage) {
            OnClickPrevPage();
        }else if(newPage > m_nCurrentPage) {
            OnClickNextPage();
        }
    }


    IEnumerator InitDetailUI() {
        IEnumerator itor = ExtraLoader.LoadPosterTexture(m_strBackgroundName);
        // Advances the loader one step per frame; values it yields are ignored.
        while (itor.MoveNext()) {
            yield return null;
        }

        Texture tempNewTex = ExtraLoader.GetPosterTexture(m_strBackgroundName);
        if (tempNewTex != null) {
            m_TexBackground.mainTexture = tempNewTex;
        }

        // The detail panel is hidden and ReadyShow is set only once the poster step has finished.
        m_RankingDetailCtrl.gameObject.SetActive(false);
        ReadyShow = true;
    }



    /// <summary>
    /// 向服务端请求排行榜类型信息。
    /// </summary>
    void RequestRankingTypeInfo() {
        if(m_TypeGrid != null) {
            // The loading object stays active until OnGetRankingTypesSuc clears it, which blocks
            // RerequestCurrentPage meanwhile.
            m_RankLoading.SetActive(true);

            MainLogic.SendMsg(new GameMsg_C2S_GetRankingTypes() {
                CurrentPage = m_nRequestPage,
                PageSize = m_TypeGrid.PageSize
            });
            MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_GetRankingTypesSuc);
        }
        else {
            Debug.LogWarning("m_TypeGrid is null, you may lost the reference in UIRankingControl.");
        }
    }


    /// <summary>
    /// 从服务端获取排行榜类型信息消息的回调。
    /// </summary>
    /// <param name="msg">消息数据</param>
    void OnGetRankingTypesSuc(GameMsgBase msg) {
        // A direct cast throws on any other message type; the null check only catches a null
        // message.
        GameMsg_S2C_GetRankingTypesSuc tempMsg = (GameMsg_S2C_GetRankingTypesSuc)msg;
        if (tempMsg != null) {
            // Rounds up: Total 9 with a page size of 4 gives 2 + 1 = 3 pages, and Total 8 gives 2.
            int bExtraPage = ((tempMsg.Total % m_TypeGrid.PageSize) == 0 ? 0 : 1);
            m_nPageCount = (ushort)( tempMsg.Total / m_TypeGrid.PageSize + bExtraPage);
            // The current page comes from the server reply, not from the page that was requested.
            m_nCurrentPage = tempMsg.CurrentPage;

            ChangeBtnState();
            
            // Needs an active type list, because the result is used without a null check.
            m_TypeGrid.CurrentActiveTypeList.InitItems(tempMsg.RankingTypeInfos,m_nPageCount,m_nCurrentPage);
            m_RankLoading.SetActive(false);
        }
        else {
            Debug.LogError("UIRankingControl.OnGetRankingTypesSuc's parameter is null.");
        }
    }


    /// <summary>
    /// 根据当前页面隐藏翻页按钮。
    /// </summary>
    void ChangeBtnState() {
        if (m_PrevBtn != null) {
            if (m_nCurrentPage <= 0) {
                m_PrevBtn.SetActive(false);
            }
            else {
                m_PrevBtn.SetActive(true);
            }
        }

        if (m_NextBtn != null) {
            // The ushort count is promoted to int, so with 0 pages the limit is -1 and Next is
            // hidden; with 3 pages, page 2 also hides it.
            if (m_nCurrentPage >= (m_nPageCount - 1)) {
                m_NextBtn.SetActive(false);
            }
            else {
                m_NextBtn.SetActive(true);
            }
        }
    }


    /// <summary>
    /// Event from NGUI.
    /// </summary>
    void OnClickClose() {
        if(CSceneBehaviour.Current != null) {
            WorldScene tempWorldScene = CSceneBehaviour.Current.gameObject.GetComponent<WorldScene>();

            if(tempWorldScene != null) {
                tempWorldScene.LeaveBuilding(UIID);
            }
        }
    }


    /// <summary>
    /// Event from NGUI
    /// </summary>
    void OnClickPrevPage() {
        if (m_nCurrentPage > 0) {
            // Steps the requested page down, not the confirmed one; after a reply the two match,
            // so current page 2 requests page 1.
            m_nRequestPage--;
            RequestRankingTypeInfo();
        }
        else {
            Debug.LogWarning("m_nCurrentPage cannot be less than 0.");
        }
    }


    /// <summary>
    /// Event from NGUI
    /// </summary>
    void OnClickNextPage() {
        if (m_nCurrentPage < (m_nPageCount - 1)) {
            // Derived from the confirmed page: current page 1 of 3 requests page 2. With 0 pages
            // the limit is -1 and this branch is never taken.
            m_nRequestPage = (ushort)(m_nCurrentPage + 1);
            RequestRankingTypeInfo();
        }
        else {
            Debug.LogWarning("m_nCurrentPage cannot be greater than  the total number of pages(" + m_nPageCount.ToString() + ").");
        }
    }


    void ClearData() {
        // Resets all three page counters to 0, ready for the next request.
        m_nRequestPage = 0;
        m_nCurrentPage = 0;
        m_nPageCount = 0;
    }
}

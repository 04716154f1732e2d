/*
 * Window controller for the audition score ranking. On show it builds or reshows the list and asks
 * the server for the player's own score. A score unit asks for a page through RequestSearch, and
 * the response reaches OnSearchResponse, which forwards the rows to that unit and updates the
 * pager buttons, page label and empty tip. mAuditionScoreUnit is the only link between responses
 * and the grid: it is null until a unit requests, DestorySearch clears it, and responses arriving
 * while it is null are ignored.
 */
using 
    PrideLor.Client.Data.Item;
using 
    PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using 
    PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network.SystemSetting;
using UnityEngine;

public class LiveRoomAuditionScore_Ctrl : UIWnd
{
    [SerializeField]
    private LiveRoomAuditionScoreList mAuditionScoreList;


    [SerializeField]
    private GameObject m_LeftBtn;

    [SerializeField]
    private GameObject m_RightBtn;

    [SerializeField]
    private UILabel mLabelPage;

    [SerializeField]
    private UILabel m_TipsNoPage;

    [SerializeField]
    private UILabel m_LabelMyScore;

    [SerializeField]
    private UILabel m_LabelRanking;

    private int m_LastPage;
    private LiveRoomAuditionScoreUnit mAuditionScoreUnit;

    /// <summary>
    /// Passed to ReinitList only when the list has not been initialised yet.
    /// </summary>
    private int m_PageCount = 2;

    void Start()
    {
        // The list-response handler is registered under a numeric message id, and the own-score
        // handler under the CMD enum value.
        NetObserver.AddNetMsgProcessor(7714, OnSearchResponse);
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_GET_MY_AUDITIONSCORE, OnGetMyScore);
    }

    /// <summary>
    /// UIWnd.OnShowWnd
    /// </summary>
    public override void OnShowWnd(WndData wndData)
    {
        // ResetScoreList clears HasInit on close, so the next open rebuilds the grid instead of
        // only reshowing it.
        if (mAuditionScoreList != null)
        {
            if (mAuditionScoreList.HasInit)
            {
                mAuditionScoreList.ShowList();
            }
            else
            {
                mAuditionScoreList.ReinitList(m_PageCount);
            }
        }

        // The empty tip starts hidden; OnSearchResponse decides whether to show it.
        m_TipsNoPage.gameObject.SetActive(false);
        m_TipsNoPage.text = SystemTips.GetTipsContent("LiveRoom_NoAuditionScore");

        GameMsg_C2S_GetMyAuditionScore sendMsg = new GameMsg_C2S_GetMyAuditionScore();
        MainLogic.SendMsg(sendMsg);

        base.OnShowWnd(wndData);
    }
    /// <summary>
    /// UIWnd.OnHideWnd
    /// </summary>
    public override void OnHideWnd()
    {
        base.OnHideWnd();
    }

    public void RequestSearch(LiveRoomAuditionScoreUnit unit)
    {
        mAuditionScoreUnit = unit;

        RequestAuditionScoreList(unit.ScorePage);
    }

    /// <summary>
    /// A place of 0 is shown as the "no ranking" tip text. The score shown comes from
    /// RoomData.MyAuditionScore, not from this message.
    /// </summary>
    void OnGetMyScore(GameMsgBase msg)
    {
        GameMsg_S2C_GetMyAuditionScore recvMsg = msg as GameMsg_S2C_GetMyAuditionScore;

        string strRank = recvMsg.m_Place.ToString();

        if (recvMsg.m_Place == 0)
        {
            strRank = SystemTips.GetTipsContent("LiveRoom_AuditionNoRanking");
        }

        m_LabelRanking.text = strRank;
        m_LabelMyScore.text = RoomData.MyAuditionScore.ToString();
    }

    void OnSearchResponse(GameMsgBase msg)
    {
        if (mAuditionScoreUnit != null)
        {
            GameMsg_S2C_GetLiveRoomAuditionScoreListRes res = msg as GameMsg_S2C_GetLiveRoomAuditionScoreListRes;

            int nTotalCount = res.m_nTotalCount;

            // A total of 0 is treated as one page, so the label reads page 1 of 1 and both arrows
            // are hidden.
            if (nTotalCount == 0)
            {
                nTotalCount = 1;
            }

            mAuditionScoreUnit.InitScore(res.m_nCurPage, nTotalCount, res.mLiveRoomHotList);

            // The server page is zero-based and curPage is one-based. Example with a total of 3:
            // index 0 hides the left button, index 2 gives curPage 3 and hides the right button,
            // and m_LastPage is 2.
            int curPage = res.m_nCurPage + 1;
            m_LastPage = nTotalCount - 1;

            bool leftBtnActive = true;
            bool rightBtnActive = true;

            if (nTotalCount == 1)
            {
                leftBtnActive = false;
                rightBtnActive = false;
            }
            else if (curPage == 1)
            {
                leftBtnActive = false;
            }
            else if (curPage == nTotalCount)
            {
                rightBtnActive = false;
            }

            m_LeftBtn.SetActive(leftBtnActive);
            m_RightBtn.SetActive(rightBtnActive);

            m_TipsNoPage.gameObject.SetActive(false);
            // The empty tip appears only when the first page comes back with no rows.
            if (curPage == 1 && res.mLiveRoomHotList.Count == 0)
            {
                m_TipsNoPage.gameObject.SetActive(true);
            }
            // The tip's first argument is left empty; the current and total pages follow it.
            mLabelPage.text = SystemTips.GetTipsContent("Lobby_Page", new string[] { string.Empty, curPage.ToString(), nTotalCount.ToString() });
        }
    }

    void RequestAuditionScoreList(int nPage)
    {
        // The page is narrowed to ushort for the message.
        GameMsg_C2S_GetLiveRoomAuditionScoreList sendMsg = new GameMsg_C2S_GetLiveRoomAuditionScoreList()
        {
            m_nPage = (ushort)nPage,
        };

        MainLogic.SendMsg(sendMsg);
    }

    public void DestorySearch()
    {
        mAuditionScoreUnit = null;
    }

    /// <summary>
    /// HasInit is reset before hiding, so the next OnShowWnd calls ReinitList.
    /// </summary>
    void OnClickCloseBtn()
    {
        ResetScoreList();

        UIMgr.HideUI(UIID);
    }

    void ResetScoreList()
    {
        if (mAuditionScoreList != null)
        {
            mAuditionScoreList.HasInit = false;
        }
    }

    /// <summary>
    /// The first and last buttons act only while a unit is registered. Last uses m_LastPage from
    /// the most recent response.
    /// </summary>
    void OnClickBtnFirst()
    {
        if (mAuditionScoreUnit != null)
        {
            RequestAuditionScoreList(0);
        }
    }

    void OnClickBtnLast()
    {
        if (mAuditionScoreUnit != null)
        {
            RequestAuditionScoreList(m_LastPage);
        }
    }
}

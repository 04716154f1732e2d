/*
 * One page cell of the overlapped grid, holding a fixed pool of m_ScoreCount score rows.
 * OnCellCreate finds the parent controller and list and builds the pool. OnCellSelect and
 * OnCellRefresh turn on the list's loading state and ask the controller to fetch page mCellIndex.
 * The controller answers through InitScore, which fills the rows, records the page and syncs the
 * parent grid. OnCellHide detaches the unit from the controller; the controller ignores list
 * responses while no unit is attached.
 */
using System.Collections.Generic;
using PrideLor.Client.Network.Lantern;
using UnityEngine;

[RequireComponent(typeof(UISimpleGrid))]
public class LiveRoomAuditionScoreUnit : UIOverlappedCell
{
    [SerializeField]
    private GameObject m_ItemPrefab;
    [SerializeField]
    private UISimpleGrid m_SimpleGrid;
    /// <summary>
    /// Rows per page. Awake raises any value below 1 to 1.
    /// </summary>
    [SerializeField]
    private int m_ScoreCount = 6;
    [SerializeField]
    private Vector3 m_Shifting = Vector3.zero;

    private int mShowCount;
    private LiveRoomAuditionScoreItem[] mAuditionArr;

    private LiveRoomAuditionScore_Ctrl mLiveRoomAuditionScoreCtrl;
    private LiveRoomAuditionScoreList mAuditionScoreList;

    public int ScorePage { get { return mCellIndex; } }

    void Awake()
    {
        if (m_ScoreCount < 1)
        {
            m_ScoreCount = 1;
        }
    }

    void OnDestory()
    {
        if (mLiveRoomAuditionScoreCtrl != null)
        {
            mLiveRoomAuditionScoreCtrl.DestorySearch();
        }
    }

    /// <summary>
    /// Destroys any existing row objects, then instantiates m_ScoreCount copies of the prefab at
    /// the prefab's own position and rotation. Each copy is added to the simple grid with the
    /// m_Shifting offset. The array is allocated only when it is null. A copy without a
    /// LiveRoomAuditionScoreItem is destroyed, and its slot stays null.
    /// </summary>
    void CreateScores()
    {
        if (mAuditionArr != null)
        {
            for (int i = 0; i < mAuditionArr.Length; ++i)
            {
                if (mAuditionArr[i] != null)
                {
                    GameObject.Destroy(mAuditionArr[i].gameObject);
                    mAuditionArr[i] = null;
                }
            }
        }

        if (m_ItemPrefab != null)
        {
            if (mAuditionArr == null)
                mAuditionArr = new LiveRoomAuditionScoreItem[m_ScoreCount];

            for (int i = 0; i < m_ScoreCount; i++)
            {
                GameObject go = (GameObject)GameObject.Instantiate(m_ItemPrefab, m_ItemPrefab.transform.position, m_ItemPrefab.transform.rotation);
                if (go != null)
                {
                    LiveRoomAuditionScoreItem item = go.GetComponent<LiveRoomAuditionScoreItem>();
                    if (item != null)
                    {
                        m_SimpleGrid.AddItemToGrid(go, m_Shifting);
                        mAuditionArr[i] = item;
                    }
                    else
                    {
                        GameObject.Destroy(go);
                    }
                }
            }
        }
    }

    /// <summary>
    /// RequestSearch stores this unit as the receiver of the next list response, then requests page
    /// ScorePage.
    /// </summary>
    void RequestInit()
    {
        if (mLiveRoomAuditionScoreCtrl != null)
        {
            mLiveRoomAuditionScoreCtrl.RequestSearch(this);
        }
    }

    #region 分页控件相关

    /// <summary>
    /// The nCellIndex argument is not used. The cell starts at page 0, and its real page comes
    /// later from OnCellShow or InitScore.
    /// </summary>
    public override void OnCellCreate(UIOverlappedGrid parent, int nCellIndex)
    {     
        mParentGrid = parent;     
        mCellIndex = 0;
        mLiveRoomAuditionScoreCtrl = NGUITools.FindInParents<LiveRoomAuditionScore_Ctrl>(gameObject);
        mAuditionScoreList = NGUITools.FindInParents<LiveRoomAuditionScoreList>(gameObject);
        CreateScores();
    }

    /// <summary>
    /// A request goes out only when the selected index matches the current page. A mismatch is
    /// logged and nothing is requested.
    /// </summary>
    public override void OnCellSelect(int nCellIndex)
    {
        if (mCellIndex == nCellIndex)
        {
            if (mAuditionScoreList != null)
            {
                mAuditionScoreList.Loading = true;
            }
            RequestInit();
        }
        else
        {
            Debug.LogError("Overlapped cell select error!");
        }
    }

    /// <summary>
    /// Every row is cleared and hidden, and mShowCount is reset to 0, before the request. An
    /// OnCellShow that arrives before the response therefore shows no stale rows.
    /// </summary>
    public override void OnCellRefresh(int nCellIndex)
    {
        mShowCount = 0;
        for (int i = 0; i < m_ScoreCount; i++)
        {
            LiveRoomAuditionScoreItem item = mAuditionArr[i].GetComponent<LiveRoomAuditionScoreItem>();
            if (item != null)
            {
                item.ClearData();
            }
            mAuditionArr[i].gameObject.SetActive(false);
        }

        if (mCellIndex == nCellIndex)
        {
            if (mAuditionScoreList != null)
            {
                mAuditionScoreList.Loading = true;
            }
            RequestInit();
        }
        else
        {
            Debug.LogError("Overlapped cell refresh error!");
        }
    }

    /// <summary>
    /// Takes the grid's index as the page, then reshows the first mShowCount rows with the data
    /// they already hold and hides the rest.
    /// </summary>
    public override void OnCellShow(int nCellIndex)
    {
        mCellIndex = nCellIndex;
        if (mAuditionScoreList != null)
        {
            mAuditionScoreList.Loading = false;
        }
        int i = 0;
        for (; i < mShowCount; i++)
        {
            mAuditionArr[i].gameObject.SetActive(true);
        }

        for (; i < m_ScoreCount; i++)
        {
            mAuditionArr[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Resets the page and visible count and detaches from the controller, so a late list response
    /// is dropped. Every row is then cleared and hidden.
    /// </summary>
    public override void OnCellHide()
    {
        mCellIndex = 0;
        mShowCount = 0;
        if (mLiveRoomAuditionScoreCtrl != null)
        {
            mLiveRoomAuditionScoreCtrl.DestorySearch();
        }
        for (int i = 0; i < m_ScoreCount; i++)
        {
            LiveRoomAuditionScoreItem item = mAuditionArr[i].GetComponent<LiveRoomAuditionScoreItem>();
            if (item != null)
            {
                item.ClearData();
            }
            mAuditionArr[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Example with m_ScoreCount 6: four entries fill and show rows 0–3 and clear and hide rows
    /// 4–5. Nine entries fill all six rows, and the last three entries are ignored.
    /// </summary>
    public void InitScore(int nCurPage,int nTotalCount, List<LiveRoomAuditionScoreInfo> listAuditionScores)
    {
        mShowCount = m_ScoreCount > listAuditionScores.Count ? listAuditionScores.Count : m_ScoreCount;
        if (mAuditionScoreList != null)
        {
            mAuditionScoreList.Loading = false;
        }
        int i = 0;
        for (; i < mShowCount; i++)
        {
            mAuditionArr[i].gameObject.SetActive(true);
            LiveRoomAuditionScoreItem item = mAuditionArr[i].GetComponent<LiveRoomAuditionScoreItem>();
            if (item != null)
            {
                item.UpdateData(listAuditionScores[i]);
            }
        }

        for (; i < m_ScoreCount; i++)
        {
            LiveRoomAuditionScoreItem item = mAuditionArr[i].GetComponent<LiveRoomAuditionScoreItem>();
            if (item != null)
            {
                item.ClearData();
            }
            mAuditionArr[i].gameObject.SetActive(false);
        }

        // The page is recorded only after the rows are filled. The grid is then synced to the
        // server's page and total.
        mCellIndex = nCurPage;
        if (mParentGrid != null)
        {
            mParentGrid.SyncCell(nCurPage, nTotalCount);
        }
    }
    #endregion
}

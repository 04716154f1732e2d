/*
 * Controls the horizontally paged stage map. It builds pooled LanternZone_StagePageItem pages,
 * scrolls the panel one grid cell per page, and moves the current-stage marker between stage
 * items. After a star animation it runs the advance sequence: FinishShowStar scrolls to the next
 * stage's page if needed, then FinishMove calls MoveToNextStage. The marker then springs to that
 * stage and calls ActivateStage by name when it arrives. A stage click plays a particle effect,
 * and Update requests stage info from LanternZoneUI_Control once the effect stops. m_CurPage,
 * m_NextStage, m_AutoStart and m_HasEffect carry this sequence between callbacks, alongside
 * LanternData.m_ChoosedStage.
 */
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Data;
using UnityEngine;

public class LanternZone_StagePageList : MonoBehaviour
{
    [SerializeField]
    private LanternZoneUI_Control m_Control;
    [SerializeField]
    private UIDraggablePanel m_Panel;
    [SerializeField]
    private UISimpleGrid m_Grid;
    [SerializeField]
    private GameObject m_Prefab;
    /// <summary>
    /// Stages per page, passed to LanternData when the zone is split into pages.
    /// </summary>
    [SerializeField]
    private int m_MaxPerPage = 6;

    [SerializeField]
    private Transform m_CurStagePoint;//当前所在stage标记
    [SerializeField]
    private Transform m_TransformBestStage;//玩家当前最佳的stage
    [SerializeField]
    private ParticleSystem m_ParticleClickEffect;
    [SerializeField]
    private UIImageButton m_BtnLeft;
    [SerializeField]
    private UIImageButton m_BtnRight;
    [SerializeField]
    private BoxCollider m_Block;

    //页面控制
    private int m_CurPage;
    /// <summary>
    /// Page count from the last build; MoveByPage clamps to it and FinishMove uses it for the right
    /// arrow.
    /// </summary>
    private int m_MaxPage;
    private SpringPanel m_SpringPanel;

    private int mOccupyCount = 0;
    private List<LanternZone_StagePageItem> m_StagePageList = new List<LanternZone_StagePageItem>();

    //显示当前所在stage
    private byte m_NextStage;

    /// <summary>
    /// Whether the next stage starts by itself once activated; ActivateStage resets it.
    /// </summary>
    private bool m_AutoStart;
    /// <summary>
    /// Set when the next stage lies on another page, so FinishMove carries on the advance after the
    /// scroll.
    /// </summary>
    private bool m_HasEffect = false;
    /// <summary>
    /// True while the click particle plays; Update polls it to know when to send the stage request.
    /// </summary>
    private bool m_IsPlayingClickEffect = false;

    public IEnumerator InitStagePageList(byte curStage,LanternZoneWndParam param)
    {
        RecycleOccupyItem();
        HideAllItem();
        // Pages are built in order, and each page's coroutine is drained before the next page
        // starts.
        List<LanternZoneStagePageInfo> pageList = LanternData.GetLanternStagePageList(m_MaxPerPage);
        int i = 0;
        while (i < pageList.Count)
        {
            LanternZone_StagePageItem item = OccupyItem();
            if (item != null)
            {
                IEnumerator itor = item.SetPageInfo(pageList[i], this, param);
                while(itor.MoveNext())
                {
                    yield return null;
                }
            }
            i++;
        }

        //设置maxpage
        m_CurPage = 0;
        m_MaxPage = pageList.Count;

        int page = LanternData.GetCurZoneStagePageByIndex(curStage);

        // Pages sit one CellWidth apart, so page p is shown by shifting the panel left by
        // CellWidth times p; for example, with a CellWidth of 800, page 2 is at x = -1600.
        Vector3 offset = new Vector3(-(m_Grid.CellWidth * page), 0, 0);
        // Resets first so the relative move starts from page 0 rather than from wherever the panel
        // was left.
        m_Panel.ResetPosition();
        m_Panel.MoveRelative(offset, true);
        m_CurPage = page;

        // Updates the arrows and the best-stage marker for the page jumped to, without any
        // scrolling.
        FinishMove();
        SetCurStagePoint(curStage,page);
    }

    public void ShowStageEffect(byte stars,byte curStage,byte nextStage,bool autoStart)
    {
        m_NextStage = nextStage;
        m_AutoStart = autoStart;

        // The current stage is looked up on the current page only; if it is not found there,
        // nothing animates and the advance sequence does not start.
        LanternZone_StageItem item = m_StagePageList[m_CurPage].GetCurStageItemByIndex(curStage);
        if(item != null)
        {
            item.ShowStar(stars);
        }
    }
    //最后一颗星星显示完毕后调用
    public void FinishShowStar()
    {
        // If the next stage is on the same page it advances at once; otherwise it scrolls first
        // and lets FinishMove continue through m_HasEffect.
        int page = LanternData.GetCurZoneStagePageByIndex(m_NextStage);
        if(page == m_CurPage)
        {
            MoveToNextStage();
        }
        else
        {
            m_HasEffect = true;
            MoveByPage(page);
        }
    }
    public void MoveToNextStage()
    {
        ClickStageItem(m_NextStage,"ActivateStage");
    }

    /// <summary>
    /// function names a method on this object (RequestStageInfo or ActivateStage), called once the
    /// marker is in place.
    /// </summary>
    public void ClickStageItem(byte index, string function)
    {
        // A newly chosen stage springs the marker there and calls function when the spring
        // finishes; the stage already chosen calls function straight away.
        if (LanternData.m_ChoosedStage != index)
        {
            LanternData.m_ChoosedStage = index;

            // The marker is reparented to the current page so the stage's local position can serve
            // as its target.
            m_CurStagePoint.parent = m_StagePageList[m_CurPage].transform;
            m_CurStagePoint.localScale = Vector3.one;
            Vector3 targetPos = m_StagePageList[m_CurPage].GetCurStagePosByIndex(index);
            SpringPosition sp = SpringPosition.Begin(m_CurStagePoint.gameObject, targetPos, 10.0f);
            sp.ignoreTimeScale = true;
            sp.eventReceiver = gameObject;
            sp.callWhenFinished = function;
        }
        else
        {
            // DontRequireReceiver means no error is raised if no component on this object has the
            // named method.
            gameObject.SendMessage(function, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void ActivateStage()
    {
        LanternZone_StageItem item = m_StagePageList[m_CurPage].GetCurStageItemByIndex(m_NextStage);
        if (item != null)
        {
            item.ActivateStage(m_AutoStart);
        }

        // Cleared after use so a later click cannot reuse the pending stage or auto-start.
        m_NextStage = 0;
        m_AutoStart = false;
    }

    public void RequestStageInfo()
    {
        AfterClickStageItem();
    }

    /// <summary>
    /// Only starts the particle; the stage request waits until Update sees it stop.
    /// </summary>
    void AfterClickStageItem()
    {
        m_ParticleClickEffect.Play();
        m_IsPlayingClickEffect = true;
    }

    void Update()
    {
        // Checked every frame; clearing the flag sends exactly one request per click once the
        // particle has finished.
        if (m_IsPlayingClickEffect && m_ParticleClickEffect.isPlaying == false)
        {
            m_ParticleClickEffect.Stop();
            m_IsPlayingClickEffect = false;
            m_Control.RequestStageInfo();
        }
    }

    
    private void RecycleOccupyItem()
    {
        mOccupyCount = 0;
    }

    private void HideAllItem()
    {
        for (int i = mOccupyCount; i < m_StagePageList.Count; ++i)
        {
            m_StagePageList[i].gameObject.SetActive(false);
        }
    }

    private LanternZone_StagePageItem OccupyItem()
    {
        LanternZone_StagePageItem item = null;

        if (mOccupyCount < m_StagePageList.Count)
        {
            item = m_StagePageList[mOccupyCount];
            item.gameObject.SetActive(true);
            ++mOccupyCount;
        }
        else
        {
            GameObject obj = (GameObject)Instantiate(m_Prefab, m_Prefab.transform.position, m_Prefab.transform.rotation);
            if (obj != null)
            {
                item = obj.GetComponent<LanternZone_StagePageItem>();

                if (item != null)
                {
                    m_Grid.AddItemToGrid(obj);
                    m_StagePageList.Add(item);
                    ++mOccupyCount;

                    GlobalFunc.SetFont(item.gameObject);
                }
                else
                {
                    Destroy(obj);
                }
            }
        }

        return item;
    }

    //设置当前stage标记
    void SetCurStagePoint(byte curStage, int curPage)
    {
        // An index that is not in the current zone falls back to the zone's first stage.
        if(!LanternData.CheckLanternStageByIndex(curStage))
        {
            curStage = LanternData.m_CurZoneInfo.m_StageList[0].m_StageIndex;
        }
        m_CurStagePoint.parent = m_StagePageList[curPage].transform;
        m_CurStagePoint.localScale = Vector3.one;
        // Besides placing the marker, this also selects the stage as LanternData.m_ChoosedStage.
        m_CurStagePoint.localPosition = m_StagePageList[curPage].GetCurStagePosByIndex(curStage);

        //选中默认curstage
        LanternData.m_ChoosedStage = curStage;
    }

    void SetBestStageEffect(int curPage)
    {
        // The best-stage marker is shown only when that stage is on the given page and the main
        // plot is chosen; otherwise it is moved under the panel and hidden.
        byte bestStage = LanternData.m_MyBestStage;
        LanternZone_StageItem item = m_StagePageList[curPage].GetCurStageItemByIndex(bestStage);
        if (item != null && LanternData.m_IsChooseMainPlot)
        {
            m_TransformBestStage.gameObject.SetActive(true);
            m_TransformBestStage.parent = m_StagePageList[curPage].transform;
            m_TransformBestStage.localScale = Vector3.one;
            m_TransformBestStage.localPosition = m_StagePageList[curPage].GetCurStagePosByIndex(bestStage);
        }
        else
        {
            m_TransformBestStage.transform.parent = m_Panel.transform;
            m_TransformBestStage.localScale = Vector3.one;
            m_TransformBestStage.localPosition = Vector3.zero;
            m_TransformBestStage.gameObject.SetActive(false);
        }
    }

    void MoveByPage(int page)
    {
        // Clamps to 0 through m_MaxPage - 1; for example, with 3 pages a request for page 3
        // becomes page 2.
        if (page < 0)
            page = 0;

        if (page >= m_MaxPage)
            page = m_MaxPage - 1;

        if (page != m_CurPage)
        {
            // m_Block is turned on while the panel scrolls, and FinishMove turns it off again.
            m_Block.gameObject.SetActive(true);
            Vector3 targetPos = new Vector3(-(m_Grid.CellWidth * page), 0.0f, 0.0f);
            m_SpringPanel = SpringPanel.Begin(m_Panel.gameObject, targetPos, 10.0f);
            m_SpringPanel.onFinished = FinishMove;
            // m_CurPage changes when the scroll starts, not when it ends.
            m_CurPage = page;
        }
        else
        {
            // When the page is already shown, FinishMove runs at once so a pending advance still
            // continues.
            FinishMove();
        }
    }

    void FinishMove()
    {
        m_Block.gameObject.SetActive(false);
        // The left arrow shows only after page 0, and the right arrow only before the last page.
        m_BtnLeft.gameObject.SetActive(0 < m_CurPage);
        m_BtnRight.gameObject.SetActive(m_MaxPage - 1 > m_CurPage);
        if(m_HasEffect)
        {
            m_HasEffect = false;
            // Continues the advance sequence after the scroll started by FinishShowStar.
            MoveToNextStage();
        }
        SetBestStageEffect(m_CurPage);
    }

    void OnClickLeftBtn()
    {
        // MoveByPage clamps the target, so pressing the arrow at either end leaves the page
        // unchanged.
        MoveByPage(m_CurPage - 1);
    }

    void OnClickRightBtn()
    {
        MoveByPage(m_CurPage + 1);
    }
}

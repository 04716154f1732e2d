/*
 * Shows one page of instance zones on the lantern screen and handles paging between pages.
 * InitSectionList records whether main-plot zones are shown, fills the optional picture list and
 * requests the first page. The page buttons and the mark button go through DoFadeOut, which raises
 * a blocker and has LanternScene fade the UI out before a DoPageUp, DoPageDown or DoGoMarkPage
 * callback loads the new page. RequestItem slices LanternData.m_InstanceZoneList into the page and
 * hands it to a coroutine that fills LanternSectionList frame by frame, then updates the page
 * buttons and asks the scene to finish the fade.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Lantern;
using System.Collections.Generic;
using PrideLor.Client.Loader;
using System;

public class LanternSection : MonoBehaviour
{
    [SerializeField]
    private LanternSectionList m_SectionList;

    [SerializeField]
    private UIImageButton m_BtnPageDown;
    [SerializeField]
    private UIImageButton m_BtnPageUp;
    [SerializeField]
    private UIImageButton m_BtnMark;

    [SerializeField]
    private GameObject m_GoBlocking;
    #region Member methods

    /// <summary>
    /// Set in InitSectionList; decides whether the mark button is visible, which page is shown
    /// first and how each item is drawn.
    /// </summary>
    private bool m_bIsMainPlot = false;

    //current page
    private int m_nCurPage = 0;

    //size of per page
    private int m_nPerPageCount = 0;
    #endregion

    /// <summary>
    /// Optional, since every use checks it for null; it is shown only on page 0.
    /// </summary>
    private LanternPictureList m_PictureList;



    #region UI callback
    public void InitSectionList(bool isMainPlot, LanternPictureList picList)
    {
        m_bIsMainPlot = isMainPlot;

        // The mark button exists only for the main plot, and OnClickMarkBtn checks the flag again.
        m_BtnMark.gameObject.SetActive(m_bIsMainPlot);

        m_PictureList = picList;
        if (m_PictureList != null)
        {
            m_PictureList.gameObject.SetActive(true);

            List<LanternPictureInfo> listPictureName = null;
            // Each mode prefers its own picture name list and falls back to the total list when
            // its own list is empty.
            if (m_bIsMainPlot)
            {
                if (LanternData.m_ListMainStagePicName.Count > 0)
                {
                    listPictureName = LanternData.m_ListMainStagePicName;
                }
                else
                {
                    listPictureName = LanternData.m_ListTotlePicName;
                }
            }
            else
            {
                if (LanternData.m_ListThemedStagePicName.Count > 0)
                {
                    listPictureName = LanternData.m_ListThemedStagePicName;
                }
                else
                {
                    listPictureName = LanternData.m_ListTotlePicName;
                }
            }
            m_PictureList.InitPictureList(listPictureName);
        }

        // Runs even without a picture list, so the first page request always happens here.
        BuildSectionList();
    }


    public void ClearSectionList()
    {
        m_SectionList.ClearAllItem();
    }
    #endregion




    /// <summary>
    /// The main plot opens at the page holding the chosen zone, and other modes start at page 0.
    /// Both pass SectionCount, which sets m_nPerPageCount for later single-argument calls.
    /// </summary>
    private void BuildSectionList()
    {
        if (m_bIsMainPlot)
        {
            int pageNum = LanternData.GetInstanceZonePage(LanternData.m_ChoosedZone, m_SectionList.SectionCount);
            RequestItem(pageNum, m_SectionList.SectionCount);        
        }
        else
        {
            RequestItem(0, m_SectionList.SectionCount);
        }
    }

    private void OnClickMarkBtn()
    {
        if (m_bIsMainPlot)
        {
            List<LanternTweenAlphaType> tweenAlphaList = new List<LanternTweenAlphaType>() 
                        { LanternTweenAlphaType.PictureUI, LanternTweenAlphaType.PictureList, LanternTweenAlphaType.SectionUI, LanternTweenAlphaType.SectionList };
            // Page holding the player's best zone; comparing it with the current page picks the
            // fade direction.
            int pageNum = LanternData.GetInstanceZonePage(LanternData.m_MyBestZone, m_SectionList.SectionCount);
            // When the best zone is already on the current page, neither branch runs, so no fade
            // or reload happens.
            if (pageNum < m_nCurPage)
            {
                DoFadeOut(tweenAlphaList, true, true);
            }
            else if (pageNum > m_nCurPage) 
            {
                DoFadeOut(tweenAlphaList, false, true);
            }
        }
    }

    private void OnClickPageDownBtn()
    {
        List<LanternTweenAlphaType> tweenAlphaList = new List<LanternTweenAlphaType>() 
                        { LanternTweenAlphaType.PictureUI, LanternTweenAlphaType.PictureList, LanternTweenAlphaType.SectionUI, LanternTweenAlphaType.SectionList };
        DoFadeOut(tweenAlphaList, false, false);
    }

    private void OnClickPageUpBtn()
    {
        List<LanternTweenAlphaType> tweenAlphaList = new List<LanternTweenAlphaType>() 
                        { LanternTweenAlphaType.PictureUI, LanternTweenAlphaType.PictureList, LanternTweenAlphaType.SectionUI, LanternTweenAlphaType.SectionList };
        DoFadeOut(tweenAlphaList, true, false);
    }

    private void DoGoMarkPage()
    {
        int pageNum = LanternData.GetInstanceZonePage(LanternData.m_MyBestZone, m_SectionList.SectionCount);
        RequestItem(pageNum, m_SectionList.SectionCount);

        // Lowers the blocker raised in DoFadeOut, while the list is still being filled by the
        // coroutine started in RequestItem.
        m_GoBlocking.SetActive(false);
    }

    private void DoPageUp()
    {
        // Called by LanternScene once the fade-out ends. The pre-decrement moves to the previous
        // page, and RequestItem reuses the stored page size.
        RequestItem(--m_nCurPage);

        m_GoBlocking.SetActive(false);
    }

    private void DoPageDown()
    {
        RequestItem(++m_nCurPage);

        m_GoBlocking.SetActive(false);
    }

    /// <summary>
    /// goToMark takes priority over pageUp when choosing the callback; in that case pageUp only
    /// picks the trace name.
    /// </summary>
    private void DoFadeOut(List<LanternTweenAlphaType> typeList, bool pageUp, bool goToMark)
    {
        // Raised first so no other button can start a second transition mid-fade. Only the
        // callbacks below lower it again.
        m_GoBlocking.SetActive(true);

        if (CSceneBehaviour.Current != null)
        {
            LanternScene tempScene = CSceneBehaviour.Current.GetComponent<LanternScene>();
            if (tempScene != null)
            {
                string tracename = string.Empty;

                if (pageUp)
                {
                    tracename = "PreviousPage";
                }
                else
                {
                    tracename = "NextPage";
                }

                if (goToMark)
                {
                    tempScene.DoTweenAlphaFadeOut(typeList, tracename, new LanternScene.OnFinished(DoGoMarkPage));
                }
                else if (pageUp)
                {
                    tempScene.DoTweenAlphaFadeOut(typeList, tracename, new LanternScene.OnFinished(DoPageUp));
                }
                else
                {
                    tempScene.DoTweenAlphaFadeOut(typeList, tracename, new LanternScene.OnFinished(DoPageDown));
                }
            }
        }
    }

    /// <summary>
    /// Uses m_nPerPageCount from an earlier two-argument call; while it is still 0, every page
    /// comes out empty.
    /// </summary>
    private void RequestItem(int page)
    {
        this.RequestItem(page, m_nPerPageCount);
    }

    private void RequestItem(int page, int perPageCount)
    {
        m_nCurPage = page;
        m_nPerPageCount = perPageCount;

        List<LanternInstanceZoneBriefInfo> mapList = LanternData.m_InstanceZoneList;

        // The first page holds half a page, and later pages hold a full page shifted back by that
        // half. With a page size of 8, page 0 takes items 0 to 3, page 1 takes 4 to 11 and page 2
        // takes 12 to 19.
        List<LanternInstanceZoneBriefInfo> itemList = new List<LanternInstanceZoneBriefInfo>();
        //item对象池size
        int num = 0;
        //当前page起始序号
        int start = 0;

        //首页特殊处理
        if (page == 0)
        {
            num = m_nPerPageCount/2;
            start = 0;
        }
        else
        {
            num = m_nPerPageCount;
            start = page * num - m_nPerPageCount/2;
        }

        // The end bound is page * num plus half a page, which for page 0 equals num.
        for (int i = start; i < page * num + m_nPerPageCount/2; ++i)
        {
            if (i >= 0 && i < mapList.Count && mapList[i] != null)
            {
                itemList.Add(mapList[i]);
            }
            else
            {
                // Stops at the first index past the list or the first null entry. Entries after a
                // null are not shown, and a short last page simply has fewer items.
                break;
            }
        }

        // Cancels a fill still running for a previous page, so two pages never write into the list
        // at once.
        this.StopAllCoroutines();
        StartCoroutine(InitList(page, mapList.Count, itemList));
    }


    //初始化数据
    IEnumerator InitList(int page, int totle, List<LanternInstanceZoneBriefInfo> infoList)
    {
        IEnumerator itor = null;

        // Steps the list's filling enumerator by hand and waits one frame per step, so the atlas
        // loads inside items spread over frames.
        itor = m_SectionList.InitItems(page, totle, infoList, m_bIsMainPlot);
        while (itor.MoveNext())
        {
            yield return null;
        }

        // Computes the last page index using a fixed 4-item first page and 8-item pages. For 20
        // zones, 16 remain after page 0 and 16 / 8 = 2, so page 2 is last and hides page-down. For
        // 21 zones, 17 remain, which rounds up to page 3.
        int tempTotleCount = totle - 4;
        if (tempTotleCount < 0)
        {
            tempTotleCount = 0;
        }
        int tempTotlePage = tempTotleCount % 8 == 0 ? tempTotleCount / 8 : tempTotleCount / 8 + 1;

        m_BtnPageUp.gameObject.SetActive(true);
        m_BtnPageDown.gameObject.SetActive(true);

        // Page 0 has no page-up button and is the only page that shows the picture list, which is
        // reset each time.
        if (page == 0)
        {
            m_BtnPageUp.gameObject.SetActive(false);

            if (m_PictureList != null)
            {
                m_PictureList.gameObject.SetActive(true);
                m_PictureList.ReinitPictureList();
            }
        }
        else
        {
            if (m_PictureList != null)
            {
                m_PictureList.gameObject.SetActive(false);
            }
        }

        if (page == tempTotlePage)
        {
            m_BtnPageDown.gameObject.SetActive(false);
        }

        if (CSceneBehaviour.Current != null)
        {
            LanternScene tempScene = CSceneBehaviour.Current.GetComponent<LanternScene>();
            if (tempScene != null)
            {

                // Ends the fade only after the new page is filled; the callback has already
                // lowered the blocker.
                tempScene.FinishTweenAlphaFadeOut();

            }
        }
    }


}

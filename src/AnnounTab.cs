using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Logic.Announcement;
using PrideLor.Client.Common;
using PrideLor.Client.Network.SystemSetting;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Data.StaticData;

/// <summary>
/// Shows the detail of the announcement whose list entry sends ShowAnnounce. It fills the title and
/// content, estimates the content's height to place the pictures and a link button below it, and
/// picks the mall or recharge button by hyperlink type. Pictures come from a pool of AnnounPicture
/// objects, which the SetAnnouncePic coroutine places three per row and restarts for each
/// announcement. Returning hides this tab and starts the brief list moving.
/// </summary>
public class AnnounTab : MonoBehaviour
{
    [SerializeField]
    AnnounItemListInit m_AnnounceItemList;

    [SerializeField]
    UIDraggablePanel m_ParentPanel;

    [SerializeField]
    UILabel m_Title;
    
    [SerializeField]
    UILabel m_Content;
    
    [SerializeField]
    Transform m_Parent;
    
    [SerializeField]
    GameObject m_PicPerfab;

    [SerializeField]
    UIImageButton m_HyperMallBtn;

    [SerializeField]
    UIImageButton m_HyperRechargeBtn;

    [SerializeField]
    UILabel m_RechargeBtnLabel;
    [SerializeField]
    GameObject m_RechageBtnCoin;
    [SerializeField]
    ActivityUI_BriefList m_BriefList;

    /// <summary>
    /// Number of pooled pictures in use for the current announcement; pictures at or past this
    /// count are hidden.
    /// </summary>
    int mOccupyCount = 0;
    /// <summary>
    /// Set by SetOrgPosition from the content height: this is where the picture grid starts, and
    /// hyperlinkPos is where the link button goes.
    /// </summary>
    Vector3 orgPosition = Vector3.zero;
    List<AnnounPicture> m_picList = new List<AnnounPicture>();
    Vector3 hyperlinkPos = Vector3.zero;

    #region 公开函数
    //初始化广告列表
    public void InitAnnounceList(byte index)
    {
        m_AnnounceItemList.InitAnnounceItemList(AnnouncementData.ListAnnounce,index);
    }

    public void FinishFirstRecharge()
    {
        m_RechargeBtnLabel.text = SystemTips.GetTipsContent("Goods_Recharge");
    }

    void ShowAnnounce(CAnnounceInfo pInfo)
    {
        if (pInfo != null)
        {
            m_Title.text = pInfo.m_strAnnounceTitle;
            m_Content.text = pInfo.m_strAnnounceContent;
            SetOrgPosition(pInfo.m_strAnnounceContent);
            // The coroutine is started by name so it can be stopped by name, which ends any icon
            // loading for the previous announcement.
            StopCoroutine("SetAnnouncePic");
            StartCoroutine("SetAnnouncePic", pInfo.m_listIcon);
            // Type 1 shows the mall button and type 2 the recharge button; any other value hides
            // both.
            if (pInfo.m_nHyperlinkType == 1)
            {
                m_HyperMallBtn.gameObject.SetActive(true);
                m_HyperMallBtn.transform.localPosition = hyperlinkPos;
                m_HyperRechargeBtn.gameObject.SetActive(false);
            }
            else if (pInfo.m_nHyperlinkType == 2)
            {
                m_HyperRechargeBtn.gameObject.SetActive(true);
                m_HyperRechargeBtn.transform.localPosition = hyperlinkPos;
                m_HyperMallBtn.gameObject.SetActive(false);
                // The first-recharge label, with the coin hidden, appears only while that offer is
                // open and the player has not yet used it.
                if (SystemManager.SysMgr.m_FirstRechargeOpen && !NewPlayer.MainPlayer.RoleAttr.HasFirstReCharge)
                {
                    m_RechargeBtnLabel.text = SystemTips.GetTipsContent("Goods_FirstRecharge");
                    m_RechageBtnCoin.SetActive(false);
                }
                else
                {
                    m_RechargeBtnLabel.text = SystemTips.GetTipsContent("Goods_Recharge");
                    m_RechageBtnCoin.SetActive(true);
                }
            }
            else
            {
                m_HyperMallBtn.gameObject.SetActive(false);
                m_HyperRechargeBtn.gameObject.SetActive(false);
            }
        }
        m_ParentPanel.ResetPosition();
    }

    void SetOrgPosition(string str)
    {
        // Each newline-separated line counts its printed width times the x scale, divided by the
        // line width, truncated, plus one; an empty line counts as one. For example, width 500 at
        // scale 1 with lineWidth 200 gives 2 + 1 = 3 lines.
        int totalLine = 0;
        string[] txt = str.Split(new char[] { '\n' });
        int strLength = txt.Length;
        for (int i = 0; i < strLength; i++)
        {
            string lineTxt = txt[i];
            Vector2 linePrintedSize = Vector2.zero;
            if (!string.IsNullOrEmpty(lineTxt))
            {
                linePrintedSize = m_Content.font.CalculatePrintedSize(lineTxt, m_Content.supportEncoding, m_Content.symbolStyle);
            }
            else
            {
                linePrintedSize = Vector2.one;
            }
            int line = (int)(linePrintedSize.x * m_Content.cachedTransform.localScale.x / m_Content.lineWidth) + 1;
            totalLine = totalLine + line;
        }
        // The content's bottom is its y minus the line total times the y scale; pictures start 110
        // below that, and the link button 50 below.
        float pY = m_Content.transform.localPosition.y - totalLine * m_Content.cachedTransform.localScale.y;
        orgPosition = new Vector3(-100, pY - 110, -2);
        hyperlinkPos = new Vector3(270, pY - 50, -5);
    }

    /// <summary>
    /// 隐藏板卡
    /// </summary>
    void HidePicture()
    {
        // Hides only the pictures at or past the occupied count.
        for (int i = this.mOccupyCount; i < m_picList.Count; ++i)
        {
            m_picList[i].gameObject.SetActive(false);
        }
    }
    //可使用的重置
    void RecycleOccupyPicture()
    {
        this.mOccupyCount = 0;
    }
    //占用单位
    AnnounPicture OccupyPicture()
    {
        AnnounPicture pItem = null;
        if (this.mOccupyCount < m_picList.Count)
        {
            pItem = m_picList[this.mOccupyCount];
            pItem.gameObject.SetActive(true);
            ++this.mOccupyCount;
        }
        else
        {
            // New instances join the pool unparented; SetAnnouncePic parents, positions and scales
            // each one.
            GameObject prefab = (GameObject)GameObject.Instantiate(m_PicPerfab, m_PicPerfab.transform.position, m_PicPerfab.transform.rotation);
            if (prefab != null)
            {
                pItem = prefab.GetComponent<AnnounPicture>();
                if (pItem != null)
                {
                    m_picList.Add(pItem);
                    ++this.mOccupyCount;
                }
                else
                {
                    UnityEngine.Object.Destroy(prefab);
                }
            }
        }
        return pItem;
    }
    IEnumerator SetAnnouncePic(List<string> pList)
    {
        // A null list leaves the previous pictures as they were. Otherwise the pictures are placed
        // 110 apart, three per row, and each icon finishes loading before the next is placed; the
        // fifth picture (i = 4) gets column 1 and row 1, an offset of (110, -110).
        if (pList != null)
        {
            RecycleOccupyPicture();
            HidePicture();
            int index = 0;
            int line = 0;
            for (int i = 0; i < pList.Count; i++)
            {
                AnnounPicture pItem = OccupyPicture();
                if (pItem != null)
                {
                    pItem.transform.parent = m_Parent;
                    Vector3 pPos = new Vector3(110 * index,-110*line,0);
                    pItem.transform.localPosition = orgPosition + pPos;
                    pItem.transform.localScale = new Vector3(1, 1, 1);

                    Vector3 posHyper = hyperlinkPos;
                    // The shift is applied per picture and adds up: six pictures on two rows move
                    // it 0, 0, 0, 110, 110, 110, which is 330 down in total.
                    posHyper.y -= line * 110;
                    hyperlinkPos = posHyper;
                    IEnumerator itor = pItem.SetIcon(pList[i]);
                    while (itor.MoveNext())
                        yield return null;
                }
                index += 1;
                if (index > 2)
                {
                    index = 0;
                    line += 1;
                }
            }
        }
    }
    #endregion
    #region 响应事件
    //返回
    void OnClickReturn()
    {
        // Starts the brief list moving back before hiding this tab.
        m_BriefList.StartMoveBrief();
        this.gameObject.SetActive(false);
    }
    #endregion
}

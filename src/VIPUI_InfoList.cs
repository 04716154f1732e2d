/*
 * Pages through VIP level privileges one level at a time, starting at the player's level clamped
 * between 1 and the number of pages. Left and right clicks step the index and rebuild the page as
 * a new coroutine. The arrows are hidden at the ends, so the index stays in that range. A loading
 * object stays visible while the page is built.
 */
using System.Collections;
using UnityEngine;
using PrideLor.Client.Network.VIP;

public class VIPUI_InfoList : MonoBehaviour 
{
    #region 成员数据
    [SerializeField] UIDraggablePanel m_VIPPanel = null;
    [SerializeField] UIImageButton m_btnLeft;
    [SerializeField] UIImageButton m_btnRight;
    [SerializeField] VIPUI_InfoItem m_InfoItem = null;
    [SerializeField] GameObject m_Loading = null;

    private ushort m_nShowIndex = 0;
    private int m_nPageCount = 0;
    #endregion

    public IEnumerator InitVIPInfoList()
    {
        m_nPageCount = VIPData.Instance.VIPPrivilegeData.Count;
        m_nShowIndex = VIPData.Instance.VIPInfo.m_nLevel;
        // Example: with 10 pages, level 0 shows page 1 and level 12 shows page 10.
        if (m_nShowIndex < 1)
            m_nShowIndex = 1;
        else if (m_nShowIndex > m_nPageCount)
            m_nShowIndex = (ushort)m_nPageCount;
        
        IEnumerator itor = ShowVipPrivilege();
        while (itor.MoveNext())
            yield return null;
    }

    public void ClearData()
    {
        m_InfoItem.ClearData();
    }

    IEnumerator ShowVipPrivilege()
    {
        m_Loading.SetActive(true);
        m_VIPPanel.ResetPosition();
        m_btnLeft.gameObject.SetActive(m_nShowIndex > 1);
        m_btnRight.gameObject.SetActive(m_nShowIndex < m_nPageCount);
        CVIPPrivilegeInfo info = VIPData.Instance.GetVIPPrivilegeInfoByLevel(m_nShowIndex);
        IEnumerator itor = m_InfoItem.InitVipPrivilegeInfo(info);
        while (itor.MoveNext())
            yield return null;
        m_Loading.SetActive(false);
    }

    void OnClick_LeftInfo()
    {
        --m_nShowIndex;
        StartCoroutine(ShowVipPrivilege());
    }

    void OnClick_RightInfo()
    {
        ++m_nShowIndex;
        StartCoroutine(ShowVipPrivilege());
    }
}

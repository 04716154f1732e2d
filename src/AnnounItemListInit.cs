/*
 * Fills a draggable panel with announcement entries and reuses AnnounItem objects between calls.
 * An occupied count is reset, each announcement takes the next pooled item or a new prefab
 * instance, and unused items stay hidden. The entry whose index matches the requested one is
 * checked and its button message is fired as if clicked, then the panel scrolls so that entry
 * lines up with the dock. Index 0 instead selects the first entry and resets the scroll.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Loader;
using PrideLor.Client.Data;
using PrideLor.Client.Logic.Announcement;

public class AnnounItemListInit : MonoBehaviour
{
    //父级面板
    [SerializeField]
    UIDraggablePanel m_ParentPanel = null;
    //促销图片预制
    [SerializeField]
    GameObject m_Preb;
    //Grid
    [SerializeField]
    UISimpleGrid m_AnnounceGrid = null;
    //绑定
    [SerializeField]
    GameObject m_Target = null;
    //拉东位置底
    [SerializeField]
    Transform m_Dock = null;
    //已占用数量
    int mOccupyCount = 0;
    //生成列表
    List<AnnounItem> m_AnnList = new List<AnnounItem>();


    #region 公开函数
    //初始化广告列表
    public void InitAnnounceItemList(List<CAnnounceInfo> pList, byte index)
    {
        RecycleOccupyAnnounce();
        // The count is 0 at this point, so every pooled item is hidden first and then reactivated
        // one at a time as it is occupied.
        HideAnnounce();
        Vector3 pAnnounceItemPos = Vector3.zero;
        for (int i = 0; i < pList.Count; i++)
        {
            AnnounItem item = OccupyAnnounce();
            if (item != null)
            {
                item.SetItemInfo(pList[i]);
                if (pList[i].m_nIndex == index)
                {
                    item.AnnounceRadio.CheckedInstantly = true;
                    UIButtonMessage button = item.AnnounceButton;
                    // Sending the button's own message to its target repeats a click, so the
                    // detail view shows this announcement.
                    button.target.SendMessage(button.functionName, button.gameObject, SendMessageOptions.DontRequireReceiver);
                    pAnnounceItemPos = item.transform.position;
                }
            }
        }
        // Index 0 always ends on the first entry, even if an announcement with index 0 was already
        // selected in the loop.
        if (index == 0)
        {
            ShowFirstAnnounce();
            this.m_ParentPanel.ResetPosition();
        }
        else
        {
            Vector3 pAnnounceItemLPos = m_ParentPanel.transform.InverseTransformPoint(pAnnounceItemPos);//将广告坐标转成相对坐标
            Vector3 pDockLPos = m_ParentPanel.transform.InverseTransformPoint(m_Dock.position);//将基坐标变相对坐标
            // Both points are in the panel's local space and only the y gap is used; for example,
            // a dock at y -200 and an item at y -350 give a move of 150 upward.
            Vector3 pRelativePos = new Vector3(0,pDockLPos.y-pAnnounceItemLPos.y,0);//得到相对相对父级的遍历值，使其固定在底部
            this.m_ParentPanel.DisableSpring();
            this.m_ParentPanel.MoveRelative(pRelativePos, true);
        }
        this.m_ParentPanel.RestrictWithinBounds(true);
       
    }
    //显示第一个广告
    public void ShowFirstAnnounce()
    {
        if (m_AnnList.Count > 0 && m_AnnList[0] != null)
        {
            m_AnnList[0].AnnounceRadio.CheckedInstantly = true;
            UIButtonMessage button = m_AnnList[0].AnnounceButton;
            button.target.SendMessage(button.functionName, button.gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
    #endregion
    void HideAnnounce()
    {
        // Hides only the items at or past the occupied count.
        for (int i = this.mOccupyCount; i < m_AnnList.Count; ++i)
        {
            m_AnnList[i].gameObject.SetActive(false);
        }
    }
    //可使用的重置
    void RecycleOccupyAnnounce()
    {
        this.mOccupyCount = 0;
    }
    //占用广告
    AnnounItem OccupyAnnounce()
    {
        // When the pool runs out, a new instance is added to the grid and to the list, so the list
        // only grows. A prefab without AnnounItem is destroyed and null is returned, and the
        // caller skips it.
        AnnounItem pItem = null;
        if (this.mOccupyCount < m_AnnList.Count) 
        {
            pItem = m_AnnList[this.mOccupyCount];
            pItem.gameObject.SetActive(true);
            ++this.mOccupyCount;
        }
        else
        {
            GameObject prefab = (GameObject)GameObject.Instantiate(m_Preb, m_Preb.transform.position, m_Preb.transform.rotation);
            if (prefab != null)
            {
                pItem = prefab.GetComponent<AnnounItem>();
                if (pItem != null)
                {
                    this.m_AnnounceGrid.AddItemToGrid(prefab);
                    pItem.m_ControlReciv = this.gameObject;
                    pItem.AnnounceRadio.startsChecked = false;
                    // Rooting the radio group here makes all entries one group, so checking one
                    // unchecks the others.
                    pItem.AnnounceRadio.radioButtonRoot = transform;
                    pItem.m_ControlReciv = m_Target;
                    this.m_AnnList.Add(pItem);
                    ++this.mOccupyCount;
                    GlobalFunc.SetFont(pItem.gameObject);
                }
                else
                {
                    UnityEngine.Object.Destroy(prefab);//隳毀物件
                }
            }
        }
        return pItem;
    }
}

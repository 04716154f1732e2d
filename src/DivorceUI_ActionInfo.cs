/*
 * Fills a scrollable list of divorce action entries from DivorceData.m_MainDivorceActList, reusing
 * pooled item objects between refreshes, and can add a random greeting after them. SetActionInfo
 * resets a running position and gives each entry a pooled item placed at that position. Each item
 * measures its own text and calls SetActionInfoItemPos, which moves the running position for the
 * next entry. InitActionInfo runs that pass and then puts the greeting wherever the running
 * position ended.
 */
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Divorce;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DivorceUI_ActionInfo : MonoBehaviour
{
    [SerializeField]
    private Transform m_ActionInfoParent;   // Action信息父节点

    [SerializeField]
    private UIDraggablePanel m_ActionInfoPanel;     //Action信息Panel

    [SerializeField]
    private UISimpleGrid m_ActionInfoGrid;  // Action信息队列

    [SerializeField]
    private GameObject m_ActionInfoPrefab;  // Action信息预制

    // 初始化第一行的问候语
    [SerializeField]
    private GameObject m_DivorceGreeting;
    [SerializeField]
    private UILabel m_GreetingContent;  // 问候语内容

    [SerializeField]
    private Vector3 m_OrgChatItemPos = Vector3.zero;    // 项的起始位置

    [HideInInspector]
    public Vector3 m_ActionInfoItemPos = Vector3.zero;     // 记录Action信息的当前位置

    // 已经生成的Item
    private List<DivorceUI_ActionInfoItem> m_ActionInfoItemList = new List<DivorceUI_ActionInfoItem>();
    /// <summary>
    /// Number of pooled items handed out in the current pass; lower indices of m_ActionInfoItemList
    /// are in use, the rest are spares.
    /// </summary>
    private int mOccupyCount = 0;

    //////////////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// 初始Action信息内容
    /// </summary>
    public void InitActionInfo()
    {
        this.SetActionInfo();

        // 设置问候语
        if (DivorceData.m_DivorceState == 2)
        {
            // 显示问候语
            this.m_DivorceGreeting.SetActive(true);

            // Range with int arguments excludes its upper bound, so the index runs from 1 to 8 and
            // picks one of eight greeting tips.
            int randIndex = UnityEngine.Random.Range(1, 9);
            this.m_GreetingContent.text = SystemTips.GetTipsContent("Divorce_Greeting_" + randIndex.ToString());

            this.m_ActionInfoGrid.AddItemToGrid(this.m_DivorceGreeting);
            // The greeting goes where the last entry left the running position; it does not
            // advance that position itself.
            this.m_DivorceGreeting.transform.localPosition = this.m_ActionInfoItemPos;
            this.m_DivorceGreeting.transform.localScale = Vector3.one;

            // 重置下当前的View位置
            Vector3 newPos = this.m_ActionInfoItemPos;
            // Only y is negated, so after the reset the panel is moved by the entries' total y
            // extent, with x and z passed unchanged.
            newPos.y = -this.m_ActionInfoItemPos.y;
            this.m_ActionInfoPanel.ResetPosition();
            this.m_ActionInfoPanel.MoveRelative(newPos, true);
        }
        else
        {
            this.m_DivorceGreeting.SetActive(false);
            this.m_GreetingContent.text = string.Empty;
        }
    }

    /// <summary>
    /// 设置Action信息内容
    /// </summary>
    public void SetActionInfo()
    {
        // 放置当前已使用列表
        this.RecycleOccupyItem();

        // 隐藏所有项
        this.HideAllItem();

        // 初始化Item的位置
        this.m_ActionInfoItemPos = this.m_OrgChatItemPos;

        // 生成最新的信息条目
        for (int i = 0; i < DivorceData.m_MainDivorceActList.Count; ++i)
        {
            // Returns null only when the prefab lacks the item component; that entry is then
            // skipped, and the next iteration instantiates again.
            DivorceUI_ActionInfoItem chatItem = this.OccupyItem();
            if (chatItem != null)
            {
                chatItem.transform.parent = this.m_ActionInfoParent;
                chatItem.transform.localPosition = this.m_ActionInfoItemPos;
                chatItem.transform.localScale = Vector3.one;

                // localPosition must be assigned before this call, because this call advances
                // m_ActionInfoItemPos for the next entry.
                chatItem.InitActionInfoItem(DivorceData.m_MainDivorceActList[i], this);
            }
        }

        this.m_ActionInfoPanel.ResetPosition();
    }

    /// <summary>
    /// 设置下一条信息的位置
    /// </summary>
    /// <param name="offset_y"></param>
    public void SetActionInfoItemPos(float offset_y)
    {
        Vector3 pos = this.m_ActionInfoItemPos;
        // Adds the offset, so a negative item offset moves entries downward, e.g. y 0 with offset
        // -95 gives -95.
        pos.y += offset_y;
        this.m_ActionInfoItemPos = pos;
    }

    //////////////////////////////////////////////////////////////////////////////////

    // 回收已使用列表
    private void RecycleOccupyItem()
    {
        // Only resets the count; the objects stay in the list and are reused from index 0 on the
        // next pass.
        this.mOccupyCount = 0;
    }

    // 隐藏所有项
    private void HideAllItem()
    {
        // Called right after the count is reset, so this starts at 0 and deactivates every pooled
        // item; OccupyItem reactivates the ones it reuses.
        for (int i = this.mOccupyCount; i < this.m_ActionInfoItemList.Count; ++i)
        {
            this.m_ActionInfoItemList[i].gameObject.SetActive(false);
        }
    }

    //获取一个空闲Item  优先从回收队列中获取，没有就在新建一个并加入回收队列
    private DivorceUI_ActionInfoItem OccupyItem()
    {
        DivorceUI_ActionInfoItem chatItem = null;
        if (this.mOccupyCount < this.m_ActionInfoItemList.Count)
        {
            chatItem = this.m_ActionInfoItemList[this.mOccupyCount];

            // 显示该项
            chatItem.gameObject.SetActive(true);
            ++this.mOccupyCount;
        }
        else
        {
            // 没有创建
            GameObject chatObj = (GameObject)Instantiate(this.m_ActionInfoPrefab, this.m_ActionInfoPrefab.transform.position, this.m_ActionInfoPrefab.transform.rotation);
            if (chatObj != null)
            {
                chatItem = chatObj.GetComponent<DivorceUI_ActionInfoItem>();
                if (chatItem != null)
                {
                    this.m_ActionInfoGrid.AddItemToGrid(chatObj);
                    this.m_ActionInfoItemList.Add(chatItem);

                    ++this.mOccupyCount;

                    //应用字体
                    GlobalFunc.SetFont(chatItem.gameObject);
                }
                else
                {
                    Destroy(chatObj);
                }
            }
        }

        return chatItem;
    }
}

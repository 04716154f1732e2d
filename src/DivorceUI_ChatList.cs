/*
 * Lays out the chat history from DivorceData.m_SubDivorceActList in a draggable panel, reusing
 * pooled chat item objects between refreshes. InitChatInfo walks the list backwards and places
 * each item at a running position. Each item advances that position through SetChatItemPos once it
 * has measured its text. Afterwards the panel is reset and scrolled by the position of the last
 * item placed.
 */
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network.Divorce;
using System;
using System.Collections.Generic;
using UnityEngine;

using PrideLor.Client.Data.Tips;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Common;

public class DivorceUI_ChatList : MonoBehaviour
{
    [SerializeField]
    private Transform m_ChatParent;     // 对话信息父节点

    [SerializeField]
    private UIDraggablePanel m_ChatPanel;   // 对话信息Panel

    [SerializeField]
    private UISimpleGrid m_ChatGrid;    // 对话信息队列

    [SerializeField]
    private GameObject m_ChatPrefab;    // 对话信息预制
   
    [SerializeField]
    private Vector3 m_OrgChatItemPos = Vector3.zero;    // 项的起始位置

    // 已经生成的Item
    private List<DivorceUI_ChatItem> m_ChatItemList = new List<DivorceUI_ChatItem >();
    /// <summary>
    /// Pooled items in use this pass; indices below it are active, the rest are spares.
    /// </summary>
    private int mOccupyCount = 0;

    [HideInInspector]
    public Vector3 m_ChatItemPos = Vector3.zero;   //记录对话的当前位置
    /// <summary>
    /// Position of the most recently placed item, saved before each advance and used to scroll the
    /// panel.
    /// </summary>
    private Vector3 m_ChatItemPos_1 = Vector3.zero;
    //////////////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// 初始显示聊天记录
    /// </summary>
    public void InitChatInfo()
    {
        // 放置当前已使用列表
        this.RecycleOccupyItem();

        // 隐藏所有项
        this.HideAllItem();

        // 初始化Item的位置
        this.m_ChatItemPos = this.m_OrgChatItemPos;

        // 生成最新的聊天条目
        for (int i = DivorceData.m_SubDivorceActList.Count - 1; i >= 0; --i)
        {
            DivorceUI_ChatItem chatItem = this.OccupyItem();
            if (chatItem != null)
            {
                chatItem.transform.parent = this.m_ChatParent;
                chatItem.transform.localPosition = this.m_ChatItemPos;
                chatItem.transform.localScale = Vector3.one;

                chatItem.InitChatItem(DivorceData.m_SubDivorceActList[i], this);
            }
        }

        // Scrolls by the first entry's position, 23 lower in y. With an empty list, the value from
        // the previous refresh is used, or zero on the first call.
        Vector3 newPos = this.m_ChatItemPos_1;
        newPos.y -= 23;
        this.m_ChatPanel.ResetPosition();
        this.m_ChatPanel.MoveRelative(newPos, true);
    }

    /// <summary>
    /// 设置下一条信息的位置
    /// </summary>
    /// <param name="offset_y"></param>
    public void SetChatItemPos(float offset_y)
    {
        this.m_ChatItemPos_1 = this.m_ChatItemPos;
        
        Vector3 pos = this.m_ChatItemPos;
        // Subtracts the offset, opposite to the action list: an offset of -95 moves y from 0 to
        // 95, so negative offsets stack items upward.
        pos.y -= offset_y;
        this.m_ChatItemPos = pos;
    }

    //////////////////////////////////////////////////////////////////////////////////

    // 回收已使用列表
    private void RecycleOccupyItem()
    {
        this.mOccupyCount = 0;
    }

    // 隐藏所有项
    private void HideAllItem()
    {
        for (int i = this.mOccupyCount; i < this.m_ChatItemList.Count; ++i)
        {
            // Runs just after the count is reset to 0, so every pooled item is deactivated;
            // OccupyItem reactivates the ones it reuses.
            this.m_ChatItemList[i].gameObject.SetActive(false);
        }
    }

    //获取一个空闲Item  优先从回收队列中获取，没有就在新建一个并加入回收队列
    private DivorceUI_ChatItem OccupyItem()
    {
        DivorceUI_ChatItem chatItem = null;
        if (this.mOccupyCount < this.m_ChatItemList.Count)
        {
            chatItem = this.m_ChatItemList[this.mOccupyCount];
            
            // 显示该项
            chatItem.gameObject.SetActive(true);
            ++this.mOccupyCount;
        }
        else
        {
            // 没有创建
            GameObject chatObj = (GameObject)Instantiate(this.m_ChatPrefab, this.m_ChatPrefab.transform.position, this.m_ChatPrefab.transform.rotation);
            if (chatObj != null)
            {
                chatItem = chatObj.GetComponent<DivorceUI_ChatItem>();
                if (chatItem != null)
                {
                    this.m_ChatGrid.AddItemToGrid(chatObj);
                    this.m_ChatItemList.Add(chatItem);

                    ++this.mOccupyCount;

                    //应用字体
                    GlobalFunc.SetFont(chatItem.gameObject);
                }
                else
                {
                    // An instance without DivorceUI_ChatItem is destroyed and null is returned, so
                    // the caller skips that entry.
                    Destroy(chatObj);
                }
            }
        }

        return chatItem;
    }
}

/*
 * Shows the recent luck draw records as a panel that toggles open and shut. Opening asks the
 * server for the records, and the response handler rebuilds the rows through a reusable item
 * cache. A blocking collider is enabled while the panel is open, so a click outside closes it
 * through OnHideUI. OnHideUI also runs when the owning window hides.
 */
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.LuckDraw;
using UnityEngine;

public class LuckDrawUI_RecordList : NetMonoBehaviour
{
    [SerializeField]
    private UIDraggablePanel m_ParentPanel;
    [SerializeField]
    private UISimpleGrid m_ItemsGrid;
    [SerializeField]
    private GameObject m_Preb;
    [SerializeField]
    private PlayMakerFSM m_FSM;
    [SerializeField]
    private UIWnd m_BelongUI;
    [SerializeField]
    private BoxCollider m_BoxColliderBlocking;

    private bool m_HasShow;
    private DragpanelItemCache<LuckDrawUI_RecordItem> m_ItemCache;

    private void Start()
    {
        // Registered once in Start; every response of this type rebuilds the rows.
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_RequestRecordListRes, new NetMsgProcessor(this.OnGetRecordList));
        this.m_BelongUI.AddHideWndHanlder(new PrideLor.Client.Common.Messenger.Callback(this.OnHideUI));
    }

    public void OnClickRecord()
    {
        // Only opening sends a request; closing just flips the flag.
        if (!this.m_HasShow)
        {
            this.RequestRecordList();
        }
        this.m_HasShow = !this.m_HasShow;
        this.m_BoxColliderBlocking.enabled = this.m_HasShow;
    }

    private void OnHideUI()
    {
        // The FSM gets "OnClick" only when the panel was open, so hiding a closed panel leaves the
        // FSM alone.
        if (this.m_HasShow)
        {
            this.m_FSM.SendEvent("OnClick");
        }
        this.m_HasShow = false;
        this.m_BoxColliderBlocking.enabled = false;
    }

    private void RequestRecordList()
    {
        GameMsg_C2S_RequestRecordList gameMsg_C2S_RequestRecordList = new GameMsg_C2S_RequestRecordList();
        MainLogic.SendMsg(gameMsg_C2S_RequestRecordList);
        MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_RequestRecordListRes);
    }

    private void OnGetRecordList(GameMsgBase msg)
    {
        GameMsg_S2C_RequestRecordListRes gameMsg_S2C_RequestRecordListRes = msg as GameMsg_S2C_RequestRecordListRes;
        if (gameMsg_S2C_RequestRecordListRes != null)
        {
            this.InitItemList(gameMsg_S2C_RequestRecordListRes.m_RecordList);
        }
    }

    private void InitItemList(List<LuckDrawRecordInfo> itemList)
    {
        if (null == this.m_ItemCache)
        {
            this.m_ItemCache = new DragpanelItemCache<LuckDrawUI_RecordItem>(this.m_Preb, this.m_ItemsGrid);
        }
        // Existing rows are released for reuse and one row is taken per record; then the panel
        // scrolls back to its start.
        this.m_ItemCache.ResetCache();
        for (int i = 0; i < itemList.Count; i++)
        {
            LuckDrawUI_RecordItem luckDrawUI_RecordItem = this.m_ItemCache.OccupyItem();
            luckDrawUI_RecordItem.SetRecordInfo(itemList[i]);
        }
        this.m_ParentPanel.ResetPosition();
    }

    private void OnClickBlocking()
    {
        this.OnHideUI();
    }
}

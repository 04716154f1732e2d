using UnityEngine;
using System.Collections.Generic;
using System;
using PrideLor.Client.Data.Tips;

using InviteInfo= PrideLor.Client.Network.Friend.FriendInfo;

/// <summary>
/// Pool of invite rows. Rows are reused by index, a new one is instantiated only when the pool runs
/// out, and none are destroyed once pooled.
/// </summary>
public class AmusementUI_InviteList : MonoBehaviour
{
    [SerializeField]
    private AmusementUI_Invite m_Control;

    [SerializeField]
    private UIDraggablePanel m_ParentPanel;

    [SerializeField]
    private GameObject m_Prefab;

    [SerializeField]
    private UISimpleGrid m_InviteGrid;

    private List<AmusementUI_InviteItem> m_InviteItemList = new List<AmusementUI_InviteItem>();

    /// <summary>
    /// Rows at indexes below this count are in use for the current list.
    /// </summary>
    private int m_OccupyCount = 0;

    private AmusementUI_InviteItem OccupyInviteItem()
    {
        AmusementUI_InviteItem item = null;
        if (m_OccupyCount < m_InviteItemList.Count)
        {
            item = m_InviteItemList[m_OccupyCount];
            item.gameObject.SetActive(true);
            m_OccupyCount++;
        }
        else
        {
            // If the prefab has no AmusementUI_InviteItem, the copy is destroyed and null is
            // returned, so that entry gets no row.
            GameObject newGo = (GameObject)Instantiate(m_Prefab, m_Prefab.transform.position, m_Prefab.transform.rotation);
            if (newGo != null)
            {
                item = newGo.GetComponent<AmusementUI_InviteItem>();
                if (item != null)
                {
                    m_InviteGrid.AddItemToGrid(newGo);
                    m_InviteItemList.Add(item);
                    m_OccupyCount++;
                    GlobalFunc.SetFont(item.gameObject);
                }
                else
                {
                    Destroy(newGo);
                }
            }
        }

        return item;
    }

    private void RecycleOccupyItems()
    {
        m_OccupyCount = 0;
    }

    private void HideAllInviteItems()
    {
        for (int i = m_OccupyCount; i < m_InviteItemList.Count; i ++)
        {
            m_InviteItemList[i].DisChecked();
            m_InviteItemList[i].gameObject.SetActive(false);
        }
    }

    public void SetInviteList(List<InviteInfo> inviteList, int multiCount, bool showState)
    {
        // The count is reset first so every pooled row is unchecked and hidden, then rows are
        // reactivated as they are reused. For example, with 5 pooled rows and 3 entries, all 5 are
        // hidden and the first 3 shown again.
        RecycleOccupyItems();
        HideAllInviteItems();

        int inviteListCount =inviteList.Count;
        for (int i = 0; i < inviteListCount; i++) 
        {
            InviteInfo info = inviteList[i];
            // Null entries take no row.
            if (info != null)
            {
                AmusementUI_InviteItem item = OccupyInviteItem();
                if (item != null)
                {
                    item.SetInviteItem(info,transform,multiCount,showState);
                }
            }
        }
        m_ParentPanel.ResetPosition();
    }

    private void OnInviteChoose(GameObject go)
    {
        if (go != null)
        {
            AmusementUI_InviteItem uiComponent = go.GetComponent<AmusementUI_InviteItem>();
            if (uiComponent != null)
            {
                m_Control.ChooseInvite(uiComponent.m_RoleID);
            }
        }
    }

    private void OnInviteUnchoose(GameObject go)
    {
        if (go != null)
        {
            AmusementUI_InviteItem uiComponent = go.GetComponent<AmusementUI_InviteItem>();
            if (uiComponent != null)
            {
                m_Control.UnChooseInvite(uiComponent.m_RoleID);
            }
        }
    }

    /// <summary>
    /// This only shows the too-many tip and changes no selection.
    /// </summary>
    private void OnInviteForbidden(GameObject go)
    {
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Room_InviteTooMany"), null);
    }
}

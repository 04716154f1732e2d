/*
 * Builds the candidate list for a leader change from a pool of row objects. InitMemList resets the
 * pool counter, hides every pooled row, then takes one row per eligible member. A member is
 * eligible with at least the minimum contribution from SystemManager, when they are not the local
 * player and are not a sub-leader. Rows needed beyond the pool are instantiated from m_Preb, added
 * to the grid and wired to this panel's drag panel and click target.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network.SystemSetting;
using PrideLor.Client.Network.DanceGroup;

/// <summary>
/// 更换团长列表
/// </summary>
public class MyDanceGroupUI_Manage_ChangeLeaderList : MonoBehaviour
{
    [SerializeField]
    private MyDanceGroupUI_Manage_ChangeLeader m_Control;
    
    [SerializeField]
    private UIDraggablePanel m_DragPanel;
    [SerializeField]
    private UISimpleGrid m_LeaderGrid;
    [SerializeField]
    private GameObject m_Preb;

    /// <summary>
    /// This counts the pooled rows handed out in the current build; rows at this index and above
    /// are free.
    /// </summary>
    private int mOccupyCount = 0;
    private List<MyDanceGroupUI_Manage_ChangeLeaderItem> m_ItemList
            = new List<MyDanceGroupUI_Manage_ChangeLeaderItem>();

    public void InitMemList()
    {
        // Resetting the count first makes HideAllItem hide every pooled row, while in the other
        // order only the rows past the old count would be hidden. E.g. with 5 pooled rows and 3
        // eligible members, rows 0 to 2 are reused and rows 3 and 4 stay hidden.
        RecycleOccupyItem();
        HideAllItem();
        for (int i = 0; i < MyDanceGroupData.m_DanceGroupMemberList.Count; ++i)
        {
            if (MyDanceGroupData.m_DanceGroupMemberList[i].m_nContribution
                >= SystemManager.SysMgr.m_DanceGroupMinContri
                && MyDanceGroupData.m_DanceGroupMemberList[i].m_nRoleId != NewPlayer.MainPlayer.RoleAttr.RoleID
                && MyDanceGroupData.m_DanceGroupMemberList[i].m_nMemProperty != (ushort)MemberProperty.Sub_Leader)
            {
                MyDanceGroupUI_Manage_ChangeLeaderItem item = OccupyItem();
                if (item != null)
                {
                    item.SetMemInfo(MyDanceGroupData.m_DanceGroupMemberList[i]);
                }
            }
        }
        m_DragPanel.ResetPosition();
    }

    private void RecycleOccupyItem()
    {
        mOccupyCount = 0;
    }

    private void HideAllItem()
    {
        for (int i = mOccupyCount; i < m_ItemList.Count; ++i)
        {
            m_ItemList[i].gameObject.SetActive(false);
        }
    }

    private MyDanceGroupUI_Manage_ChangeLeaderItem OccupyItem()
    {
        MyDanceGroupUI_Manage_ChangeLeaderItem item = null;
        if (mOccupyCount < m_ItemList.Count)
        {
            item = m_ItemList[mOccupyCount];
            item.gameObject.SetActive(true);
			mOccupyCount++;
        }
        else
        {
            GameObject go = GameObject.Instantiate(m_Preb, m_Preb.transform.position
                , m_Preb.transform.rotation) as GameObject;
            if (go != null)
            {
                item = go.GetComponent<MyDanceGroupUI_Manage_ChangeLeaderItem>();
                if (item != null)
                {
                    m_LeaderGrid.AddItemToGrid(go);
                    item.SetDragPanelContents(m_DragPanel);
                    item.SetButtonMessage(m_Control);
                    m_ItemList.Add(item);
					mOccupyCount++;
                    GlobalFunc.SetFont(item.gameObject);
                }
                else
                {
                    // A prefab copy without the item component is destroyed and null is returned,
                    // and InitMemList skips null.
                    Destroy(go);
                }
            }
        }

        return item;
    }

    private void OnEventFinish(bool isShow)
    {
        // Nothing happens if the drag panel has no UIPanel.
        UIPanel panel = m_DragPanel.GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.enabled = isShow;
        }
    }
}

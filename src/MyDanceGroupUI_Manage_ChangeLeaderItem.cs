/*
 * One row in the leader-change list, which shows a member's name and keeps the DanceGroupMember
 * for the click handler. The list wires the row's drag panel and points its UIButtonMessage at the
 * MyDanceGroupUI_Manage_ChangeLeader object, which reads m_MemInfo on click.
 */
using UnityEngine;
using PrideLor.Client.Network.DanceGroup;

public class MyDanceGroupUI_Manage_ChangeLeaderItem : MonoBehaviour
{
    [SerializeField]
    private UILabel m_MemName;
    [SerializeField]
    private UIButtonMessage m_Button;
    [SerializeField]
    private UIDragPanelContents m_DragContent;

    public DanceGroupMember m_MemInfo;

    public void SetMemInfo(DanceGroupMember info)
    {
        m_MemName.text = info.m_strRoleName;
        m_MemInfo = info;
    }

    public void SetDragPanelContents(UIDraggablePanel panel)
    {
        m_DragContent.draggablePanel = panel;
    }

    public void SetButtonMessage(MyDanceGroupUI_Manage_ChangeLeader control)
    {
        m_Button.target = control.gameObject;
    }
}

using UnityEngine;
using System.Collections.Generic;
using System;

using GuestInfo= PrideLor.Client.Network.Amusement.AmusementPlayer;
/// <summary>
/// One cell of the guest grid. The grid drives it through OnCellCreate, OnCellAdd and OnCellShow.
/// </summary>
public class AmusementUI_GuestItem : MonoBehaviour
{
    [SerializeField]
    private UILabel m_Guest;

    [SerializeField]
    private UIButtonMessage m_Button;

    [SerializeField]
    private UIDragPanelContents m_DragContent;

    private AmusementUI_Control m_Control;
    public GuestInfo m_GuestInfo;
    public UInt32 m_GuestId = 0;
    private string m_GuestRoleName = string.Empty;

    private void SetGuestItem(GuestInfo info)
    {
        m_Guest.text = info.m_RoleName;
        SetVIPColor(info.m_IsVIP, info.m_VIPLevel);
        m_GuestId = info.m_RoleId;
        m_GuestInfo = info;
        m_GuestRoleName = info.m_RoleName;
    }

    //-------------------- Grid ---------------------
    private void OnCellCreate(List<object> attachData)
    {
        // Index 0 is the control and index 1 is the drag panel, in the order
        // AmusementUI_GuestList.Start attaches them.
        m_Control = (AmusementUI_Control)attachData[0];
        m_Button.target = m_Control.gameObject;

        UIDraggablePanel panel = (UIDraggablePanel)attachData[1];
        m_DragContent.draggablePanel = panel;
    }

    private void OnCellAdd()
    {
        GlobalFunc.SetFont(gameObject);
    }

    private void OnCellShow(object refreshData)
    {
        GuestInfo info = (GuestInfo)refreshData;
        if (info != null)
        {
            // The cell is redrawn when it gets another object (reference comparison) or the same
            // object's ID or name changed. Otherwise the label is left as is.
            bool shouldRefresh = m_GuestInfo == null || m_GuestInfo != info || m_GuestId != info.m_RoleId || !m_GuestRoleName.Equals(info.m_RoleName);
            if (shouldRefresh)
            {
                SetGuestItem(info);                
            }
        }
    }

    private void SetVIPColor(bool bIsVIP, UInt16 nVIPLevel)
    {
        // Level 0 is used unless the player is VIP with a level above 0. Black is the default
        // colour.
        UInt16 vipLevel = 0;
        if (bIsVIP && nVIPLevel > 0)
        {
            vipLevel = nVIPLevel;
        }
        m_Guest.color = VIPData.GetVIPNameColor(vipLevel, new Color(0.0f, 0.0f, 0.0f, 1.0f));
    }
}

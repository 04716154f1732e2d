using UnityEngine;
using System;
using PrideLor.Client.Data.Tips;

using InviteInfo= PrideLor.Client.Network.Friend.FriendInfo;

public class AmusementUI_InviteItem : MonoBehaviour
{
    [SerializeField]
    private UILabel m_RoleLev = null;

    [SerializeField]
    private UILabel m_RoleName = null;

    [SerializeField]
    private UILabel m_RoleState = null;

    [SerializeField]
    private UISprite m_BoyIcon = null;

    [SerializeField]
    private UISprite m_GirlIcon = null;

    [SerializeField]
    private UIMultiCheckbox m_CheckBox = null;

    public UInt32 m_RoleID = 0;

    /// <summary>
    /// trans becomes the checkbox's event receiver and radio root, so choose, unchoose and
    /// forbidden events reach that object.
    /// </summary>
    public void SetInviteItem(InviteInfo info,Transform trans, int multiCount, bool showState)
    {
        m_RoleID = info.m_nRoleID;
        m_RoleName.text = info.m_strRoleName;
        // Only 1 counts as boy, so any other value shows the girl icon.
        bool isBoy = (info.m_nSex == 1) ? true : false;
        m_BoyIcon.gameObject.SetActive(isBoy);
        m_GirlIcon.gameObject.SetActive(!isBoy);
        SetVIPColor(info.m_bIsVIP, info.m_nVIPLevel);
        if (showState)
        {
            m_RoleLev.text = "Lv " + info.m_nLev.ToString();
            SetState(info.m_State);
        }
        else
        {
            // Without state, the level text is emptied and the state label hidden. SetState turns
            // the label back on.
            m_RoleLev.text = string.Empty;
            m_RoleState.gameObject.SetActive(false);
        }

        m_CheckBox.eventReceiver = trans.gameObject;
        m_CheckBox.radioButtonRoot = trans;
        m_CheckBox.radioMultiCount = multiCount;
        // Pooled items may still be checked from an earlier list, so the check is cleared before
        // reuse.
        if (m_CheckBox.isChecked)
        {
            m_CheckBox.CheckedInstantly = false;
        }
    }

    public void DisChecked()
    {
        if (m_CheckBox.isChecked)
        {
            m_CheckBox.CheckedInstantly = false;
        }
    }

    private void SetState(byte roleState)
    {
        string def = string.Empty;

        switch ((FriendRoomState)roleState)
        {
            case FriendRoomState.FriendRoomState_Free:
                def = SystemTips.GetTipsContent("All_Free");
                break;
            case FriendRoomState.FriendRoomState_Waiting:
                def = SystemTips.GetTipsContent("All_Waiting");
                break;
            case FriendRoomState.FriendRoomState_Watching:
                def = SystemTips.GetTipsContent("All_Watching");
                break;
            case FriendRoomState.FriendRoomState_Dancing:
                def = SystemTips.GetTipsContent("All_Gaming");
                break;
            // Unknown states leave the label empty but still visible.
            default:
                break;
        }

        m_RoleState.gameObject.SetActive(true);
        m_RoleState.text = def;
    }

    private void SetVIPColor(bool bIsVIP, UInt16 nVIPLevel)
    {
        UInt16 vipLevel = 0;
        if (bIsVIP && nVIPLevel > 0)
        {
            vipLevel = nVIPLevel;
        }
        m_RoleName.color = VIPData.GetVIPNameColor(vipLevel, new Color(0.0f, 0.0f, 0.0f, 1.0f));
    }
}

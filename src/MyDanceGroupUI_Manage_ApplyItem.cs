/*
 * Shows one pending application to the dance group as a list row, with a gender icon, a
 * VIP-colored name, the level, a day/hour/minute time string and a checkbox. The owning
 * MyDanceGroupUI_Manage_Application is passed in through AttachData. AttachData must run before
 * RefreshData or any checkbox click, because both call into that owner. RefreshData fills the row
 * from an ApplyMemberInfo and registers the row with the owner, and checkbox clicks report the
 * role ID and mark state back to it.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network.DanceGroup;

public class MyDanceGroupUI_Manage_ApplyItem : MonoBehaviour
{
    [SerializeField]
    private UISprite m_GirlIcon;
    [SerializeField]
    private UISprite m_BoyIcon;
    [SerializeField]
    private UILabel m_MemberName;
    [SerializeField]
    private UILabel m_MemberLevel;
    [SerializeField]
    private UILabel m_ApplyTime;
    [SerializeField]
    private UICheckboxExtern m_CheckBox;
    [SerializeField]
    private UIButtonMessage m_MemberButton;

    private MyDanceGroupUI_Manage_Application m_MemberControl;

    public ApplyMemberInfo m_ApplyInfo;

    private void Start()
    {
        GlobalFunc.SetFont(gameObject);
    }

    public uint RoleID
    {
        get
        {
            return m_ApplyInfo.m_nRoleID;
        }
    }

    public bool IsChecked
    {
        get
        {
            return m_CheckBox.isChecked;
        }
    }

    public void SetItemState(bool isChecked)
    {
        m_CheckBox.CheckedInstantly = isChecked;
    }

    private void SetMemberInfo(ApplyMemberInfo info)
    {
        // A sex value of 1 shows the boy icon, and every other value shows the girl icon.
        bool bIsBoy = ((info.m_nSex == 1) ? true : false);
        m_GirlIcon.gameObject.SetActive(!bIsBoy);
        m_BoyIcon.gameObject.SetActive(bIsBoy);
        m_MemberName.text = info.m_strRoleName;
        ushort nvipLev = 0;
        // A non-VIP applicant gets the level-0 name color, whatever VIP level is stored.
        if (info.m_bIsVIP)
        {
            nvipLev = info.m_nVIPLevel;
        }
        m_MemberName.color = VIPData.GetVIPNameColor(nvipLev);
        m_MemberLevel.text = "Lv " + info.m_nLevel.ToString();
        m_ApplyTime.text = CountTime((int)info.m_nExpiredTime);
        m_ApplyInfo = info;
    }

    private string CountTime(int times)
    {
        string timeInfo = string.Empty;
        // Splits seconds into whole days, hours and minutes and drops leftover seconds; e.g. 90061
        // gives 1 day, 1 hour and 1 minute. Zero parts are left out, so any value under 60 yields
        // an empty string.
        int day = times / 86400;
        int hour = (times % 86400) / 3600;
        int minute = (times % 3600) / 60;
        if (day > 0)
        {
            timeInfo += day.ToString() + PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("ItemBag_Day");
        }
        if (hour > 0)
        {
            timeInfo += hour.ToString() + PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("ItemBag_Hour");
        }
        if (minute > 0)
        {
            timeInfo += minute.ToString() + PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("ItemBag_Minute");
        }
        return timeInfo;
    }

    public void AttachData(List<object> attachData)
    {
        m_MemberControl = attachData[0] as MyDanceGroupUI_Manage_Application;
        m_MemberButton.target = m_MemberControl.gameObject;
    }

    public void RefreshData(object refreshData)
    {
        ApplyMemberInfo info = (ApplyMemberInfo)refreshData;
        if (info != null)
        {
            // The same instance skips the redraw, but the row is still registered with the owner
            // on every refresh.
            if (m_ApplyInfo != info)
            {
                SetMemberInfo(info);
            }
            m_MemberControl.AddApplyItem(this);
        }
    }

    private void OnCheckClickEvent(bool isMarking)
    {
        m_MemberControl.SetItemMark(m_ApplyInfo.m_nRoleID, isMarking);
    }
}

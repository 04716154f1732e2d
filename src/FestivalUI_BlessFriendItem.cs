/*
 * One friend row: SetRewardItem stores the friend's role id and the owning panel and shows the
 * name, and the bless button then passes that id back to the panel.
 */
using System;
using UnityEngine;

public class FestivalUI_BlessFriendItem : MonoBehaviour
{
    [SerializeField]
    private UILabel m_FriendName;
    FestivalUI_BlessFriend m_Control;
    UInt32 m_FriendId;

    public void SetRewardItem(PrideLor.Client.Network.Friend.FriendInfo info, FestivalUI_BlessFriend control)
    {
        m_Control = control;
        m_FriendId = info.m_nRoleID;
        m_FriendName.text = info.m_strRoleName;
    }

    void OnClickBlessBtn()
    {
        m_Control.ClickBlessFriend(m_FriendId);
    }

}

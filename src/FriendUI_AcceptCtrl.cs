/*
 * Shows an incoming friend application and lets the player accept it, ignore it or open the
 * applicant's info card. OnShowWnd stores the FriendUIAcceptData passed as ExData and fills the
 * labels, which also arms a 60-second countdown. Update ticks that countdown every frame, and once
 * it falls below zero it refuses the application as if ignore had been clicked. Accept and ignore
 * both copy the role id and the two relation codes into a message and send it through MainLogic.
 * Both then mark the data answered and hide the window.
 */
using UnityEngine;
using PrideLor.Client.Logic;
using GameMsg_C2S_AcceptApplication = PrideLor.Client.Network.Friend.GameMsg_C2S_AcceptApplication;
using GameMsg_C2S_RefuseApplication = PrideLor.Client.Network.Friend.GameMsg_C2S_RefuseApplication;

public class FriendUI_AcceptCtrl : UIWnd
{
    [SerializeField]
    UILabel targetName;
    [SerializeField]
    UILabel callHimName;
    [SerializeField]
    UILabel callYouName;
    [SerializeField]
    UILabel ignoreTimer;

    /// <summary>
    /// Set only by OnShowWnd. The click handlers log an error instead of sending when it is null.
    /// </summary>
    private FriendUIAcceptData m_ApplicationInfo;
    /// <summary>
    /// Seconds left before the application is refused automatically. A negative value means time is
    /// up.
    /// </summary>
    private float m_TimeCount;

    public override void OnShowWnd(WndData wndData)
    {
        // When no data arrives, the previous application and countdown are kept as they were.
        if (null != wndData && null != wndData.ExData)
        {
            m_ApplicationInfo = (FriendUIAcceptData)wndData.ExData;
            SetTargetName();
        }

        base.OnShowWnd(wndData);
    }

    void Update()
    {
        if (m_TimeCount >= 0f)
        {
            m_TimeCount -= Time.deltaTime;
            // The cast truncates toward zero. For example, 59.8 seconds left shows as 59, and the
            // frame that first takes the count below zero still shows 0.
            ignoreTimer.text = ((int)m_TimeCount).ToString();
        }
        else if (gameObject.activeSelf)
        {
            // Time has run out, so the application is refused exactly as an ignore click would
            // refuse it.
            OnClickIgnore();
        }
    }

    private void SetTargetName()
    {
        if (null != m_ApplicationInfo)
        {
            targetName.text = m_ApplicationInfo.m_strRoleName;
            // m_CallTo and m_CallBy are cast to FriendRelationName only to look up their tip text.
            // The raw values are sent back unchanged on accept or refuse.
            callHimName.text = FriendData.GetRelNameTipString((FriendRelationName)m_ApplicationInfo.m_CallTo);
            callYouName.text = FriendData.GetRelNameTipString((FriendRelationName)m_ApplicationInfo.m_CallBy);

            // The countdown restarts from full for each application shown, and it is only armed
            // when data exists.
            StartTimeCount();

            ushort vipLevel = 0;
            // A VIP level counts only when the VIP flag is also set. For example, a cleared flag
            // with level 5 still picks the level-0 colour.
            if (m_ApplicationInfo.m_bIsVIP && m_ApplicationInfo.m_nVIPLevel > 0)
            {
                vipLevel = m_ApplicationInfo.m_nVIPLevel;
            }
            targetName.color = VIPData.GetVIPNameColor(vipLevel);
        }
    }

    private void StartTimeCount()
    {
        m_TimeCount = 60f;
    }

    private void OnClickIgnore()
    {
        if (null != m_ApplicationInfo)
        {
            GameMsg_C2S_RefuseApplication msg = new GameMsg_C2S_RefuseApplication();
            msg.m_nRoleId = m_ApplicationInfo.m_nRoleId;
            msg.m_nCallBy = m_ApplicationInfo.m_CallBy;
            msg.m_nCallTo = m_ApplicationInfo.m_CallTo;
            MainLogic.SendMsg(msg);
            m_ApplicationInfo.m_bAnswered = true;

            UIMgr.HideUI(UIID);
        }
        else
        {
            Debug.LogError("FriendUIAcceptData can not be null.");
        }
    }

    private void ScanInfoClickEvent()
    {
        if (null != m_ApplicationInfo)
        {
            MainLogic.RequestViewInfocard(m_ApplicationInfo.m_nRoleId);
        }
        else
        {
            Debug.LogError("FriendUIAcceptData can not be null.");
        }
    }

    private void OnClickAccept()
    {
        if (null != m_ApplicationInfo)
        {
            GameMsg_C2S_AcceptApplication msg = new GameMsg_C2S_AcceptApplication();
            msg.m_nRoleID = m_ApplicationInfo.m_nRoleId;
            msg.m_nCallBy = m_ApplicationInfo.m_CallBy;
            msg.m_nCallTo = m_ApplicationInfo.m_CallTo;
            MainLogic.SendMsg(msg);
            m_ApplicationInfo.m_bAnswered = true;

            UIMgr.HideUI(UIID);
        }
        else
        {
            Debug.LogError("FriendUIAcceptData can not be null.");
        }
    }
}

using System;
using UnityEngine;

using PlayerInfo = PrideLor.Client.Network.Amusement.AmusementPlayer;

/// <summary>
/// Popup for another player's request to share a scene device. The role ID and item index are kept
/// so the answer can still be sent after the window is hidden.
/// </summary>
public class AmusementUI_GetRequest : UIWnd
{
    [SerializeField]
    private UILabel m_RoleName;

    [SerializeField]
    private UILabel m_RoleSex;

    [SerializeField]
    private UILabel m_Info;
    
    PrideLor.Client.Network.Amusement.AmusementActionParam_GetRequest m_Paran;

    public override void OnShowWnd(WndData wndData)
    {
        if (wndData != null)
        {
            if (wndData.ExData != null)
            { 
                // ExData must be an AmusementActionParam_GetRequest, or this cast throws. With no
                // ExData, the fields keep the values from the last request.
                m_Paran = (PrideLor.Client.Network.Amusement.AmusementActionParam_GetRequest)wndData.ExData;
                InitGetRequest();
            }
        }

        base.OnShowWnd(wndData);
    }

    uint m_RoleID = 0;
    byte m_ItemIndex = 0;

    private void InitGetRequest()
    {
        m_ItemIndex = m_Paran.m_ItemIndex;
        m_RoleID = m_Paran.m_RoleID;

        m_RoleName.text = m_Paran.m_RoleName;
        SetVIPColor(m_Paran.m_bIsVIP, m_Paran.m_nVIPLevel);
        m_RoleSex.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Amusement_Sex_" + m_Paran.m_RoleSex);

        string notice = m_Paran.m_Notice;

        // If the item is not found in the current scene, the notice is used unchanged as the tip
        // key.
        SceneItem Item = CSceneBehaviour.Current.GetSceneObjByIndex(m_Paran.m_ItemIndex);
        if (Item != null)
        { 
            // The tip key is one of two TimeEgg prefixes plus "Friend", or "Love" when the sender
            // is the player's couple. For example, no egg yet and a couple sender gives
            // "TimeEgg_InviteeCrateEggLove".
            if(Item.DeviceID == 9)//时空蛋
            {
                string contentID = "TimeEgg_InviteeCrateEgg";
                String dancers = "Friend";
                PrideLor.Client.Network.TimeEgg.TimeEggInfo timeegg = TimeEggData.GetTimeEggByID(AmusementData.m_SceneId);
                if (timeegg != null)
                {
                    contentID = "TimeEgg_InviteeOpenEgg";
                }
                if (CoupleData.m_HasCouple && CoupleData.m_MyCoupleInfo != null)
                {
                    if (m_RoleID == CoupleData.m_MyCoupleInfo.m_CoupleRoleId)
                    {
                        dancers = "Love";
                    }
                }
                notice = contentID;
                notice += dancers;
            }
            else
            {
                // For other devices the key is the notice plus the device ID. For example,
                // "Invite_" and device 3 give "Invite_3".
                notice += Item.DeviceID.ToString();
            }
        }

        m_Info.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent(notice);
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

    private void OnClickInfoBtn()
    {
        MainLogic.RequestViewInfocard(m_RoleID);
    }

    private void OnClickConfirmBtn()
    {
        SceneItem Item = CSceneBehaviour.Current.GetSceneObjByIndex(m_ItemIndex);

        if (Item != null)
        { 
            // The current pose is stopped before the walk to the device starts.
            if (AmusementData.m_MePoseID != 0 && AmusementUI_Control.amusementcontrol != null)
            {
                AmusementUI_Control.amusementcontrol.RequestStopPose();
            }

            // Moving the joystick during the walk sends a refusal instead of waiting to arrive.
            JoystickControl.Singletion.AddMoveCallBack(new JoystickControl.OnMoved(RefuseRequest));

            NewPlayer.MainPlayer.MovementMotor.StopAutoMove();
            // Accept is sent only when the walk finishes. StopAutoMove first drops any earlier
            // walk.
            NewPlayer.MainPlayer.MovementMotor.AutoMove(Item.Center.position, Item.Distance, new MovementMotor.OnFinished(AcceptRequest));
        }
        else
        {
            AcceptRequest();
        }

        // The window hides at once, and the answer follows later from the stored fields.
        UIMgr.HideUI(UIID);
    }

    private void OnClickCancelBtn()
    {
        RefuseRequest();
        UIMgr.HideUI(UIID);
    }

    void AcceptRequest()
    {
        ResponseRequest(true);
    }

    void RefuseRequest()
    {
        ResponseRequest(false);
    }

    void ResponseRequest(bool accept)
    {
        // The joystick refusal registered on confirm is dropped whichever answer is sent.
        JoystickControl.Singletion.CancelMoveCallBack(new JoystickControl.OnMoved(RefuseRequest));

        PrideLor.Client.Network.Amusement.AmusementActionParam_Response responseParam = new PrideLor.Client.Network.Amusement.AmusementActionParam_Response();
        responseParam.m_Accept = accept;
        responseParam.m_RoleID = m_RoleID;
        responseParam.m_ItemIndex = m_ItemIndex;
        MainLogic.SendMsg(new PrideLor.Client.Network.Amusement.GameMsg_C2S_DoAmusementAction { m_ActionType = responseParam.ActionType, m_Param = responseParam });
    }
}

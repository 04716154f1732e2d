/*
 * Drives the recruit invitation window. On show it fills in the invitation code and the invite
 * count, hides its reward, help and share panels, and loads the share poster before marking the
 * window ready. Share buttons start a coroutine on MainGame that captures the share photo, saves
 * it as a PNG, shows an Android toast and passes the file to MainLogic.SharePhoto with a platform
 * code. A server reply for a claimed inviter reward is forwarded to the reward panel.
 */
using UnityEngine;
using PrideLor.Client.Data;
using System;
using System.Collections;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network;
using PrideLor.Client.Common;
using PrideLor.Client.Loader;

public class RecruitUI_Ctrl : UIWnd
{
	[SerializeField] UILabel m_InvitationCodeLabel;
	[SerializeField] UILabel m_InvitationPeopleLabel;
	[SerializeField] RecruitUI_RewardCtrl m_RewardCtrl;
	[SerializeField] PuzzleUI_Help m_PuzzleHelp;
	[SerializeField] RecruitUI_SharePhotoCtrl m_SharePhotoCtrl;

	/// <summary>
	/// A fixed name, so every share overwrites the same PNG in the capture folder.
	/// </summary>
	string m_FileName = "LWTS_Invitation.png";
	string m_FilePathTemp = string.Empty;

	void Start()
	{
		GlobalFunc.SetFont(gameObject);
		NetObserver.AddNetMsgProcessor((int)CMD.CMD_GET_INVITATION_REWARD_SUC, OnGetInvitationRewardSuc);
	}

	public override void OnShowWnd(WndData wndData)
	{
		m_RewardCtrl.gameObject.SetActive(false);
		m_PuzzleHelp.gameObject.SetActive(false);
		m_SharePhotoCtrl.gameObject.SetActive(false);

		m_InvitationCodeLabel.text = RecruitData.m_strInviteCode;
		m_InvitationPeopleLabel.text = RecruitData.m_nInvitePeopNum.ToString();

        // m_bReadyShow is only set once the share poster has finished loading.
        StartCoroutine(InitSharePhoto());
    }

	IEnumerator InitSharePhoto()
    {
        // Steps the inner enumerator by hand, waiting one frame per step; whatever it yields is
        // discarded.
        IEnumerator itor = m_SharePhotoCtrl.InitSharePhoto();
        while (itor.MoveNext())
            yield return null;

        m_bReadyShow = true;
    }

	public override void OnHideWnd()
	{
		m_SharePhotoCtrl.ReleaseBGTexture();

		// Releases a capture left over from an unfinished share, clearing the shared reference
		// before releasing its texture.
		CaptureCameraData data = RecruitData.m_CurrentCaptureData;
		if(data != null)
		{
			RecruitData.m_CurrentCaptureData = null;
			data.ReleaseTexture();
		}

		base.OnHideWnd();
	}

	void OnGetInvitationRewardSuc(GameMsgBase bMsg)
	{
		// Registered only for CMD_GET_INVITATION_REWARD_SUC, so the message is treated as that
		// reply, and m_nType is converted back to RecruitRewardType.
		GameMsg_S2C_GetInvitationInviterRewardSuc msgContent = (GameMsg_S2C_GetInvitationInviterRewardSuc)bMsg;
		m_RewardCtrl.RefreshReward((RecruitRewardType)msgContent.m_nType, msgContent.m_nLevel);
	}

	void OnCloseClickEvent()
	{
		UIMgr.HideUI(UIID);
	}

	void OnAccumulateClickEvent()
	{
		m_RewardCtrl.gameObject.SetActive(true);
		m_RewardCtrl.InitRewards(RecruitRewardType.Acclumulate);
	}

	void OnInviteRuleClickEvent()
	{
		m_PuzzleHelp.gameObject.SetActive(true);
		m_PuzzleHelp.SetHelp(SystemTips.GetTipsContent("Recruit_InviteRule"), RecruitData.m_strInviteRule);
	}

	void OnShareToWeixinClickEvent()
	{
		Camera bgCamera = m_SharePhotoCtrl.GetSharePhotoCamera();
		if(bgCamera != null)
		{
			// Started on MainGame rather than on this window, so the coroutine keeps running if
			// this window's object is deactivated; the platform code here is 0, the same as the
			// Qzone button.
			MainGame.maingame.StartCoroutine(OnSharePhoto(bgCamera, m_SharePhotoCtrl.GetRoleCamTopLeftDock(), m_SharePhotoCtrl.GetRoleCamBottomRightDock(), 0));
		}
		else
		{
			Debug.LogWarning("Share photo camera can not be null.Please check it.");
		}
	}

    void OnClickQzone() {
        byte _platformType = 0;
        SharePhoto(_platformType);
    }

    void OnClickSina() {
        byte _platformType = 1;
        SharePhoto(_platformType);
    }

    void OnClickWeChat() {
        byte _platformType = 2;
        SharePhoto(_platformType);
    }

    void SharePhoto(byte platForm) {
        Camera bgCamera = m_SharePhotoCtrl.GetSharePhotoCamera();
        if (bgCamera != null) {
            MainGame.maingame.StartCoroutine(OnSharePhoto(bgCamera, m_SharePhotoCtrl.GetRoleCamTopLeftDock(), m_SharePhotoCtrl.GetRoleCamBottomRightDock(), platForm));
        } else {
            Debug.LogWarning("Share photo camera can not be null.Please check it.");
        }
    }

	IEnumerator OnSharePhoto(Camera bgCamera, Vector3 roleCamTopLeft, Vector3 roleCamBottomRight, byte platformType)
	{
		// The loading overlay is turned off again on both the success path and the null-capture
		// path.
		LoadingControl.ShowLoading(true);

		// Activated so its poster and labels are visible during the capture; both later paths hide
		// it again.
		m_SharePhotoCtrl.gameObject.SetActive(true);
		IEnumerator itor = RecruitData.CaptureSharePhoto(bgCamera, roleCamTopLeft, roleCamBottomRight);
		while(itor.MoveNext())
			yield return null;

        CaptureCameraData data = RecruitData.m_CurrentCaptureData;
		if(data != null)
		{
			// The folder path is joined directly to the file name, so it must already end with a
			// separator.
			m_FilePathTemp = data.m_AbsoluteParentPath + m_FileName;
			try
			{
				if(!System.IO.Directory.Exists(data.m_AbsoluteParentPath))
				{
					System.IO.Directory.CreateDirectory(data.m_AbsoluteParentPath);
				}
				System.IO.File.WriteAllBytes(m_FilePathTemp, data.m_Texture.EncodeToPNG());

                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jo.Call("showToast", new object[] { SystemTips.GetTipsContent("CapturePhoto_Tip_Suc", new string[] { "", data.m_AbsoluteParentPath }) });
                    }
                }
			}
			catch (Exception error)
			{
                // If creating the folder, writing the file or showing the success toast fails, a
                // failure toast is shown and the error logged, and the share below still runs with
                // the same path.
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jo.Call("showToast", new object[] { SystemTips.GetTipsContent("CapturePhoto_Tip_Fail") });
                    }
                }
				Debug.LogWarning("Save screenShot image failed." + error);
			}

			// Released right after saving, because only the PNG on disk is needed for the share.
			RecruitData.m_CurrentCaptureData = null;
			data.ReleaseTexture();

			m_SharePhotoCtrl.gameObject.SetActive(false);
			LoadingControl.ShowLoading(false);

			string shareContent = string.Empty;
			// The share text stays empty when there is no main player with attributes.
			if (NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleAttr != null)
			{
                shareContent = SystemTips.GetTipsContent("Share_InvitationPhoto_Txt", new string[] { "", RecruitData.m_strInviteCode, ThirdData.m_ServerName });
			}

			// The platform byte is sent as its decimal string, for example "2" from the WeChat
			// button.
			MainLogic.SharePhoto(m_FilePathTemp, shareContent, platformType.ToString(), "0");
				
		}
		else
		{
			m_SharePhotoCtrl.gameObject.SetActive(false);
			LoadingControl.ShowLoading(false);
			Debug.LogWarning("Share invitation photo failed.Photo data is null.");
		}
	}
}

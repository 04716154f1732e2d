/*
 * Drives the in-studio window. Start maps server message ids to handlers that refresh the player
 * list, buttons, curtain, group animation, renewal prompts and error boxes. Button handlers mostly
 * build a request and send it through MainLogic.SendMsg, and the matching success, failure or
 * notify handler applies the result. Shared state lives in the static StudioData: host flag,
 * player state, studio state, type and remaining time. Button enablement is recomputed from that
 * state by UpdateBtnState and the two Toggle methods. OnShowWnd and OnHideWnd attach and detach
 * the photo, media, guide-arrow and messenger hooks in pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Studio;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Logic.NewGuide;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Share;
using PrideLor.Client.Network.Studio;
using UnityEngine;

public class StudioUI_InteriorCtrl : UIWnd
{
	[SerializeField] private UILabel m_StudioNameLabel;
	[SerializeField] private UILabel m_StudioIdLabel;
	[SerializeField] private GameObject m_OtherGroupObj;
	[SerializeField] private GameObject m_MultipleGroupObj;
	[SerializeField] private UILabel m_ShowNameLabel;
	[SerializeField] private UIImageButton m_CloseImageBtn;
	[SerializeField] private UIImageButton m_RenewalsImageBtn;
	[SerializeField] private UILabel m_RenewalsLabel;
	[SerializeField] private UIImageButton m_MultipleImageBtn;
	[SerializeField] private UIImageButton m_SingleImageBtn;
	[SerializeField] private UIImageButton m_ChangeCurtainImageBtn;
	[SerializeField] private RoomUI_Invite m_InviteCtrl;
	[SerializeField] private UIImageButton m_InviteImageBtn;
	[SerializeField] private UIImageButton m_BeginImageBtn;
	[SerializeField] private UILabel m_BeginLabel;
	[SerializeField] private StudioUI_PlayerList m_PlayerList;
	[SerializeField] private Camera[] m_UICameras;
	[SerializeField] private Transform m_CaptureDock;
	[SerializeField] private Transform m_MediaPlayerDock;
	[SerializeField] private StudioUI_ActionList m_StudioUIActionList;
	[SerializeField] private UILabel m_Time;
	/// <summary>
	/// Set once the countdown reaches zero, so Update stops rewriting the label; OnShowWnd clears
	/// it each time the window opens.
	/// </summary>
	private bool m_TimeUp = false;
	[SerializeField] private UILabel m_ChangeCurtainLabel;
	[SerializeField] private UILabel m_InviteeLabel;
	[SerializeField] private GameObject m_PreviewUI;
	[SerializeField] private UILabel m_LabelCurLine;
	[SerializeField] private ChatUI_HSCtrl m_chatUI_HSCtrl;
	[SerializeField] private Transform m_NewGuidePoseDock;
	[SerializeField] private Transform m_NewGuidePhotoDock;
	[SerializeField] private Transform m_NewGuideCloseDock;
	/// <summary>
	/// Guards ShowTips, so the three system hints are added once per instance, however often the
	/// window is shown again.
	/// </summary>
	private bool m_bHasShowTip = false;
	/// <summary>
	/// Player count taken when a photo starts, so ShareStudioHandler reports the count at capture
	/// time rather than at share time.
	/// </summary>
	private int m_PlayCount = 0;
	/// <summary>
	/// Whether player and pet titles are shown; seeded from StudioData.m_ShowTitle and flipped by
	/// OnShowNameClickEvent.
	/// </summary>
	private bool mbShowName = true;
	/// <summary>
	/// Holds the chosen group action between OnSelectGroup and the confirm callback, because the
	/// Yes callback takes no argument.
	/// </summary>
	private byte m_TempGroupActionID = 1;
	/// <summary>
	/// While true, the UI cameras stay off after a photo ends; toggled by OnClickPreview.
	/// </summary>
	private bool isPreview;
	/// <summary>
	/// Colour given to a button's label while the host state leaves that button enabled; the labels
	/// are set to white in the other branches.
	/// </summary>
	private Color disableColor = new Color(118 / 255f, 241 / 255f, 1);

	void Start()
	{
		// Each registration routes one server message id to a handler below; some ids are written
		// as raw numbers, others as enum values.
		NetObserver.AddNetMsgProcessor(7181, OnQuitStudioFail);
		NetObserver.AddNetMsgProcessor(7172, OnCloseStudioFail);
		NetObserver.AddNetMsgProcessor(7184, OnInviteStudioPlayerSuc);
		NetObserver.AddNetMsgProcessor(7185, OnInviteStudioPlayerFail);
		NetObserver.AddNetMsgProcessor((int)CMD.CMD_ENTER_STUDIO_PLAYER, OnEnterPlayer);
		NetObserver.AddNetMsgProcessor((int)CMD.CMD_QUIT_STUDIO_PLAYER, OnQuitPlayer);
		NetObserver.AddNetMsgProcessor((int)GameMsgI.S2C_NotifyStudioPlayerState, OnNotifyPlayerState);
		NetObserver.AddNetMsgProcessor((int)GameMsgI.S2C_NotifyChangeStudioState, OnNotifyChangeStudioState);
		NetObserver.AddNetMsgProcessor((int)GameMsgI.S2C_NotifyStudioSoonClose, OnNotifyStudioSoonClose);
		NetObserver.AddNetMsgProcessor(7190, OnKickOutPlayerSuc);
		NetObserver.AddNetMsgProcessor(7191, OnKickOutPlayerFail);
		NetObserver.AddNetMsgProcessor((int)GameMsgI.S2C_ChangeCurtainSuc, OnChangeCurtainSuc);
		NetObserver.AddNetMsgProcessor((int)GameMsgI.S2C_ChangeCurtainFail, OnChangeCurtainFail);
		NetObserver.AddNetMsgProcessor((int)GameMsgI.S2C_NotifyChangeCurtain, OnNotifyChangeCurtain);
		NetObserver.AddNetMsgProcessor((int)GameMsgI.S2C_ChangeMovementSuc, OnChangeMovementSuc);
		NetObserver.AddNetMsgProcessor((int)GameMsgI.S2C_ChangeMovementFail, OnChangeMovementFail);
		NetObserver.AddNetMsgProcessor((int)GameMsgI.S2C_NotifyChangeMovement, OnNotifyChangeMovement);
		NetObserver.AddNetMsgProcessor(7193, OnChangePlayerStateSuc);
		NetObserver.AddNetMsgProcessor((int)GameMsgI.S2C_StudioChangePlayerStateFail, OnChangePlayerStateFail);
		NetObserver.AddNetMsgProcessor((int)GameMsgI.S2C_StudioChangeStateSuc, OnChangeStateSuc);
		NetObserver.AddNetMsgProcessor((int)GameMsgI.S2C_StudioChangeStateFail, OnChangeStateFail);
		NetObserver.AddNetMsgProcessor((int)GameMsgI.S2C_StudioRenewSuc, OnRenewSuc);
		NetObserver.AddNetMsgProcessor((int)GameMsgI.S2C_StudioRenewFail, OnRenewFail);
		NetObserver.AddNetMsgProcessor((int)PrideLor_MsgId.ID_LD_S2C_ASK_PLAYINFO, OnGetOtherPlayerInfo);
	}

	public override void OnAwake()
	{
		// Starts the group panel collapsed, so the first OnOtherGroupClickEvent expands it.
		m_OtherGroupObj.transform.localScale = Vector3.one * 0.001f;

		base.OnAwake();
	}

	public override void OnShowWnd(WndData wndData)
	{
		Messenger.AddListener("NewGuide_ShowGuideArrow_StudioClose", ShowNewGuideArrow_Close);

		// Attached before InitSutdioUI so the capture control exists once the buttons are set; the
		// three callbacks hide and restore the UI around a shot and record the chosen studio type.
		PhotoCaptureControl.AttachPhotoCapture(m_CaptureDock, false,
			OnStartPhotoCallback, OnEndPhotoCallback, OnButtonCallback, StudioData.m_StudioType, ShareUIFlag.Studio);
		MediaPlayerControl.AttachMedia(m_MediaPlayerDock);

		InitSutdioUI();
		m_InviteCtrl.gameObject.SetActive(false);

		// Re-arms the countdown so Update resumes refreshing the time label.
		m_TimeUp = false;

		base.OnShowWnd(wndData);

		// Only a host of a non-Single studio gets the action list filled.
		if (StudioData.m_StudioType != StudioType.Single && StudioData.m_Me.m_bHost)
		{
			m_StudioUIActionList.InitActionList(StudioData.m_StudioType);
		}

		// Runs after InitSutdioUI because ChangeOperateBtnState may have activated the player
		// list; Star studios must end with it hidden.
		if (StudioData.m_StudioType == StudioType.Star)
		{
			m_InviteImageBtn.gameObject.SetActive(false);
			m_PlayerList.gameObject.SetActive(false);
		}

		StudioData.SwitchState();
		if (StudioData.BeginGroup)
		{
			ShowTips();
		}

		ShowScreenChatWindow();

		ShowNewGuideArrow();

		// Paired with RemoveEventListener in OnHideWnd, so each showing holds one ShareSuc
		// subscription.
		AddEventListerer();
	}

	private void ShowTips()
	{
		if (!m_bHasShowTip)
		{
			MainLogic.AddChatHint(ChatChannel.System, SystemTips.GetTipsContent("Studio_Tips1"));
			MainLogic.AddChatHint(ChatChannel.System, SystemTips.GetTipsContent("Studio_Tips2"));
			MainLogic.AddChatHint(ChatChannel.System, SystemTips.GetTipsContent("Studio_Tips3"));

			m_bHasShowTip = true;
		}
	}

	public override void OnHideWnd()
	{
		// Detaches in reverse of OnShowWnd: capture, media, guide arrow, then both messenger
		// listeners.
		PhotoCaptureControl.DettachPhotoCapture();
		MediaPlayerControl.DettachMedia();
		HideNewGuideArrow();
		Messenger.RemoveListener("NewGuide_ShowGuideArrow_StudioClose", ShowNewGuideArrow_Close);
		RemoveEventListener();
		base.OnHideWnd();
	}

	private void OnInviteStudioPlayerSuc(GameMsgBase msg)
	{
		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Studio_InviteSuc"), null);
		m_InviteCtrl.gameObject.SetActive(false);
	}

	private void OnEnterPlayer(GameMsgBase msg)
	{
		RefreshStudioPlayer();
	}
	private void RefreshStudioPlayer()
	{
		m_PlayerList.RefreshStudioPlayer();
	}
	private void OnQuitPlayer(GameMsgBase msg)
	{
		GameMsg_S2C_QuitStudioPlayer msgData = msg as GameMsg_S2C_QuitStudioPlayer;
		// The quitting id is passed on, but the refresh rebuilds buttons and the list from
		// StudioData.
		QuitPlayer(msgData.m_QuitPlayerId);

	}

	private void OnNotifyPlayerState(GameMsgBase msg)
	{
		RefreshStudioPlayer();
	}

	private void OnNotifyChangeStudioState(GameMsgBase msg)
	{
		// StudioData.SwitchState runs before the button update, so UpdateBtnState reads the new
		// studio state.
		StudioData.SwitchState();
		UpdateBtnState();
	}

	private void OnKickOutPlayerSuc(GameMsgBase msg)
	{
		GameMsg_S2C_StudioKickOutPlayerSuc msgData = msg as GameMsg_S2C_StudioKickOutPlayerSuc;
		QuitPlayer(msgData.m_PlayerRoleId);
	}


	private void OnChangeCurtainSuc(GameMsgBase msg)
	{
		GameMsg_S2C_ChangeCurtainSuc msgData = msg as GameMsg_S2C_ChangeCurtainSuc;
		// The curtain changes locally only when a success or notify message arrives;
		// OnChangeCurtainClickEvent just asks for the next one.
		StudioData.ChangeCurtain(msgData.m_CurtainIndex);
	}

	private void OnNotifyChangeCurtain(GameMsgBase msg)
	{
		GameMsg_S2C_NotifyChangeCurtain msgData = msg as GameMsg_S2C_NotifyChangeCurtain;
		
		StudioData.ChangeCurtain(msgData.m_CurtainIndex);
	}

	private void OnNotifyStudioSoonClose(GameMsgBase msg)
	{
		GameMsg_S2C_NotifyStudioSoonClose msgData = msg as GameMsg_S2C_NotifyStudioSoonClose;
		// Stores the server's remaining seconds; Update then shows this value through
		// SetRemaindTime.
		StudioData.m_StudioTimeRemain = msgData.m_Time;
		if (StudioData.m_Me.m_bHost)
		{
			// Only notify types 1 and 2 prompt the host. Minutes use integer division, so 299
			// seconds shows as 4.
			if (msgData.m_NotifyType == 1 || msgData.m_NotifyType == 2)
			{
				int min = msgData.m_Time / 60;
				TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Stuido_TimeRemain", string.Empty, min.ToString()),
					SystemTips.GetTipsContent("All_Renewal"),
					OnNotifyRenewCallback, null);
			}
		}
	}

	private void OnChangeMovementSuc(GameMsgBase msg)
	{
		GameMsg_S2C_ChangeMovementSuc msgData = msg as GameMsg_S2C_ChangeMovementSuc;
		// The coroutine runs on MainGame.maingame, so the animation is not tied to this window's
		// GameObject being active.
		MainGame.maingame.StartCoroutine(StudioData.PlayGroupAnimation(msgData.m_bMovementID));
	}

	private void OnNotifyChangeMovement(GameMsgBase msg)
	{
		GameMsg_S2C_NotifyChangeMovement msgData = msg as GameMsg_S2C_NotifyChangeMovement;
		MainGame.maingame.StartCoroutine(StudioData.PlayGroupAnimation(msgData.m_bMovementID));
	}

	private void OnChangePlayerStateSuc(GameMsgBase msg)
	{
		GameMsg_S2C_StudioChangePlayerStateSuc msgData = msg as GameMsg_S2C_StudioChangePlayerStateSuc;
		// The new state is written to m_Me before SwitchState so the switch sees it;
		// ToggleGuestBtnState then does nothing for a host.
		StudioData.m_Me.m_State = msgData.m_State;
		StudioData.SwitchState();
		ToggleGuestBtnState(msgData.m_State, StudioData.m_Me.m_bHost);
	}

	/// <summary>
	/// Guests can never invite or change the curtain. State 0 offers Prepare with the single-action
	/// button on. State 1 offers Cancel, disables single actions, and allows Cancel only while
	/// StudioData.m_StudioBegin is false. Any other state leaves those three controls as they were.
	/// </summary>
	private void ToggleGuestBtnState(byte state, bool isHost)
	{
		if (!isHost)
		{
			m_InviteImageBtn.isEnabled = false;
			m_ChangeCurtainImageBtn.isEnabled = false;
			m_ChangeCurtainLabel.color = Color.white;
			m_InviteeLabel.color = Color.white;

			if (state == 0)
			{
				m_SingleImageBtn.isEnabled = true;
				m_BeginLabel.text = SystemTips.GetTipsContent("Studio_Prepare");
				m_BeginImageBtn.isEnabled = true;
			}
			else if (state == 1)
			{
				m_SingleImageBtn.isEnabled = false;
				m_BeginLabel.text = SystemTips.GetTipsContent("Studio_Cancel");
				m_BeginImageBtn.isEnabled = !StudioData.m_StudioBegin;
			}
		}
	}

	/// <summary>
	/// Does nothing while StudioData.m_Me is null. A host's buttons follow the studio-wide state, a
	/// guest's follow their own player state.
	/// </summary>
	private void UpdateBtnState()
	{
		if (StudioData.m_Me != null)
		{
			bool isHost = StudioData.m_Me.m_bHost;
			if (isHost)
			{
				ToggleHostBtnState((byte)StudioData.StudioState, isHost);
			}
			else
			{
				ToggleGuestBtnState(StudioData.m_Me.m_State, isHost);
			}
		}
	}

	/// <summary>
	/// For a host, state 1 enables single actions and invites and slides the multiple panel back to
	/// y = -200. State 2 swaps to multiple actions and disables inviting. The curtain button is
	/// enabled for a host in every state.
	/// </summary>
	private void ToggleHostBtnState(byte state, bool isHost)
	{
		if (isHost)
		{
			if (state == 1)
			{
				m_BeginLabel.text = SystemTips.GetTipsContent("Studio_Begin");
				m_SingleImageBtn.isEnabled = true;
				m_MultipleImageBtn.isEnabled = false;
				m_InviteImageBtn.isEnabled = true;
				m_InviteeLabel.color = disableColor;
				m_MultipleGroupObj.transform.localPosition = new Vector3(0, -200, 0);
			}
			else if (state == 2)
			{
				// begin
				m_SingleImageBtn.isEnabled = false;
				m_MultipleImageBtn.isEnabled = true;
				m_InviteImageBtn.isEnabled = false;
				m_InviteeLabel.color = Color.white;
				m_BeginLabel.text = SystemTips.GetTipsContent("Studio_Cancel");
			}
			m_ChangeCurtainImageBtn.isEnabled = true;
			m_ChangeCurtainLabel.color = disableColor;
		}
	}

	private void OnChangeStateSuc(GameMsgBase msg)
	{
		// Buttons are set from StudioState as it stands before StudioData.SwitchState runs on the
		// next line.
		ToggleHostBtnState((byte)StudioData.StudioState, StudioData.m_Me.m_bHost);
		StudioData.SwitchState();
	}

	private void OnRenewSuc(GameMsgBase msg)
	{
		if (StudioData.m_Me.m_bHost)
		{
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Studio_RenewSuc"), null);
		}
	}

	private void QuitPlayer(uint playerRoleId)
	{
		UpdateBtnState();
		RefreshStudioPlayer();
	}

	private void Update()
	{

		// A negative remaining time leaves the label untouched; SetRemaindTime sets m_TimeUp at
		// zero, which ends the refresh.
		if (StudioData.m_StudioTimeRemain >= 0 && !m_TimeUp)
		{
			SetRemaindTime(StudioData.m_StudioTimeRemain);
		}
	}

	private void InitSutdioUI()
	{
		m_StudioNameLabel.text = StudioData.m_StudioName;
		m_StudioIdLabel.text = StudioData.m_StudioId.ToString();
		m_LabelCurLine.text = NewPlayer.MainPlayer.RoleAttr.CurLineName;

		if (StudioData.m_Me != null)
		{
			bool isHost = StudioData.m_Me.m_bHost;
			// Only the host can close the studio; with no m_Me the button keeps its previous
			// enablement.
			m_CloseImageBtn.isEnabled = isHost;
		}

		// Called before the player list is initialised; it also activates or hides the list
		// according to BeginGroup.
		ChangeOperateBtnState();

		m_PlayerList.InitSutdioPlayer();

		mbShowName = StudioData.m_ShowTitle;
		// The label names the action a click will perform: while names are shown it offers to hide
		// them.
		if (mbShowName)
		{
			m_ShowNameLabel.text = SystemTips.GetTipsContent("Studio_HideNameTxt");
		}
		else
		{
			m_ShowNameLabel.text = SystemTips.GetTipsContent("Studio_ShowNameTxt");
		}
	}

	/// <summary>
	/// 拍照的时候调用的代理函数，隐藏UI
	/// </summary>
	private void OnStartPhotoCallback()
	{
		ChatUI_ScrollAnCtrl.Instance.ShowScorllAn(false);
		SetUICamera(false);
		m_PreviewUI.SetActive(false);
		// Counted here so a later share uses the number of players in the photo.
		m_PlayCount = StudioData.GetStudioPlayers().Count;
	}

	/// <summary>
	/// 现实UI的代理函数
	/// </summary>
	private void OnEndPhotoCallback()
	{
		ChatUI_ScrollAnCtrl.Instance.ShowScorllAn(true);
		// In preview mode the cameras stay off after the shot, so the preview keeps the UI hidden.
		if (!isPreview)
		{
			SetUICamera(true);
		}
		m_PreviewUI.SetActive(true);
		GameMsg_C2S_PressPhotoButtonAction msg = new GameMsg_C2S_PressPhotoButtonAction();
		MainLogic.SendMsg(msg);
	}

	private void OnButtonCallback(object obj)
	{
		// GetType must match StudioType exactly, so a boxed int holding the same value is
		// rejected.
		if (obj == null || obj.GetType() != typeof(StudioType))
		{
			Debug.LogError("OnButtonCallback:  Invalid object type !");
			return;
		}
		StudioType sType = (StudioType)obj;
		//把主界面的相机设成捕获的工作室类型
		switch (sType)
		{
			// Each handled type broadcasts its own quest-function id and becomes the current
			// studio type. Other types, such as Star, fall to default and change nothing.
			case StudioType.Lover:
				Messenger<uint>.Broadcast("QuestFunction", 13, MessengerMode.DONT_REQUIRE_LISTENER);
				StudioData.m_StudioType = sType;
				break;
			case StudioType.Multiple:
				Messenger<uint>.Broadcast("QuestFunction", 14, MessengerMode.DONT_REQUIRE_LISTENER);
				StudioData.m_StudioType = sType;
				break;
			case StudioType.Single:
				Messenger<uint>.Broadcast("QuestFunction", 12, MessengerMode.DONT_REQUIRE_LISTENER);
				StudioData.m_StudioType = sType;
				break;
			default:
				break;
		}
	}

	private void AddEventListerer()
	{
		Messenger<ShareUIFlag, string>.AddListener("ShareSuc", ShareStudioHandler);
	}
	private void RemoveEventListener()
	{
		Messenger<ShareUIFlag, string>.RemoveListener("ShareSuc", ShareStudioHandler);
	}

	private void ShareStudioHandler(ShareUIFlag uiFlag, string ExStr)
	{
		if (uiFlag == ShareUIFlag.Studio)
		{
			// A report is sent only for Studio-flagged shares that ShareData records as shared;
			// the type and m_PlayCount go with it.
			bool isShared = ShareData.GetShareState(ShareUIFlag.Studio);
			if (isShared)
			{
				ActivityStudioShareData sData = new ActivityStudioShareData();
				sData.m_StudioType = (byte)StudioData.m_StudioType;
				sData.m_PlayerConut = m_PlayCount;
				GameMsg_C2S_ActivitySocialShare msg = new GameMsg_C2S_ActivitySocialShare()
				{
					m_nUIFlag = 2,
					m_SocialData = sData
				};
				MainLogic.SendMsg(msg);
			}
		}
	}
	private void SetUICamera(bool isVisible)
	{
		// Each camera is switched off together with its UICamera component, so hidden UI also
		// stops taking input.
		for (int i = 0, imax = m_UICameras.Length; i < imax; ++i)
		{
			Camera camera = m_UICameras[i];
			if (camera != null)
			{
				camera.enabled = isVisible;
				camera.gameObject.GetComponent<UICamera>().enabled = isVisible;
			}
			else
			{
				Debug.LogError("StudioUI_InteriorCtrl SetUICamera failed.Camera can not be null.");
			}

		}
	}

	private void ChangeOperateBtnState()
	{
		if (StudioData.m_Me != null)
		{
			bool beginGroup = StudioData.BeginGroup;

			// Multiple is disabled first; UpdateBtnState runs last so its host and guest rules
			// override these defaults.
			m_MultipleImageBtn.isEnabled = false;
			m_BeginImageBtn.isEnabled = beginGroup;
			m_PlayerList.gameObject.SetActive(beginGroup);

			bool isThisHost = StudioData.m_Me.m_bHost;

			// Renewal is offered only to the host of a group studio.
			m_RenewalsImageBtn.isEnabled = isThisHost && beginGroup;

			// Outside group mode the group-only buttons are hidden entirely, not just disabled.
			if (!beginGroup)
			{
				m_MultipleImageBtn.gameObject.SetActive(false);
				m_BeginImageBtn.gameObject.SetActive(false);
				m_InviteImageBtn.gameObject.SetActive(false);
			}

			UpdateBtnState();
		}
	}

	private void OnBeginClickEvent()
	{
		// Host and guest use different messages. The host changes the studio state, the guest
		// toggles their own ready state, and the result comes back through the matching Suc or
		// Fail handler.
		bool isHost = StudioData.m_Me.m_bHost;

		if (isHost)
		{
			StudioState state = StudioData.StudioState;
			GameMsg_C2S_StudioChangeState msg = new GameMsg_C2S_StudioChangeState();
			if (state == StudioState.Ready)
			{
				msg.m_StudioState = 1; // 主持人点击开始
			}
			else
			{
				msg.m_StudioState = 2; // 主持人取消点击开始
			}
			MainLogic.SendMsg(msg);

		}
		else
		{
			StudioPlayerState state = (StudioPlayerState)StudioData.m_Me.m_State;
			GameMsg_C2S_StudioChangePlayerState msg = new GameMsg_C2S_StudioChangePlayerState();
			if (state == 0)
			{
				msg.m_State = 1; //嘉宾点击准备
			}
			else
			{
				msg.m_State = 0;//嘉宾点击取消准备
			}
			MainLogic.SendMsg(msg);
		}
	}

	private void OnBackClickEvent()
	{
		TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Studio_LeaveStudio"), OnBackYesCallback, null);
	}

	private void OnBackYesCallback()
	{
		GameMsg_C2S_QuitStudio quitMsg = new GameMsg_C2S_QuitStudio();
		MainLogic.SendMsg(quitMsg);
	}

	private void OnOtherGroupClickEvent()
	{
		// Unity's Vector3 equality is approximate. A panel caught mid-tween is not at one, so the
		// click expands it; only a fully open panel collapses.
		if (m_OtherGroupObj.transform.localScale == Vector3.one)
		{
			iTween.ScaleTo(m_OtherGroupObj, Vector3.one * 0.001f, 0.5f);
		}
		else
		{
			iTween.ScaleTo(m_OtherGroupObj, Vector3.one, 0.5f);
		}
	}

	private void OnCloseSutdioClickEvent()
	{
		TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Studio_Close"), OnCloseStudioYesCallback, null);
	}

	private void OnCloseStudioYesCallback()
	{
		GameMsg_C2S_CloseStudio quitMsg = new GameMsg_C2S_CloseStudio();
		MainLogic.SendMsg(quitMsg);
	}

	private void OnShowNameClickEvent()
	{
		// Flips first, then sets the label to the opposite action and applies the visibility to
		// both player and pet titles.
		mbShowName = !mbShowName;
		if (mbShowName)
		{
			m_ShowNameLabel.text = SystemTips.GetTipsContent("Studio_HideNameTxt");
		}
		else
		{
			m_ShowNameLabel.text = SystemTips.GetTipsContent("Studio_ShowNameTxt");
		}
		StudioData.ShowPlayerTitles(mbShowName);
		StudioData.ShowPetTitle(mbShowName);
	}

	private void OnSingleClickEvent()
	{
		// Started on MainGame.maingame like the group animation; the photo guide arrow may appear
		// right after.
		MainGame.maingame.StartCoroutine(StudioData.ChangeIndividualAction());

		ShowNewGuideArrow_Photo();
	}

	private void OnChangeCurtainClickEvent()
	{
		GameMsg_C2S_ChangeCurtain gMsg = new GameMsg_C2S_ChangeCurtain();
		gMsg.m_CurtainIndex = StudioData.GetNextCurtainID();
		MainLogic.SendMsg(gMsg);
	}

	private void OnOpenItemBagClickEvent()
	{
		// The multi-camera view is reset before another window opens over this one.
		StudioData.ResetMulitCamera();
		UIMgr.ShowUISync(UIFlag.UI_ItemBag, UIID, UIID);
	}
	private void OnNotifyRenewCallback()
	{
		// Reached from the soon-close prompt, where the host already agreed, so the second
		// confirmation is skipped.
		CheckRenew(false);
	}

	private void OnClickRenew()
	{
		CheckRenew(true);
	}

	/// <summary>
	/// A theme needing zero items renews at once. Otherwise the held count of item type 31020 is
	/// compared with the requirement. If enough, the host confirms (or, with showTips false,
	/// renewal is sent directly); if not, a buy prompt opens the mall cart. Example: requirement 2
	/// and 1 held shows the buy prompt.
	/// </summary>
	private void CheckRenew(bool showTips = true)
	{
		StudioType type = StudioData.m_StudioType;
		CStudioThemeInfo themeInfo = StudioInfoMgr.GetThemeInfoByID((uint)type);
		if (themeInfo.m_nRenewRequirtedItemCount == 0)
		{
			OnRenewYesCallBack();
			return;
		}

		// Kept as uint because it is boxed into the buy callback and OnGotoMallCart unboxes it as
		// uint.
		uint itemType = 31020;
		CItemBase itemBase = NewPlayer.MainPlayer.RoleItem.GetItemByType(itemType);
		ushort RenewCardNum = themeInfo.m_nRenewRequirtedItemCount;
		if (itemBase != null && itemBase.Count >= RenewCardNum)
		{
			if (showTips)
			{
				TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Stuido_IsRenew", string.Empty, themeInfo.m_nRenewRequirtedItemCount.ToString()),
						SystemTips.GetTipsContent("All_Renewal"),
						OnRenewYesCallBack, null);
			}
			else
			{
				OnRenewYesCallBack();
			}
		}
		else
		{
			string name = string.Empty;
			CItemInfo info = ItemDataMgr.GetByID(itemType);
			// With no item definition, the prompt gets an empty item name.
			if (info != null)
			{
				name = info.m_strName;
			}

			string txt = SystemTips.GetTipsContent("Signin_NoReSignCard", string.Empty, name);
			TipsBoxControl.ShowYesNoTipsBox(txt,
					SystemTips.GetTipsContent("All_Buy"),
					OnGotoMallCart, itemType);
		}
	}

	private void OnRenewYesCallBack()
	{
		GameMsg_C2S_StudioRenew msg = new GameMsg_C2S_StudioRenew();
		MainLogic.SendMsg(msg);
	}

	private void OnOpenMallClickEvent()
	{
		StudioData.ResetMulitCamera();
		UIMgr.ShowUISync(UIFlag.UI_Mall, UIID, UIID);
	}

	private void OnInviteClickEvent()
	{
		//不同类型的工作室，可以邀请的人数
		CStudioThemeInfo sthemeInfo = StudioInfoMgr.GetThemeInfoByID((uint)StudioData.m_StudioType);
		// Without theme data there is no player limit, so nothing happens.
		if (sthemeInfo == null)
		{
			return;
		}
		int playCount = StudioData.GetStudioPlayers().Count;

		// Only a count equal to the theme maximum shows the full notice; otherwise a friend list
		// is built for the invite panel.
		if (playCount == sthemeInfo.m_MaxPlayerCount)
		{
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Stuido_InviteeMaxPlayer"), null);
		}
		else
		{
			List<FriendInfo> friendList = new List<FriendInfo>();
			if (StudioData.m_StudioType == StudioType.Lover)
			{
				// Lover studios can invite only the partner, and only when the partner appears as
				// a friend with state 0.
				if (!CoupleData.m_HasCouple)
				{
					TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Studio_NoCouple"), null);
					return;
				}
				FriendInfo friend = FriendData.GetFriend(CoupleData.m_MyCoupleInfo.m_CoupleRoleId);
				if (friend != null && friend.m_State == 0)
				{
					friendList.Add(friend);
					m_InviteCtrl.ResetInviteFriendList(friendList, InviteeType.Studio);
				}
			}
			else
			{
				List<FriendInfo> list = FriendData.m_FriendList;
				for (int i = 0, imax = list.Count; i < imax; ++i)
				{
					FriendInfo value = list[i];
					if (value != null)
					{
						//过滤已添加到场景中的玩家
						if (value.m_State == 0 && StudioData.GetStudioPlayer(value.m_nRoleID) == null)
						{
							friendList.Add(value);
						}
					}
					else
					{
						Debug.LogError("StudioUI_InteriorCtrl OnInviteClickEvent failed.Var can not be null.");
					}
				}

				m_InviteCtrl.ResetInviteFriendList(friendList, InviteeType.Studio);
			}

			// The panel opens here; OnInviteStudioPlayerSuc closes it and OnInviteStudioPlayerFail
			// shows it again.
			m_InviteCtrl.gameObject.SetActive(true);
			m_InviteCtrl.InitInvite();
		}
	}

	/// <summary>
	/// Splits seconds into HH:MM:SS. Example: 3725.4 gives hour 3725/3600 = 1, minute 125/60 = 2,
	/// second 5, shown as "01:02:05". Hours are taken modulo one day, so 90000 shows "01:00:00". A
	/// value of zero or less shows zeros and sets m_TimeUp.
	/// </summary>
	private void SetRemaindTime(float times)
	{
		if (times > 0)
		{
			int iHour = ((int)(times % 86400)) / 3600;
			int iMinute = (((int)times) % 3600) / 60;
			int iSecond = ((int)times) % 60;
			m_Time.text = iHour.ToString("D2") + ":" + iMinute.ToString("D2") + ":" + iSecond.ToString("D2");
		}
		else
		{
			m_TimeUp = true;
			m_Time.text = "00:00:00";
		}
	}

	/// <summary>
	/// arr[0] must be a List&lt;uint&gt; and arr[1] a boxed byte; a different element type makes
	/// the cast throw.
	/// </summary>
	private void RequestInvite(object[] arr)
	{
		List<uint> inviteList = (List<uint>)arr[0];
		byte inviteType = (byte)arr[1];
		GameMsg_C2S_InviteStudioPlayer msg = new GameMsg_C2S_InviteStudioPlayer()
		{
			mInviteList = inviteList,
			mInviteType = inviteType
		};
		MainLogic.SendMsg(msg);
	}

	/// <summary>
	/// Public entry for removing a player; the reply goes to OnKickOutPlayerSuc or
	/// OnKickOutPlayerFail as registered in Start.
	/// </summary>
	public void RequestKickOutPlayer(uint roleId)
	{
		GameMsg_C2S_StudioKickOutPlayer msg = new GameMsg_C2S_StudioKickOutPlayer()
		{
			m_PlayerRoleId = roleId
		};
		MainLogic.SendMsg(msg);
	}
	//展开动作切换
	private void OnMultipleClickEvent()
	{
		MultiPanelMoveToggle();
	}

	/// <summary>
	/// Slides the panel between y = 0 and y = -200 over 0.5 s in local space. Only an exact y of 0
	/// counts as open, so a panel caught mid-move is sent to zero.
	/// </summary>
	private void MultiPanelMoveToggle()
	{
		Hashtable hashtab = new Hashtable();
		hashtab.Add("time", 0.5f);
		hashtab.Add("islocal", true);
		if (m_MultipleGroupObj.transform.localPosition.y == 0)
		{
			hashtab.Add("position", new Vector3(0, -200, 0));
		}
		else
		{
			hashtab.Add("position", Vector3.zero);
		}
		iTween.MoveTo(m_MultipleGroupObj, hashtab);
	}

	public void OnSelectGroup(int index)
	{
		// The cast to byte keeps the low eight bits, so index 257 would store 1.
		m_TempGroupActionID = (byte)index;

		// Owned group actions are sent at once. Others need enough of item type 31021 to cover
		// m_nConsumeItemCount and a confirmation, or else a buy prompt.
		if (StudioData.HasGroupAction((ushort)index))
		{
			OnSelectGroupYesCallback();
		}
		else //播放有时间限制的集体动作需要能量卡
		{
			uint itemType = 31021;
			PrideLor.Client.Data.Studio.CStudioGroupActionInfo info = PrideLor.Client.Data.StaticData.StudioInfoMgr.GetGroupActionInfoByID((uint)index);
			CItemBase itemBase = NewPlayer.MainPlayer.RoleItem.GetItemByType(itemType);
			ushort RenewCardNum = info.m_nConsumeItemCount;
			if (itemBase != null && itemBase.Count >= RenewCardNum)
			{
				TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Stuido_GroupActionCardTip", string.Empty, RenewCardNum.ToString()),
						OnSelectGroupYesCallback, null);
			}
			else
			{
				string name = string.Empty;
				//没有找到能量卡物品
				CItemInfo item = ItemDataMgr.GetByID(itemType);
				if (item != null)
				{
					name = item.m_strName;
				}

				string txt = SystemTips.GetTipsContent("Signin_NoReSignCard", string.Empty, name);
				TipsBoxControl.ShowYesNoTipsBox(txt,
						SystemTips.GetTipsContent("All_Buy"),
						OnGotoMallCart, itemType);
			}
		}
	}

	private void OnGotoMallCart(object idObj)
	{
		// Unboxes the item id passed by the Yes/No box; the id is the only entry in the cart list,
		// and cart type 4 is cast to CartControl.CartType.
		uint itemId = (uint)idObj;
		int cartType = 4;
		List<uint> shopItemList = new List<uint> { itemId };

		CartControl.CallMallCart((CartControl.CartType)cartType, shopItemList);
	}

	private void OnSelectGroupYesCallback()
	{
		// Sends the action stored by OnSelectGroup; the animation plays when the success or notify
		// message returns.
		GameMsg_C2S_ChangeMovement msg = new GameMsg_C2S_ChangeMovement()
		{
			m_bMovementID = m_TempGroupActionID
		};

		MainLogic.SendMsg(msg);
	}

	private void OnClickPreview()
	{
		// Sets the cameras to the state before the flip, so entering preview hides the UI and
		// leaving it restores the UI.
		if (isPreview)
		{
			SetUICamera(true);
		}
		else
		{
			SetUICamera(false);
		}
		isPreview = !isPreview;
	}

	private void OnQuitStudioFail(GameMsgBase msg)
	{
		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Studio_QuitFail"), null);
	}

	private void OnCloseStudioFail(GameMsgBase msg)
	{
		GameMsg_S2C_CloseStudioFail msgData = msg as GameMsg_S2C_CloseStudioFail;
		// Each failure handler builds a tip key from a prefix and the enum member name. An error
		// value with no enum member turns into its digits, and that key is looked up the same way.
		CloseStudioError error = (CloseStudioError)msgData.m_ErrorType;
		string txt = "Stuido_CloseFail_" + error.ToString();

		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(txt), null);
	}

	private void OnInviteStudioPlayerFail(GameMsgBase msg)
	{
		GameMsg_S2C_InviteStudioPlayerFail msgData = (GameMsg_S2C_InviteStudioPlayerFail)msg;
		InviteStudioError error = (InviteStudioError)msgData.m_ErrorType;
		string txt = "Studio_InviteFail_" + error.ToString();

		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(txt), null);
		// The invite panel is shown again so another selection can be sent.
		m_InviteCtrl.gameObject.SetActive(true);
	}

	private void OnKickOutPlayerFail(GameMsgBase msg)
	{
		GameMsg_S2C_StudioKickOutPlayerFail msgData = msg as GameMsg_S2C_StudioKickOutPlayerFail;
		KickStudioPlayerError error = (KickStudioPlayerError)msgData.m_ErrorType;
		string txt = "Stuido_KickPlayerError_" + error.ToString();

		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(txt), null);
	}

	private void OnChangeCurtainFail(GameMsgBase msg)
	{
		GameMsg_S2C_ChangeCurtainFail msgData = msg as GameMsg_S2C_ChangeCurtainFail;
		ChangeStudioBGError error = (ChangeStudioBGError)msgData.m_ErrorType;
		string txt = "Studio_ChangeCurtainFail_" + error.ToString();

		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(txt), null);
	}

	private void OnChangeMovementFail(GameMsgBase msg)
	{
		GameMsg_S2C_ChangeMovementFail msgData = msg as GameMsg_S2C_ChangeMovementFail;
		ChangeStudioActionError error = (ChangeStudioActionError)msgData.m_ErrorType;
		string txt = "Studio_ChangeActionFail_" + error.ToString();

		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(txt), null);
	}

	private void OnChangeStateFail(GameMsgBase msg)
	{
		GameMsg_S2C_StudioChangeStateFail msgData = msg as GameMsg_S2C_StudioChangeStateFail;
		ChangeStudioStateError error = (ChangeStudioStateError)msgData.m_ErrorType;
		string txt = "Stuido_ChangeStateError_" + error.ToString();

		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(txt), null);
	}

	private void OnChangePlayerStateFail(GameMsgBase msg)
	{
		GameMsg_S2C_StudioChangePlayerStateFail msgData = msg as GameMsg_S2C_StudioChangePlayerStateFail;
		StudioPlayerChangeStateError error = (StudioPlayerChangeStateError)msgData.m_ErrorType;
		string txt = "Stuido_ChangePlayerStateFail_" + error.ToString();

		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(txt), null);
	}

	private void OnRenewFail(GameMsgBase msg)
	{
		GameMsg_S2C_StudioRenewFail msgData = msg as GameMsg_S2C_StudioRenewFail;
		RenewStudioError error = (RenewStudioError)msgData.m_ErrorType;
		string txt = "Studio_RenewFail_" + error.ToString();

		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(txt), null);
	}

	private void ShowScreenChatWindow()
	{
		// Refreshes the small and horn chat lists when the chat control is assigned.
		if (m_chatUI_HSCtrl != null)
		{
			m_chatUI_HSCtrl.smallChatRecord.RefreshSmallWindowList();
			m_chatUI_HSCtrl.hornChatRecord.RefreshHornWindowList();
		}
	}

	/// <summary>
	/// Answers the messenger event from OnShowWnd; the close-button arrow shows only at guide quest
	/// state exactly 4 during the photo step.
	/// </summary>
	private void ShowNewGuideArrow_Close()
	{
		if (NewGuideData.m_GuideQuestState == 4)
		{
			if (NeedShowGuide())
			{
				GuideArrowControl.AttachGuideArrow(m_NewGuideCloseDock, GuideArrowDir.L2R);
			}
		}
	}

	private void ShowNewGuideArrow_Photo()
	{
		// The photo and pose arrows show only before quest state 4, and only during the photo
		// step.
		if (NewGuideData.m_GuideQuestState < 4)
		{
			if (NeedShowGuide())
			{
				GuideArrowControl.AttachGuideArrow(m_NewGuidePhotoDock, GuideArrowDir.L2R);
			}
		}
	}

	private void ShowNewGuideArrow()
	{
		if (NewGuideData.m_GuideQuestState < 4)
		{
			if (NeedShowGuide())
			{
				GuideArrowControl.AttachGuideArrow(m_NewGuidePoseDock, GuideArrowDir.T2B);
			}
		}
	}

	private void HideNewGuideArrow()
	{
		// Covers states up to and including 4, so any arrow the three Show methods attached is
		// removed when the window hides.
		if (NewGuideData.m_GuideQuestState <= 4)
		{
			if (NeedShowGuide())
			{
				GuideArrowControl.DettachGuideArrow();
			}
		}
	}

	private bool NeedShowGuide()
	{
		// Every guide arrow in this window depends on the current guide step being GuidePhoto.
		return NewGuideData.m_CurrentGuideStep == NewGuideStep.GuidePhoto;
	}

	private void OnGetOtherPlayerInfo(GameMsgBase msg)
	{
		GlobalFunc.GetOtherPlayerInfo(msg);
	}
}

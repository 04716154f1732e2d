/*
 * Drives the dance-group window. ShowPage shows one of eleven pages at a time. Tabs pick a page
 * and start its data, and the management tabs check the player's power first. Pages call the
 * Request methods to send group messages, and the reply handlers registered in Start update
 * MyDanceGroupData and refresh a page when it is shown. The window also ticks the dismiss
 * countdown every frame and loads the badge effect for the change-info page through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.GeneEffect;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Loader;
using PrideLor.Client.Network;
using PrideLor.Client.Network.DanceGroup;
using UnityEngine;

/// <summary>
/// My dance group window: the member, record, shop and upgrade pages and the management pages.
/// It sends the group requests its pages ask for and hands the replies back to them.
/// </summary>
public class MyDanceGroupUI_Control : UIWnd
{
	[SerializeField] private MyDanceGroupUI_Member m_Member;
	[SerializeField] private MyDanceGroupUI_Record m_Record;
	[SerializeField] private MyDanceGroupUI_Shop m_Shop;
	[SerializeField] private MyDanceGroupUI_Upgrade m_Upgrade;
	[SerializeField] private MyDanceGroupUI_Manage_Briefing m_Briefing;
	[SerializeField] private MyDanceGroupUI_Manage_ChangeInfo m_ChangeInfo;
	[SerializeField] private MyDanceGroupUI_Manage_ChangeLeader m_ChangeLeader;
	[SerializeField] private MyDanceGroupUI_Manage_Dismiss m_Dismiss;
	[SerializeField] private MyDanceGroupUI_Manage_MemberControl m_MemberControl;
	[SerializeField] private MyDanceGroupUI_Manage_MyAuthority m_MyAuthority;
	[SerializeField] private MyDanceGroupUI_Manage_Application m_Application;
	[SerializeField] private MyDanceGroupUI_ChangeTuanhui m_ChangeTuanhui;
	[SerializeField] private UILabel m_GroupName;

	/// <summary>
	/// Filled on the first ShowPage call. m_ChangeTuanhui is not in this list, so ShowPage never
	/// shows or hides it.
	/// </summary>
	private List<GameObject> m_Pages = new List<GameObject>();

	public override void OnShowWnd(WndData wndData)
	{
		base.OnShowWnd(wndData);
		// MyDanceGroupData.m_MyGroupInfo must be set before the window shows.
		m_GroupName.text = MyDanceGroupData.m_MyGroupInfo.m_strGroupName;
		ShowPage(m_Member.gameObject);
		m_Member.InitMemberList();
	}

	public override void OnHideWnd()
	{
		// The badge effect loaded for the change-info page is released before the window hides.
		m_ChangeInfo.UnloadEffect();
		base.OnHideWnd();
	}

	void Start()
	{
		// Registered once when the component starts. Each handler casts the message to its own
		// reply type.
		NetObserver.AddNetMsgProcessor((int)MsgId.MSGID_S2C_CHANGE_GROUP_LEADER_RESULT, OnChangeLeaderResult);
		NetObserver.AddNetMsgProcessor((int)MsgId.MSGID_S2C_DISMISS_DANCE_GROUP_RESULT, OnDismissResult);
		NetObserver.AddNetMsgProcessor((int)MsgId.MSGID_S2C_CANCEL_DISMISS_DANCE_GROUP_RESULT, OnCancelDismissResult);
		NetObserver.AddNetMsgProcessor((int)MsgId.MSGID_DANCE_GROUP_SELECT_TYPE_RETURN, OnSelectTuanhuiResult);
		NetObserver.AddNetMsgProcessor((int)MsgId.MSGID_DANCE_GROUP_SAVE_BADGE_RETURN, OnSaveTuanhuiResult);
		NetObserver.AddNetMsgProcessor((int)MsgId.MSGID_DANCE_GROUP_UNLOCK_BADGE_RETURN, OnUnlockTuanhuiResult);
		NetObserver.AddNetMsgProcessor((int)MsgId.MSGID_S2C_REQUEST_UPGRADE_RESULT, OnUpgradeResult);
		NetObserver.AddNetMsgProcessor((int)MsgId.MSGID_S2C_REQUEST_CONTRIBUTE_RESULT, OnContributeResult);
		NetObserver.AddNetMsgProcessor(6984, OnShopInfoResult);
		NetObserver.AddNetMsgProcessor(6985, OnShopExchangeResult);
		NetObserver.AddNetMsgProcessor((int)CMD.CMD_DANCEGROUPACTIVITY_STAR_GETRECORDS_RESULT, OnGetRecordsResult);
		NetObserver.AddNetMsgProcessor((int)CMD.CMD_DANCEGROUPACTIVITY_STAR_ADD_RECORD_NOTIFY, OnAddRecordNotify);
		NetObserver.AddNetMsgProcessor((int)MsgId.MSGID_S2C_REPLY_REQUEST_ENTER_GROUP_LIST, OnReplyApplyResult);
	}

	void Update()
	{
		// Counts down by frame time, and only while this component is updating.
		MyDanceGroupData.TickDismissTime(Time.deltaTime);
	}

	private void ShowPage(GameObject page)
	{
		// The list is built on first use, by which time the serialized fields are set.
		if (m_Pages.Count == 0)
		{
			m_Pages.Add(m_Member.gameObject);
			m_Pages.Add(m_Record.gameObject);
			m_Pages.Add(m_Shop.gameObject);
			m_Pages.Add(m_Upgrade.gameObject);
			m_Pages.Add(m_Briefing.gameObject);
			m_Pages.Add(m_ChangeInfo.gameObject);
			m_Pages.Add(m_ChangeLeader.gameObject);
			m_Pages.Add(m_Dismiss.gameObject);
			m_Pages.Add(m_MemberControl.gameObject);
			m_Pages.Add(m_MyAuthority.gameObject);
			m_Pages.Add(m_Application.gameObject);
		}
		for (int i = 0; i < m_Pages.Count; i++)
		{
			// A page that is not in the list leaves every page hidden.
			m_Pages[i].SetActive(m_Pages[i] == page);
		}
	}

	#region tabs
	void OnClickMemberTab()
	{
		ShowPage(m_Member.gameObject);
		m_Member.InitMemberList();
	}

	void OnClickRecordTab()
	{
		ShowPage(m_Record.gameObject);
		m_Record.GetRecord();
	}

	void OnClickShopTab()
	{
		ShowPage(m_Shop.gameObject);
		// The shop page is filled only when OnShopInfoResult arrives.
		MainLogic.SendMsg(new GameMsg_C2S_DanceGroupShopGetInfo());
	}

	void OnClickUpgradeTab()
	{
		ShowPage(m_Upgrade.gameObject);
		m_Upgrade.InitUpgrade();
	}

	void OnClickMyAuthorityTab()
	{
		ShowPage(m_MyAuthority.gameObject);
		m_MyAuthority.InitMyAuthority();
	}

	void OnClickBriefingTab()
	{
		OpenManagePage(m_Briefing.gameObject, AuthorityType.Auth_Briefing);
		m_Briefing.InitBriefing();
	}

	void OnClickChangeInfoTab()
	{
		OpenManagePage(m_ChangeInfo.gameObject, AuthorityType.Auth_ChangeInfo);
		m_ChangeInfo.InitChangeInfo();
	}

	void OnClickMemberControlTab()
	{
		OpenManagePage(m_MemberControl.gameObject, AuthorityType.Auth_MemberControl);
		m_MemberControl.InitMemberControl();
	}

	void OnClickApplicationTab()
	{
		OpenManagePage(m_Application.gameObject, AuthorityType.Auth_Application);
		m_Application.InitApplication();
	}

	void OnClickChangeLeaderTab()
	{
		OpenManagePage(m_ChangeLeader.gameObject, AuthorityType.Auth_ChangeLeader);
		m_ChangeLeader.InitChangeLeader();
	}

	void OnClickDismissTab()
	{
		OpenManagePage(m_Dismiss.gameObject, AuthorityType.Auth_Dismiss);
		m_Dismiss.InitDismiss();
	}

	/// <summary>
	/// A management page opens only for a position that has its power.
	/// </summary>
	private void OpenManagePage(GameObject page, AuthorityType type)
	{
		// Without the power, the player is sent to the authority page with a tip. The caller's
		// Init for the management page still runs afterwards, while that page stays hidden.
		if (MyDanceGroupData.HasPower(type))
		{
			ShowPage(page);
		}
		else
		{
			ShowPage(m_MyAuthority.gameObject);
			m_MyAuthority.InitMyAuthority();
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("DanceGroup_NoAuthority"), null);
		}
	}

	void OnClickCloseBtn()
	{
		UIMgr.HideUI(UIID);
	}
	#endregion

	#region requests
	/// <summary>
	/// Each Request method builds one client message from its arguments and sends it. The reply
	/// comes back through a handler registered in Start.
	/// </summary>
	public void RequestChangeLeader(uint roleId)
	{
		GameMsg_C2S_ChangeDanceGroupLeader msg = new GameMsg_C2S_ChangeDanceGroupLeader();
		msg.m_nNewLeaderID = roleId;
		MainLogic.SendMsg(msg);
	}

	public void RequestViewInfocard(uint roleId)
	{
		MainLogic.RequestViewInfocard(roleId);
	}

	public void RequestSelectDanceGroupTuanhui(ushort type)
	{
		GameMsg_C2S_SelectDanceGroupTuanhui msg = new GameMsg_C2S_SelectDanceGroupTuanhui();
		msg.m_nType = type;
		MainLogic.SendMsg(msg);
	}

	/// <summary>
	/// The player confirmed the new badge and effect (a yes callback; data unused).
	/// </summary>
	public void RequestSaveDanceGroupTuanhui(object data)
	{
		GameMsg_C2S_SaveDanceGroupTuanhui msg = new GameMsg_C2S_SaveDanceGroupTuanhui();
		// The badge and effect are read from the chooser when the player confirms, not when the
		// box opened.
		msg.m_nBadgeId = m_ChangeTuanhui.m_selectBadgeId;
		msg.m_nEffectId = m_ChangeTuanhui.m_selectEffectId;
		MainLogic.SendMsg(msg);
	}

	public void RequestUnlockDanceGroupTuanhui(ushort unlockId)
	{
		GameMsg_C2S_UnlockDanceGroupTuanhui msg = new GameMsg_C2S_UnlockDanceGroupTuanhui();
		// The badge type is the chooser's current m_nType.
		msg.m_nTye = m_ChangeTuanhui.m_nType;
		msg.m_nUnlockId = unlockId;
		MainLogic.SendMsg(msg);
	}

	public void RequestChangePosTitle(ushort position, string title)
	{
		GameMsg_C2S_UpdateDanceGroupTitleName msg = new GameMsg_C2S_UpdateDanceGroupTitleName();
		msg.m_nTitle = position;
		msg.m_strTitleName = title;
		MainLogic.SendMsg(msg);
	}

	public void RequestChangeIntro(string profile)
	{
		GameMsg_C2S_UpdateDanceGroupProfile msg = new GameMsg_C2S_UpdateDanceGroupProfile();
		msg.m_strProfile = profile;
		MainLogic.SendMsg(msg);
	}

	public void RequestChangeBriefing(string announcement)
	{
		GameMsg_C2S_UpdateDanceGroupAnnouncement msg = new GameMsg_C2S_UpdateDanceGroupAnnouncement();
		msg.m_strAnnouncement = announcement;
		MainLogic.SendMsg(msg);
	}

	public void RequestChangeGroupName(string name)
	{
		GameMsg_C2S_RequestChangeDanceGroupName msg = new GameMsg_C2S_RequestChangeDanceGroupName();
		msg.m_strNewName = name;
		MainLogic.SendMsg(msg);
	}

	public void RequestDanceGroupGetRecords()
	{
		MainLogic.SendMsg(new GameMsg_C2S_DanceGroupGetRecords());
	}

	public void RequestDanceGroupShopExchange(uint id)
	{
		GameMsg_C2S_DanceGroupShopExchange msg = new GameMsg_C2S_DanceGroupShopExchange();
		msg.m_nIndex = id;
		MainLogic.SendMsg(msg);
	}

	public void RequestDismissGroup()
	{
		MainLogic.SendMsg(new GameMsg_C2S_DismissDanceGroup());
	}

	public void RequestCancelDismissGroup()
	{
		MainLogic.SendMsg(new GameMsg_C2S_CancelDismissDanceGroup());
	}

	public void RequestUpgradeGroup()
	{
		MainLogic.SendMsg(new GameMsg_C2S_RequestUpgradeGroup());
	}

	public void RequestContribute(uint resA, uint resB, uint resC)
	{
		GameMsg_C2S_RequestContribute msg = new GameMsg_C2S_RequestContribute();
		msg.m_nResACount = resA;
		msg.m_nResBCount = resB;
		msg.m_nResCCount = resC;
		MainLogic.SendMsg(msg);
	}
	#endregion

	#region tuanhui effect
	/// <summary>
	/// Replaces the effect shown on effectBase's transform with the group effect effectId.
	/// </summary>
	public void AddEffectPartSync(EffectBase effectBase, ushort effectId, bool showLoading)
	{
		// The coroutine runs on this component, so Unity stops it if this object is deactivated.
		StartCoroutine(LoadEffectPart(effectBase, effectId, showLoading));
	}

	private IEnumerator LoadEffectPart(EffectBase effectBase, ushort effectId, bool showLoading)
	{
		if (showLoading)
		{
			LoadingControl.ShowLoading(true);
		}
		// The old effect is released first, even when effectId has no record, so an unknown id
		// leaves nothing shown.
		UnloadEffectSync(effectBase);
		CTuanhuiEffectInfo effectInfo = EffectInfoMgr.GetTuanhuiEffectInfoById(effectId);
		if (effectInfo != null)
		{
			effectBase.EffectName = effectInfo.m_name;
			IEnumerator itor = EffectLoader.LoadEffectAsync(effectBase.EffectName);
			// The loader's iterator is advanced one step per frame here instead of being yielded
			// to Unity.
			while (itor.MoveNext())
			{
				yield return null;
			}
			GameObject effectAsset = EffectLoader.GetEffectSource(effectBase.EffectName);
			if (effectAsset != null)
			{
				effectBase.EffectMain = Instantiate(effectAsset) as GameObject;
				// effectBase must be an EffectElemTuanhui; its tf becomes the parent of the new
				// effect.
				effectBase.EffectMain.transform.parent = ((EffectElemTuanhui)effectBase).tf;
				effectBase.EffectMain.transform.localPosition = Vector3.zero;
				effectBase.EffectMain.transform.localScale = Vector3.one;
			}
		}
		// Loading is hidden at the end whether or not the effect loaded.
		if (showLoading)
		{
			LoadingControl.ShowLoading(false);
		}
	}

	public void UnloadEffectSync(EffectBase effectBase)
	{
		// An empty EffectName means nothing is loaded, so the call does nothing. EffectName is
		// cleared last, so a second call is also a no-op.
		if (effectBase != null && !string.IsNullOrEmpty(effectBase.EffectName))
		{
			GameObject go = effectBase.EffectMain;
			// The field is cleared before Destroy, so it never points at a destroyed object.
			effectBase.EffectMain = null;
			if (go != null)
			{
				Destroy(go);
			}
			EffectLoader.ReleaseEffect(effectBase.EffectName);
			effectBase.EffectName = string.Empty;
		}
	}
	#endregion

	#region replies
	void OnChangeLeaderResult(GameMsgBase msg)
	{
		GameMsg_S2C_ChangeDanceGroupLeaderResult res = (GameMsg_S2C_ChangeDanceGroupLeaderResult)msg;
		// Result 0 is success. Any other code shows the single failure tip.
		string key = res.m_nResult == 0 ? "DanceGroup_ChangeLeaderSuc" : "DanceGroup_ChangeLeaderFail";
		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(key), null);
		if (res.m_nResult == 0)
		{
			// On success the member page is shown and rebuilt, because the leader has changed.
			OnClickMemberTab();
		}
	}

	void OnDismissResult(GameMsgBase msg)
	{
		GameMsg_S2C_DismissDanceGroupResult res = (GameMsg_S2C_DismissDanceGroupResult)msg;
		if (res.m_nResult == 0)
		{
			// On success the stored dismiss time is set to 0. The dismiss page re-reads its state
			// whatever the result.
			MyDanceGroupData.m_MyGroupInfo.m_nLastDismissTime = 0f;
		}
		m_Dismiss.InitDismiss();
	}

	void OnCancelDismissResult(GameMsgBase msg)
	{
		GameMsg_S2C_CancelDismissDanceGroupResult res = (GameMsg_S2C_CancelDismissDanceGroupResult)msg;
		if (res.m_nResult == 0)
		{
			// Same pattern as OnDismissResult, for the cancel time.
			MyDanceGroupData.m_MyGroupInfo.m_nLastCancelDismissTime = 0f;
		}
		m_Dismiss.InitDismiss();
	}

	void OnSelectTuanhuiResult(GameMsgBase msg)
	{
		GameMsg_S2C_SelectDanceGroupTuanhuiResult res = (GameMsg_S2C_SelectDanceGroupTuanhuiResult)msg;
		// The chooser receives the unlock states the server returned.
		m_ChangeTuanhui.SetUnlockStates(res.m_stateList);
	}

	/// <summary>
	/// An unlock done: the chooser asks the states again, so its row picks and the save passes.
	/// </summary>
	void OnUnlockTuanhuiResult(GameMsgBase msg)
	{
		GameMsg_S2C_UnlockDanceGroupTuanhuiResult res = (GameMsg_S2C_UnlockDanceGroupTuanhuiResult)msg;
		if (res.m_nErrorCode == 0)
		{
			RequestSelectDanceGroupTuanhui(res.m_nType);
		}
	}

	void OnSaveTuanhuiResult(GameMsgBase msg)
	{
		GameMsg_S2C_SaveDanceGroupTuanhuiResult res = (GameMsg_S2C_SaveDanceGroupTuanhuiResult)msg;
		if (res.m_nErrorCode == 0)
		{
			// The badge and effect are stored only on success, but the logo button state is set
			// from the error code either way.
			MyDanceGroupData.m_MyGroupInfo.m_nBadge = res.m_nBadge;
			MyDanceGroupData.m_MyGroupInfo.m_nEffect = res.m_nEffect;
		}
		m_ChangeInfo.ChangeLogoBtnState(res.m_nErrorCode);
	}

	void OnUpgradeResult(GameMsgBase msg)
	{
		// Refreshed only when the page is shown. A hidden page re-reads its data on its next tab
		// click.
		if (m_Upgrade.gameObject.activeSelf)
		{
			m_Upgrade.InitUpgrade();
		}
	}

	/// <summary>
	/// The gift's result with the member's contribution now; the upgrade page shows the group's new counts.
	/// </summary>
	void OnContributeResult(GameMsgBase msg)
	{
		GameMsg_S2C_RequestContributeResult res = (GameMsg_S2C_RequestContributeResult)msg;
		// The tip key ends with the result code, so result 2 reads DanceGroup_ContributeResult_2.
		// The member's contribution is passed after an empty string.
		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("DanceGroup_ContributeResult_" + res.m_nResult, string.Empty, MyDanceGroupData.m_MyContribution.ToString()), null);
		if (m_Upgrade.gameObject.activeSelf)
		{
			m_Upgrade.InitUpgrade();
		}
	}

	void OnShopInfoResult(GameMsgBase msg)
	{
		m_Shop.InitShopInfo((GameMsg_S2C_DanceGroupShopGetInfoResult)msg);
	}

	void OnShopExchangeResult(GameMsgBase msg)
	{
		GameMsg_S2C_DanceGroupShopExchangeResult res = (GameMsg_S2C_DanceGroupShopExchangeResult)msg;
		if (res.m_nErrorCode == 0)
		{
			// The new contribution balance and the item's use count are stored only on success. A
			// failure shows the server's error key as a tip.
			MyDanceGroupData.m_MyContribution = res.m_nContribution;
			m_Shop.ChangeExchangeCount(res.m_nId, res.m_nUseCount);
		}
		else
		{
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(res.m_strError), null);
		}
	}

	void OnGetRecordsResult(GameMsgBase msg)
	{
		GameMsg_S2C_DanceGroupGetRecrodsResult res = (GameMsg_S2C_DanceGroupGetRecrodsResult)msg;
		// The full list replaces the stored records before the page rebuilds.
		MyDanceGroupData.SetRecords(res.m_RecordList);
		m_Record.InitRecord();
	}

	/// <summary>
	/// The answer for each application allowed or refused: a refusal of the answer is told, and the page shows
	/// the applications left.
	/// </summary>
	void OnReplyApplyResult(GameMsgBase msg)
	{
		GameMsg_S2C_ReplyRequestListEnterDanceGroupResult res = (GameMsg_S2C_ReplyRequestListEnterDanceGroupResult)msg;
		if (res.m_nResult != 0)
		{
			// Only a non-zero result shows a tip, keyed by its code.
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("DanceGroup_ReplyApplyResult_" + res.m_nResult), null);
		}
		if (m_Application.gameObject.activeSelf)
		{
			m_Application.InitApplication();
		}
	}

	void OnAddRecordNotify(GameMsgBase msg)
	{
		GameMsg_S2C_DanceGroupAddRecrodsNotify res = (GameMsg_S2C_DanceGroupAddRecrodsNotify)msg;
		// Stored even when the record page is hidden, so the record appears on the next open. A
		// shown page also gets the new record passed in.
		MyDanceGroupData.AddRecord(res.m_Record);
		if (m_Record.gameObject.activeSelf)
		{
			m_Record.InitRecord(true, res.m_Record);
		}
	}
	#endregion
}

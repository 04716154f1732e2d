/*
 * Pages through the server's dance group list six groups at a time. RequestPage asks for a window
 * that starts at an index, and OnGroupList rebuilds the rows and the page label from the reply's
 * begin index and total. Apply, cancel, leave and changes to the player's own group all answer
 * with a tip where the reply calls for one, then ask again for the current page so each row's
 * state follows the server. The create panel, the group card and the option list open over the
 * list and are closed on every show.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.DanceGroup;

/// <summary>
/// The dance group hall (UI_DanceGroupHall): the world's groups a page at a time, each with apply or
/// cancel; a tap on a group opens the option list, whose view shows the group's card. Without a group
/// the player creates one here; with one it opens its group's window or leaves the group. Back returns
/// to the window the hall was opened from (the world's building when that is the world).
/// </summary>
public class DanceGroupHallUI_Control : UIWnd
{
	private const ushort PageSize = 6;

	[SerializeField]
	private UIGrid m_GroupGrid;
	[SerializeField]
	private GameObject m_ItemPreb;
	[SerializeField]
	private UILabel m_PageLabel;
	[SerializeField]
	private GameObject m_CreateBtn;
	[SerializeField]
	private GameObject m_MyGroupBtn;
	[SerializeField]
	private GameObject m_QuitBtn;
	[SerializeField]
	private GameObject m_CreatePanel;
	[SerializeField]
	private UIInput m_InputName;
	[SerializeField]
	private UIInput m_InputIntro;
	[SerializeField]
	private DanceGroupHallUI_OptionList m_OptionList;
	[SerializeField]
	private GameObject m_GroupCard;
	[SerializeField]
	private UILabel m_CardName;
	[SerializeField]
	private UILabel m_CardLeader;
	[SerializeField]
	private UILabel m_CardMembers;
	[SerializeField]
	private UILabel m_CardIntro;

	/// <summary>
	/// The window Back returns to. It keeps its last value when a show passes no UIFlag, and it
	/// starts as the world.
	/// </summary>
	private UIFlag m_FromUI = UIFlag.UI_World;
	/// <summary>
	/// Begin index and total of the last page the server sent; the page buttons and refreshes work
	/// from these, not from the index last asked for.
	/// </summary>
	private uint m_nBeginIndex = 0;
	private uint m_nTotal = 0;
	private List<GameObject> m_Items = new List<GameObject>();

	void Start()
	{
		NetObserver.AddNetMsgProcessor((int)MsgId.MSGID_S2C_SEND_GROUP_INFO_LIST, OnGroupList);
		NetObserver.AddNetMsgProcessor((int)MsgId.MSGID_S2C_CREATE_GROUP_RESULT, OnCreateResult);
		NetObserver.AddNetMsgProcessor((int)MsgId.MSGID_S2C_REQUEST_ENTER_GROUP_RESULT, OnApplyResult);
		NetObserver.AddNetMsgProcessor((int)MsgId.MSGID_S2C_CANCEL_REQUEST_ENTER_GROUP_RESULT, OnCancelResult);
		NetObserver.AddNetMsgProcessor((int)MsgId.MSGID_S2C_EXIT_DANCE_GROUP_RESULT, OnExitResult);
		NetObserver.AddNetMsgProcessor((int)MsgId.MSGID_S2C_SEND_GROUP_INFO, OnMyGroupChanged);
		NetObserver.AddNetMsgProcessor((int)MsgId.MSGID_S2C_SEND_SIMPLE_GROUP_INFO, OnGroupCard);
	}

	public override void OnShowWnd(WndData wndData)
	{
		if (wndData != null && wndData.ExData is UIFlag)
		{
			m_FromUI = (UIFlag)wndData.ExData;
		}
		// The row template is kept inactive; each row is an active copy of it made in OnGroupList.
		m_ItemPreb.SetActive(false);
		m_CreatePanel.SetActive(false);
		m_GroupCard.SetActive(false);
		m_OptionList.HideObject();
		SetButtons();
		RequestPage(0);
		base.OnShowWnd(wndData);
	}

	private void SetButtons()
	{
		bool hasGroup = MyDanceGroupData.HasDanceGroup;
		m_CreateBtn.SetActive(!hasGroup);
		m_MyGroupBtn.SetActive(hasGroup);
		m_QuitBtn.SetActive(hasGroup);
	}

	private void RequestPage(uint beginIndex)
	{
		GameMsg_C2S_GetDanceGroupInfoList msg = new GameMsg_C2S_GetDanceGroupInfoList();
		msg.m_nBeginIndex = beginIndex;
		msg.m_nCount = PageSize;
		MainLogic.SendMsg(msg);
	}

	#region replies
	void OnGroupList(GameMsgBase msg)
	{
		GameMsg_S2C_SendDanceGroupInfoList list = (GameMsg_S2C_SendDanceGroupInfoList)msg;
		m_nBeginIndex = list.m_nBeginIndex;
		m_nTotal = list.m_nTotal;
		// The old rows go at the frame's end; out of sight at once, so the new ones are the rows shown.
		for (int i = 0; i < m_Items.Count; i++)
		{
			m_Items[i].SetActive(false);
			Destroy(m_Items[i]);
		}
		m_Items.Clear();
		for (int i = 0; i < list.m_GroupInfoList.Count; i++)
		{
			GameObject item = NGUITools.AddChild(m_GroupGrid.gameObject, m_ItemPreb);
			item.name = "m_Group" + i;
			item.SetActive(true);
			item.GetComponent<DanceGroupHallUI_GroupItem>().SetInfo(list.m_GroupInfoList[i]);
			m_Items.Add(item);
		}
		m_GroupGrid.repositionNow = true;
		// Rounds up. A total of 13 gives (13 + 5) / 6 = 3 pages, and begin index 12 shows 12 / 6 +
		// 1 = 3, so the label reads 3/3; a total of 0 reads 0/0.
		uint pages = (m_nTotal + PageSize - 1) / PageSize;
		m_PageLabel.text = (pages == 0 ? 0 : m_nBeginIndex / PageSize + 1).ToString() + "/" + pages.ToString();
	}

	void OnCreateResult(GameMsgBase msg)
	{
		GameMsg_S2C_CreateDanceGroupResult res = (GameMsg_S2C_CreateDanceGroupResult)msg;
		// 0 is success and closes the create panel; any other result picks its tip by appending
		// the code to the tip key.
		if (res.m_nResult == 0)
		{
			m_CreatePanel.SetActive(false);
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("DanceGroupHall_CreateSuc"));
		}
		else
		{
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("DanceGroupHall_CreateResult_" + res.m_nResult));
		}
	}

	void OnApplyResult(GameMsgBase msg)
	{
		GameMsg_S2C_RequestEnterDanceGroupResult res = (GameMsg_S2C_RequestEnterDanceGroupResult)msg;
		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("DanceGroupHall_ApplyResult_" + res.m_nResult));
		// The current page is asked for again so the row's apply or cancel state follows the
		// reply.
		RequestPage(m_nBeginIndex);
	}

	void OnCancelResult(GameMsgBase msg)
	{
		GameMsg_S2C_CancelRequestEnterDanceGroupResult res = (GameMsg_S2C_CancelRequestEnterDanceGroupResult)msg;
		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("DanceGroupHall_CancelResult_" + res.m_nResult));
		RequestPage(m_nBeginIndex);
	}

	/// <summary>
	/// Leaving succeeded is told in the chat (MainLogic); a refusal here.
	/// </summary>
	void OnExitResult(GameMsgBase msg)
	{
		GameMsg_S2C_ExitDanceGroupResult res = (GameMsg_S2C_ExitDanceGroupResult)msg;
		if (res.m_nResult != (ushort)ExitDanceGroupResult.EXIT_DANCEGROUP_SUCCESS)
		{
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("DanceGroupHall_ExitResult_" + res.m_nResult));
		}
		// Whether or not leaving succeeded, the buttons and the list are refreshed as they are for
		// a change of the player's own group.
		OnMyGroupChanged(msg);
	}

	/// <summary>
	/// The player's own group came or went: the buttons and the list's apply buttons follow.
	/// </summary>
	void OnMyGroupChanged(GameMsgBase msg)
	{
		// Replies that arrive while the hall is hidden are ignored; OnShowWnd sets the buttons and
		// asks for a page on every show anyway.
		if (gameObject.activeSelf)
		{
			SetButtons();
			RequestPage(m_nBeginIndex);
		}
	}

	void OnGroupCard(GameMsgBase msg)
	{
		// A card reply that arrives while the hall is hidden is dropped, so the card only opens
		// while the hall is shown.
		if (!gameObject.activeSelf)
		{
			return;
		}
		DanceGroupInfo info = ((GameMsg_S2C_SendSimpleDanceGroupInfo)msg).m_GroupInfo;
		m_GroupCard.SetActive(true);
		m_CardName.text = info.m_strGroupName;
		m_CardLeader.text = info.m_strLeaderRoleName;
		m_CardMembers.text = info.m_nMemberCount.ToString() + "/" + info.m_nMaxMemberCount.ToString();
		m_CardIntro.text = info.m_strGroupIntro;
	}
	#endregion

	#region buttons
	void OnClickPrevPage()
	{
		// The check keeps the unsigned begin index from going below 0; from begin index 3, for
		// example, no previous page is asked for.
		if (m_nBeginIndex >= PageSize)
		{
			RequestPage(m_nBeginIndex - PageSize);
		}
	}

	void OnClickNextPage()
	{
		// Asks only when a group exists past this page: with a total of 12, begin index 6 stops
		// here, since 12 is not below 12.
		if (m_nBeginIndex + PageSize < m_nTotal)
		{
			RequestPage(m_nBeginIndex + PageSize);
		}
	}

	void OnClickGroupItem(GameObject go)
	{
		DanceGroupHallUI_GroupItem item = NGUITools.FindInParents<DanceGroupHallUI_GroupItem>(go);
		if (item != null)
		{
			m_OptionList.ShowOptionList(item.transform, OptionListType.DanceGroupHallOption, item.GroupInfo);
		}
	}

	/// <summary>
	/// The option list's view: the group's card.
	/// </summary>
	void OnClickViewBtn()
	{
		// The option list's target is read before the list is hidden; the card itself opens when
		// the info reply arrives, in OnGroupCard.
		DanceGroupInfo info = m_OptionList.TargetInfo as DanceGroupInfo;
		m_OptionList.HideObject();
		if (info != null)
		{
			GameMsg_C2S_GetDanceGroupInfo msg = new GameMsg_C2S_GetDanceGroupInfo();
			msg.m_nGroupID = info.m_nGroupID;
			MainLogic.SendMsg(msg);
		}
	}

	void OnClickCardClose()
	{
		m_GroupCard.SetActive(false);
	}

	void OnClickApplyBtn(GameObject go)
	{
		DanceGroupHallUI_GroupItem item = NGUITools.FindInParents<DanceGroupHallUI_GroupItem>(go);
		if (item != null)
		{
			GameMsg_C2S_RequestEnterDanceGroup msg = new GameMsg_C2S_RequestEnterDanceGroup();
			msg.m_nGroupID = item.GroupInfo.m_nGroupID;
			MainLogic.SendMsg(msg);
		}
	}

	void OnClickCancelBtn(GameObject go)
	{
		DanceGroupHallUI_GroupItem item = NGUITools.FindInParents<DanceGroupHallUI_GroupItem>(go);
		if (item != null)
		{
			GameMsg_C2S_CancelRequestEnterDanceGroup msg = new GameMsg_C2S_CancelRequestEnterDanceGroup();
			msg.m_nGroupID = item.GroupInfo.m_nGroupID;
			MainLogic.SendMsg(msg);
		}
	}

	void OnClickCreateBtn()
	{
		m_InputName.text = string.Empty;
		m_InputIntro.text = string.Empty;
		m_CreatePanel.SetActive(true);
	}

	void OnClickCreateConfirm()
	{
		GameMsg_C2S_CreateDanceGroup msg = new GameMsg_C2S_CreateDanceGroup();
		// Only the name is trimmed; the intro is sent as typed.
		msg.m_strGroupName = m_InputName.text.Trim();
		msg.m_GroupIntro = m_InputIntro.text;
		MainLogic.SendMsg(msg);
	}

	void OnClickCreateCancel()
	{
		m_CreatePanel.SetActive(false);
	}

	void OnClickMyGroupBtn()
	{
		UIMgr.ShowUISync(UIFlag.UI_MyDanceGroup, null);
	}

	void OnClickQuitBtn()
	{
		TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("DanceGroupHall_ExitConfirm"), DoQuitGroup);
	}

	void DoQuitGroup()
	{
		MainLogic.SendMsg(new GameMsg_C2S_ExitDanceGroup());
	}

	void OnClickBackBtn()
	{
		WorldScene world = CSceneBehaviour.Current != null ? CSceneBehaviour.Current.GetComponent<WorldScene>() : null;
		// The hall leaves the building only when it was opened from the world and a world scene is
		// current; otherwise it hides and shows the stored window.
		if (world != null && m_FromUI == UIFlag.UI_World)
		{
			world.LeaveBuilding(UIID);
		}
		else
		{
			UIMgr.HideUI(UIID);
			UIMgr.ShowUISync(m_FromUI, null);
		}
	}
	#endregion
}

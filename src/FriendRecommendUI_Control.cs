using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Friend;

/// <summary>
/// The friend recommendation (UI_FriendRecommend, from the lobby): the players the server recommends
/// (FriendRecommendData, filled by MainLogic), each with an add button that opens the friend
/// application; refresh asks for others while refreshes are left. A refused refresh shows its reason.
/// </summary>
public class FriendRecommendUI_Control : UIWnd
{
	// How many players the window shows.
	private const int ShowCount = 6;

	[SerializeField]
	private UIGrid m_PlayerGrid;
	[SerializeField]
	private GameObject m_ItemPreb;
	[SerializeField]
	private UILabel m_RefreshChance;

	private List<GameObject> m_Items = new List<GameObject>();

	void Start()
	{
		NetObserver.AddNetMsgProcessor((int)MsgID.MSG_S2C_GET_RECOMMEND_FRIENDS_RESULT, OnRecommendResult);
	}

	public override void OnShowWnd(WndData wndData)
	{
		m_ItemPreb.SetActive(false);
		RequestRecommend(0);
		base.OnShowWnd(wndData);
	}

	private void RequestRecommend(byte refreshType)
	{
		GameMsg_C2S_GetRecommendFriends msg = new GameMsg_C2S_GetRecommendFriends();
		msg.m_nRefreshType = refreshType;
		msg.m_nRefreshCount = ShowCount;
		MainLogic.SendMsg(msg);
	}

	void OnRecommendResult(GameMsgBase msg)
	{
		GameMsg_S2C_GetRecommendFriendsResult res = (GameMsg_S2C_GetRecommendFriendsResult)msg;
		if (!FriendRecommendData.m_bSuccess)
		{
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("FriendRecommend_Error_" + res.m_nErrorType));
		}
		// The old rows go at the frame's end; out of sight at once, so the new ones are the rows shown.
		for (int i = 0; i < m_Items.Count; i++)
		{
			m_Items[i].SetActive(false);
			Destroy(m_Items[i]);
		}
		m_Items.Clear();
		List<PlayerInfo> players = FriendRecommendData.m_ListPlayerInfos;
		for (int i = 0; i < players.Count; i++)
		{
			GameObject item = NGUITools.AddChild(m_PlayerGrid.gameObject, m_ItemPreb);
			item.name = "m_Player" + i;
			item.SetActive(true);
			item.GetComponent<FriendRecommendUI_Item>().SetInfo(players[i]);
			m_Items.Add(item);
		}
		m_PlayerGrid.repositionNow = true;
		m_RefreshChance.text = FriendRecommendData.m_nRefreshChance.ToString();
	}

	void OnClickAddBtn(GameObject go)
	{
		FriendRecommendUI_Item item = NGUITools.FindInParents<FriendRecommendUI_Item>(go);
		if (item != null)
		{
			FriendInfo info = new FriendInfo();
			info.m_nRoleID = item.PlayerInfo.m_nRoleID;
			info.m_strRoleName = item.PlayerInfo.m_strName;
			info.m_nSex = item.PlayerInfo.m_nSex;
			info.m_bIsVIP = item.PlayerInfo.m_nVIPLevel > 0;
			info.m_nVIPLevel = item.PlayerInfo.m_nVIPLevel;
			MainLogic.RequestAddFriend(info);
		}
	}

	void OnClickRefreshBtn()
	{
		RequestRecommend(1);
	}

	void OnClickCloseBtn()
	{
		UIMgr.HideUI(UIID);
	}
}

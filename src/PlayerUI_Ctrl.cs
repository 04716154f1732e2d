using System.Collections.Generic;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Friend;
using UnityEngine;

/// <summary>
/// Result of a player search in the friend window: the players found, as a friend list of type
/// FindPlayer (with its options), or a tip that no one matched. It shows, empty, with the search page
/// (Show_FriendSearchUI), so that its list is ready when the roles found come.
/// </summary>
public class PlayerUI_Ctrl : MonoBehaviour
{
	[SerializeField]
	private FriendUI_ItemList m_ItemList;
	[SerializeField]
	private UILabel m_ResultLabel;

	void Awake()
	{
		Messenger.AddListener("Show_FriendSearchUI", OnShowSearchUI);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("Show_FriendSearchUI", OnShowSearchUI);
	}

	void OnShowSearchUI()
	{
		gameObject.SetActive(true);
		m_ResultLabel.text = string.Empty;
		m_ItemList.InitFriendList(FriendType.FindPlayer, new List<FriendInfo>());
	}

	public void InitPlayerList(List<PlayerInfo> list, string searchText)
	{
		List<FriendInfo> infos = new List<FriendInfo>();
		for (int i = 0; i < list.Count; i++)
		{
			PlayerInfo player = list[i];
			FriendInfo info = new FriendInfo();
			info.m_nRoleID = player.m_nRoleID;
			info.m_strRoleName = player.m_strName;
			info.m_nLev = player.m_nLevel;
			info.m_nSex = player.m_nSex;
			info.m_nConstellation = player.m_nConstellation;
			info.m_nVIPLevel = player.m_nVIPLevel;
			info.m_bIsVIP = player.m_nVIPLevel > 0;
			infos.Add(info);
		}
		m_ResultLabel.text = SystemTips.GetTipsContent(infos.Count > 0 ? "Friend_FindResult" : "Friend_FindNone", new string[] { string.Empty, searchText });
		m_ItemList.InitFriendList(FriendType.FindPlayer, infos);
	}

	void OnClickCloseBtn()
	{
		gameObject.SetActive(false);
	}
}

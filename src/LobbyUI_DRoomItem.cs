using System.Collections;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Lantern;
using UnityEngine;

/// <summary>
/// One room of the lobby's room list: number, name, mode, lock, state and player count. A tap
/// asks the lobby to enter it. The pattern of LiveLobbyUI_DRoomItem.
/// </summary>
public class LobbyUI_DRoomItem : MonoBehaviour
{
	[SerializeField]
	UILabel m_RoomId = null;
	[SerializeField]
	UILabel m_RoomName = null;
	[SerializeField]
	UILabel m_RoomMode = null;
	[SerializeField]
	UILabel m_PlayerCount = null;
	[SerializeField]
	UISprite m_Background = null;
	[SerializeField]
	GameObject m_Lock = null;
	[SerializeField]
	GameObject m_Playing = null;

	bool m_bValid = false;
	uint m_nRoomID = 0;
	bool m_bHasPwd = false;
	bool m_bPlaying = false;
	LobbyUI_Ctrl m_LobbyCtrl = null;

	void Start()
	{
		GlobalFunc.SetFont(gameObject);
	}

	public void SetBackgroundToRight()
	{
		Vector3 scale = m_Background.transform.localScale;
		scale.x = -Mathf.Abs(scale.x);
		m_Background.transform.localScale = scale;
	}

	public void SetControl(LobbyUI_Ctrl control)
	{
		m_LobbyCtrl = control;
	}

	/// <summary>
	/// Shows the lock and state icons again for a room UpdateRoom has set.
	/// </summary>
	public void ShowRoom()
	{
		if (m_bValid)
		{
			m_Lock.SetActive(m_bHasPwd);
			m_Playing.SetActive(m_bPlaying);
		}
	}

	public IEnumerator UpdateRoom(RoomBriefInfo roomInfo)
	{
		if (roomInfo != null)
		{
			m_bValid = true;
			m_nRoomID = roomInfo.m_nRoomID;
			m_bHasPwd = roomInfo.m_bHasPwd;
			m_bPlaying = roomInfo.m_nRoomState != 0;
			m_RoomId.text = roomInfo.m_nRoomID.ToString("D3");
			m_RoomName.text = roomInfo.m_strRoomName;
			m_RoomMode.text = SystemTips.GetTipsContent("SongMode_" + ((SongMode)roomInfo.m_nMode).ToString());
			m_PlayerCount.text = roomInfo.m_nPlayerCount.ToString();
			ShowRoom();
		}
		yield break;
	}

	public void ClearRoom()
	{
		m_bValid = false;
		m_RoomName.text = string.Empty;
	}

	void OnRoomClick()
	{
		if (m_bValid && m_LobbyCtrl != null)
		{
			m_LobbyCtrl.RequestTryEnterRoom(m_nRoomID);
		}
	}

	void OnClick()
	{
		OnRoomClick();
	}
}

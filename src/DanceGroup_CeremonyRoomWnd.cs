using UnityEngine;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;

/// <summary>
/// Window of the dance group's ceremony hall, outdoors (UI_DanceGroupCeremonyRoom): the guest list
/// (new members and old members, DanceGroup_CeremonyGuestList), kept up to date as guests come and
/// go; a tap on a guest shows its card; Back leaves the hall after a confirmation.
/// </summary>
public class DanceGroup_CeremonyRoomWnd : UIWnd
{
	[SerializeField]
	private DanceGroup_CeremonyGuestList m_GuestList = null;

	void Start()
	{
		NetObserver.AddNetMsgProcessor(CMD.CMD_NMSC_OTHER_PLAYER_ENTER_CEREMONY, OnGuestsChanged);
		NetObserver.AddNetMsgProcessor(CMD.CMD_NMSC_OTHER_PLAYER_QUIT_CEREMONY, OnGuestsChanged);
		NetObserver.AddNetMsgProcessor(CMD.CMD_REFRESH_CEREMONY_RES, OnGuestsChanged);
		NetObserver.AddNetMsgProcessor(CMD.CMD_NMSC_SYNC_X_ROOKIE, OnGuestsChanged);
	}

	public override void OnShowWnd(WndData wndData)
	{
		base.OnShowWnd(wndData);
		if (m_GuestList != null)
		{
			m_GuestList.InitGuestList();
		}
	}

	void OnGuestsChanged(GameMsgBase msg)
	{
		if (gameObject.activeSelf && m_GuestList != null)
		{
			m_GuestList.RefreshGuestList();
		}
	}

	/// <summary>
	/// A guest row's button (DanceGroup_CeremonyGuestItem targets this window).
	/// </summary>
	void OnClickGuestItem(GameObject go)
	{
		DanceGroup_CeremonyGuestItem item = go != null ? NGUITools.FindInParents<DanceGroup_CeremonyGuestItem>(go) : null;
		if (item != null && item.PlayerID != 0)
		{
			MainLogic.RequestViewInfocard(item.PlayerID);
		}
	}

	void OnClickBackBtn()
	{
		TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Room_LeaveRoom"), DoQuitCeremony);
	}

	void DoQuitCeremony()
	{
		MainGame.maingame.StartCoroutine(DanceGroupCeremonyData.QuitCeremonyRoom(0, 0));
	}
}

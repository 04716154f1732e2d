using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Room;

/// <summary>
/// Window of a live room (a VIP show room with dancers and an audience): the room's name, the
/// operator's tools (setting the four dancers in LiveRoomUI_SetPlayer, sending a dancer back to
/// the audience, opening the vote, closing the room) and the audience's vote for a dancer
/// (LiveRoomVoteUI_Ctrl). The room lives in RoomData.
/// </summary>
public class LiveRoomUI_Ctrl : UIWnd
{
	[SerializeField]
	UILabel m_RoomName = null;
	[SerializeField]
	GameObject m_OperatorTools = null;
	[SerializeField]
	LiveRoomUI_SetPlayer m_SetPlayer = null;
	[SerializeField]
	LiveRoomVoteUI_Ctrl m_VoteUI = null;

	public override void OnShowWnd(WndData wndData)
	{
		RefreshRoom();
		base.OnShowWnd(wndData);
	}

	public void RefreshRoom()
	{
		if (m_RoomName != null)
		{
			m_RoomName.text = RoomData.RoomName;
		}
		if (m_OperatorTools != null)
		{
			m_OperatorTools.SetActive(IsOperator);
		}
	}

	private static bool IsOperator
	{
		get { return RoomData.SelfRoomType == RoleRoomType.Operator; }
	}

	/// <summary>
	/// Opens the vote for that dancer (LiveRoomUI_OptionList's vote button).
	/// </summary>
	public void OnVotePlayer(RoomPlayer player)
	{
		if (player == null || m_VoteUI == null)
		{
			return;
		}
		m_VoteUI.gameObject.SetActive(true);
		m_VoteUI.ShowVote(player);
	}

	/// <summary>
	/// The operator sends that dancer back to the audience.
	/// </summary>
	public void OnKickoutPlayer(RoomPlayer player)
	{
		if (player == null || !IsOperator)
		{
			return;
		}
		GameMsg_C2S_SetDancerToAudience msg = new GameMsg_C2S_SetDancerToAudience();
		msg.mDancerRoldId = player.RoleID;
		MainLogic.SendMsg(msg);
	}

	/// <summary>
	/// The operator sets the four dancers (0 leaves a slot empty).
	/// </summary>
	public void UpdatePlayer(uint[] roleIds)
	{
		if (roleIds == null)
		{
			return;
		}
		GameMsg_C2S_UpdateLiveRoomDancer msg = new GameMsg_C2S_UpdateLiveRoomDancer();
		for (int i = 0; i < msg.mDancerRoldId.Length && i < roleIds.Length; i++)
		{
			msg.mDancerRoldId[i] = roleIds[i];
		}
		MainLogic.SendMsg(msg);
	}

	#region Buttons

	void OnClickSetPlayerBtn()
	{
		if (m_SetPlayer != null && IsOperator)
		{
			m_SetPlayer.gameObject.SetActive(true);
		}
	}

	void OnClickOpenVoteBtn()
	{
		if (IsOperator)
		{
			MainLogic.SendMsg(new GameMsg_C2S_OpenVote { m_OpenVote = !RoomData.OpenVote });
		}
	}

	void OnClickCloseRoomBtn()
	{
		if (IsOperator)
		{
			MainLogic.SendMsg(new GameMsg_C2S_CloseLiveRoom());
		}
	}

	void OnClickBackBtn()
	{
		TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Room_LeaveRoom"), DoLeaveRoom);
	}

	void DoLeaveRoom()
	{
		GameMsg_C2S_QuitLiveRoom msg = new GameMsg_C2S_QuitLiveRoom();
		msg.m_nQuitTo = (byte)RoomQuitTo.Lobby;
		MainLogic.SendMsg(msg);
	}

	#endregion
}

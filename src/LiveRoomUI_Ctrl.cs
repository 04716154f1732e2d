using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Room;

/// <summary>
/// Window of a live room (a VIP show room with dancers and an audience): the room's name, the
/// operator's tools (setting the four dancers in LiveRoomUI_SetPlayer, sending a dancer back to
/// the audience, opening the vote, closing the room) and the audience's vote for a dancer
/// (LiveRoomVoteUI_Ctrl). The room lives in RoomData. The four dancers show with the votes each
/// got in this room; a tap on a dancer opens the option list (view card, vote, send to the
/// audience, as the viewer may).
/// </summary>
public class LiveRoomUI_Ctrl : UIWnd
{
	private static LiveRoomUI_Ctrl s_LiveRoomControl = null;

	/// <summary>
	/// Null before the window is made and after it is destroyed.
	/// </summary>
	public static LiveRoomUI_Ctrl liveroomcontrol
	{
		get { return s_LiveRoomControl; }
	}

	[SerializeField]
	UILabel m_RoomName = null;
	[SerializeField]
	GameObject m_OperatorTools = null;
	[SerializeField]
	LiveRoomUI_SetPlayer m_SetPlayer = null;
	[SerializeField]
	LiveRoomVoteUI_Ctrl m_VoteUI = null;
	[SerializeField]
	LiveRoomUI_OptionList m_OptionList = null;

	/// <summary>
	/// One a dancer's place (RoomData.MaxDancer): its name, a tap on it opens the option list.
	/// </summary>
	[SerializeField]
	UILabel[] m_DancerNames = null;
	[SerializeField]
	UILabel[] m_DancerVotes = null;

	readonly Dictionary<uint, int> m_Votes = new Dictionary<uint, int>();

	public override void OnAwake()
	{
		s_LiveRoomControl = this;
	}

	public override void OnDestroyWnd()
	{
		if (s_LiveRoomControl == this)
		{
			s_LiveRoomControl = null;
		}
	}

	void Start()
	{
		NetObserver.AddNetMsgProcessor(CMD.CMD_LIVEROOM_ENTER_PLAYER, OnRoomChanged);
		NetObserver.AddNetMsgProcessor(CMD.CMD_QUIT_LIVEROOM, OnRoomChanged);
		NetObserver.AddNetMsgProcessor(CMD.CMD_LIVE_ROOM_UPDATE_DANCER, OnRoomChanged);
		// A card asked for from the room (the option list's, the vote's role view) opens on its answer.
		NetObserver.AddNetMsgProcessor(PrideLor.Client.Network.Friend.PrideLor_MsgId.ID_LD_S2C_ASK_PLAYINFO, GlobalFunc.GetOtherPlayerInfo);
	}

	public override void OnShowWnd(WndData wndData)
	{
		m_Votes.Clear();
		m_OptionList.OnHideObject();
		RefreshRoom();
		base.OnShowWnd(wndData);
	}

	void OnRoomChanged(GameMsgBase msg)
	{
		RefreshRoom();
	}

	/// <summary>
	/// Each dancer's votes in this room, as the server counts them.
	/// </summary>
	public void ShowVotes(List<DancerHotInfo> votes)
	{
		foreach (DancerHotInfo info in votes)
		{
			m_Votes[info.m_RoleId] = info.m_HotCount;
		}
		RefreshRoom();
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
		for (int pos = 0; pos < RoomData.MaxDancer && pos < m_DancerNames.Length && pos < m_DancerVotes.Length; pos++)
		{
			RoomPlayer player = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, pos);
			int votes = 0;
			if (player != null)
			{
				m_Votes.TryGetValue(player.RoleID, out votes);
			}
			m_DancerNames[pos].text = player != null ? player.RoleName : string.Empty;
			m_DancerVotes[pos].text = player != null ? votes.ToString() : string.Empty;
		}
	}

	/// <summary>
	/// A tap on a dancer's name: its options, as the viewer's place in the room allows.
	/// </summary>
	void OnClickDancer(GameObject dancer)
	{
		for (int pos = 0; pos < m_DancerNames.Length; pos++)
		{
			RoomPlayer player = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, pos);
			if (m_DancerNames[pos].gameObject == dancer && player != null)
			{
				m_OptionList.ShowOptionList(dancer.transform, player, RoomData.Me, RoomData.SelfRoomType);
			}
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
		msg.m_nQuitTo = (byte)RoomQuitTo.LiveLobby;
		MainLogic.SendMsg(msg);
	}

	#endregion
}

using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Room;
using PrideLor.Client.Network.Music;

/// <summary>
/// Window of the dance room before a match: the room's number, name and song, each dancer's name
/// and state over its stand point (InitPlayerPos), and the room's buttons: the host starts the
/// match, another dancer says it is ready; the song is chosen in UI_MusicChoose; Back leaves the
/// room for the lobby. RoomData holds the room; the room's notices refresh this window.
/// </summary>
public class RoomUI_Control : UIWnd
{
	private static RoomUI_Control s_RoomControl = null;

	/// <summary>
	/// Null before the window is made and after it is destroyed.
	/// </summary>
	public static RoomUI_Control roomcontrol
	{
		get { return s_RoomControl; }
	}

	[SerializeField]
	Camera m_UICamera = null;
	[SerializeField]
	UILabel m_RoomID = null;
	[SerializeField]
	UILabel m_RoomName = null;
	[SerializeField]
	UISprite m_RoomLock = null;
	[SerializeField]
	UILabel m_MusicName = null;
	[SerializeField]
	UILabel m_ModeName = null;
	[SerializeField]
	UILabel m_StartBtnLabel = null;
	[SerializeField]
	GameObject m_ChooseMusicBtn = null;

	/// <summary>
	/// One node a stand point (RoomData.MaxDancer), placed over the dancer standing there.
	/// </summary>
	[SerializeField]
	Transform[] m_PlayerNodes = null;
	[SerializeField]
	UILabel[] m_PlayerNames = null;
	[SerializeField]
	UILabel[] m_PlayerStates = null;
	/// <summary>
	/// Each dancer's team (none in a single room).
	/// </summary>
	[SerializeField]
	UILabel[] m_PlayerTeams = null;
	/// <summary>
	/// The invite dialog: the players that can be invited, asked of the server.
	/// </summary>
	[SerializeField]
	RoomUI_Invite m_InviteUI = null;

	public override void OnAwake()
	{
		s_RoomControl = this;
	}

	public override void OnDestroyWnd()
	{
		if (s_RoomControl == this)
		{
			s_RoomControl = null;
		}
	}

	void Start()
	{
		NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_ENTER_SUCC, OnRoomChanged);
		NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_QUIT_SUCC, OnRoomChanged);
		NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_READY_SUCC, OnRoomChanged);
		NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_MUSIC_INFOS_SUCC, OnRoomChanged);
		NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_CHANGE_STATE_SUCC, OnRoomChanged);
		NetObserver.AddNetMsgProcessor(5142, OnStartRoomFail);
		NetObserver.AddNetMsgProcessor(5137, OnQuitRoomFail);
		NetObserver.AddNetMsgProcessor(5169, OnChangeMusicFail);
		NetObserver.AddNetMsgProcessor(CMD.CMD_SWITCH_ROOMTEAM_MODE_RES, OnRoomChanged);
		NetObserver.AddNetMsgProcessor(CMD.CMD_JOIN_ROOM_TEAM_RESULT, OnRoomChanged);
		NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_UPDATE_ROLE_ROOMTEAM_INFO, OnRoomChanged);
		NetObserver.AddNetMsgProcessor(CMD.CMD_NOTIFY_UPDATE_WHOLE_ROOMTEAM_INFO, OnRoomChanged);
		NetObserver.AddNetMsgProcessor(5192, OnJoinTeamFail);
		NetObserver.AddNetMsgProcessor(5152, OnInviteFail);
		NetObserver.AddNetMsgProcessor(5154, OnInviteSuc);
		NetObserver.AddNetMsgProcessor(5155, OnInviteFail);
	}

	public override void OnShowWnd(WndData wndData)
	{
		if (m_InviteUI != null)
		{
			m_InviteUI.gameObject.SetActive(false);
		}
		RefreshRoom();
		base.OnShowWnd(wndData);
	}

	/// <summary>
	/// Places each dancer's node at its stand point's screen position (RoomScene.GetTransScreenPos).
	/// </summary>
	public void InitPlayerPos(Vector3[] screenPos)
	{
		if (screenPos == null || m_PlayerNodes == null)
		{
			return;
		}
		for (int pos = 0; pos < m_PlayerNodes.Length && pos < screenPos.Length; pos++)
		{
			Transform node = m_PlayerNodes[pos];
			if (node == null)
			{
				continue;
			}
			if (m_UICamera != null)
			{
				Vector3 world = m_UICamera.ScreenToWorldPoint(screenPos[pos]);
				world.z = node.position.z;
				node.position = world;
			}
		}
	}

	/// <summary>
	/// Shows the room as RoomData has it now.
	/// </summary>
	public void RefreshRoom()
	{
		if (m_RoomID != null)
		{
			m_RoomID.text = RoomData.RoomID.ToString("D3");
		}
		if (m_RoomName != null)
		{
			m_RoomName.text = RoomData.RoomName;
		}
		if (m_RoomLock != null)
		{
			m_RoomLock.gameObject.SetActive(RoomData.HasPwd);
		}
		if (m_MusicName != null)
		{
			CMusicInfo music = RoomData.PlayMusic == 0 ? null : CMusicInfoManager.MusicDataMgr.GetMusicByID((ushort)RoomData.PlayMusic);
			m_MusicName.text = music == null ? SystemTips.GetTipsContent("Room_Random") : music.m_strMusicName;
		}
		if (m_ModeName != null)
		{
			m_ModeName.text = SystemTips.GetTipsContent("SongMode_" + RoomData.PlaySongMode.ToString());
		}
		if (m_StartBtnLabel != null)
		{
			m_StartBtnLabel.text = SystemTips.GetTipsContent(RoomData.IsHost ? "Room_Start" : "Room_Ready");
		}
		if (m_ChooseMusicBtn != null)
		{
			m_ChooseMusicBtn.SetActive(RoomData.IsHost);
		}
		for (int pos = 0; pos < RoomData.MaxDancer; pos++)
		{
			RoomPlayer player = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, pos);
			if (m_PlayerNames != null && pos < m_PlayerNames.Length && m_PlayerNames[pos] != null)
			{
				m_PlayerNames[pos].text = player != null ? player.RoleName : string.Empty;
			}
			if (m_PlayerStates != null && pos < m_PlayerStates.Length && m_PlayerStates[pos] != null)
			{
				m_PlayerStates[pos].text = player != null ? StateText(player) : string.Empty;
			}
			if (m_PlayerTeams != null && pos < m_PlayerTeams.Length && m_PlayerTeams[pos] != null)
			{
				m_PlayerTeams[pos].text = player != null && player.TeamColor != RoomTeamColor.NONE ? SystemTips.GetTipsContent("Room_Team_" + player.TeamColor) : string.Empty;
			}
		}
	}

	private static string StateText(RoomPlayer player)
	{
		if (player.IsHost)
		{
			return SystemTips.GetTipsContent("Room_BeHost");
		}
		return player.RoleState == RoleRoomState.Ready ? SystemTips.GetTipsContent("Room_Ready") : string.Empty;
	}

	#region Buttons

	/// <summary>
	/// The host starts the match; another dancer says it is ready.
	/// </summary>
	void OnClickStartBtn()
	{
		if (RoomData.IsHost)
		{
			MainLogic.SendMsg(new GameMsg_C2S_StartRoom { m_nRoomType = (byte)RoomData.RoomType });
		}
		else
		{
			MainLogic.SendMsg(new GameMsg_C2S_ReadyRoom { m_nRoomType = (byte)RoomData.RoomType });
		}
	}

	void OnClickChooseMusicBtn()
	{
		if (RoomData.IsHost)
		{
			UIMgr.ShowUISync(UIFlag.UI_MusicChoose, null);
		}
	}

	/// <summary>
	/// Opens the invite dialog, which lists the players the server offers.
	/// </summary>
	void OnClickInviteBtn()
	{
		m_InviteUI.gameObject.SetActive(true);
		m_InviteUI.InitInvite();
	}

	/// <summary>
	/// A dancer joins the red or the blue team (which makes the room a team room), or leaves its team.
	/// </summary>
	void OnClickRedTeamBtn()
	{
		JoinTeam(RoomTeamColor.RED);
	}

	void OnClickBlueTeamBtn()
	{
		JoinTeam(RoomTeamColor.BLUE);
	}

	void OnClickNoTeamBtn()
	{
		JoinTeam(RoomTeamColor.NONE);
	}

	private void JoinTeam(RoomTeamColor color)
	{
		MainLogic.SendMsg(new GameMsg_C2S_JoinRoomTeam { m_TeamType = (byte)color });
	}

	void OnClickBackBtn()
	{
		TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Room_LeaveRoom"), DoLeaveRoom);
	}

	void DoLeaveRoom()
	{
		GameMsg_C2S_QuitRoom quit = new GameMsg_C2S_QuitRoom();
		quit.m_nQuitTo = (byte)RoomQuitTo.Lobby;
		MainLogic.SendMsg(quit);
	}

	void OnClickBagBtn()
	{
		UIMgr.ShowUISync(UIFlag.UI_ItemBag, UIID, UIID);
	}

	void OnClickMallBtn()
	{
		UIMgr.ShowUISync(UIFlag.UI_Mall, UIID, UIID);
	}

	#endregion

	#region Answers

	void OnRoomChanged(GameMsgBase msg)
	{
		if (gameObject.activeSelf)
		{
			RefreshRoom();
		}
	}

	void OnStartRoomFail(GameMsgBase msg)
	{
		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Room_StartFail"));
	}

	void OnQuitRoomFail(GameMsgBase msg)
	{
		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Room_QuitFail"));
	}

	void OnJoinTeamFail(GameMsgBase msg)
	{
		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Room_JoinTeamFail"));
	}

	void OnInviteSuc(GameMsgBase msg)
	{
		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Room_InviteSuc"));
	}

	void OnInviteFail(GameMsgBase msg)
	{
		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Room_InviteNone"));
	}

	void OnChangeMusicFail(GameMsgBase msg)
	{
		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Room_ChangeMusicFail"));
	}

	#endregion
}

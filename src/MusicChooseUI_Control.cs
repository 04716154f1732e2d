using System.Collections;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Room;
using UnityEngine;

/// <summary>
/// The room's song choosing window: mode, level, song (0 is a random song) and scene, starting
/// from what the room plays now. Confirm asks the server to change the room's music.
/// </summary>
public class MusicChooseUI_Control : UIWnd
{
	[SerializeField]
	private MusicChooseUI_SongGrid m_SongGrid;
	[SerializeField]
	private MusicChooseUI_SceneList m_SceneList;
	[SerializeField]
	private Camera m_MainCamera;
	[SerializeField]
	private UILabel m_ModeLabel;
	[SerializeField]
	private UILabel m_LevelLabel;

	/// <summary>
	/// The song chosen so far; 0 is a random song.
	/// </summary>
	public int mTempSong = 0;

	private SongMode m_Mode = SongMode.Taiko;
	private SongLevel m_Level = SongLevel.Easy;
	private int m_nScene = 0;

	public Camera MainCamera
	{
		get { return m_MainCamera; }
	}

	public override void OnShowWnd(WndData wndData)
	{
		base.OnShowWnd(wndData);
		mTempSong = RoomData.PlayMusic;
		if (RoomData.PlaySongMode != SongMode.None)
		{
			m_Mode = RoomData.PlaySongMode;
		}
		if (RoomData.ChoosedSongLevel != SongLevel.None)
		{
			m_Level = RoomData.ChoosedSongLevel;
		}
		m_nScene = RoomData.PlayScene;
		StartCoroutine(RefreshSongsAfterStart());
		m_SceneList.SelectScene(m_nScene);
	}

	/// <summary>
	/// The song grid hands its items this window in its Start: on the window's first show the songs are laid
	/// out a frame later, once it has started.
	/// </summary>
	private IEnumerator RefreshSongsAfterStart()
	{
		yield return null;
		RefreshSongs();
	}

	public override void OnHideWnd()
	{
		m_SceneList.RevertSceneList();
		base.OnHideWnd();
	}

	private void RefreshSongs()
	{
		m_ModeLabel.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("SongMode_" + m_Mode.ToString());
		m_LevelLabel.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("SongLevel_" + m_Level.ToString());
		m_SongGrid.ResetSongList(mTempSong, m_Mode, m_Level);
	}

	/// <summary>
	/// A song item's button (MusicChooseUI_SongItem) was tapped.
	/// </summary>
	void OnSongClick(GameObject go)
	{
		MusicChooseUI_SongItem item = go.GetComponent<MusicChooseUI_SongItem>();
		if (item == null)
		{
			item = NGUITools.FindInParents<MusicChooseUI_SongItem>(go);
		}
		if (item != null)
		{
			mTempSong = item.ID;
		}
	}

	void OnSceneClick(MusicChooseUI_SceneItem item)
	{
		m_nScene = item.SceneID;
		m_SceneList.SelectScene(m_nScene);
		m_SceneList.CheckScene(m_nScene);
	}

	/// <summary>
	/// A mode button tapped: each is named after its SongMode.
	/// </summary>
	void OnChooseMode(GameObject button)
	{
		m_Mode = (SongMode)System.Enum.Parse(typeof(SongMode), button.name);
		mTempSong = 0;
		RefreshSongs();
	}

	/// <summary>
	/// A level button tapped: each is named after its SongLevel.
	/// </summary>
	void OnChooseLevel(GameObject button)
	{
		m_Level = (SongLevel)System.Enum.Parse(typeof(SongLevel), button.name);
		RefreshSongs();
	}

	void OnClickConfirmBtn()
	{
		GameMsg_C2S_ChangeMusicInfo msg = new GameMsg_C2S_ChangeMusicInfo();
		msg.m_nRoomType = (byte)RoomData.RoomType;
		msg.m_nScene = (byte)m_nScene;
		msg.m_nMusic = (short)mTempSong;
		msg.m_nMode = (byte)m_Mode;
		msg.m_nLevel = (byte)m_Level;
		MainLogic.SendMsg(msg);
		UIMgr.HideUI(UIID);
	}

	void OnClickCloseBtn()
	{
		UIMgr.HideUI(UIID);
	}
}

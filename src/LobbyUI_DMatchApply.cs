using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using UnityEngine;

/// <summary>
/// The quick-match dialog of the lobby: the mode chosen from its mode list, and the apply button
/// that asks the lobby to match in that mode.
/// </summary>
public class LobbyUI_DMatchApply : MonoBehaviour
{
	[SerializeField]
	LobbyUI_Ctrl m_LobbyCtrl = null;
	[SerializeField]
	UILabel m_ModeLabel = null;
	[SerializeField]
	LobbyUI_DMatchModeList m_ModeList = null;

	SongMode m_CurMode = SongMode.None;

	public SongMode Mode
	{
		get { return m_CurMode; }
	}

	public string ModeName
	{
		get { return m_ModeLabel.text; }
	}

	public void PrepareMatchApply()
	{
		ChooseMode(SongMode.None);
	}

	public void ChooseMode(SongMode mode)
	{
		m_CurMode = mode;
		m_ModeLabel.text = SystemTips.GetTipsContent("SongMode_" + mode.ToString());
		m_ModeList.SetPanelState(false);
	}

	/// <summary>
	/// A mode button sends the SongMode number.
	/// </summary>
	void OnChooseMode(int mode)
	{
		ChooseMode((SongMode)mode);
	}

	void OnClickModeList()
	{
		m_ModeList.SetPanelState(true);
	}

	void OnApplyClickEvent()
	{
		gameObject.SetActive(false);
		m_ModeList.SetPanelState(false);
		m_LobbyCtrl.RequestApplyMatch(m_CurMode);
	}

	void OnCloseClickEvent()
	{
		gameObject.SetActive(false);
		m_ModeList.SetPanelState(false);
	}
}

using UnityEngine;

/// <summary>
/// Shown while the lobby waits for a match: the mode chosen and the seconds waited. Cancel asks
/// the lobby to stop matching.
/// </summary>
public class LobbyUI_DMatchWait : MonoBehaviour
{
	[SerializeField]
	LobbyUI_Ctrl m_LobbyCtrl = null;
	[SerializeField]
	UILabel m_ModeLabel = null;
	[SerializeField]
	UILabel m_TimeLabel = null;

	float m_fWaitTime = 0f;

	void OnEnable()
	{
		m_fWaitTime = 0f;
	}

	void Update()
	{
		m_fWaitTime += Time.deltaTime;
		m_TimeLabel.text = ((int)m_fWaitTime).ToString();
	}

	public void SetChoosedMode(string modeName)
	{
		m_ModeLabel.text = modeName;
	}

	void OnCancelClickEvent()
	{
		m_LobbyCtrl.RequestCancelMatch();
		gameObject.SetActive(false);
	}
}

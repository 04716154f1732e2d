using UnityEngine;

/// <summary>
/// Shown while the live lobby waits to join an audition: the seconds waited. Cancel asks the
/// lobby to leave the queue.
/// </summary>
public class LiveLobbyUI_MatchWait : MonoBehaviour
{
	[SerializeField]
	LiveLobbyUI_Ctrl m_LobbyCtrl = null;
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

	public void CloseUI()
	{
		gameObject.SetActive(false);
	}

	void OnCancelClickEvent()
	{
		m_LobbyCtrl.RequestCancelMatch();
		CloseUI();
	}
}

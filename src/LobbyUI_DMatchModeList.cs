using UnityEngine;

/// <summary>
/// The drop-down of song modes under the lobby's match and find dialogs.
/// </summary>
public class LobbyUI_DMatchModeList : MonoBehaviour
{
	[SerializeField]
	GameObject m_Panel = null;

	public void SetPanelState(bool isShow)
	{
		m_Panel.SetActive(isShow);
	}
}

using UnityEngine;

/// <summary>
/// The emotion panel beside the chat input; IsShow opens and closes it.
/// </summary>
public class ChatUI_MotionCtrl : MonoBehaviour
{
	[SerializeField]
	private GameObject m_MotionPanel;

	public bool IsShow
	{
		get { return m_MotionPanel.activeSelf; }
		set { m_MotionPanel.SetActive(value); }
	}
}

using UnityEngine;

/// <summary>
/// The scrolling announcement over the screen (the horn messages that run across it). Windows that
/// want the whole screen (photo taking, the bless card) hide it and show it again after; it lives
/// for the whole run.
/// </summary>
public class ChatUI_ScrollAnCtrl : MonoBehaviour
{
	[SerializeField]
	private GameObject m_ScrollRoot = null;

	private static ChatUI_ScrollAnCtrl s_Instance = null;

	public static ChatUI_ScrollAnCtrl Instance
	{
		get
		{
			if (s_Instance == null)
			{
				GameObject go = new GameObject("ChatUI_ScrollAnCtrl");
				DontDestroyOnLoad(go);
				s_Instance = go.AddComponent<ChatUI_ScrollAnCtrl>();
			}
			return s_Instance;
		}
	}

	private bool m_bShow = true;

	void Awake()
	{
		if (s_Instance == null)
		{
			s_Instance = this;
		}
	}

	void OnDestroy()
	{
		if (s_Instance == this)
		{
			s_Instance = null;
		}
	}

	public void ShowScorllAn(bool show)
	{
		m_bShow = show;
		if (m_ScrollRoot != null)
		{
			m_ScrollRoot.SetActive(show);
		}
	}
}

using System.Collections;
using UnityEngine;

/// <summary>
/// The cover shown while the game changes scene: ShowSwitching raises it (over m_FadeTime
/// seconds) and ends once it covers the screen; HideSwitching takes it away. It lives for the
/// whole run.
/// </summary>
public class SwitchingControl : MonoBehaviour
{
	private static SwitchingControl s_SwitchingControl = null;

	[SerializeField]
	private float m_FadeTime = 0.3f;

	void Awake()
	{
		s_SwitchingControl = this;
		DontDestroyOnLoad(gameObject);
		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		if (s_SwitchingControl == this)
		{
			s_SwitchingControl = null;
		}
	}

	/// <summary>
	/// Does nothing when no cover exists.
	/// </summary>
	public static IEnumerator ShowSwitching()
	{
		if (s_SwitchingControl == null)
		{
			yield break;
		}
		s_SwitchingControl.gameObject.SetActive(true);
		float endTime = Time.realtimeSinceStartup + s_SwitchingControl.m_FadeTime;
		while (Time.realtimeSinceStartup < endTime)
		{
			yield return null;
		}
	}

	public static void HideSwitching()
	{
		if (s_SwitchingControl != null)
		{
			s_SwitchingControl.gameObject.SetActive(false);
		}
	}
}

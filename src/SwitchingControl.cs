using System;
using System.Collections;
using System.Collections.Generic;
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

	// Callbacks waiting for the current cover's fade to end (see AttachWaitEnd).
	private static readonly List<Action> s_WaitEndCallbacks = new List<Action>();
	private static bool s_Waiting = false;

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
			s_Waiting = false;
			RunWaitEnd();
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
		s_Waiting = true;
		float endTime = Time.realtimeSinceStartup + s_SwitchingControl.m_FadeTime;
		while (Time.realtimeSinceStartup < endTime)
		{
			yield return null;
		}
		s_Waiting = false;
		RunWaitEnd();
	}

	/// <summary>
	/// Runs the callback once the cover's current wait has ended; at once when no cover is
	/// fading in.
	/// </summary>
	public static void AttachWaitEnd(Action callback)
	{
		if (callback == null)
		{
			return;
		}
		if (!s_Waiting || s_SwitchingControl == null)
		{
			callback();
			return;
		}
		s_WaitEndCallbacks.Add(callback);
	}

	private static void RunWaitEnd()
	{
		Action[] callbacks = s_WaitEndCallbacks.ToArray();
		s_WaitEndCallbacks.Clear();
		foreach (Action callback in callbacks)
		{
			callback();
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

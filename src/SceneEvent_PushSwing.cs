/*
 * Drives the swing object in the scene. On Awake it finds the push-swing event item and starts its
 * default clip looping on layer 1. It also adds an audio source, takes the first child particle
 * system whose name contains "qiuqian", and collects keys and buttons from the scene item map.
 * OnPushSwing plays a one-shot clip on layer 3 over that loop. Update watches the one-shot clip
 * and, once it stops, resets the buttons, stops the effect and clears the running state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Amusement;

public class SceneEvent_PushSwing : MonoBehaviour
{
	private const string SWING_ANI1 = "QIUQIAN01";
	private const string SWING_ANI2 = "QIUQIAN02";

	[SerializeField]
	private Animation m_SwingAni;

	/// <summary>
	/// The default clip is the looping one; the current clip is the one-shot push clip and stays
	/// empty while none is running.
	/// </summary>
	private string m_DefClipName = string.Empty;
	private string m_CurClipName = string.Empty;

	private bool m_IsRunning;

	private AudioSource m_SwingAudio;

	private MusicLoader m_MusicLoader;

	/// <summary>
	/// Keys of scene items with DeviceID 5; a key equal to AmusementData.m_MeItemIndex means the
	/// local player is one of these items.
	/// </summary>
	private List<int> m_RelatedItemIndex = new List<int>();

	private ParticleSystem m_SwingEffect;

	private List<UIButtonMessage> m_SwingBtn = new List<UIButtonMessage>();

	public void OnPushSwing(AmusementEventParam_PushSwing param)
	{
		if (m_SwingAni != null)
		{
			ChangeAnimation(param.m_PowerLev, param.m_Duration);
		}
	}

	private void Awake()
	{
		SceneEventItem sceneEvent = CSceneBehaviour.Current.GetSceneEventItemByID((int)PrideLor.Client.Common.AmusementEvent.PushSwing);
		if (sceneEvent != null)
		{
			m_DefClipName = SWING_ANI1;

			m_SwingAni = sceneEvent.gameObject.GetComponent<Animation>();
			// Setting up the loop needs the clip to exist; without it the object still gets its
			// audio source, effect and item lists.
			if (m_SwingAni != null && m_SwingAni.GetClip(m_DefClipName) != null)
			{
				m_SwingAni[m_DefClipName].wrapMode = WrapMode.Loop;
				m_SwingAni[m_DefClipName].layer = 1;
				m_SwingAni[m_DefClipName].weight = 1.0f;
				m_SwingAni.CrossFade(m_DefClipName);
			}

			m_SwingAudio = sceneEvent.gameObject.AddComponent<AudioSource>();
			m_SwingAudio.hideFlags = HideFlags.HideAndDontSave;
			m_SwingAudio.volume = 1.0f;
			m_SwingAudio.pitch = 1.0f;
		
			ParticleSystem[] particles = sceneEvent.gameObject.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem particle in particles)
			{
				if (particle.transform.name.Contains("qiuqian"))
				{
					m_SwingEffect = particle;
					break;
				}
			}

			Dictionary<int, SceneItem> sceneItmeMap = CSceneBehaviour.Current.GetSceneItemMap();
			foreach (KeyValuePair<int, SceneItem> kvp in sceneItmeMap)
			{
				// Each item lands in at most one list: DeviceID 5 items are recorded by key, and
				// DeviceID 6 items only when they carry a UIButtonMessage.
				if (kvp.Value.DeviceID == 5)
				{
					m_RelatedItemIndex.Add(kvp.Key);
					continue;
				}

				if (kvp.Value.DeviceID == 6)
				{
					UIButtonMessage uiBtn = kvp.Value.gameObject.GetComponent<UIButtonMessage>();
					if (uiBtn != null)
					{
						m_SwingBtn.Add(uiBtn);
						continue;
					}
				}
			}
		}
	}

	private void Update()
	{
		if (m_IsRunning)
		{
			if (m_SwingAni.GetClip(m_CurClipName) != null)
			{
				// A Once-wrapped clip stops by itself at its end, so IsPlaying turns false. The
				// buttons' message name is then set to OnClickItem, and the push clip is stopped
				// so the layer-1 loop shows alone again.
				if (!m_SwingAni.IsPlaying(m_CurClipName))
				{
					foreach (UIButtonMessage btn in m_SwingBtn)
					{
						btn.functionName = "OnClickItem";
					}

					if (m_SwingEffect != null)
					{
						m_SwingEffect.Stop();
					}

					m_SwingAni.Stop(m_CurClipName);
					m_IsRunning = false;
					m_CurClipName = string.Empty;
				}
			}
		}
	}

	private bool NeedPlayMusic()
	{
		bool isNeed = false;

		foreach (int index in m_RelatedItemIndex)
		{
			if (index == AmusementData.m_MeItemIndex)
			{
				isNeed = true;
				break;
			}
		}

		return isNeed;
	}

	private void ChangeAnimation(byte powerLev, float duration)
	{
		string clipName = string.Empty;
		// Only power level 1 maps to a clip; any other level leaves clipName empty and the push is
		// ignored.
		if (powerLev == 1)
		{
			clipName = SWING_ANI2;
		}

		if (!string.IsNullOrEmpty(clipName))
		{
			if (m_SwingAni.GetClip(clipName) != null)
			{
				// duration is used as the start offset into the clip, so it must be below the clip
				// length. For a 3-second clip, duration 1 starts at 1s and plays the last 2
				// seconds; duration 3 or more starts nothing.
				if (duration < m_SwingAni[clipName].length)
				{
					if (m_SwingEffect != null)
					{
						m_SwingEffect.Play();
					}

					m_SwingAni.Rewind(clipName);
					m_SwingAni[clipName].time = duration;
					m_SwingAni[clipName].wrapMode = WrapMode.Once;
					// Layer 3 outranks the default loop on layer 1, so the push covers the loop
					// until it ends.
					m_SwingAni[clipName].layer = 3;
					m_SwingAni[clipName].weight = 1.0f;
					m_SwingAni.Play(clipName);

					m_IsRunning = true;
					m_CurClipName = clipName;
				}
			}
		}
	}

	private IEnumerator PlayMusic(string music)
	{
		if (!string.IsNullOrEmpty(music))
		{
			m_MusicLoader = new MusicLoader(music);
			// The loader's iterator is stepped once per frame; the clip is then polled until ready
			// before it is assigned and played.
			IEnumerator itor = m_MusicLoader.LoadMusic(false);
			while (itor.MoveNext())
			{
				yield return null;
			}

			if (m_MusicLoader != null)
			{
				while (!m_MusicLoader.audioClip.isReadyToPlay)
				{
					yield return null;
				}

				m_SwingAudio.clip = m_MusicLoader.audioClip;
				m_SwingAudio.Play();
			}
			else
			{
				ReleaseMusic();
			}
		}
	}

	/// <summary>
	/// Every step checks for null, so a second call, such as from OnDestroy after an earlier
	/// release, does nothing more.
	/// </summary>
	private void ReleaseMusic()
	{
		if (m_SwingAudio != null)
		{
			m_SwingAudio.Stop();
			if (m_MusicLoader != null)
			{
				m_MusicLoader.Realease();
				m_MusicLoader = null;
			}

			if (m_SwingAudio.clip != null)
			{
				Destroy(m_SwingAudio.clip);
				m_SwingAudio.clip = null;
			}
		}
	}

	private void OnDestroy()
	{
		ReleaseMusic();
	}
}

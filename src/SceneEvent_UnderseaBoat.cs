/*
 * Runs a boat that travels between two docks. OnUnderseaBoat stores the target dock, and
 * StartAnimation picks the trip clip and FSM event for it, disables the boat's buttons and starts
 * the clip at an offset. Update then follows the clip and switches the on-device UI and the FSM's
 * needchangefog flag as the local player boards or leaves. When the clip stops, Update re-enables
 * the buttons and makes the stored target the current dock. GetCurrentDockTran maps the current
 * dock to a stand point.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Amusement;

public class SceneEvent_UnderseaBoat : MonoBehaviour
{
	private Animation m_UnderseaBoatAni;
	private UIButtonMessage[] m_UnderseaBoatBtn;

	private bool m_IsRunning;

	private List<int> m_RelatedItemIndex = new List<int>();
	private bool m_IsOnDevice = false;

	private PlayMakerFSM m_UnderseaBoatFsm;
	/// <summary>
	/// m_TempDock holds the requested destination and becomes m_CurDock only when Update sees the
	/// trip clip stop, so during a trip m_CurDock is still the departure dock.
	/// </summary>
	private byte m_TempDock = 0;
	private byte m_CurDock = 0;

	public void OnUnderseaBoat(AmusementEventParam_UnderseaBoat param)
	{
		if (m_UnderseaBoatAni != null && m_UnderseaBoatFsm != null)
		{
			m_TempDock = param.m_DesDock;
			StartAnimation(param.m_DesDock, param.m_Duration);
		}
	}

	public Transform GetCurrentDockTran()
	{
		Transform tranDock = null;

		// Dock 0 maps to point 1 and dock 1 to point 2 of the first stand-position set.
		int index = m_CurDock + 1;
		tranDock = CSceneBehaviour.Current.StandPlayerPosition[0].m_PlayerPosition[index];

		return tranDock;
	}

	private void Awake()
	{
		SceneEventItem sceneEvent = CSceneBehaviour.Current.GetSceneEventItemByID((int)PrideLor.Client.Common.AmusementEvent.UnderseaBoat);
		if (sceneEvent != null)
		{
			m_UnderseaBoatAni = sceneEvent.gameObject.GetComponent<Animation>();
			if (m_UnderseaBoatAni != null)
			{
				m_UnderseaBoatAni.Stop();
			}
			m_UnderseaBoatFsm = sceneEvent.gameObject.GetComponent<PlayMakerFSM>();
			m_UnderseaBoatBtn = sceneEvent.gameObject.GetComponentsInChildren<UIButtonMessage>();
			// Every SceneItem under the event object counts as a place on the boat; their indices
			// are what IsSelfOnDevice compares against.
			SceneItem[] relatedItems = sceneEvent.gameObject.GetComponentsInChildren<SceneItem>();
			foreach (SceneItem item in relatedItems)
			{
				m_RelatedItemIndex.Add(item.ItemIndex);
			}
		}
	}

	private void Update()
	{
		if (m_IsRunning)
		{
			// A stopped clip ends the trip: a local player on the boat is set off it, the buttons
			// come back, and the destination becomes the current dock.
			if (!m_UnderseaBoatAni.isPlaying)
			{
				// animation finish
				if (IsSelfOnDevice())
				{
					m_IsOnDevice = false;

					if (AmusementUI_Control.amusementcontrol != null)
					{
						AmusementUI_Control.amusementcontrol.ChangeOnDeviceUI(true);
					}
					if(m_UnderseaBoatFsm != null)
					{
						FsmBool fsmBool = m_UnderseaBoatFsm.FsmVariables.GetFsmBool("needchangefog");
						fsmBool.Value = false;
					}
				}

				foreach (UIButtonMessage btn in m_UnderseaBoatBtn)
				{
					btn.enabled = true;
				}

				m_CurDock = m_TempDock;
				m_IsRunning = false;
			}
			else
			{
				// While the clip plays, m_IsOnDevice keeps the last seen state, so the UI and fog
				// flag change only when the player boards or leaves, not on every frame.
				if (!m_IsOnDevice && IsSelfOnDevice())
				{
					m_IsOnDevice = true;

					if (AmusementUI_Control.amusementcontrol != null)
					{
						AmusementUI_Control.amusementcontrol.ChangeOnDeviceUI(false);
					}
					if (m_UnderseaBoatFsm != null)
					{
						FsmBool fsmBool = m_UnderseaBoatFsm.FsmVariables.GetFsmBool("needchangefog");
						fsmBool.Value = true;
					}
				}

				if (m_IsOnDevice && !IsSelfOnDevice())
				{
					m_IsOnDevice = false;

					if (AmusementUI_Control.amusementcontrol != null)
					{
						AmusementUI_Control.amusementcontrol.ChangeOnDeviceUI(true);
					}

					if (m_UnderseaBoatFsm != null)
					{
						FsmBool fsmBool = m_UnderseaBoatFsm.FsmVariables.GetFsmBool("needchangefog");
						fsmBool.Value = false;

						// m_CurDock still holds the departure dock here, so the event chosen
						// follows where the trip started.
						if (m_CurDock == 0)
						{
							m_UnderseaBoatFsm.SendEvent("leftocean");
						}
						else if (m_CurDock == 1)
						{
							m_UnderseaBoatFsm.SendEvent("o2000");
						}
					}
				}
			}
		}
	}

	private bool IsSelfOnDevice()
	{
		bool isOnDevice = false;

		foreach (int index in m_RelatedItemIndex)
		{
			if (index == AmusementData.m_MeItemIndex)
			{
				isOnDevice = true;
				break;
			}
		}

		return isOnDevice;
	}

	private void StartAnimation(byte desDock, float duration)
	{
		string aniClipName = string.Empty;
		string fsmEvent = string.Empty;

		// Only docks 0 and 1 are known; any other value leaves both names empty and nothing
		// starts.
		if (desDock == 0)
		{
			aniClipName = "b_to_a";
			fsmEvent = "b";
		}
		else if (desDock == 1)
		{
			aniClipName = "a_to_b";
			fsmEvent = "a";
		}

		if (!string.IsNullOrEmpty(fsmEvent))
		{
			if (!string.IsNullOrEmpty(aniClipName))
			{
				if (m_UnderseaBoatAni.GetClip(aniClipName) != null)
				{
					if (IsSelfOnDevice())
					{
						m_IsOnDevice = true;

						if (AmusementUI_Control.amusementcontrol != null)
						{
							AmusementUI_Control.amusementcontrol.ChangeOnDeviceUI(false);
						}

						FsmBool fsmBool = m_UnderseaBoatFsm.FsmVariables.GetFsmBool("needchangefog");
						fsmBool.Value = true;
					}

					foreach (UIButtonMessage btn in m_UnderseaBoatBtn)
					{
						btn.enabled = false;
					}

					// The FSM event goes out before the clip starts, whether or not the local
					// player is aboard.
					m_UnderseaBoatFsm.SendEvent(fsmEvent);

					// With a negative duration the clip is not started. m_IsRunning is
					// still set, so Update finishes the trip on its next check as soon as nothing
					// is playing.
					if (duration >= 0.0f)
					{
						// The offset is clamped to the clip length: with a 4-second clip, duration
						// 6 becomes 4, so the clip starts at its end.
						if (duration >= m_UnderseaBoatAni[aniClipName].length)
						{
							duration = m_UnderseaBoatAni[aniClipName].length;
						}

						m_UnderseaBoatAni.Rewind(aniClipName);
						m_UnderseaBoatAni[aniClipName].time = duration;
						m_UnderseaBoatAni[aniClipName].wrapMode = WrapMode.Once;
						m_UnderseaBoatAni[aniClipName].layer = 3;
						m_UnderseaBoatAni[aniClipName].weight = 1.0f;

						m_UnderseaBoatAni.Play(aniClipName);
					}

					m_IsRunning = true;
				}
			}
		}
	}
}

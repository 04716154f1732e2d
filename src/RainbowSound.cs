/*
 * Plays match sounds on two audio sources it adds at start: one for countdown and show-time cues,
 * one for beat results and combo-level clips.
 */
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Room;

public class RainbowSound : MonoBehaviour
{
	[SerializeField]
	private AudioClip m_ReadyClip;
	
	[SerializeField]
	private AudioClip m_GoClip;
	
	[SerializeField]
	private AudioClip[] m_BeatClip;
	
	[SerializeField]
	private AudioClip[] m_ComboClip;
	
	[SerializeField]
	private AudioClip m_ShowTime;
	
	private AudioSource mRoundAudio;
	
	private AudioSource mBeatAudio;
	
	private ContinuousBeatBonus m_BeatBouns = ContinuousBeatBonus.None;
	
	void Start()
	{
		// HideAndDontSave keeps the added sources hidden and out of saved scenes.
		mRoundAudio = gameObject.AddComponent<AudioSource>();
		mRoundAudio.hideFlags = HideFlags.HideAndDontSave;
		
		mBeatAudio = gameObject.AddComponent<AudioSource>();
		mBeatAudio.hideFlags = HideFlags.HideAndDontSave;
	}
	
	private void OnStartCountDown(TimeLineElement tle)
	{
		// Parameter 0 holds the countdown state; other states play nothing.
		MatchCountDown state = (MatchCountDown)tle.GetParamByIndex(0);
		if (state == MatchCountDown.Ready)
		{
			mRoundAudio.PlayOneShot(m_ReadyClip);
		}
		else if (state == MatchCountDown.Go)
		{
			mRoundAudio.PlayOneShot(m_GoClip);
		}
	}
	
	private void OnBeatCombo(int comboCount)
	{
		ContinuousBeatBonus combo = RainbowMatch.CalcComboBonus(comboCount);
		// Plays only on a change to a non-None level; a drop to None is not stored, so regaining
		// the last played level stays silent. The clip index is the level's integer value minus
		// one.
		if(combo > ContinuousBeatBonus.None && m_BeatBouns != combo)
		{
			m_BeatBouns = combo;
			int clipIndex = (int)combo - 1;
			if(clipIndex < m_ComboClip.Length && m_ComboClip[clipIndex] != null)
			{
				mBeatAudio.PlayOneShot(m_ComboClip[clipIndex]);
			}
		}
	}
	
	public void OnBeatResult(BeatResultRank rank, RainbowBallType ballType)
	{
		// Miss uses slot 3, Red, Yellow and Blue slot 0, RB, RY and YB slot 1, any other type slot
		// 2, so m_BeatClip needs four entries.
		if (rank == BeatResultRank.Miss)
		{
			mBeatAudio.PlayOneShot(m_BeatClip[3]);
		}
		else if (ballType == RainbowBallType.Red || ballType == RainbowBallType.Yellow || ballType == RainbowBallType.Blue)
		{
			mBeatAudio.PlayOneShot(m_BeatClip[0]);
		}
		else if (ballType == RainbowBallType.RB || ballType == RainbowBallType.RY || ballType == RainbowBallType.YB)
		{
			mBeatAudio.PlayOneShot(m_BeatClip[1]);
		}
		else
		{
			mBeatAudio.PlayOneShot(m_BeatClip[2]);
		}
	}
	
	private void OnShowTimeBegin(TimeLineElement tle)
	{
		if (m_ShowTime != null)
		{
			mRoundAudio.PlayOneShot(m_ShowTime);
		}
	}
}

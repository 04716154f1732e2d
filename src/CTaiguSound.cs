/*
 * Plays match audio cues through two AudioSources that Start adds: one for round cues (countdown
 * ready/go, show time) and one for beat feedback (hit, miss, combo). The handlers expect Start to
 * have run first, because both sources stay null until then.
 */
using UnityEngine;

public class CTaiguSound : MonoBehaviour{

	[SerializeField]AudioClip m_ReadyClip;
	[SerializeField]AudioClip m_GoClip;

	[SerializeField] AudioClip[]     m_BeatClip;
	[SerializeField] AudioClip[]     m_ComboClip;
	[SerializeField] AudioClip m_ShowTime;
   
	AudioSource mRoundAudio = null;
	AudioSource mBeatAudio = null;
	void Start(){
		mRoundAudio = gameObject.AddComponent<AudioSource>();
		mRoundAudio.hideFlags = HideFlags.HideAndDontSave;

		mBeatAudio = gameObject.AddComponent<AudioSource>();
		mBeatAudio.hideFlags = HideFlags.HideAndDontSave;
	}

	void OnStartCountDown( TimeLineElement tle)
	{
		MatchCountDown count = (MatchCountDown)tle.GetParamByIndex(0);
		if (count == MatchCountDown.Ready)
		{
			this.mRoundAudio.PlayOneShot(this.m_ReadyClip);
		}
		else if (count == MatchCountDown.Go)
		{
			this.mRoundAudio.PlayOneShot(this.m_GoClip);
		}
	}

	void OnBeatCombo( int comboCount)
	{
		ContinuousBeatBonus continuousBeatBonus = CTaiguMatch.CalcuTaiguComboStep(comboCount);
		if (continuousBeatBonus > ContinuousBeatBonus.Lv1)
		{
			// The combo level's integer value minus one picks the clip slot, and levels at or
			// below Lv1 play nothing.
			int index = ((int)continuousBeatBonus) - 1;
			if (this.m_ComboClip[index] != null)
			{
				this.mBeatAudio.PlayOneShot(this.m_ComboClip[index]);
			}
		}
	}

	void OnBeatResult( BeatResultRank rank)
	{
		// Slot 1 of m_BeatClip is the miss sound and slot 0 serves every other rank.
		if (rank == BeatResultRank.Miss)
		{
			this.mBeatAudio.PlayOneShot(this.m_BeatClip[1]);
		}
		else
		{
			this.mBeatAudio.PlayOneShot(this.m_BeatClip[0]);
		}
	}

	void OnShowTimeBegin(TimeLineElement tle)
	{
		if (this.m_ShowTime != null)
		{
			this.mRoundAudio.PlayOneShot(this.m_ShowTime);
		}
	}
}

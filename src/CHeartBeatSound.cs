/*
 * Plays match sound cues on two AudioSources that Start adds to this GameObject: one for
 * round-level cues (countdown, show time, ball hit) and one for per-beat feedback, so the two
 * kinds of cue do not share a source. The private handlers take a timeline element, a combo count
 * or a rank, and pick a serialized clip by index. They rely on Start having created the sources
 * before they run.
 */
using UnityEngine;
using PrideLor.Client.Common;

/// <summary>
/// 心动节奏音效管理
/// </summary>
public class CHeartBeatSound : MonoBehaviour
{
    //默认的打击提示
    [SerializeField] private AudioClip m_ReadyClip;
    [SerializeField] private AudioClip m_GoClip;
    [SerializeField] private AudioClip m_ShowTime;
    //太鼓音效
    [SerializeField] private AudioClip[] m_TGBeatClip;
    [SerializeField] private AudioClip[] m_TGComboClip;
    //传统音效
    [SerializeField] private AudioClip m_TraHitClip;
    [SerializeField] private AudioClip[] m_TraBeatClip;
    [SerializeField] private AudioClip[] m_TraContinuousPClip;

    private AudioSource mRoundAudio;
    private AudioSource mBeatAudio;
	
    // Use this for initialization
    private void Start()
    {
        // HideAndDontSave keeps the added sources out of the hierarchy and out of saved scenes.
        mRoundAudio = gameObject.AddComponent<AudioSource>();
        mRoundAudio.hideFlags = HideFlags.HideAndDontSave;
        mBeatAudio = gameObject.AddComponent<AudioSource>();
        mBeatAudio.hideFlags = HideFlags.HideAndDontSave;
    }
	
    private void OnStartCountDown(TimeLineElement tle)
    {
        // The first parameter is read as an int and cast to the countdown enum; only Ready and Go
        // play a clip.
        MatchCountDown curCD = (MatchCountDown)(int)tle.GetParamByIndex(0);

        if (curCD == MatchCountDown.Ready)
        {           
            mRoundAudio.PlayOneShot(m_ReadyClip);
        }
        else if (curCD == MatchCountDown.Go)
        {            
            mRoundAudio.PlayOneShot(m_GoClip);
        }
    }

    private void OnShowTimeBegin(TimeLineElement tle)
    {
        if (m_ShowTime != null)
        {
            mRoundAudio.PlayOneShot(m_ShowTime);
        }
    }

    private void OnBeatCombo(int comboCount)
    {
        ContinuousBeatBonus curStep = CHeartBeatMatch.CalcuTaiguComboStep(comboCount);

        if (curStep > ContinuousBeatBonus.None)
        {
            // Steps above None map to array slots from zero, e.g. step 2 plays m_TGComboClip[1].
            int nIndex = (int)curStep - 1;
            if (m_TGComboClip[nIndex] != null)
                mBeatAudio.PlayOneShot(m_TGComboClip[nIndex]);
        }
    }

    private void OnBeatResultTG(BeatResultRank rank)
    {
        if (rank == BeatResultRank.Miss)
            return;
        // Any rank except Miss plays the first taigu clip.
        mBeatAudio.PlayOneShot(m_TGBeatClip[0]);
    }

    private void OnBeatContinuousP(int continuousPCount)
    {
        ContinuousBeatBonus bonus = GlobalFunc.CalcuPerfectBonus(continuousPCount);

        if (bonus > ContinuousBeatBonus.None)
        {
            int nIndex = (int)bonus - 1;
            mBeatAudio.PlayOneShot(m_TraContinuousPClip[nIndex]);
        }
    }

    private void OnBeatResultTra(BeatResultRank rank)
    {
        // Ranks map to slots from zero, so rank 1 plays m_TraBeatClip[0]; a rank whose index is at
        // or past the array length plays nothing.
        int nIndex = (int)rank - 1;

        if (nIndex < m_TraBeatClip.Length)
        {
            mBeatAudio.PlayOneShot(m_TraBeatClip[nIndex]);
        }
    }

    public void OnBallHit()
    {
        mRoundAudio.PlayOneShot(m_TraHitClip);        
    }

}

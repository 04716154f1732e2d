/*
 * Plays match sounds through two AudioSources it adds at start: one for round cues (Ready, Go,
 * show time) and one for beat feedback (hit or miss, judge rank, perfect-streak bonus). Handlers
 * receive a rank, bonus or countdown value and map it to a clip by index.
 */
using PrideLor.Client.Common;
using UnityEngine;

public class AuditionSound : MonoBehaviour
{
    [SerializeField]
    private AudioClip m_BeatMissClip;
    [SerializeField]
    private AudioClip m_BeatSucClip;

    [SerializeField]
    private AudioClip[] m_JudgeClip;
    
    [SerializeField]
    private AudioClip[] m_ContinuousPClip;
    
    [SerializeField]
    private AudioClip m_ReadyClip;
    
    [SerializeField]
    private AudioClip m_GoClip;

    [SerializeField]
    private AudioClip m_ShowTime;

    private AudioSource mRoundAudio;
    private AudioSource mBeatAudio;

    private void Start()
    {
        mRoundAudio = gameObject.AddComponent<AudioSource>();
        // HideAndDontSave keeps the added sources out of the hierarchy and out of saved scenes.
        mRoundAudio.hideFlags = HideFlags.HideAndDontSave;
        mBeatAudio = gameObject.AddComponent<AudioSource>();
        mBeatAudio.hideFlags = HideFlags.HideAndDontSave;
    }

    private void OnShowTimeBegin(TimeLineElement tle)
    {
        if ( m_ShowTime != null )
        {
            mRoundAudio.PlayOneShot( m_ShowTime );
        }
    }

    private void OnStartCountDown( TimeLineElement tle )
    {
        // The countdown kind is read from the element's first parameter.
        MatchCountDown count = (MatchCountDown)(int)tle.GetParamByIndex( 0 );
        if (count == MatchCountDown.Ready)
        {
            mRoundAudio.PlayOneShot( m_ReadyClip );
        }
        else if (count == MatchCountDown.Go)
        {
            mRoundAudio.PlayOneShot( m_GoClip );
        }
    }

    private void OnBeatResult( BeatResultRank rank )
    {
        // The rank value minus one picks the judge clip. Ranks past the end of the array play
        // nothing.
        int index = (int)rank - 1;
        if ( index < m_JudgeClip.Length )
        {
            AudioClip clip = m_JudgeClip[index];
            if (clip != null)
            {
                mBeatAudio.PlayOneShot( clip );
            }
        }
    }

    private void OnBeatContinuousP( int continuousPCount )
    {
        ContinuousBeatBonus bonus = GlobalFunc.CalcuPerfectBonus( continuousPCount );
        // A bonus of 0 plays nothing. Bonus 1 plays the first streak clip, and so on.
        if ( (int)bonus > 0 )
        {
            int index = (int)bonus-1;
            mBeatAudio.PlayOneShot( m_ContinuousPClip[index] );
        }
    }

    public void OnBeatDown( bool isValid )
    {
        if (isValid)
        {
            mBeatAudio.PlayOneShot( m_BeatSucClip );
        }
        else
        {
            mBeatAudio.PlayOneShot( m_BeatMissClip );
        }
    }
}

/*
 * Plays match sound effects through two AudioSources added in Start. Round cues (ready, go, show
 * time and ball hit) use one source, and beat feedback (rank and combo clips) uses the other, so
 * the two kinds of sound can overlap. The handlers receive timeline elements or plain values.
 */
using UnityEngine;

public class CTranditionalSound : MonoBehaviour 
{
    [SerializeField] AudioClip m_ReadyClip = null;
    [SerializeField] AudioClip m_GoClip = null;
    [SerializeField] AudioClip m_HitClip = null;
    [SerializeField] AudioClip[] m_BeatClip = null;
    [SerializeField] AudioClip[] m_ContinuousPClip = null; 
    [SerializeField] AudioClip m_ShowTime = null;
    
    AudioSource mRoundAudio = null;
    AudioSource mBeatAudio = null;

    /// <summary>
    /// Both sources exist only after Start, so no handler may run earlier.
    /// </summary>
    void Start()
    {
        mRoundAudio = gameObject.AddComponent<AudioSource>();
        mRoundAudio.hideFlags = HideFlags.HideAndDontSave;
        
        mBeatAudio = gameObject.AddComponent<AudioSource>();
        mBeatAudio.hideFlags = HideFlags.HideAndDontSave;
    }

    private void OnShowTimeBegin(TimeLineElement tle)
    {
        if( m_ShowTime != null )
            mRoundAudio.PlayOneShot(m_ShowTime);
    }

    private void OnStartCountDown(TimeLineElement tle)
    {
        // Only Ready and Go play a cue; any other countdown type stays silent.
        MatchCountDown type = (MatchCountDown)tle.GetParamByIndex(0);
        
        if (type == MatchCountDown.Ready)
        {
            mRoundAudio.PlayOneShot(m_ReadyClip);
        }
        else if (type == MatchCountDown.Go)
        {
            mRoundAudio.PlayOneShot(m_GoClip);
        }
    }

    /// <summary>
    /// Bonus b plays m_ContinuousPClip[b−1], so the array needs a clip for the highest bonus value.
    /// A bonus of 0 plays nothing.
    /// </summary>
    private void OnBeatContinuousP(int continuousPCount)
    {
        ContinuousBeatBonus bonus = GlobalFunc.CalcuPerfectBonus(continuousPCount);
        if ((int)bonus > 0)
        {
            int offsetIndex = (int)bonus - 1;
            mBeatAudio.PlayOneShot(m_ContinuousPClip[offsetIndex]);
        }
    }

    void OnBeatResult(BeatResultRank rank)
    {
        // Rank r plays m_BeatClip[r−1], and ranks past the end of the array are skipped. With 4
        // clips, rank 5 plays nothing.
        int offsetIndex = (int)rank - 1;
        if (offsetIndex < m_BeatClip.Length)
        {
            mBeatAudio.PlayOneShot(m_BeatClip[offsetIndex]);
        }
    }

    public void OnBallHit()
    {
        mRoundAudio.PlayOneShot(m_HitClip);
    }
}

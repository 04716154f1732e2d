/*
 * Plays the rhythm mode's cues through two AudioSources that Start adds to the object. Countdown
 * and show-time cues go to one source, and ball, miss and combo cues go to the other. The two
 * timeline handlers read their data from a TimeLineElement. The combo cue keeps the last bonus
 * level it saw, so a level's clip sounds only when that level is first reached.
 */
using UnityEngine;

/// <summary>
/// The rhythm mode's sounds: countdown, show time, a ball's hit, the beat's rank and the combo.
/// </summary>
public class RhythmSound : MonoBehaviour
{
    [SerializeField]
    private AudioClip m_ReadyClip = null;
    [SerializeField]
    private AudioClip m_GoClip = null;
    [SerializeField]
    private AudioClip m_ShowTime = null;
    [SerializeField]
    private AudioClip m_BallHitClip = null;
    [SerializeField]
    private AudioClip m_BallBornClip = null;
    [SerializeField]
    private AudioClip m_MissClip = null;
    [SerializeField]
    private AudioClip[] m_ComboClip = null;

    /// <summary>
    /// Created in Start, so every handler needs Start to have run first.
    /// </summary>
    private AudioSource mRoundAudio = null;
    private AudioSource mBeatAudio = null;
    private ContinuousBeatBonus m_BeatBonus = ContinuousBeatBonus.None;

    void Start()
    {
        mRoundAudio = gameObject.AddComponent<AudioSource>();
        // With HideAndDontSave, the added sources stay out of the hierarchy and are never saved
        // with the scene.
        mRoundAudio.hideFlags = HideFlags.HideAndDontSave;
        mBeatAudio = gameObject.AddComponent<AudioSource>();
        mBeatAudio.hideFlags = HideFlags.HideAndDontSave;
    }

    private void OnStartCountDown(TimeLineElement tle)
    {
        // The first timeline parameter is the countdown state. Ready plays the ready clip, and
        // every other state plays the go clip.
        MatchCountDown state = (MatchCountDown)tle.GetParamByIndex(0);
        mRoundAudio.PlayOneShot(state == MatchCountDown.Ready ? m_ReadyClip : m_GoClip);
    }

    private void OnShowTimeBegin(TimeLineElement tle)
    {
        if (m_ShowTime != null)
        {
            mRoundAudio.PlayOneShot(m_ShowTime);
        }
    }

    /// <summary>
    /// A ball that is not born on the hit (batter, arc) only sounds the hit.
    /// </summary>
    public void OnBallHit(RhythmBallType ballType, bool hasBallBorn)
    {
        // The hit clip has no null check, unlike the optional clips.
        mBeatAudio.PlayOneShot(m_BallHitClip);
        if (hasBallBorn && m_BallBornClip != null)
        {
            mBeatAudio.PlayOneShot(m_BallBornClip);
        }
    }

    public void OnBeatResult(BeatResultRank rank, RhythmBallType ballType)
    {
        if (rank == BeatResultRank.Miss && m_MissClip != null)
        {
            mBeatAudio.PlayOneShot(m_MissClip);
        }
    }

    public void OnBeatCombo(int comboCount)
    {
        ContinuousBeatBonus bonus = CRhythmMatch.CalcComboBonus_RhythmMode(comboCount);
        // A clip plays only when the level is above None and differs from the last one. Holding
        // the same level stays silent. Dropping back to None lets that level's clip sound again
        // when it is reached again.
        if (bonus > ContinuousBeatBonus.None && bonus != m_BeatBonus)
        {
            // The first level above None maps to clip 0. The array and the entry are both checked
            // before playing.
            int index = (int)bonus - 1;
            if (m_ComboClip != null && index < m_ComboClip.Length && m_ComboClip[index] != null)
            {
                mBeatAudio.PlayOneShot(m_ComboClip[index]);
            }
        }
        m_BeatBonus = bonus;
    }
}

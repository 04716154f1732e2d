/*
 * Long-press operator. A press starts a countdown, and the timer sprite's fill drains from 1 to 0
 * over m_fCountDownTime. Holding through the countdown gives Perfect; an early release is ranked
 * by the remaining fill against OverallDifficulty, and Bad counts as a failure. With no press by
 * Duration it fails with Miss, grays out, and still drains the timer. A failed operator is
 * released after the countdown plus CalutWaitTime.
 */
using UnityEngine;

public class CSuperOsuLongPressMono : CSuperOsuOpBaseMono
{
    [SerializeField]
    GameObject m_TimeRoot = null;
    [SerializeField]
    UISprite m_SpriteTime = null;
    [SerializeField]
    UISprite m_SpriteBall = null;
    [SerializeField]
    UISprite m_SpriteTimeBg = null;
    [SerializeField]
    GameObject[] m_PressEffect;

    float m_fCountDownTime = 0.0f;

    public float CountDownTime
    {
        get { return m_fCountDownTime; }
        set { m_fCountDownTime = value; }
    }

    bool m_bPress = false;
    /// <summary>
    /// Factor when the countdown began, either at the press or at the timeout; every elapsed-time
    /// check is measured from it.
    /// </summary>
    float m_bPressFactor = 0.0f;
    bool m_bStartSetTime = false;

    bool m_bHasFail = false;

    public override void ReInitOsuOp(bool bCrazy, float foffset)
    {
        base.ReInitOsuOp(bCrazy, foffset);
        gameObject.SetActive(true);
        m_bHasFail = false;
        m_bStartSetTime = false;
        // Clears the press state and hides the timer before the fill is reset to full.
        EndPress();
        SetTime(0.0f);
        InitSprite();
    }

    public override void OnUpdate()
    {
        if(Factor >= Duration && !m_bPress && !IsEnd)
        {
            // Recording the timeout Factor lets the timer drain as a fail animation.
            m_bPressFactor = Factor;
            m_bStartSetTime = true;
            FailAndGray();
        }

        if (HasGuide)
        {
            if (!BeginGuide && Factor >= GuideBeginTime)
            {
                BeginGuide = true;
                if (m_Guide != null)
                {
                    m_Guide.BeginGuide();
                }
            }
            // Before any press m_bPressFactor is 0, so this compares the raw Factor against the
            // countdown.
            if (Factor - m_bPressFactor >= m_fCountDownTime )
            {
                if (m_Guide != null)
                {
                    m_Guide.gameObject.SetActive(false);
                }
            }      
        }

        // A failed operator stays visible for the countdown plus the wait time before it is
        // released.
        if (m_bHasFail && Factor - m_bPressFactor >= (m_fCountDownTime + CalutWaitTime()))
        {
            gameObject.SetActive(false);
            if (m_MatchAni != null)
            {
                m_MatchAni.ReleaseOperator(gameObject);
                gameObject.SetActive(false);
            }
        }

        // Holding through the whole countdown ends it as Perfect without waiting for a release.
        if ( !IsEnd && m_bPress && Factor - m_bPressFactor >= m_fCountDownTime)
        {
            OnEnd(BeatResultRank.Perfect);
        }

        if(m_bStartSetTime)
        {
            // For example, a countdown of 2 with 0.5 elapsed gives t = 0.25 and a fill of 0.75.
            SetTime((Factor - m_bPressFactor) / m_fCountDownTime);
        }
    }

    void SetEffect(bool isShow)
    {
        for (int i = 0; i < m_PressEffect.Length; ++i)
        {
            m_PressEffect[i].SetActive(isShow);
        }
    }
    #region --Event--
    void OnPress(bool isPress)
    {
        if (isPress)
        {
            if (!IsEnd)
            {
                StartPress();
            }
        }
        else
        {
            if (!IsEnd)
            {
                // A release after the countdown is Perfect even if OnUpdate has not yet ended the
                // operator.
                if (Factor - m_bPressFactor >= m_fCountDownTime)
                {
                    OnEnd(BeatResultRank.Perfect);
                }
                else
                {   
                    BeatResultRank rank = CalutRankLongPress();
                    // Bad is handled as a failure: it is reported, and m_bHasFail lets OnUpdate
                    // release the operator later.
                    if (rank == BeatResultRank.Bad)
                    {
                        if(m_MatchAni != null)
                        {
                            m_MatchAni.OnOperatorEnd(gameObject, Operator, rank, true);
                        }
                        m_bHasFail = true;
                        IsEnd = true;
                        Gray();
                    }
                    else
                    {
                        OnEnd(rank);
                    }
                }
            }
        }
    }
    #endregion

    void StartPress()
    {
        m_bPressFactor = Factor;
        m_bPress = true;
        m_bStartSetTime = true;
        m_TimeRoot.SetActive(true);
        SetEffect(true);
    }


    void EndPress()
    {
        m_bPressFactor = 0.0f;
        m_bPress = false;
        m_bStartSetTime = false;
        m_TimeRoot.SetActive(false);
        SetEffect(false);
    }

    void SetTime(float t)
    {
        if (m_SpriteTime != null)
        {
            t = Mathf.Clamp01(t);
            m_SpriteTime.fillAmount = 1.0f - t;         
        }
    }

    /// <summary>
    /// A lower remaining fill means a later release: the fill is checked against the current
    /// difficulty row's first three columns in turn, and above the third it stays Bad.
    /// </summary>
    BeatResultRank CalutRankLongPress()
    {
        BeatResultRank rank = BeatResultRank.Bad;
        float time = m_SpriteTime.fillAmount;
        if(time <= OverallDifficulty[s_nDifficultyLevel, 0])
        {
            rank = BeatResultRank.Perfect;
        }
        else if(time <= OverallDifficulty[s_nDifficultyLevel, 1])
        {
            rank = BeatResultRank.Cool;
        }
        else if(time <= OverallDifficulty[s_nDifficultyLevel,2])
        {
            rank = BeatResultRank.Good;
        }
            
        return rank;      

    }

    void FailAndGray()
    {
        // IsEnd makes this run once, so the Miss is reported only once.
        if(IsEnd)
        {
            return;
        }
        IsEnd = true;
        m_bHasFail = true;
        if (m_MatchAni != null)
        {
            m_MatchAni.OnOperatorEnd(gameObject, Operator, BeatResultRank.Miss, true);
        }
        Gray();
    }

    void Gray()
    {
        // The timer stays shown so the gray timer can keep draining.
        m_TimeRoot.SetActive(true);
        SetEffect(false);
        m_BallEffect.SetActive(false);
        m_Ring.gameObject.SetActive(false);
        m_SpriteBall.spriteName = "tap_a";
        m_SpriteTime.spriteName = "tap_time_a";
        m_SpriteTimeBg.spriteName = "tap_time_1_a";
    }

    void InitSprite()
    {
        m_SpriteBall.spriteName = "tap";
        m_SpriteTime.spriteName = "tap_time";
        m_SpriteTimeBg.spriteName = "tap_time_1";
    }
}

/*
 * Drives a hold note: once pressed, a line shrinks from full length to zero over PressTime. The
 * note ends when the finger lifts, leaves the object or the time runs out. OnPress records the
 * Factor at press time and the touch ID, and OnUpdate uses both each frame while deferring to the
 * base class until a press arrives. ReInitOsuOp restores the full line and clears the press state.
 */
using UnityEngine;

public class COsuPressOnMono : COsuOpBaseMono
{
    [SerializeField]
    UISprite m_LineSprite;
    [SerializeField]
    UISprite m_headSprite;
    bool m_bPress;
    float m_bPressFactor;
    int m_CurrnetRankCount;
    float m_RankInterval;
    float m_flength=1;
    float m_fPressTime=1;
    int m_TouchID = -1;
    static float s_MinLength = 30;
    public float Length
    {
        get
        {
            return m_flength;
        }
        set
        {
            m_flength = value;
        }
    }

    public static float MinLength
    {
        get
        {
            return s_MinLength;
        }
        set
        {
            s_MinLength = value;
        }
    }

    public float PressTime
    {
        get
        {
            return m_fPressTime;
        }
        set
        {
            m_fPressTime = value;
        }
    }

    public float RankInterval
    {
        get
        {
            return m_RankInterval;
        }
        set
        {
            m_RankInterval = value;
        }
    }

    void OnPress(bool isPressed)
    {
        if (IsEnd)
        {
            return;
        }
        if (isPressed)
        {
            m_bPress = true;
            // Elapsed hold time is later measured from this Factor.
            m_bPressFactor = Factor;
            RingScale.gameObject.SetActive(false);
            if (m_particle != null)
            {
                m_particle.Play();
            }
            // Stored so OnUpdate can check each frame that this same touch is still over the
            // object.
            m_TouchID = UICamera.currentTouchID;
        }
        else
        {
               OnEnd(BeatResultRank.None);
        }
    }

    public override void OnUpdate()
    {
        if (IsEnd)
        {
            return;
        }
        if (!m_bPress)
        {
            base.OnUpdate();
            return;
        }
        float delta = Factor - m_bPressFactor;
        if (delta <= m_fPressTime)
        {
            // Shrinks linearly: with Length 200 and PressTime 1, a delta of 0.25 leaves 150 units.
            float len = m_flength * (1-delta/m_fPressTime);
            SetLineLength(len);
            // Counts whole rank intervals held so far; the stored count only ever grows.
            int rankC = Mathf.FloorToInt(delta / RankInterval);
            if (rankC > m_CurrnetRankCount)
            {
                m_CurrnetRankCount = rankC;
            }

            UICamera.MouseOrTouch touch = UICamera.GetTouch(m_TouchID);
            // A lost touch, or one now over a different object, ends the hold.
            if (touch == null || touch.current!=gameObject)
            {
                OnEnd(BeatResultRank.None);
            }
        }
        else
        {
            OnEnd(BeatResultRank.None);
        }
    }

    void SetLineLength(float flen)
    {
        Vector3 s = m_LineSprite.transform.localScale;
        // The line's scale stays at least 1, while the head still moves to the raw length, down to
        // 0.
        if (flen < 1)
        {
            s.x = 1;
        }
        else
        {
            s.x = flen;
        }
        m_LineSprite.transform.localScale = s;

        Vector3 c = m_headSprite.transform.localPosition;
        c.x = flen;
        m_headSprite.transform.localPosition = c;
    }

    public override void ReInitOsuOp(bool bCrazy, float foffset)
    {
        base.ReInitOsuOp(bCrazy, foffset);
        SetLineLength(Length);
        m_bPress = false;
        m_bPressFactor = 0;
    }

    public override void OnEnd(BeatResultRank nRank)
    {
        base.OnEnd(nRank);
        if (m_particle!=null && m_particle.isPlaying)
        {
            m_particle.Stop();
        }
    }
}

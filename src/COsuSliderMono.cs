/*
 * Runs a slide note: the head moves along the COsuOperatorSlide path during a window of
 * m_fSlideTime in Factor, starting at the press or at RingTime. OnFailed is called once that
 * window has passed, and releasing the press ends the note with no rank. ReInitOsuOp clears the
 * press and reactivates the object that COsuOperatorSlide.PrepareGameObject left hidden.
 */
using UnityEngine;

public class COsuSliderMono : COsuOpBaseMono
{

    [SerializeField]
    MeshFilter m_BodyMeshFilter;

    [SerializeField]
    MeshFilter m_ArrowMeshFilter;

    [SerializeField]
    GameObject m_head;

    [SerializeField]
    GameObject m_Arrows;

    float m_PressThreshold;
    float m_PressDuration;
    bool m_bPress;

    float m_fSlideTime = 1;

    public GameObject Arrows
    {
        get
        {
            return m_Arrows;
        }
        set
        {
            m_Arrows = value;
        }
    }

    public MeshFilter ArrowMeshFilter
    {
        get
        {
            return m_ArrowMeshFilter;
        }
        set
        {
            m_ArrowMeshFilter = value;
        }
    }

    public MeshFilter BodyMeshFilter
    {
        get
        {
            return m_BodyMeshFilter;
        }
        set
        {
            m_BodyMeshFilter = value;
        }
    }

    /// <summary>
    /// Sliding starts at the press Factor when pressed, otherwise at RingTime, and never later than
    /// RingTime: with RingTime 1, a press at 0.8 gives 0.8 and a press at 1.2 gives 1.
    /// </summary>
    float GetThreshold()
    {
        float t = 0;
        if (m_bPress)
        {
            t = m_PressThreshold;
        }
        else
        {
            t = RingTime;
        }
        if (m_PressThreshold > RingTime)
        {
            t = RingTime;
        }
        return t;
    }

    public override void OnUpdate()
    {
        if (IsEnd)
        {
            return;
        }
        //update Position
        float t = GetThreshold();
        if (Factor <= t+m_fSlideTime)
        {
            if (Factor > t)
            {
                COsuOperatorSlide op = (COsuOperatorSlide)Operator;
                // Maps the window onto 0 to 1 for GetSliderLerp; before the start Factor the head
                // stays where it is.
                float tt = (Factor - t) / m_fSlideTime;
                Vector2 pp = op.GetSliderLerp(tt);
                Vector3 p = m_head.transform.localPosition;
                p.x = pp.x;
                p.y = pp.y;
                m_head.transform.localPosition = p;
            }
        }
        else
        {
            OnFailed();
        }
    }

    void OnDrag(Vector2 delta)
    {
        UICamera.MouseOrTouch touch = UICamera.currentTouch;
        if (touch.current == gameObject)
        {
            // Adds frame time only while the touch is over this object.
            m_PressDuration += Time.deltaTime;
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
            m_PressThreshold = Factor;
            if (m_particle != null)
            {
                m_particle.Play();
            }
        }
        else
        {
            OnEnd(BeatResultRank.None);
        }
    }

    public override void ReInitOsuOp(bool bCrazy, float foffset)
    {

        m_bPress = false;
        m_PressThreshold = 0;
        gameObject.SetActive(true);
        base.ReInitOsuOp(bCrazy, foffset);
    }

}

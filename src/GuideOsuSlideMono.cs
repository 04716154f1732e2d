/*
 * A swipe bubble. InitSlideBubble resets it and turns its arrow to point along m_Direction,
 * OnShowSlideHand turns input on, and OnPress records where the touch began. OnDrag judges the
 * swipe on the first drag step longer than 20. A direction within one step of the target hides the
 * other children, plays the effect, reports to the sequencer and then deactivates the bubble once
 * the particles finish.
 */
using UnityEngine;
using System.Collections;

public class GuideOsuSlideMono : MonoBehaviour {

    [SerializeField]
    private BoxCollider m_ClickCollider = null;
    [SerializeField]
    private TweenScale m_BubbleRing = null;

    [SerializeField]
    private GameObject m_ClickTips = null;
    [SerializeField]
    private GameObject m_BubbleArrow = null;
    [SerializeField]
    private OUS_DIRECTION m_Direction;

    [SerializeField]
    private ParticleSystem m_Particle = null;
    [SerializeField]
    private GameObject m_Perfect = null;

    private Vector2 m_PressPosition = Vector2.zero;
    private GuideOsuAnimation m_Target = null;
    private bool m_IsPress = false;

    public void InitSlideBubble(GuideOsuAnimation target)
    {
        m_Target = target;

        m_BubbleRing.Reset();

        m_ClickCollider.enabled = false;
        m_ClickTips.SetActive(false);

        m_Particle.Stop();
        m_Perfect.SetActive(false);

        Quaternion qua = m_BubbleArrow.transform.rotation;
        Vector3 vct = Vector3.one;
        // Each step in the direction's enum value takes 45 degrees off a 90-degree start, so a
        // value of 2 gives 0 degrees and 3 gives -45.
        vct.z = 90 - (int)m_Direction * 45;
        qua.eulerAngles = vct;
        m_BubbleArrow.transform.rotation = qua;
    }

    void OnShowSlideHand()
    {
        m_ClickCollider.enabled = true;
        m_ClickTips.SetActive(true);
    }
    
    void OnPress(bool pressed)
    {
        m_IsPress = pressed;
        if (pressed)
        {
            m_PressPosition = UICamera.currentTouch.pos;
        }
    }

    void OnDrag(Vector2 delta)
    {
        // The threshold tests this single drag event's delta. Clearing m_IsPress means each press
        // is judged only once, so a swipe in the wrong direction needs a new press.
        if (m_IsPress && delta.magnitude > 20)
        {
            m_IsPress = false;
            // The swipe direction runs from the press point to the current touch, not along the
            // delta.
            OUS_DIRECTION curDir = COsuStageInfo.CalDirection(m_PressPosition, UICamera.currentTouch.pos, false);
            if (IsSuc(curDir, m_Direction))
            {
                // The collider is turned off before the report so the bubble cannot be scored
                // twice.
                m_ClickCollider.enabled = false;

                foreach (Transform child in gameObject.transform)
                {
                    if (m_Particle != null && child != m_Particle.transform)
                    {
                        child.gameObject.SetActive(false);
                    }
                }

                m_Particle.Play();
                m_Perfect.SetActive(true);

                if (m_Target != null)
                {
                    m_Target.OnSlideBubble();
                }

                StartCoroutine(FinshSlide());
            }
        }
    }

    IEnumerator FinshSlide()
    {
        yield return new WaitForSeconds(0.5f);

        m_Perfect.SetActive(false);

        while (m_Particle.isPlaying)
        {
            yield return null;
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Accepts the target direction or one of its neighbours. UP and LEFTUP name their neighbours
    /// explicitly; any other target uses enum order, so a target whose value is 3 accepts 2, 3 and
    /// 4.
    /// </summary>
    private bool IsSuc(OUS_DIRECTION srcDir, OUS_DIRECTION desDir)
    {
        if (desDir == OUS_DIRECTION.eOUS_DIRECTION_UP)
        {
            if (srcDir == OUS_DIRECTION.eOUS_DIRECTION_UP ||
                srcDir == OUS_DIRECTION.eOUS_DIRECTION_RIGHTUP ||
                srcDir == OUS_DIRECTION.eOUS_DIRECTION_LEFTUP)
            {
                return true;
            }
        }
        else if (desDir == OUS_DIRECTION.eOUS_DIRECTION_LEFTUP)
        {
            if (srcDir == OUS_DIRECTION.eOUS_DIRECTION_UP ||
                srcDir == OUS_DIRECTION.eOUS_DIRECTION_LEFTUP ||
                srcDir == OUS_DIRECTION.eOUS_DIRECTION_LEFT)
            {
                return true;
            }
        }
        else
        {
            if (srcDir == desDir ||
                srcDir == (desDir - 1) ||
                srcDir == (desDir + 1))
            {
                return true;
            }
        }

        return false;
    }
}

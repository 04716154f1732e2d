/*
 * A tap bubble. InitClickBubble links it to the sequencer and resets it with input off, and a
 * message named OnShowClickHand turns input on. OnPress then hides every child except the particle
 * system's, plays the burst, reports the hit to the sequencer and starts a coroutine that
 * deactivates the bubble once the effect ends.
 */
using UnityEngine;
using System.Collections;

public class GuideOsuClcikMono : MonoBehaviour {

    [SerializeField]
    private BoxCollider m_ClickCollider = null;
    [SerializeField]
    private TweenScale m_BubbleRing = null;

    [SerializeField]
    private GameObject m_ClickTips = null;
    [SerializeField]
    private ParticleSystem m_Particle = null;
    [SerializeField]
    private GameObject m_Perfect = null;

    private GuideOsuAnimation m_Target = null;

    public void InitClickBubble(GuideOsuAnimation target)
    {
        m_Target = target;

        m_BubbleRing.Reset();

        // Presses do not count until OnShowClickHand enables the collider again.
        m_ClickCollider.enabled = false;
        m_ClickTips.SetActive(false);

        m_Particle.Stop();
        m_Perfect.SetActive(false);
    }

    void OnShowClickHand()
    {
        m_ClickCollider.enabled = true;
        m_ClickTips.SetActive(true);
    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            // The collider is turned off before anything else, so a second press cannot report the
            // same bubble twice.
            m_ClickCollider.enabled = false;

            foreach(Transform child in gameObject.transform)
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
                m_Target.OnClickBubble();
            }

            StartCoroutine(FinshClick());
        }
    }

    IEnumerator FinshClick()
    {
        // The Perfect marker stays for 0.5 seconds; then the coroutine waits one frame at a time
        // for the particles to stop before switching the whole bubble off.
        yield return new WaitForSeconds(0.5f);

        m_Perfect.SetActive(false);

        while (m_Particle.isPlaying)
        {
            yield return null;
        }

        gameObject.SetActive(false);
    }
}

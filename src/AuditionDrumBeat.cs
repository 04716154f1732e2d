/*
 * Passes a press on this drum pad to the shared AuditionAnimation as its beat type, and shows or
 * hides a hit effect that starts hidden.
 */
using UnityEngine;

public class AuditionDrumBeat : MonoBehaviour
{
    [SerializeField]
    private AuditionAnimation m_AuditionAnimation;

    [SerializeField]
    private AuditionBeatType m_BeatType;

    [SerializeField]
    private GameObject m_Effect;

    private void Start()
    {
        m_Effect.SetActive(false);
    }

    private void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            m_AuditionAnimation.OnDrumDown(m_BeatType);
        }
    }

    public void ShowEffect()
    {
        // Turning the effect off first makes it start over when it is already active.
        m_Effect.SetActive(false);
        m_Effect.SetActive(true);
    }

    public void OnShowTimeHide()
    {
        m_Effect.SetActive(false);
    }
}

using UnityEngine;

/// <summary>
/// One effect of a super osu note, shown for its duration when the note is hit.
/// </summary>
public class CSuperOsuEffectBase : MonoBehaviour
{
    [SerializeField]
    private float m_fDuration = 0.5f;
    [SerializeField]
    private ParticleSystem m_Particle = null;

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    public float Duration()
    {
        return m_fDuration;
    }

    public void Play()
    {
        gameObject.SetActive(false);
        gameObject.SetActive(true);
        if (m_Particle != null)
        {
            m_Particle.Play();
        }
    }
}

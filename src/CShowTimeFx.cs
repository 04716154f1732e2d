using UnityEngine;

/// <summary>
/// The show time effect over the stage.
/// </summary>
public class CShowTimeFx : MonoBehaviour
{
    [SerializeField]
    private Animation m_Ani = null;
    [SerializeField]
    private ParticleSystem m_Particle = null;

    public void Play()
    {
        gameObject.SetActive(true);
        if (m_Ani != null)
        {
            m_Ani.Play();
        }
        if (m_Particle != null)
        {
            m_Particle.Play();
        }
    }
}

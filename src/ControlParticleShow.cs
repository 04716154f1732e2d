using UnityEngine;

/// <summary>
/// Shows a list item's particle effect where it should be seen, at the dock given.
/// </summary>
public class ControlParticleShow : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem m_Particle = null;

    public void SetVipParticle(GameObject dock)
    {
        if (m_Particle == null || dock == null)
        {
            return;
        }
        m_Particle.transform.parent = dock.transform;
        m_Particle.transform.localPosition = Vector3.zero;
        m_Particle.gameObject.SetActive(true);
        m_Particle.Play();
    }
}

using UnityEngine;

/// <summary>
/// The heart that flies from a dancer to the partner it chose (CHeartBeatMatch spawns it at the
/// chooser): it springs to the partner over m_FlyTime seconds, then is gone.
/// </summary>
public class HeartBeatSelectEffect : MonoBehaviour
{
	[SerializeField]
	private float m_FlyTime = 0.8f;

	private Transform m_Target = null;
	private Vector3 m_From;
	private float m_fElapsed = 0f;

	public void StartSpringPos(Transform target)
	{
		m_Target = target;
		m_From = transform.position;
		m_fElapsed = 0f;
	}

	void Update()
	{
		if (m_Target == null)
		{
			return;
		}
		m_fElapsed += Time.deltaTime;
		float t = m_FlyTime > 0f ? Mathf.Clamp01(m_fElapsed / m_FlyTime) : 1f;
		// Eases out, as a spring settling on the partner.
		float eased = 1f - (1f - t) * (1f - t);
		transform.position = Vector3.Lerp(m_From, m_Target.position, eased);
		if (t >= 1f)
		{
			m_Target = null;
			Destroy(gameObject);
		}
	}
}

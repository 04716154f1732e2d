using UnityEngine;

/// <summary>
/// Moves its object over the ground: along a direction (movementDirection), to a point (AutoMove)
/// or after a target (SetFollowTarget), at m_WalkingSpeed, and calls back when it arrives.
/// </summary>
public class MovementMotor : MonoBehaviour
{
    public delegate void OnFinished();

    public float m_WalkingSpeed = 1.5f;

    private Vector3 m_TargetPos;
    private Transform m_FollowTarget = null;
    private float m_fStopDistance = 0f;
    private float m_fStartDistance = 0f;
    private bool m_bMoving = false;
    private OnFinished m_OnFinished = null;

    /// <summary>
    /// Walks the object along this direction (flat) until it is set to zero: how another player
    /// moves as the server relays it.
    /// </summary>
    public Vector3 movementDirection = Vector3.zero;

    public bool IsMoving
    {
        get { return m_bMoving || movementDirection != Vector3.zero; }
    }

    public void AutoMove(Vector3 targetPos, float fStopDistance, OnFinished onFinished)
    {
        m_FollowTarget = null;
        m_TargetPos = targetPos;
        m_fStopDistance = fStopDistance;
        m_OnFinished = onFinished;
        m_bMoving = true;
    }

    public void SetFollowTarget(Transform target, float fStartDistance, float fStopDistance)
    {
        SetFollowTarget(target, fStartDistance, fStopDistance, null);
    }

    /// <summary>
    /// Follows target: sets off when farther than fStartDistance, stops within fStopDistance.
    /// </summary>
    public void SetFollowTarget(Transform target, float fStartDistance, float fStopDistance, OnFinished onFinished)
    {
        m_FollowTarget = target;
        m_fStartDistance = fStartDistance;
        m_fStopDistance = fStopDistance;
        m_OnFinished = onFinished;
    }

    public void StopAutoMove()
    {
        m_bMoving = false;
        m_FollowTarget = null;
        m_OnFinished = null;
    }

    protected virtual void Update()
    {
        if (movementDirection != Vector3.zero)
        {
            Vector3 direction = movementDirection;
            direction.y = 0f;
            direction = direction.normalized;
            transform.position += direction * m_WalkingSpeed * Time.deltaTime;
            transform.rotation = Quaternion.LookRotation(direction);
            return;
        }
        if (m_FollowTarget != null)
        {
            m_TargetPos = m_FollowTarget.position;
            if (!m_bMoving && FlatDistance(m_TargetPos) > m_fStartDistance)
            {
                m_bMoving = true;
            }
        }
        if (!m_bMoving)
        {
            return;
        }

        Vector3 offset = m_TargetPos - transform.position;
        offset.y = 0f;
        float fDistance = offset.magnitude;
        if (fDistance <= m_fStopDistance)
        {
            m_bMoving = false;
            OnFinished onFinished = m_OnFinished;
            if (m_FollowTarget == null)
            {
                m_OnFinished = null;
            }
            if (onFinished != null)
            {
                onFinished();
            }
            return;
        }
        float fStep = Mathf.Min(m_WalkingSpeed * Time.deltaTime, fDistance - m_fStopDistance);
        transform.position += offset / fDistance * fStep;
        transform.rotation = Quaternion.LookRotation(offset);
    }

    private float FlatDistance(Vector3 pos)
    {
        Vector3 offset = pos - transform.position;
        offset.y = 0f;
        return offset.magnitude;
    }
}

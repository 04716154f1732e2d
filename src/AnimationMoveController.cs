using UnityEngine;

/// <summary>
/// Plays the walk clip while the player's motor moves it and the stand clip when it stops.
/// </summary>
public class AnimationMoveController : MonoBehaviour
{
    private MovementMotor m_Motor = null;
    private PlayerStyle m_Style = null;
    private bool m_bWasMoving = false;

    private void Update()
    {
        if (m_Motor == null)
        {
            m_Motor = GetComponent<MovementMotor>();
            m_Style = GetComponent<PlayerStyle>();
        }
        if (m_Motor == null || m_Style == null || m_Motor.IsMoving == m_bWasMoving)
        {
            return;
        }
        m_bWasMoving = m_Motor.IsMoving;
        m_Style.PlayMoveAnimation(m_bWasMoving ? AniMoveState.Move : AniMoveState.Stand);
    }
}

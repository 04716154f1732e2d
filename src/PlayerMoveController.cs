using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Player;

/// <summary>
/// On the main player in a scene it may walk in: tells the server each time the player's motor
/// starts, turns or stops, with the scene, so the others in it see the player walk.
/// </summary>
public class PlayerMoveController : MonoBehaviour
{
    public SceneMove m_SceneId = SceneMove.None;

    // A turn smaller than about 10 degrees (its cosine) is not worth telling.
    private const float c_TurnCos = 0.985f;

    private MovementMotor m_Motor = null;
    private Vector3 m_SentDirection = Vector3.zero;

    private void Update()
    {
        if (m_Motor == null)
        {
            m_Motor = GetComponent<MovementMotor>();
            if (m_Motor == null)
            {
                return;
            }
        }

        Vector3 direction = Vector3.zero;
        if (m_Motor.IsMoving)
        {
            direction = transform.forward;
            direction.y = 0f;
            direction = direction.normalized;
        }

        bool bStartOrStop = (direction == Vector3.zero) != (m_SentDirection == Vector3.zero);
        bool bTurn = direction != Vector3.zero && m_SentDirection != Vector3.zero && direction.x * m_SentDirection.x + direction.z * m_SentDirection.z < c_TurnCos;
        if (bStartOrStop || bTurn)
        {
            m_SentDirection = direction;
            GameMsg_C2S_PlayerMoveTo msg = new GameMsg_C2S_PlayerMoveTo();
            msg.m_nSceneID = (byte)m_SceneId;
            msg.m_fPosX = transform.position.x;
            msg.m_fPosY = transform.position.y;
            msg.m_fPosZ = transform.position.z;
            msg.m_fDirectionX = direction.x;
            msg.m_fDirectionZ = direction.z;
            MainLogic.SendMsg(msg);
        }
    }
}

using UnityEngine;

/// <summary>
/// Keeps the scene camera at its offset from the player it follows.
/// </summary>
public class CSceneCameraSpring : MonoBehaviour
{
    private Transform m_PlayerTran = null;
    private Vector3 m_Offset = Vector3.zero;

    public Transform PlayerTran
    {
        get { return m_PlayerTran; }
        set
        {
            m_PlayerTran = value;
            if (m_PlayerTran != null)
            {
                m_Offset = transform.position - m_PlayerTran.position;
            }
        }
    }

    void LateUpdate()
    {
        if (m_PlayerTran != null)
        {
            transform.position = m_PlayerTran.position + m_Offset;
        }
    }
}

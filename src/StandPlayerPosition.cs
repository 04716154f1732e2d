using UnityEngine;

/// <summary>
/// One group of stand points of a scene, in slot order.
/// </summary>
public class StandPlayerPosition : MonoBehaviour
{
    public Transform[] m_PlayerPosition = new Transform[10];
}

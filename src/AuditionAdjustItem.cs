using UnityEngine;

/// <summary>
/// A pad that moves by its offset on a 4:3 screen.
/// </summary>
public class AuditionAdjustItem : MonoBehaviour
{
    [SerializeField]
    private Vector3 m_PadOffset = Vector3.zero;

    public void Adjust()
    {
        transform.localPosition += m_PadOffset;
    }
}

using UnityEngine;

/// <summary>
/// The skeleton of a player's body; the root bone is what pivots and scenes follow.
/// </summary>
public class PlayerBone : MonoBehaviour
{
    public Transform m_RootBone;
}

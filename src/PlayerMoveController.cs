using UnityEngine;
using PrideLor.Client.Common;

/// <summary>
/// Drives the main player in a scene it may walk in; the scene id tells the server where a move
/// belongs.
/// </summary>
public class PlayerMoveController : MonoBehaviour
{
    public SceneMove m_SceneId = SceneMove.None;
}

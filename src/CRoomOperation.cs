using UnityEngine;

/// <summary>
/// The parts of the photo studio's room the studio changes: the renderer its background shows on.
/// </summary>
public class CRoomOperation : MonoBehaviour
{
    [SerializeField]
    private Renderer m_SceneRenderer = null;

    public Renderer SceneRenderer
    {
        get { return m_SceneRenderer; }
    }
}

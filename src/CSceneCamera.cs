using UnityEngine;

/// <summary>
/// The scene's camera: it looks at its focus unless fixed, and its spring keeps it behind the
/// player it follows.
/// </summary>
public class CSceneCamera : MonoBehaviour
{
    [SerializeField]
    private Camera m_TargetCamera = null;
    [SerializeField]
    private CSceneCameraSpring m_SpringControl = null;

    private bool m_bFixed = false;
    private Transform m_Focus = null;

    public Camera TargetCamera
    {
        get { return m_TargetCamera; }
    }

    public CSceneCameraSpring SpringControl
    {
        get { return m_SpringControl; }
    }

    public bool Fixed
    {
        get { return m_bFixed; }
        set { m_bFixed = value; }
    }

    public Transform Focus
    {
        get { return m_Focus; }
        set { m_Focus = value; }
    }

    void LateUpdate()
    {
        if (!m_bFixed && m_Focus != null)
        {
            transform.LookAt(m_Focus);
        }
    }
}

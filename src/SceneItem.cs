using UnityEngine;

/// <summary>
/// A device of the scene a player can use (a seat, a swing, a boat, ...): its index in the scene,
/// what it is, where a player stands to use it and what using it does.
/// </summary>
public class SceneItem : MonoBehaviour
{
    [SerializeField]
    private int m_nItemIndex = 0;
    [SerializeField]
    private int m_nDeviceID = 0;
    [SerializeField]
    private int m_nInviteType = 0;
    [SerializeField]
    private Vector3 m_CameraRotate = Vector3.zero;
    [SerializeField]
    private Transform m_Center = null;
    [SerializeField]
    private float m_fDistance = 1f;
    [SerializeField]
    private SceneItemBehaviour m_SceneBehaviour = null;

    public int ItemIndex { get { return m_nItemIndex; } }
    public int DeviceID { get { return m_nDeviceID; } }
    public int InviteType { get { return m_nInviteType; } }
    public Vector3 CameraRotate { get { return m_CameraRotate; } }
    public Transform Center { get { return m_Center; } }
    public float Distance { get { return m_fDistance; } }
    public SceneItemBehaviour SceneBehaviour { get { return m_SceneBehaviour; } }
}

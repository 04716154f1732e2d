using PrideLor.Client.Network.Amusement;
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

    /// <summary>
    /// The device tapped (its button's message): the player stops its pose, walks to the device and
    /// asks to use it there.
    /// </summary>
    void OnClickItem()
    {
        if (AmusementData.m_MePoseID != 0 && AmusementUI_Control.amusementcontrol != null)
        {
            AmusementUI_Control.amusementcontrol.RequestStopPose();
        }
        NewPlayer.MainPlayer.MovementMotor.StopAutoMove();
        NewPlayer.MainPlayer.MovementMotor.AutoMove(m_Center.position, m_fDistance, new MovementMotor.OnFinished(RequestUseItem));
    }

    void RequestUseItem()
    {
        AmusementActionParam_UseItem useItem = new AmusementActionParam_UseItem();
        useItem.m_ItemIndex = (byte)m_nItemIndex;
        MainLogic.SendMsg(new GameMsg_C2S_DoAmusementAction { m_ActionType = useItem.ActionType, m_Param = useItem });
    }
}

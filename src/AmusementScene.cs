using System.Collections;
using PrideLor.Client.Network.Amusement;
using UnityEngine;

/// <summary>
/// The amusement park: its roles come in where the server put them, in the park's style; the
/// undersea boat has its dock.
/// </summary>
public class AmusementScene : MonoBehaviour
{
    [SerializeField]
    private Transform m_UnderseaBoatDock = null;

    void Awake()
    {
        MainGame.maingame.VSyncCount = GlobalValue.s_IdleVSync;
        // What plays the devices' uses and the park's events on this scene.
        gameObject.AddComponent<SceneBehaviourHandler>();
        gameObject.AddComponent<SceneEvent_MerryGoRound>();
        gameObject.AddComponent<SceneEvent_PushSwing>();
        gameObject.AddComponent<SceneEvent_UnderseaBoat>();
    }

    public IEnumerator PlayerEnterScene(bool bNewStyle)
    {
        IEnumerator itor = AmusementData.CreateAllAmusementPlayer();
        while (itor.MoveNext())
        {
            yield return null;
        }
        foreach (NewPlayer player in AmusementData.GetAllPlayers())
        {
            player.transform.position = player.RoleAttr.RolePosition;
            player.transform.rotation = Quaternion.Euler(0f, player.RoleAttr.RoleOrient, 0f);
            if (bNewStyle)
            {
                player.CurrentStyle = PlayerStyleType.Amusement;
                AmusementData.UpdatePlayerPet(player.RoleAttr.RoleID, PlayerStyleType.Amusement);
            }
        }
    }

    /// <summary>
    /// The player's own use of a device begins (the scene's SceneBehaviourHandler tells): the
    /// amusement window shows the device's panel.
    /// </summary>
    void PrepareUseAmusementItem(BehaviourUIType behaviourUIType)
    {
        if (AmusementUI_Control.amusementcontrol != null)
        {
            AmusementUI_Control.amusementcontrol.ChangeToDeviceUI(behaviourUIType);
        }
    }

    /// <summary>
    /// The player's own use of a device ends: the amusement window is the room's again.
    /// </summary>
    void FinishUseAmusementItem()
    {
        if (AmusementUI_Control.amusementcontrol != null)
        {
            AmusementUI_Control.amusementcontrol.ChangeToRoomUI();
        }
    }

    /// <summary>
    /// The amusement window's stop button: the player leaves its device.
    /// </summary>
    void RequestStopUseAmusementItem()
    {
        AmusementActionParam_StopUseItem stopUseItem = new AmusementActionParam_StopUseItem();
        MainLogic.SendMsg(new GameMsg_C2S_DoAmusementAction { m_ActionType = stopUseItem.ActionType, m_Param = stopUseItem });
    }

    public Transform GetUnderseaBoatDockTrans()
    {
        return m_UnderseaBoatDock;
    }
}

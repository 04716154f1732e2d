using System.Collections;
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
            }
        }
    }

    public Transform GetUnderseaBoatDockTrans()
    {
        return m_UnderseaBoatDock;
    }
}

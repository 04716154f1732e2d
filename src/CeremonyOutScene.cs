using UnityEngine;
using PrideLor.Client.Network.DanceGroupCeremony;

/// <summary>
/// The dance group ceremony's outdoor scene: its roles stand where the server put them, in the
/// ceremony's outdoor style.
/// </summary>
public class CeremonyOutScene : MonoBehaviour
{
    void Awake()
    {
        MainGame.maingame.VSyncCount = GlobalValue.s_IdleVSync;
    }

    /// <summary>
    /// Every role of the ceremony takes its place; bRefresh only moves those already there.
    /// </summary>
    public void PlayerEnterScene(bool bNewStyle, bool bRefresh)
    {
        foreach (NewPlayer player in DanceGroupCeremonyData.m_ListShowPlayers)
        {
            if (player == null)
            {
                continue;
            }
            PlacePlayer(player);
            if (bNewStyle && (!bRefresh || player.CurrentStyle != PlayerStyleType.CeremonyOut))
            {
                player.CurrentStyle = PlayerStyleType.CeremonyOut;
            }
        }
    }

    /// <summary>
    /// A role already in the ceremony when the player came: at its place.
    /// </summary>
    public void OldPlayerEnter(NewPlayer player, CeremonyPlayerShowInfo playerInfo)
    {
        PlacePlayer(player);
        player.CurrentStyle = PlayerStyleType.CeremonyOut;
    }

    /// <summary>
    /// A role that comes in now: at the door (the first stand point).
    /// </summary>
    public void NewPlayerEnter(NewPlayer player)
    {
        CSceneBehaviour scene = GetComponent<CSceneBehaviour>();
        if (scene != null && scene.StandPlayerPosition.Length > 0 && scene.StandPlayerPosition[0] != null)
        {
            Transform door = scene.StandPlayerPosition[0].m_PlayerPosition[0];
            player.RoleAttr.RolePosition = door.position;
        }
        PlacePlayer(player);
        player.CurrentStyle = PlayerStyleType.CeremonyOut;
    }

    private void PlacePlayer(NewPlayer player)
    {
        player.transform.position = player.RoleAttr.RolePosition;
        player.transform.rotation = Quaternion.Euler(0f, player.RoleAttr.RoleOrient, 0f);
    }
}

using System.Collections;
using UnityEngine;

/// <summary>
/// The dance group ceremony's hall: the ceremony's roles stand at the hall's stand points, in the
/// ceremony's indoor style, with the ceremony's UI over the stage.
/// </summary>
public class CeremonyInScene : MonoBehaviour
{
    [SerializeField]
    private GameObject m_CeremonyUI = null;

    void Awake()
    {
        MainGame.maingame.VSyncCount = GlobalValue.s_PlayVSync;
    }

    public IEnumerator PlayerEnterScene()
    {
        CSceneBehaviour scene = GetComponent<CSceneBehaviour>();
        int slot = 0;
        foreach (NewPlayer player in DanceGroupCeremonyData.m_ListShowPlayers)
        {
            if (player == null)
            {
                continue;
            }
            if (scene != null && scene.StandPlayerPosition.Length > 0 && scene.StandPlayerPosition[0] != null
                && slot < scene.StandPlayerPosition[0].m_PlayerPosition.Length)
            {
                Transform stand = scene.StandPlayerPosition[0].m_PlayerPosition[slot];
                player.transform.position = stand.position;
                player.transform.rotation = stand.rotation;
            }
            player.CurrentStyle = PlayerStyleType.CeremonyIn;
            ++slot;
            yield return null;
        }
    }

    public void HideCeremonyUI()
    {
        if (m_CeremonyUI != null)
        {
            m_CeremonyUI.SetActive(false);
        }
    }
}

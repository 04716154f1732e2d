using UnityEngine;

/// <summary>
/// What the encounter scene holds: where the two stand, its FSM, its music and its UI.
/// </summary>
public class EncounterSceneBehaviour : MonoBehaviour
{
    public PlayMakerFSM EncounterCtrlFSM = null;
    public AudioSource Audio = null;
    public Transform StandBoyPlayer = null;
    public Transform StandGirlPlayer = null;
    public GameObject UIRoot = null;

    /// <summary>
    /// The machine starts the stage with its start window up (its photo button, the way back).
    /// </summary>
    public void StartEncounter()
    {
        UIMgr.ShowUISync(UIFlag.UI_EncounterStart);
        EncounterCtrlFSM.enabled = true;
        EncounterCtrlFSM.SendEvent("start");
        if (Audio != null && Audio.clip != null)
        {
            Audio.Play();
        }
    }
}

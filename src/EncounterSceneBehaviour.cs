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

    public void StartEncounter()
    {
        EncounterCtrlFSM.enabled = true;
        EncounterCtrlFSM.SendEvent("start");
        if (Audio != null && Audio.clip != null)
        {
            Audio.Play();
        }
    }
}

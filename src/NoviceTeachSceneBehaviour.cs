using UnityEngine;

/// <summary>
/// What the novice teaching scene holds: where the teacher and the player stand, its FSMs, the
/// pictures it shows (the style ones by sex) and the UI.
/// </summary>
public class NoviceTeachSceneBehaviour : MonoBehaviour
{
    public PlayMakerFSM NoviceTeachCtrlFsm = null;
    public PlayMakerFSM NameFSM = null;
    public Transform[] StandNpcPlayer = new Transform[1];
    public Transform StandMainPlayer = null;
    public GameObject UIObject = null;
    public NoviceUITexture[] ArrayCartoon = new NoviceUITexture[0];
    public NoviceUITexture[] ArrayStyle = new NoviceUITexture[0];
    public string BoyStyleTexNamePrefix = "boy_";
    public string GirlStyleTexNamePrefix = "girl_";
    // The teaching control that takes the scene's events.
    public GameObject Target = null;

    public void StartWelcome()
    {
        NoviceTeachCtrlFsm.SendEvent("start_welcome");
    }
}

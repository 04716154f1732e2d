using UnityEngine;

/// <summary>
/// What the divorce scene holds: where the two and the third stand, its FSM and its UI.
/// </summary>
public class DivorceSceneBehaviour : MonoBehaviour
{
    public PlayMakerFSM DivorceCtrlFSM = null;
    public Transform StandBoyPlayer = null;
    public Transform StandGirlPlayer = null;
    public Transform StandThirdPlayer = null;
    public GameObject UIRoot = null;
}

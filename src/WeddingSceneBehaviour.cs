using UnityEngine;

/// <summary>
/// What the wedding hall holds: where the couple, the minister and the guests stand, and the
/// FSM that shows the couple's names and runs the ceremony.
/// </summary>
public class WeddingSceneBehaviour : MonoBehaviour
{
    public PlayMakerFSM NameFSM = null;
    public Transform StandGroomPlayer = null;
    public Transform StandBridePlayer = null;
    public Transform StandMinisterPlayer = null;
    public Transform[] StandAudiencePlayer = new Transform[8];

    public void SetNames(string groomName, string brideName)
    {
        NameFSM.FsmVariables.FindFsmString("groom").Value = groomName;
        NameFSM.FsmVariables.FindFsmString("bride").Value = brideName;
    }

    public void StartWedding()
    {
        NameFSM.SendEvent("start");
    }
}

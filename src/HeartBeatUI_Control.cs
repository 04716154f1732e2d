using UnityEngine;

/// <summary>
/// The window part of a partner-selection (heart beat) match, which CHeartBeatMatch carries; the
/// match's own parts (select buttons, team marks, effects) do the work.
/// </summary>
public class HeartBeatUI_Control : MonoBehaviour
{
}

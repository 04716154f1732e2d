/// <summary>
/// A role's post in its dance group; 0 is none (MyDanceGroupData clears m_MyPosition to it).
/// </summary>
public enum DanceGroupPosition
{
    DANCEGROUP_NONE_POSITION = 0,
}

/// <summary>
/// The result of leaving a dance group.
/// </summary>
public enum ExitDanceGroupResult
{
    EXIT_DANCEGROUP_SUCCESS = 0,
}

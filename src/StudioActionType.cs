/// <summary>
/// Two studio action kinds numbered from 1; zero has no name.
/// </summary>
public enum StudioActionType
{
    Individual = 1,
    Group = 2,
}

/// <summary>
/// Section states NotOpen 0, InProgress 1, Closed 2; zero is the default.
/// </summary>
public enum SectionState
{
    NotOpen = 0,
    InProgress = 1,
    Closed = 2,
}

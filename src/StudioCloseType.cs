/// <summary>
/// Studio close reasons: None 0, HostClose 1, TimeUp 2.
/// </summary>
public enum StudioCloseType
{
    None = 0,
    HostClose = 1,
    TimeUp = 2,
}

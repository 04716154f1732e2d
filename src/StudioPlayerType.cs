/// <summary>
/// Studio participants: Player at zero by default, NPC at 1.
/// </summary>
public enum StudioPlayerType
{
    Player = 0,
    NPC = 1,
}

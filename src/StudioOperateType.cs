/// <summary>
/// Operations Scan 1 and KickedOut 2 follow None; Max equals 3.
/// </summary>
public enum StudioOperateType
{
    None = 0,
    Scan = 1,
    KickedOut = 2,
    Max,
}

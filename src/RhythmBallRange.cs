/// <summary>
/// Range is zero, flanked by Right at -1 and Left at 1.
/// </summary>
public enum RhythmBallRange
{
    Right = -1,
    Range = 0,
    Left = 1,
}

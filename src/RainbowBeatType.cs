// 彩虹模式击打类型
[System.Flags]
public enum RainbowBeatType
{
    None = 0,
    Red = 1,
    Yellow = 2,
    Blue = 4,
    RY = Red + Yellow,
    RB = Red + Blue,
    YB = Yellow + Blue,
    RYB = Red + Yellow + Blue,
    /// <summary>
    /// Ignore is 8, a bit separate from the three colour bits.
    /// </summary>
    Ignore = 8,
}

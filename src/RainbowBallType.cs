/*
 * Colour flags Red 1, Yellow 2, Blue 4 add up to mixes, RYB being 7; Max and both Invalid members
 * equal 8.
 */
using System.ComponentModel;

// 彩虹模式节拍器类型
[System.Flags]
public enum RainbowBallType
{
    None=0,  
    [Description("红色")]
    Red=1,
    [Description("黄色")]
    Yellow=2,
    [Description("蓝色")]
    Blue=4,
    [Description("橙色")]
    RY = Red + Yellow,
    [Description("紫色")]
    RB = Red + Blue,
    [Description("绿色")]
    YB = Yellow + Blue,
    [Description("黑色")]
    RYB = Red + Yellow + Blue,
    Max,
    Empty = None,
    RedInvalid = Max,
    YellowInvalid = Max,
};

/*
 * Three rhythm mode enums; in each, Begin is zero and shares that value with other names, and End
 * is one past the last real member.
 */
using UnityEngine;

// 节奏模式节拍器类型
public enum RhythmBallType
{
    Begin = 0,
    None = Begin,
    NoBeatBall = Begin,

    Click = 1,
    DoubleClick = 2,
    BevelTR = 3,
    BevelBL = 4,
    LongPress = 5,
    DoubleLongPress = 6,
    SlideByArc = 7,//划弧线
	Batter=8,
    End,
    Max = End,
}

// 点击特效
public enum RhythmClickEffect
{
    Begin = 0,

    Click = 0,
    Circle = 1,
    Trail = 2,

    End,
    Max = End,
}

public enum RhythmOperatorType
{
    Begin = 0,

    Press = 0,
    Release = 1,
    Drag = 2,

    End,
}

/*
 * Player style kinds numbered 0 to 14 in declaration order, with None as the zero default.
 */
using UnityEngine;

// 人物类型
public enum PlayerStyleType
{
    None = 0,
    World,
    Room,
    Stage,
    Guide,
    WeddingOut,
    WeddingIn,
    Studio,
    Amusement,
    Constellation,
    Encounter,
    Divorce,
    Create,
    CeremonyOut,
    CeremonyIn,
};

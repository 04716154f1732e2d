using UnityEngine;

/// <summary>
/// An effect shown on a player, a title or a pet: the effect bundle's name and the objects made
/// from it (the main one and, for some, a second one).
/// </summary>
public class EffectBase
{
    public string EffectName = string.Empty;
    public GameObject EffectMain = null;
    public GameObject EffectAux = null;
}

/// <summary>
/// A dance group badge's effect, placed under tf.
/// </summary>
public class EffectElemTuanhui : EffectBase
{
    public Transform tf = null;
    public Vector3 Pos = Vector3.zero;
}

/// <summary>
/// A pet's upgrade effect for its upgrade level.
/// </summary>
public class EffectElemPetUpgrade : EffectBase
{
    public byte m_nUpgrade = 0;
}

/*
 * Tap operator: a press before the operator ends is ranked by CalutRank and passed to OnEnd, and a
 * Perfect plays its own effect array.
 */
using UnityEngine;

public class CSuperOsuClickMono : CSuperOsuOpBaseMono
{
    [SerializeField]
    CSuperOsuEffectBase[] m_OsuPerfectEffectArray = null;

    public override void ReInitOsuOp(bool bCrazy, float foffset)
    {
        base.ReInitOsuOp(bCrazy, foffset);
    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            if (!IsEnd)
            {
                OnEnd(CalutRank());
            }
        }
    }

    public override void OnEnd(BeatResultRank nRank)
    {
        base.OnEnd(nRank);        
    }

    /// <summary>
    /// Only Perfect is overridden; other ranks use the base effects.
    /// </summary>
    protected override CSuperOsuEffectBase[] GetEffectByRank(BeatResultRank rank)
    {
        if (rank == BeatResultRank.Perfect)
        {
            return m_OsuPerfectEffectArray;
        }
        return base.GetEffectByRank(rank);
    }
}

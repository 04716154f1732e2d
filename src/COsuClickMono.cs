using UnityEngine;

/// <summary>
/// An osu tap, rated on the press by how close it is to the ring's close.
/// </summary>
public class COsuClickMono : COsuOpBaseMono
{
    void OnPress(bool isPressed)
    {
        if (isPressed && !IsEnd)
        {
            OnEnd(CalutRank());
        }
    }
}

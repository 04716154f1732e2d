using UnityEngine;
using PrideLor.Client.Common;

/// <summary>
/// A dancer on the match stage: it stands where the stage puts it and dances to the music.
/// </summary>
public class PlayerStageStyle : PlayerStyle
{
    /// <summary>
    /// The tempo the dance clips are made at; a song plays them at its BPM over this.
    /// </summary>
    public const float DefaultBpm = 120f;

    public override PlayerStyleType StyleType
    {
        get { return PlayerStyleType.Stage; }
    }

    public override bool NeedChatBubble
    {
        get { return false; }
    }

    public override void OnAwake()
    {
        if (OwnerPlayer.BodyCreated)
        {
            OnBodyCreated();
        }
    }
}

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

    private const string Dance = "Dance";
    private const string Win = "Win";
    private const string Lose = "Lose";

    private float m_fDanceSpeed = 1f;

    public override void OnAwake()
    {
        if (OwnerPlayer.BodyCreated)
        {
            OnBodyCreated();
        }
    }

    // The match's timeline sends these to each dancer.

    private void OnPrepareDance()
    {
        PlayMoveAnimation(AniMoveState.Stand);
    }

    private void OnStartDance()
    {
        PlayState(Dance, WrapMode.Loop);
    }

    /// <summary>
    /// Param 0 is the dance speed: the song's BPM over DefaultBpm.
    /// </summary>
    private void OnPlayAnimation(TimeLineElement tle)
    {
        object speed = tle.GetParamByIndex(0);
        if (speed is float)
        {
            m_fDanceSpeed = (float)speed;
        }
        PlayState(Dance, WrapMode.Loop);
    }

    /// <summary>
    /// After the show time the dancer goes back to the dance.
    /// </summary>
    private void OnEndShowTime()
    {
        PlayState(Dance, WrapMode.Loop);
    }

    private void OnEndAction(bool bWin)
    {
        PlayState(bWin ? Win : Lose, WrapMode.Once);
    }

    private void OnEndCheer(AudioClip clip)
    {
        if (clip != null)
        {
            AudioSource source = gameObject.GetComponent<AudioSource>();
            if (source == null)
            {
                source = gameObject.AddComponent<AudioSource>();
            }
            source.PlayOneShot(clip);
        }
    }

    private void PlayState(string stateName, WrapMode wrapMode)
    {
        if (OwnerAni != null && OwnerAni.GetClip(stateName) != null)
        {
            OwnerAni[stateName].wrapMode = wrapMode;
            OwnerAni[stateName].speed = m_fDanceSpeed;
            OwnerAni.CrossFade(stateName);
        }
    }
}

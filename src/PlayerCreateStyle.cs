/*
 * Gives a create-role model two clips: a looping stand, queued when walk animations are added, and
 * a one-shot greeting. OnSelectPlayer plays the greeting and queues the stand after it, or goes
 * back to the stand when the model is not chosen. RemoveWalkAnimation stops both clips and removes
 * them.
 */
using UnityEngine;
using PrideLor.Client.Loader;

/// <summary>
/// A model on the create-role screen: it stands, and greets when chosen.
/// </summary>
public class PlayerCreateStyle : PlayerStyle
{
    private const string Hello = "Hello";

    public override PlayerStyleType StyleType
    {
        get { return PlayerStyleType.Create; }
    }

    public override bool NeedChatBubble
    {
        get { return false; }
    }

    public override void OnAwake()
    {
        // If the body already exists when the style wakes, its body-created step runs at once.
        if (OwnerPlayer.BodyCreated)
        {
            OnBodyCreated();
        }
    }

    public override void AddWalkAnimation()
    {
        if (OwnerAni == null)
        {
            return;
        }
        bool bIsBoy = OwnerPlayer.RoleAttr.IsBoy;
        // The boy or girl stand clip is picked from the role's attributes.
        AnimationClip stand = AnimationLoader.GetAnimationClip(bIsBoy ? AnimationLoader.StandRoomBoy_A : AnimationLoader.StandRoomGirl_A);
        if (stand != null)
        {
            OwnerAni.AddClip(stand, AniMoveState.Stand.ToString());
            OwnerAni[AniMoveState.Stand.ToString()].wrapMode = WrapMode.Loop;
            // The stand is queued rather than played, so any clip already playing finishes first.
            OwnerAni.CrossFadeQueued(AniMoveState.Stand.ToString());
        }
        AnimationClip hello = AnimationLoader.GetAnimationClip(bIsBoy ? AnimationLoader.HelloBoy : AnimationLoader.HelloGirl);
        if (hello != null)
        {
            OwnerAni.AddClip(hello, Hello);
            OwnerAni[Hello].wrapMode = WrapMode.Once;
        }
    }

    public override void RemoveWalkAnimation()
    {
        if (OwnerAni != null)
        {
            OwnerAni.Stop();
            DestroyClip(OwnerAni, AniMoveState.Stand.ToString());
            DestroyClip(OwnerAni, Hello);
        }
    }

    /// <summary>
    /// The chosen model greets; the other goes back to standing.
    /// </summary>
    public void OnSelectPlayer(bool bSelected)
    {
        if (OwnerAni == null)
        {
            return;
        }
        // Without a greeting clip, a chosen model just stands.
        if (bSelected && OwnerAni.GetClip(Hello) != null)
        {
            OwnerAni.CrossFade(Hello);
            // The stand is queued after the greeting, so the model goes back to standing once the
            // greeting ends.
            OwnerAni.CrossFadeQueued(AniMoveState.Stand.ToString());
        }
        else if (OwnerAni.GetClip(AniMoveState.Stand.ToString()) != null)
        {
            OwnerAni.CrossFade(AniMoveState.Stand.ToString());
        }
    }
}

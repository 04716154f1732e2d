/*
 * Sets a player up to walk in the world-style scenes. AddMovingScript attaches the motor and
 * animation controllers, plus a move controller for the main player in the amusement scene, and
 * RemoveMovingScript takes them away again. AddWalkAnimation registers looping clips under the
 * Stand and Move state names, and PlaySingleAnimation returns to Stand after a one-shot clip.
 * PrepareCoupleAnimation is a coroutine that loads extra clips and records their names in
 * m_LoadedAniNames, and BeRemoved walks that list to destroy those clips and release them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Loader;

/// <summary>
/// A player walking in the world (and the other open scenes): it can move, the main player by
/// the joystick, and it plays single animations on request.
/// </summary>
public class PlayerWorldStyle : PlayerStyle
{
    /// <summary>
    /// Names of the clips PrepareCoupleAnimation loaded. Each name is also the state it was added
    /// under, and BeRemoved releases every one of them.
    /// </summary>
    private List<string> m_LoadedAniNames = new List<string>();

    public override PlayerStyleType StyleType
    {
        get { return PlayerStyleType.World; }
    }

    public override bool CanMove
    {
        get { return true; }
    }

    public override PlayerMoveType StyleMoveType
    {
        get { return PlayerMoveType.Fly; }
    }

    public override void OnAwake()
    {
        // When the body already exists, the body setup runs right away. Otherwise nothing happens
        // here.
        if (OwnerPlayer.BodyCreated)
        {
            OnBodyCreated();
        }
    }

    public override void ReAwake()
    {
        ChangeMoveAnimation();
    }

    public override void AddMovingScript()
    {
        GameObject playerObj = OwnerPlayer.gameObject;
        // A motor the style before let go of goes at the frame's end: a fresh one takes its place.
        if (playerObj.GetComponent<PlayerMovementMotor>() == null || OwnerPlayer.MovementMotor == null)
        {
            OwnerPlayer.MovementMotor = playerObj.AddComponent<PlayerMovementMotor>();
        }
        if (playerObj.GetComponent<AnimationMoveController>() == null)
        {
            playerObj.AddComponent<AnimationMoveController>();
        }
        // Only the amusement scene lets the main player walk where it likes.
        if (OwnerPlayer.IsMainRole && OwnerPlayer.CurrentStyle == PlayerStyleType.Amusement && playerObj.GetComponent<PlayerMoveController>() == null)
        {
            PlayerMoveController moveController = playerObj.AddComponent<PlayerMoveController>();
            moveController.m_SceneId = SceneMove.Amusement;
        }
    }

    public override void RemoveMovingScript()
    {
        GameObject playerObj = OwnerPlayer.gameObject;
        // Object.Destroy only takes effect at the end of the frame, so these components can still
        // be found until then. Clearing MovementMotor below is what makes a later AddMovingScript
        // in the same frame add a new motor.
        Object.Destroy(playerObj.GetComponent<PlayerMoveController>());
        Object.Destroy(playerObj.GetComponent<AnimationMoveController>());
        Object.Destroy(playerObj.GetComponent<PlayerMovementMotor>());
        OwnerPlayer.MovementMotor = null;
    }

    public override void AddWalkAnimation()
    {
        if (OwnerAni == null)
        {
            return;
        }
        // A style that needs the transform idle animation uses it instead, and no stand or walk
        // clips are added.
        if (IsNeedTransIdleAni())
        {
            UseTransformAnimation();
            return;
        }
        bool bIsBoy = OwnerPlayer.RoleAttr.IsBoy;
        AddLoopClip(bIsBoy ? AnimationLoader.StandRoomBoy_A : AnimationLoader.StandRoomGirl_A, AniMoveState.Stand.ToString());
        AddLoopClip(bIsBoy ? AnimationLoader.WalkBoy : AnimationLoader.WalkGirl, AniMoveState.Move.ToString());
        // Queued, so Stand starts after whatever is playing has ended instead of cutting it off.
        OwnerAni.CrossFadeQueued(AniMoveState.Stand.ToString());
    }

    public override void RemoveWalkAnimation()
    {
        if (OwnerAni != null)
        {
            OwnerAni.Stop();
            DestroyClip(OwnerAni, AniMoveState.Stand.ToString());
            DestroyClip(OwnerAni, AniMoveState.Move.ToString());
        }
    }

    public override void BeRemoved()
    {
        base.BeRemoved();
        // Clips are destroyed and released by name, and the list is cleared afterwards, so a
        // second call does nothing.
        foreach (string aniName in m_LoadedAniNames)
        {
            DestroyClip(OwnerAni, aniName);
            AnimationLoader.ReleaseSignleAnimation(aniName);
        }
        m_LoadedAniNames.Clear();
    }

    /// <summary>
    /// Loads the couple animations this player plays with its partner.
    /// </summary>
    public IEnumerator PrepareCoupleAnimation(bool bIsBoy, GameObject caller, List<string> aniList)
    {
        // Empty names and names already loaded are skipped, so a call with an overlapping list
        // loads only the new ones.
        foreach (string aniName in aniList)
        {
            if (string.IsNullOrEmpty(aniName) || m_LoadedAniNames.Contains(aniName))
            {
                continue;
            }
            IEnumerator itor = AnimationLoader.LoadSingleAnimation(aniName);
            // The loader's enumerator is stepped by hand, one step per frame, which spreads the
            // loading over frames inside this coroutine.
            while (itor.MoveNext())
            {
                yield return null;
            }
            // The name is recorded even when no clip comes back, so BeRemoved still releases that
            // load.
            m_LoadedAniNames.Add(aniName);
            AnimationClip clip = AnimationLoader.GetAnimationClip(aniName);
            if (clip != null && OwnerAni != null)
            {
                OwnerAni.AddClip(clip, aniName);
            }
        }
    }

    /// <summary>
    /// Plays one prepared animation once, then stands again.
    /// </summary>
    public void PlaySingleAnimation(string aniName)
    {
        // Only clips already added by PrepareCoupleAnimation or AddWalkAnimation can play. An
        // unknown name does nothing.
        if (OwnerAni != null && OwnerAni.GetClip(aniName) != null)
        {
            OwnerAni[aniName].wrapMode = WrapMode.Once;
            OwnerAni.CrossFade(aniName);
            // When the one-shot clip ends, the looping Stand state takes over again.
            OwnerAni.CrossFadeQueued(AniMoveState.Stand.ToString());
        }
    }

    private void AddLoopClip(string aniName, string stateName)
    {
        AnimationClip clip = AnimationLoader.GetAnimationClip(aniName);
        if (clip != null)
        {
            OwnerAni.AddClip(clip, stateName);
            OwnerAni[stateName].wrapMode = WrapMode.Loop;
        }
    }
}

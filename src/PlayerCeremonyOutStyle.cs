/*
 * Player style for leaving a ceremony, in which the player may move. AddMovingScript attaches a
 * collider, a rigidbody, a movement motor and an animation controller, plus a PlayerMoveController
 * for the main role, and RemoveMovingScript destroys them again. AddWalkAnimation registers
 * gendered stand and walk clips and plays the one that matches the motor's moving state.
 * RemoveWalkAnimation stops playback and destroys those clips.
 */
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Loader;

/// <summary>
/// 仪式退场样式
/// </summary>
public class PlayerCeremonyOutStyle : PlayerStyle
{
    /// <summary>
    /// 样式类型
    /// </summary>
    public override PlayerStyleType StyleType { get { return PlayerStyleType.CeremonyOut; } }

    /// <summary>
    /// 可以移动
    /// </summary>
    public override bool CanMove { get { return true; } }

    public override void OnAwake()
    {
        // Runs body setup here only when the body already exists. Otherwise this method does
        // nothing.
        if (OwnerPlayer != null && OwnerPlayer.BodyCreated)
        {
            OnBodyCreated();
        }
    }

    public override void AddMovingScript()
    {
        if (OwnerPlayer != null)
        {
            GameObject goOwner = OwnerPlayer.gameObject;

            // 碰撞
            CapsuleCollider collider = goOwner.AddComponent<CapsuleCollider>();
            collider.center = new Vector3(0, 0.87f, 0);
            collider.radius = 0.2f;
            collider.height = 1.8f;
            collider.direction = 1;

            // 刚体
            Rigidbody rigidbody = goOwner.AddComponent<Rigidbody>();
            rigidbody.useGravity = true;
            // Freezing rotation about X and Z keeps the gravity-driven body upright while it can
            // still turn about Y.
            rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;

            // 移动控制
            OwnerPlayer.MovementMotor = goOwner.AddComponent<PlayerMovementMotor>();

            // 动画控制
            goOwner.AddComponent<AnimationMoveController>();

            // Only the main role gets a PlayerMoveController, tagged with SceneMove.CeremonyOut.
            if (OwnerPlayer.IsMainRole)
            {
                PlayerMoveController playerMove = goOwner.AddComponent<PlayerMoveController>();
                if (playerMove != null)
                {
                    playerMove.m_SceneId = SceneMove.CeremonyOut;
                }
            }
        }
    }

    public override void RemoveMovingScript()
    {
        // Each component is destroyed only if present, so calling this twice, or before
        // AddMovingScript, has no further effect. Unity carries out Destroy at the end of the
        // frame.
        if (OwnerPlayer != null)
        {
            GameObject goOwner = OwnerPlayer.gameObject;

            // 动画控制
            AnimationMoveController sAnimationMoveController = goOwner.GetComponent<AnimationMoveController>();
            if (sAnimationMoveController != null)
            {
                GameObject.Destroy(sAnimationMoveController);
            }

            // 移动控制
            PlayerMovementMotor sPlayerMovementMotor = goOwner.GetComponent<PlayerMovementMotor>();
            if (sPlayerMovementMotor != null)
            {
                GameObject.Destroy(sPlayerMovementMotor);
            }

            // 刚体
            Rigidbody sRigidbody = goOwner.GetComponent<Rigidbody>();
            if (sRigidbody != null)
            {
                GameObject.Destroy(sRigidbody);
            }

            // 碰撞
            CapsuleCollider sCapsuleCollider = goOwner.GetComponent<CapsuleCollider>();
            if (sCapsuleCollider != null)
            {
                GameObject.Destroy(sCapsuleCollider);
            }

            if (OwnerPlayer.IsMainRole)
            {
                PlayerMoveController playerMove = goOwner.GetComponent<PlayerMoveController>();
                if (playerMove != null)
                {
                    GameObject.Destroy(playerMove);
                }
            }
        }
    }


    public override void AddWalkAnimation()
    {
        // Does nothing unless ceremony animations are loaded and an owner exists. When
        // IsNeedTransIdleAni is true, the gendered stand clip is skipped and UseTransformAnimation
        // supplies the idle instead.
        if (AnimationLoader.CeremonyAniExist && OwnerPlayer != null)
        {
            bool transAni = IsNeedTransIdleAni();

            if (OwnerPlayer.RoleAttr.IsBoy)
            {
                if (!transAni)
                {
                    OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.StandRoomBoy_A), AniMoveState.Stand.ToString());
                }
                if(CanMove)
                {
                    OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.WalkBoy), AniMoveState.Move.ToString());
                    OwnerAni[AniMoveState.Move.ToString()].wrapMode = WrapMode.Loop;
                    OwnerAni[AniMoveState.Move.ToString()].layer = 1;
                    OwnerAni[AniMoveState.Move.ToString()].weight = 1;
                    // Walk playback speed follows the motor's m_WalkingSpeed, and falls back to 1
                    // when there is no motor.
                    OwnerAni[AniMoveState.Move.ToString()].speed = OwnerPlayer.GetComponent<PlayerMovementMotor>() == null ? 1 : OwnerPlayer.GetComponent<PlayerMovementMotor>().m_WalkingSpeed;
                }
            }
            else
            {
                if (!transAni)
                {
                    OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.StandRoomGirl_A), AniMoveState.Stand.ToString());
                }
                if(CanMove)
                {
                    OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.WalkGirl), AniMoveState.Move.ToString());
                    OwnerAni[AniMoveState.Move.ToString()].wrapMode = WrapMode.Loop;
                    OwnerAni[AniMoveState.Move.ToString()].layer = 1;
                    OwnerAni[AniMoveState.Move.ToString()].weight = 1;
                    OwnerAni[AniMoveState.Move.ToString()].speed = OwnerPlayer.GetComponent<PlayerMovementMotor>() == null ? 1 : OwnerPlayer.GetComponent<PlayerMovementMotor>().m_WalkingSpeed;
                }
            }

            if(transAni)
            {
                UseTransformAnimation();
            }
            else
            {
                OwnerAni[AniMoveState.Stand.ToString()].wrapMode = WrapMode.Loop;
                OwnerAni[AniMoveState.Stand.ToString()].layer = 1;
                OwnerAni[AniMoveState.Stand.ToString()].weight = 1;
            }

            // 播放行走
            AniMoveState aniMoveState = ((OwnerPlayer.MovementMotor != null && OwnerPlayer.MovementMotor.IsMoving) ? AniMoveState.Move : AniMoveState.Stand);
            // Starts in Move only when a motor exists and reports IsMoving. Otherwise it starts in
            // Stand, so a player without a motor shows the idle pose.
            PlayMoveAnimation(aniMoveState);
        }
    }

    public override void RemoveWalkAnimation()
    {
        // Base cleanup runs first. Playback then stops before the stand and move clips are
        // destroyed.
        base.RemoveWalkAnimation();

        if (OwnerAni != null)
        {
            OwnerAni.Stop();
            DestroyClip(OwnerAni, AniMoveState.Stand.ToString());
            DestroyClip(OwnerAni, AniMoveState.Move.ToString());
        }
    }
}

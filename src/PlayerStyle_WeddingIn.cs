/*
 * Sets up the player behaviour for two wedding scenes. The WeddingIn style reports a walk move
 * type, hides the chat bubble, and does nothing on awake or removal. The WeddingOut style lets the
 * player move. It attaches a physics capsule, rigidbody, movement motor and animation controller
 * to the player object, and RemoveMovingScript destroys the same set of components. Its walk
 * animation setup registers gender-specific Stand and Move clips under fixed names, then plays
 * whichever one matches the motor's current moving state.
 */
using UnityEngine;
using System;
using PrideLor.Client.Common;

public class PlayerWeddingInStyle : PlayerStyle
{
    public PlayerWeddingInStyle()
        : base()
    {

    }

    public override PlayerStyleType StyleType
    {
        get
        {
            return PlayerStyleType.WeddingIn;
        }
    }

    public override PlayerMoveType StyleMoveType
    {
        get
        {
            return PlayerMoveType.Walk;
        }
    }

    public override bool NeedChatBubble
    {
        get
        {
            return false;
        }
    }

    public override void OnAwake()
    {
        //空buoy没有动作，coroutine不能等待
    }

    public override void BeRemoved()
    {
       
    }
}

public class PlayerWeddingOutStyle : PlayerStyle
{
    public PlayerWeddingOutStyle()
        : base()
    {

    }

    public override PlayerStyleType StyleType
    {
        get
        {
            return PlayerStyleType.WeddingOut;
        }
    }

    public override bool CanMove
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Calls OnBodyCreated only if the body already exists at awake time; otherwise nothing is done
    /// here.
    /// </summary>
    public override void OnAwake()
    {
        if(OwnerPlayer.BodyCreated)
        {
            OnBodyCreated();
        }
    }

    public override void AddMovingScript()
    {
        GameObject mainPlayer = this.OwnerPlayer.gameObject;
        // The capsule stands along the Y axis (direction 1). With center 0.87 and height 1.8 it
        // spans roughly y = -0.03 to 1.77 on the player object, and it is 0.4 wide.
        CapsuleCollider capsuleCollider = mainPlayer.AddComponent<CapsuleCollider>();
        capsuleCollider.center = new Vector3(0, 0.87f, 0);
        capsuleCollider.radius = 0.2f;
        capsuleCollider.height = 1.8f;
        capsuleCollider.direction = 1;

        Rigidbody rigidbody = mainPlayer.AddComponent<Rigidbody>();
        rigidbody.useGravity = true;
        // Freezing X and Z rotation keeps the physics body from tipping over while still letting
        // it turn about Y.
        rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        // The motor is stored on OwnerPlayer because AddWalkAnimation later reads its moving state
        // and its walking speed.
        OwnerPlayer.MovementMotor = mainPlayer.AddComponent<PlayerMovementMotor>();

        mainPlayer.AddComponent<AnimationMoveController>();
        // Only the main role gets a PlayerMoveController, and RemoveMovingScript repeats the same
        // IsMainRole check when tearing it down.
        if (OwnerPlayer.IsMainRole)
        {
            PlayerMoveController moveController = mainPlayer.AddComponent<PlayerMoveController>();
            if (moveController != null)
            {
                moveController.m_SceneId = SceneMove.WeddingOut;
            }
        }
    }

    public override void RemoveMovingScript()
    {
        // Each component is looked up and destroyed only if present, so calling this without a
        // prior AddMovingScript does nothing. Unity's Destroy takes effect at the end of the
        // frame, not immediately.
        GameObject mainPlayer = this.OwnerPlayer.gameObject;
        if(mainPlayer != null)
        {
            AnimationMoveController animationMoveController = mainPlayer.GetComponent<AnimationMoveController>();
            if(animationMoveController != null)
            {
                UnityEngine.Object.Destroy(animationMoveController);
            }
            PlayerMovementMotor movementMotor = mainPlayer.GetComponent<PlayerMovementMotor>();
            if (movementMotor != null)
            {
                UnityEngine.Object.Destroy(movementMotor);
            }

            Rigidbody rigidbody = mainPlayer.GetComponent<Rigidbody>();
            if (rigidbody != null)
            {
                UnityEngine.Object.Destroy(rigidbody);
            }

            CapsuleCollider capsuleCollider = mainPlayer.GetComponent<CapsuleCollider>();
            if(capsuleCollider != null)
            {
                UnityEngine.Object.Destroy(capsuleCollider);
            }

            if (OwnerPlayer.IsMainRole)
            {
                PlayerMoveController moveController = mainPlayer.GetComponent<PlayerMoveController>();
                if (moveController != null)
                {
                    UnityEngine.Object.Destroy(moveController);
                }
            }
        }
    }

    public override void AddWalkAnimation()
    {
        // When the wedding animations are not loaded, no clips are added and nothing is played.
        if (PrideLor.Client.Loader.AnimationLoader.WeddingAniExist)
        {
            // With the transition idle, no Stand clip is added here; UseTransformAnimation
            // supplies the idle instead.
            bool useTransAni = IsNeedTransIdleAni(); 

            if (OwnerPlayer.RoleAttr.IsBoy)
            {
                if (!useTransAni)
                    OwnerAni.AddClip(PrideLor.Client.Loader.AnimationLoader.GetAnimationClip(PrideLor.Client.Loader.AnimationLoader.StandRoomBoy_A), AniMoveState.Stand.ToString());
                // CanMove returns true in this class, so the Move clip is added for both genders.
                if (CanMove)
                {
                    OwnerAni.AddClip(PrideLor.Client.Loader.AnimationLoader.GetAnimationClip(PrideLor.Client.Loader.AnimationLoader.WalkBoy), AniMoveState.Move.ToString());
               
                    OwnerAni[AniMoveState.Move.ToString()].wrapMode = WrapMode.Loop;
                    OwnerAni[AniMoveState.Move.ToString()].layer = 1;
                    OwnerAni[AniMoveState.Move.ToString()].weight = 1; 
                    // Walk playback speed follows the motor's walking speed, or 1 without a motor;
                    // for example, m_WalkingSpeed 1.5 plays the walk clip at 1.5x.
                    OwnerAni[AniMoveState.Move.ToString()].speed = OwnerPlayer.GetComponent<PlayerMovementMotor>() == null ? 1 : OwnerPlayer.GetComponent<PlayerMovementMotor>().m_WalkingSpeed;
                }
            }
            else
            {
                if (!useTransAni)
                    OwnerAni.AddClip(PrideLor.Client.Loader.AnimationLoader.GetAnimationClip(PrideLor.Client.Loader.AnimationLoader.StandRoomGirl_A), AniMoveState.Stand.ToString());

                if (CanMove)
                {
                    OwnerAni.AddClip(PrideLor.Client.Loader.AnimationLoader.GetAnimationClip(PrideLor.Client.Loader.AnimationLoader.WalkGirl), AniMoveState.Move.ToString());
                    OwnerAni[AniMoveState.Move.ToString()].wrapMode = WrapMode.Loop;
                    OwnerAni[AniMoveState.Move.ToString()].layer = 1;
                    OwnerAni[AniMoveState.Move.ToString()].weight = 1;
                    OwnerAni[AniMoveState.Move.ToString()].speed = OwnerPlayer.GetComponent<PlayerMovementMotor>() == null ? 1 : OwnerPlayer.GetComponent<PlayerMovementMotor>().m_WalkingSpeed;
                }
            }

            // play new idle ani or the origin one
            if (useTransAni)
            {
                UseTransformAnimation();
            }
            else
            {
                OwnerAni[AniMoveState.Stand.ToString()].wrapMode = WrapMode.Loop;
                OwnerAni[AniMoveState.Stand.ToString()].layer = 1;
                OwnerAni[AniMoveState.Stand.ToString()].weight = 1; ;
            } 
            
            // Move is chosen only when a motor exists and reports moving. Before AddMovingScript
            // has run, Stand is played.
            AniMoveState state = (this.OwnerPlayer.MovementMotor != null && this.OwnerPlayer.MovementMotor.IsMoving) ? AniMoveState.Move : AniMoveState.Stand;
            this.PlayMoveAnimation(state);
        }
    }

    /// <summary>
    /// After the base cleanup, this stops all playback and destroys the Stand and Move clips, so a
    /// later AddWalkAnimation adds them again under the same names.
    /// </summary>
    public override void RemoveWalkAnimation()
    {
        //remove the traslation and rotation ani 
        base.RemoveWalkAnimation();

        if (OwnerAni != null)
        {
            OwnerAni.Stop();
            DestroyClip(OwnerAni, AniMoveState.Stand.ToString());
            DestroyClip(OwnerAni, AniMoveState.Move.ToString());
        }
    }
}

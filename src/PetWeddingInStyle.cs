/*
 * Puts a pet into the wedding scene as a moving follower. When the body exists, it adds a capsule
 * collider, a rigidbody and a movement motor that follows the player who owns the pet, then loads
 * a looping stand clip and a walk clip. The pet moves to the Player layer on awake and back to the
 * Pet layer on removal. ShowPet and HidePet toggle whether the pet is solid and falls under
 * gravity.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Loader;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.Scene;

public class PetWeddingInStyle : PetStyle
{
    /// <summary>
    /// Kept so RemoveMovingScript destroys exactly the collider and rigidbody added here.
    /// </summary>
    private CapsuleCollider m_ColliderPet = null;
    private Rigidbody m_RigidbodyPet = null;
    /// <summary>
    /// Loader names in load order. Each name is appended before its load, so BeRemoved also
    /// releases names that failed to load, and each walk setup appends its names again.
    /// </summary>
    private List<string> m_ListLoadedAniName = new List<string>();

    public override PlayerStyleType StyleType
    {
        get
        {
            return PlayerStyleType.WeddingIn;
        }
    }

    public override bool CanMove
    {
        get
        {
            return true;
        }
    }

    public override bool NeedChatBubble
    {
        get
        {
            return true;
        }
    }

    public override void OnAwake()
    {
        if (OwnerPet != null && OwnerPet.BodyCreated)
        {
            this.OnBodyCreated();
            // The pet moves onto the Player layer only when setup runs here; BeRemoved moves it
            // back to Pet.
            OwnerPet.RefreshPetLayer(GameLayer.Player);
        }
    }

    /// <summary>
    /// Runs from the base OnBodyCreated, so these components are added once per body creation.
    /// </summary>
    public override void AddMovingScript()
    {
        base.AddMovingScript();

        if (OwnerPet != null)
        {
            GameObject para_goPet = OwnerPet.gameObject;
            if (para_goPet != null)
            {
                m_ColliderPet = para_goPet.AddComponent<CapsuleCollider>();
                // With direction 1 the capsule stands along Y. Centre 0.4 and height 0.8 put its
                // bottom at the pet's origin and its top at 0.8.
                m_ColliderPet.center = new Vector3(0f, 0.4f, 0f);
                m_ColliderPet.radius = 0.2f;
                m_ColliderPet.height = 0.8f;
                m_ColliderPet.direction = 1;
                m_RigidbodyPet = para_goPet.AddComponent<Rigidbody>();
                m_RigidbodyPet.useGravity = true;
                // Freezing X and Z rotation lets physics turn the pet only around the vertical
                // axis, so it stays upright when falling or pushed.
                m_RigidbodyPet.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;

                OwnerPet.MovementMotor = para_goPet.AddComponent<PetMovementMotor>();
                if (OwnerPet.PetAttr != null)
                {
                    // The follow target is the scene player whose id matches the pet's BelongID.
                    // If there is no such player, the motor is added without a target.
                    NewPlayer target = AmusementData.GetAmusementPlayerById(OwnerPet.PetAttr.BelongID);
                    if (target != null)
                    {
                        OwnerPet.MovementMotor.SetFollowTarget(target.transform, 1f, 0.5F, null);
                    }
                }
                para_goPet.AddComponent<PetAnimationMoveCtrl>();
            }
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so these components still exist for the rest
    /// of the current one.
    /// </summary>
    public override void RemoveMovingScript()
    {
        base.RemoveMovingScript();

        if (OwnerPet != null)
        {
            GameObject para_goPet = OwnerPet.gameObject;
            if (para_goPet != null)
            {
                PetAnimationMoveCtrl petAnimationMoveCtrl = para_goPet.GetComponent<PetAnimationMoveCtrl>();
                if (petAnimationMoveCtrl != null)
                {
                    GameObject.Destroy(petAnimationMoveCtrl);
                }

                PetMovementMotor petMovementMotor = para_goPet.GetComponent<PetMovementMotor>();
                if (petMovementMotor != null)
                {
                    GameObject.Destroy(petMovementMotor);
                }

                if (m_RigidbodyPet != null)
                {
                    GameObject.Destroy(m_RigidbodyPet);
                }

                if (m_ColliderPet != null)
                {
                    GameObject.Destroy(m_ColliderPet);
                }
            }
        }
    }

    public override void AddWalkAnimation()
    {
        base.AddWalkAnimation();

        if (OwnerAni != null && OwnerPetAniInfo != null)
        {
            // The string name starts the private PrepareWalkAnimation with CanMove, which is
            // always true here, so both the stand and walk clips load.
            base.StartCoroutine("PrepareWalkAnimation", CanMove);
        }
    }

    /// <summary>
    /// Stops all clips and destroys both movement clips. Their loader names stay recorded until
    /// BeRemoved.
    /// </summary>
    public override void RemoveWalkAnimation()
    {
        base.RemoveWalkAnimation();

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
        // Stops any pending PrepareWalkAnimation so it cannot add clips after removal.
        base.StopAllCoroutines();

        if (OwnerAni != null)
        {
            OwnerAni.Stop();
            for (int i = 0, imax = m_ListLoadedAniName.Count; i < imax; i++)
            {
                AnimationLoader.ReleaseSignleAnimation(m_ListLoadedAniName[i]);
            }
            m_ListLoadedAniName.Clear();
        }

        if (OwnerPet != null)
        {
            // Restores the layer set in OnAwake.
            OwnerPet.RefreshPetLayer(GameLayer.Pet);
        }
    }

    /// <summary>
    /// Both this method and StandUp only write a log message.
    /// </summary>
    private void SetDown()
    {
        Debug.Log("Set Down");
    }

    private void StandUp()
    {
        Debug.Log("Stand Up");
    }

    /// <summary>
    /// Reverses HidePet: the collider becomes solid, gravity returns, the pet is marked to show,
    /// and the stand loop fades in.
    /// </summary>
    private void ShowPet()
    {
        if (m_ColliderPet != null)
        {
            m_ColliderPet.isTrigger = false;
        }

        if (m_RigidbodyPet != null)
        {
            m_RigidbodyPet.useGravity = true;
        }

        if (OwnerPet != null)
        {
            OwnerPet.IsToShow = true;
        }

        this.PlayMoveAnimation(AniMoveState.Stand);
    }

    /// <summary>
    /// Makes the collider a trigger and turns off gravity, so the hidden pet neither blocks other
    /// bodies nor falls. The current animation is left as it is.
    /// </summary>
    private void HidePet()
    {
        if (m_ColliderPet != null)
        {
            m_ColliderPet.isTrigger = true;
        }

        if (m_RigidbodyPet != null)
        {
            m_RigidbodyPet.useGravity = false;
        }

        if (OwnerPet != null)
        {
            OwnerPet.IsToShow = false;
        }
    }

    /// <summary>
    /// Loads stand and then walk, one after the other, with each loader step costing one frame
    /// here. Stand loops on layer 1 at full weight and fades in at once; a missing clip is only
    /// logged.
    /// </summary>
    private IEnumerator PrepareWalkAnimation(bool canMove)
    {
        IEnumerator itor = null;
        string tempAniName = string.Empty;

        if (OwnerPetAniInfo != null)
        {
            //Stand
            tempAniName = OwnerPetAniInfo.m_strStandAni;
            m_ListLoadedAniName.Add(tempAniName);
            itor = AnimationLoader.LoadSingleAnimation(tempAniName);
            while (itor.MoveNext())
            {
                yield return null;
            }

            AnimationClip clip = AnimationLoader.GetAnimationClip(tempAniName);
            if (clip != null)
            {
                OwnerAni.AddClip(clip, AniMoveState.Stand.ToString());
                OwnerAni[AniMoveState.Stand.ToString()].wrapMode = WrapMode.Loop;
                OwnerAni[AniMoveState.Stand.ToString()].layer = 1;
                OwnerAni[AniMoveState.Stand.ToString()].weight = 1f;
                OwnerAni.CrossFade(AniMoveState.Stand.ToString());
            }
            else
            {
                Debug.LogError("Can not Get Pet Stand Animation. Animation Name : " + tempAniName);
            }

            //Walk
            if (canMove)
            {
                tempAniName = OwnerPetAniInfo.m_strWalkAni;
                m_ListLoadedAniName.Add(tempAniName);
                itor = AnimationLoader.LoadSingleAnimation(tempAniName);
                while (itor.MoveNext())
                {
                    yield return null;
                }

                clip = AnimationLoader.GetAnimationClip(tempAniName);
                if (clip != null)
                {
                    // Walk shares layer 1 with Stand, so PlayMoveAnimation's cross-fade between
                    // them swaps one for the other. Walk plays at 1.5 times normal speed and
                    // starts only when requested.
                    OwnerAni.AddClip(clip, AniMoveState.Move.ToString());
                    OwnerAni[AniMoveState.Move.ToString()].wrapMode = WrapMode.Loop;
                    OwnerAni[AniMoveState.Move.ToString()].layer = 1;
                    OwnerAni[AniMoveState.Move.ToString()].weight = 1f;
                    OwnerAni[AniMoveState.Move.ToString()].speed = 1.5f;
                }
                else
                {
                    Debug.LogError("Can not Get Pet Walk Animation. Animation Name : " + tempAniName);
                }
            }
        }
    }
}

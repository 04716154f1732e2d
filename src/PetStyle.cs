/*
 * Base component for a pet's presentation styles. Awake finds the Pet on the same object and hands
 * over to OnAwake. OnBodyCreated picks up the body's Animation and the pet's animation info, then
 * calls the moving-script and walk-animation hooks that subclasses override. BeRemoved undoes
 * those hooks, DestroyClip removes and destroys a registered clip, and PlayMoveAnimation switches
 * between the clips named after Stand and Move.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Pet;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Loader;

public class PetStyle : MonoBehaviour
{
    private Pet m_OwnerPet = null;
    private PetAnimationInfo m_OwnerPetAniInfo = null;

    /// <summary>
    /// Animation on the pet body, which subclasses register their clips on. It is null until
    /// OnBodyCreated.
    /// </summary>
    private Animation m_OwnerAni = null;
    private Animation m_WingAni = null;
    /// <summary>
    /// Move type chosen by the last ChangeMoveAnimation. The parameterless path always leaves it at
    /// Walk.
    /// </summary>
    private PlayerMoveType m_RealMoveType;

    public Pet OwnerPet
    {
        get
        {
            return m_OwnerPet;
        }
    }

    public PetAnimationInfo OwnerPetAniInfo
    {
        get
        {
            return m_OwnerPetAniInfo;
        }
    }

    public Animation OwnerAni
    {
        get
        {
            return m_OwnerAni;
        }
    }

    /// <summary>
    /// 形象类型.
    /// </summary>
    public virtual PlayerStyleType StyleType { get; private set; }

    /// <summary>
    /// 是否能移动.
    /// </summary>
    public virtual bool CanMove
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// 形象的移动类型.
    /// </summary>
    public virtual PlayerMoveType StyleMoveType
    {
        get
        {
            return PlayerMoveType.Walk;
        }
    }

    /// <summary>
    /// 需要人物聊天泡泡.
    /// </summary>
    public virtual bool NeedChatBubble
    {
        get
        {
            return true;
        }
    }

    public PlayerMoveType RealMoveType
    {
        get
        {
            return m_RealMoveType;
        }
    }

    /// <summary>
    /// The Pet is looked up only here. Subclasses get their setup through OnAwake instead of Awake.
    /// </summary>
    private void Awake()
    {
        m_OwnerPet = gameObject.GetComponent<Pet>();
        this.OnAwake();
    }

    public virtual void OnAwake() { }

    public virtual void ReAwake() { }

    public virtual void OnBodyCreated()
    {
        if (m_OwnerPet.BodyCreated)
        {
            // A body without an Animation gets one added, so subclasses always have a component to
            // add clips to.
            m_OwnerAni = m_OwnerPet.PetBody.animation;
            if (m_OwnerAni == null)
            {
                m_OwnerAni = m_OwnerPet.PetBody.gameObject.AddComponent<Animation>();
            }
            if (m_OwnerPet.PetAttr != null)
            {
                // This stays null when the pet has no attributes, and subclasses then skip their
                // clip loading.
                m_OwnerPetAniInfo = PetMgr.GetPetAnimationInfoByTypeID(m_OwnerPet.PetAttr.TypeID);
            }
            // AddMovingScript runs before ChangeMoveAnimation, so movement components exist before
            // the walk clips are set up.
            this.AddMovingScript();
            this.ChangeMoveAnimation();
        }
        else
        {
            Debug.LogError("Body is not create.");
        }
    }

    public virtual void AddMovingScript() { }

    public virtual void RemoveMovingScript() { }

    public virtual void AddWalkAnimation() { }

    public virtual void RemoveWalkAnimation() { }

    /// <summary>
    /// Calls the removal hooks in reverse order of setup. Overrides call this first and then free
    /// their own clips.
    /// </summary>
    public virtual void BeRemoved()
    {
        RemoveFlyAnimation();
        RemoveWalkAnimation();
        RemoveMovingScript();
    }

    /// <summary>
    /// Removes the clip registered under that name and destroys the clip object, so it can no
    /// longer be played or fetched.
    /// </summary>
    public void DestroyClip(Animation ani, string clipName)
    {
        if (ani != null)
        {
            AnimationClip tempClip = ani.GetClip(clipName);
            if (tempClip != null)
            {
                ani.RemoveClip(tempClip);
            }
            UnityEngine.Object.Destroy(tempClip);
        }
    }

    public void PlayMoveAnimation(AniMoveState aniMoveState)
    {
        if (m_OwnerAni == null)
        {
            return;
        }

        // Both transitions take 0.3 seconds. Stand always applies, but Move applies only when
        // CanMove is true, so a style that cannot move ignores Move requests.
        if (aniMoveState == AniMoveState.Stand)
        {
            if (m_OwnerAni.GetClip(AniMoveState.Stand.ToString()) != null)
            {
                m_OwnerAni.CrossFade(AniMoveState.Stand.ToString(), 0.3f);
            }

            if (m_WingAni != null)
            {
                if (m_WingAni.GetClip(AniMoveState.Move.ToString()) != null)
                {
                    m_WingAni.Stop(AniMoveState.Move.ToString());
                }
            }
        }
        else if (aniMoveState == AniMoveState.Move && CanMove)
        {
            if (m_OwnerAni.GetClip(AniMoveState.Move.ToString()) != null)
            {
                m_OwnerAni.CrossFade(AniMoveState.Move.ToString(), 0.3f);
            }

            if (m_WingAni != null)
            {
                if (m_WingAni.GetClip(AniMoveState.Move.ToString()) != null)
                {
                    m_WingAni.CrossFade(AniMoveState.Move.ToString(), 0.3f);
                }
            }
        }
    }

    /// <summary>
    /// 换动画 --> 换衣服
    /// 换动画 --> 飞行状态切换
    /// </summary>
    public void ChangeMoveAnimation()
    {
        // Passing null means the fly branch of the private overload is never reached from here.
        this.ChangeMoveAnimation(null);
    }

    /// <summary>
    /// 换动画 --> 换衣服
    /// 换动画 --> 飞行状态切换
    /// </summary>
    private void ChangeMoveAnimation(CItemAniInfo aniInfo)
    {
        if (!m_OwnerPet.BodyCreated)
        {
            Debug.LogWarning("Change move animation equip warning. Pet body equip is not created.");
            return;
        }

        // Only a style whose StyleMoveType is Fly uses the pet's own move type; every other style
        // is treated as walking.
        PlayerMoveType tempRealMoveType = StyleMoveType == PlayerMoveType.Fly ? m_OwnerPet.PetMoveType : PlayerMoveType.Walk;

        GameObject wing = m_OwnerPet.GetBodyExtra(PetCloth_Type.Wing);
        // Flying also needs a wing object and item animation info with move state 1. Without them
        // the pet falls back to walking.
        if (tempRealMoveType == PlayerMoveType.Fly && wing != null && aniInfo != null && aniInfo.m_MoveState == 1)
        {
            this.RemoveWalkAnimation();

            this.RemoveFlyAnimation();
            base.StartCoroutine(this.AddFlyAnimation(wing.GetComponent<Animation>(), aniInfo));

            m_RealMoveType = PlayerMoveType.Fly;
        }
        else if (tempRealMoveType == PlayerMoveType.Walk)
        {
            // The walk branch and the fallback run the same steps. They clear any fly and walk
            // clips, then add the walk clips again so they match the current body.
            this.RemoveFlyAnimation();
            this.RemoveWalkAnimation();
            this.AddWalkAnimation();
            m_RealMoveType = PlayerMoveType.Walk;
        }
        else
        {
            this.RemoveFlyAnimation();
            this.RemoveWalkAnimation();
            this.AddWalkAnimation();
            m_RealMoveType = PlayerMoveType.Walk;
        }
    }

    private void RemoveFlyAnimation() { }

    private IEnumerator AddFlyAnimation(Animation wingAni, CItemAniInfo aniInfo)
    {
        yield return null;
    }
}

/*
 * Drives a player's idle animations in a room. Once the body exists, InitAnimation registers a
 * greeting and three one-shot stand variants on layer 2 with weight 0, and AddWalkAnimation adds a
 * looping base Stand clip on layer 1. Update counts time and every 10 seconds calls
 * RandomStandAni, which cross-fades to one variant and blends Stand back in. VIP players with the
 * exclusive-room-action privilege get different clips under the same names. BeRemoved and
 * RemoveWalkAnimation stop playback and destroy these clips, and RefreshVIPAnimation rebuilds
 * them.
 */
using UnityEngine;
using System;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.VIP;

public class PlayerRoomStyle : PlayerStyle
{
    /// <summary>
    /// These names key the clips in OwnerAni; VIP and regular clips share them, so lookups never
    /// depend on which set was loaded.
    /// </summary>
    private string Hello
    {
        get { return "Hello"; }
    }
    
    private string Stand_B
    {
        get { return "Stand_b"; }
    }

    private string Stand_C
    {
        get { return "Stand_c"; }
    }
    
    private string Stand_D
    {
        get { return "Stand_d"; }
    }

    public override PlayerStyleType StyleType
    {
        get
        {
            return PlayerStyleType.Room;
        }
    }

    public override void OnAwake()
    {
        // If the body is not ready yet, nothing is built here and Update stays idle until
        // BodyCreated becomes true.
        if (OwnerPlayer.BodyCreated == true)
        {
            OnBodyCreated();
        }
    }

    public override void AddWalkAnimation()
    {
        if (AnimationLoader.RoomAniExist == true)
        {
            if (IsNeedTransIdleAni() == true)
            {
                // 场景衔接
                UseTransformAnimation();
            }
            else
            {
                if (OwnerPlayer.RoleAttr.IsBoy == true)
                {
                    // Whichever gendered clip is picked, it is stored under the Stand state name,
                    // the name RandomStandAni and RemoveWalkAnimation look for.
                    OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.StandRoomBoy_A), AniMoveState.Stand.ToString());
                }
                else
                {
                    OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.StandRoomGirl_A), AniMoveState.Stand.ToString());
                }

                OwnerAni[AniMoveState.Stand.ToString()].wrapMode = WrapMode.Loop;
                OwnerAni[AniMoveState.Stand.ToString()].layer = 1;
                OwnerAni[AniMoveState.Stand.ToString()].weight = 1f;
                // Queued so any greeting already playing finishes before the loop starts.
                OwnerAni.CrossFadeQueued(AniMoveState.Stand.ToString());
            }
        }
    }

    public override void RemoveWalkAnimation()
    {
        // Only Stand is destroyed here; the greeting and variants are destroyed in BeRemoved.
        base.RemoveWalkAnimation();

        if (OwnerAni != null)
        {
            OwnerAni.Stop();

            DestroyClip(OwnerAni, AniMoveState.Stand.ToString());
        }
    }

    /// <summary>
    /// Seconds since the last variant switch; seeded randomly in OnBodyCreated.
    /// </summary>
    private float m_Interval;

    void Update()
    {
        if (OwnerPlayer.BodyCreated == true)
        {
            m_Interval += Time.deltaTime;
            if (m_Interval >= 10.0f)
            {
                // Subtracting 10 instead of zeroing keeps the overshoot, so switches stay 10
                // seconds apart on average.
                m_Interval -= 10.0f;
                RandomStandAni();
            }
        }
    }

    public override void OnBodyCreated()
    {
        base.OnBodyCreated();

        // Range with int bounds gives 0 to 79999, so the start is 0 to about 8 seconds. A roll of
        // 30000 gives 3.0, and the first switch then comes after 7 seconds. This keeps players in
        // one room from switching in unison.
        m_Interval = UnityEngine.Random.Range(0, 80000)/10000f;

        InitAnimation();
    }

    private void InitAnimation()
    {
        if (AnimationLoader.RoomAniExist == true)
        {
            // Set only when the player is VIP and that level's privilege entry exists and grants
            // exclusive room actions.
            bool isVIPAction = false;

            if (OwnerPlayer.RoleAttr.IsVIP == true)
            {
                CVIPPrivilegeInfo privileginfo = VIPData.Instance.GetVIPPrivilegeInfoByLevel(OwnerPlayer.RoleAttr.VIPLevel);
                if (privileginfo != null && privileginfo.m_bExclusiveRoomAction == true)
                {
                    isVIPAction = true;
                }
            }

            if (OwnerPlayer.RoleAttr.IsBoy == true)
            {
                OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.HelloBoy), Hello);
                if (isVIPAction == true)
                {
                    OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.VIP_STAND_BOY_01), Stand_B);
                    OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.VIP_STAND_BOY_02), Stand_C);
                    OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.VIP_STAND_BOY_03), Stand_D);
                }
                else
                {
                    OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.StandRoomBoy_B), Stand_B);
                    OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.StandRoomBoy_C), Stand_C);
                    OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.StandRoomBoy_D), Stand_D);
                }
            }
            else
            {
                OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.HelloGirl), Hello);
                if (isVIPAction == true)
                {
                    OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.VIP_STAND_GIRL_01), Stand_B);
                    OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.VIP_STAND_GIRL_02), Stand_C);
                    OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.VIP_STAND_GIRL_03), Stand_D);
                }
                else
                {
                    OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.StandRoomGirl_B), Stand_B);
                    OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.StandRoomGirl_C), Stand_C);
                    OwnerAni.AddClip(AnimationLoader.GetAnimationClip(AnimationLoader.StandRoomGirl_D), Stand_D);
                }
            }

            // Hello sits on layer 3, above the variants on layer 2 and Stand on layer 1. The
            // variants start at weight 0, so they add nothing until RandomStandAni cross-fades one
            // in.
            OwnerAni[Hello].wrapMode = WrapMode.Once;
            OwnerAni[Hello].layer = 3;

            OwnerAni[Stand_B].wrapMode = WrapMode.Once;
            OwnerAni[Stand_B].layer = 2;
            OwnerAni[Stand_B].weight = 0f;

            OwnerAni[Stand_C].wrapMode = WrapMode.Once;
            OwnerAni[Stand_C].layer = 2;
            OwnerAni[Stand_C].weight = 0f;

            OwnerAni[Stand_D].wrapMode = WrapMode.Once;
            OwnerAni[Stand_D].layer = 2;
            OwnerAni[Stand_D].weight = 0f;

            // Only players other than the main role greet when their animations are built.
            if (OwnerPlayer.IsMainRole == false)
            {
                OwnerAni.CrossFadeQueued(Hello);
            }
        }
    }

    private void RandomStandAni()
    {
        // The int overload excludes 3, so the result is 0, 1 or 2, each with equal chance.
        int value = UnityEngine.Random.Range(0, 3);
        if (value == 0)
        {
            if (OwnerAni[Stand_B] != null)
            {
                // The null checks matter because the clips exist only when room animations were
                // loaded.
                OwnerAni.CrossFade(Stand_B);
            }

            if (OwnerAni[AniMoveState.Stand.ToString()] != null)
            {
                // After the cross-fade to the one-shot variant, Stand is blended back to full
                // weight so the looping base is still playing when the variant ends.
                OwnerAni.Blend(AniMoveState.Stand.ToString(), 1f);
            }
        }
        else if (value == 1)
        {
            if (OwnerAni[Stand_C] != null)
            {
                OwnerAni.CrossFade(Stand_C);
            }

            if (OwnerAni[AniMoveState.Stand.ToString()] != null)
            {
                OwnerAni.Blend(AniMoveState.Stand.ToString(), 1f);
            }
        }
        else
        {
            if (OwnerAni[Stand_D] != null)
            {
                OwnerAni.CrossFade(Stand_D);
            }

            if (OwnerAni[AniMoveState.Stand.ToString()] != null)
            {
                OwnerAni.Blend(AniMoveState.Stand.ToString(), 1f);
            }
        }
    }

    public override void BeRemoved()
    {
        base.BeRemoved();

        if (OwnerAni != null)
        {
            OwnerAni.Stop();

            DestroyClip(OwnerAni, Hello);
            DestroyClip(OwnerAni, Stand_B);
            DestroyClip(OwnerAni, Stand_C);
            DestroyClip(OwnerAni, Stand_D);
        }
    }

    public override void RefreshVIPAnimation()
    {
        if (AnimationLoader.RoomAniExist == true)
        {
            // If room animations are absent, InitAnimation and AddWalkAnimation below add nothing,
            // so there is nothing to remove first.
            BeRemoved();
        }

        InitAnimation();
        AddWalkAnimation();

        // The base refresh runs only after the clips are rebuilt.
        base.RefreshVIPAnimation();
    }
}

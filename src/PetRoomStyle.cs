/*
 * Drives a pet's animations while it is in a room. Stand and standby clips are loaded through
 * AnimationLoader coroutines and registered on OwnerAni under fixed clip names. A timer in Update
 * then cross-fades a random standby over the looping stand every ten seconds.
 * PrepareCoupleAnimation swaps in a couple stand loop plus one-shot couple clips and pauses that
 * timer; ReleaseCoupleAnimation restores the stand and resumes it. Loaded asset names are kept in
 * lists so BeRemoved and ReleaseCoupleAnimation can destroy the clips and release the assets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#region 宠物房间状态

public class PetRoomStyle : PetStyle
{
    #region 成员变量区域
    /// <summary>
    /// Fixed clip names under which standby assets are registered, separate from the asset names.
    /// PrepareStandbyAnimation maps list index 0 to 3 onto Standby_01 to Standby_04, and
    /// RandomActionAni and BeRemoved use the same names.
    /// </summary>
    private string Standby_01
    {
        get
        {
            return "Standby_01";
        }
    }

    private string Standby_02
    {
        get
        {
            return "Standby_02";
        }
    }

    private string Standby_03
    {
        get
        {
            return "Standby_03";
        }
    }

    private string Standby_04
    {
        get
        {
            return "Standby_04";
        }
    }

    /// <summary>
    /// Clip name for the couple standing loop. PrepareCoupleStandAnimation adds it and
    /// ReleaseCoupleAnimation destroys it.
    /// </summary>
    private string Couple_Stand
    {
        get
        {
            return "Couple_Stand";
        }
    }

    /// <summary>
    /// Gates the ten-second random standby timer in Update. It is changed only through
    /// PlayRandomAnimation, which also resets m_nInterval.
    /// </summary>
    private bool m_bPlayAnimation = false;
    private float m_nInterval = 0.0f;

    /// <summary>
    /// Asset names loaded for the stand and standby clips, released one by one in BeRemoved. Each
    /// name is added before its load starts, so a load cut short by StopAllCoroutines is still
    /// released.
    /// </summary>
    private List<string> m_ListLoadedAniName = new List<string>();
    /// <summary>
    /// Every couple asset name (stand and one-shots), destroyed and released by
    /// ReleaseCoupleAnimation.
    /// </summary>
    private List<string> m_ListLoadedCoupleAniName = new List<string>();
    /// <summary>
    /// Only the one-shot couple names, in the order they were split from the comma list;
    /// PlayCoupleAnimation indexes into this list.
    /// </summary>
    private List<string> m_listEachOtherCoupleAniName = new List<string>();

    #endregion

    #region 重写父类函数区域
    /// <summary>
    /// 返回当前状态类型
    /// </summary>
    public override PlayerStyleType StyleType
    {
        get
        {
            return PlayerStyleType.Room;
        }
    }

    /// <summary>
    /// 是否显示聊天泡泡
    /// </summary>
    public override bool NeedChatBubble
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// 初始化资源
    /// </summary>
    public override void OnAwake()
    {
        // Setup runs here only if the body already exists; with no body yet, nothing is loaded by
        // this call.
        if (OwnerPet != null)
        {
            if (OwnerPet.BodyCreated)
            {
                OnBodyCreated();
            }
        }
    }

    /// <summary>
    /// 舞台状态改变后再显示玩家角色
    /// </summary>
    public override void ReAwake()
    {
        if (OwnerPet != null)
        {
            if (OwnerPet.BodyCreated)
            {
                if (OwnerAni != null)
                {
                    // Guarded by GetClip, so nothing plays before PrepareStandAnimation has added
                    // the Stand clip.
                    if (OwnerAni.GetClip(AniMoveState.Stand.ToString()) != null)
                    {
                        OwnerAni.CrossFade(AniMoveState.Stand.ToString());
                    }
                }
            }
        }
    }

    /// <summary>
    /// 加载站立动作
    /// </summary>
    public override void AddWalkAnimation()
    {
        base.AddWalkAnimation();

        if (OwnerAni != null)
        {
            if (OwnerPetAniInfo != null)
            {
                // Loading is asynchronous, so the Stand clip becomes playable only once this
                // coroutine finishes.
                StartCoroutine("PrepareStandAnimation", OwnerPetAniInfo.m_strStandAni);
            }
        }
    }

    /// <summary>
    /// 移除站立动作
    /// </summary>
    public override void RemoveWalkAnimation()
    {
        base.RemoveWalkAnimation();

        if (OwnerAni != null)
        {
            // Stop halts every clip, including standby one-shots layered over the stand, before
            // the Stand clip is destroyed.
            OwnerAni.Stop();
            DestroyClip(OwnerAni, AniMoveState.Stand.ToString());
        }
    }

    /// <summary>
    /// 初始化资源
    /// </summary>
    public override void OnBodyCreated()
    {
        base.OnBodyCreated();

        if (OwnerAni != null)
        {
            if (OwnerPetAniInfo != null)
            {
                // Order matters: index 0 becomes Standby_01, so the special animation is
                // Standby_01 and the three standby animations become Standby_02 to Standby_04.
                List<string> tempNameList = new List<string>();
                tempNameList.Add(OwnerPetAniInfo.m_strSpecialAni);
                tempNameList.Add(OwnerPetAniInfo.m_strStandbyAni_01);
                tempNameList.Add(OwnerPetAniInfo.m_strStandbyAni_02);
                tempNameList.Add(OwnerPetAniInfo.m_strStandbyAni_03);
                StartCoroutine("PrepareStandbyAnimation", tempNameList);
            }
        }
    }

    /// <summary>
    /// 当玩家造型被移除时, 添加的还原数据
    /// </summary>
    public override void BeRemoved()
    {
        base.BeRemoved();

        // Coroutines are stopped first, so no pending load can add a clip after this cleanup.
        StopAllCoroutines();
        ReleaseCoupleAnimation();

        if (OwnerAni != null)
        {
            OwnerAni.Stop();
            DestroyClip(OwnerAni, Standby_01);
            DestroyClip(OwnerAni, Standby_02);
            DestroyClip(OwnerAni, Standby_03);
            DestroyClip(OwnerAni, Standby_04);

            // Clips were destroyed above by their fixed clip names; the loaded assets are released
            // here by their asset names.
            foreach (string tempName in m_ListLoadedAniName)
            {
                PrideLor.Client.Loader.AnimationLoader.ReleaseSignleAnimation(tempName);
            }
            m_ListLoadedAniName.Clear();
        }
    }

    /// <summary>
    /// 加载情侣动作
    /// </summary>
    /// <param name="isBoy"></param>
    /// <returns></returns>
    public IEnumerator PrepareCoupleAnimation(bool isBoy)
    {
        // Picks the boy or girl assets, then loads the stand clip and the one-shots one after
        // another. For example, a list "a,b" splits into two names that become couple indices 0
        // and 1. The caller must run the returned enumerator, for example with StartCoroutine.
        if (OwnerPetAniInfo != null)
        {
            string tempAniName = string.Empty;
            string[] tempStrArray = null;
            if (isBoy)
            {
                tempAniName = OwnerPetAniInfo.m_strCoupleBoyStandbyAni;
                tempStrArray = OwnerPetAniInfo.m_strCoupleBoyAni.Split(',');
            }
            else
            {
                tempAniName = OwnerPetAniInfo.m_strCoupleGirlStandbyAni;
                tempStrArray = OwnerPetAniInfo.m_strCoupleGirlAni.Split(',');
            }

            IEnumerator itor = null;
            itor = PrepareCoupleStandAnimation(tempAniName);
            // The inner coroutine is stepped by hand rather than started, so the two loads stay in
            // order inside this one coroutine, with one frame yielded per inner step.
            while (itor.MoveNext())
            {
                yield return null;
            }

            itor = PrepareCoupleRandomAnimation(tempStrArray);
            while (itor.MoveNext())
            {
                yield return null;
            }

            // Stops the random standby timer so Update does not fade standby clips over the couple
            // pose.
            PlayRandomAnimation(false);
        }
    }

    /// <summary>
    /// 清理情侣动作
    /// </summary>
    public void ReleaseCoupleAnimation()
    {
        if (OwnerAni != null)
        {
            OwnerAni.Stop();
            // One-shot couple clips were registered under their asset names, so the loop below
            // destroys and releases them by those same names.
            DestroyClip(OwnerAni, Couple_Stand);

            foreach (string tempName in m_ListLoadedCoupleAniName)
            {
                DestroyClip(OwnerAni, tempName);
                PrideLor.Client.Loader.AnimationLoader.ReleaseSignleAnimation(tempName);
            }
            m_ListLoadedCoupleAniName.Clear();
            // Both lists are cleared so couple indices restart at 0 on the next
            // PrepareCoupleAnimation.
            m_listEachOtherCoupleAniName.Clear();

            if (OwnerPet != null)
            {
                if (OwnerPet.BodyCreated)
                {
                    // Returns to the Stand loop if it exists, then restarts the random timer from
                    // zero.
                    if (OwnerAni.GetClip(AniMoveState.Stand.ToString()) != null)
                    {
                        OwnerAni.CrossFade(AniMoveState.Stand.ToString());
                    }
                }
            }

            PlayRandomAnimation(true);
        }
    }

    /// <summary>
    /// 播放情侣动作
    /// </summary>
    /// <param name="aniIndex"></param>
    public void PlayCoupleAnimation(int aniIndex)
    {
        // Indices at or past the count are ignored; with two couple clips, only 0 and 1 play.
        if (aniIndex < m_listEachOtherCoupleAniName.Count)
        {
            string aniName = m_listEachOtherCoupleAniName[aniIndex];
            if (OwnerAni != null)
            {
                if (OwnerAni[aniName] != null)
                {
                    // The one-shot clip on layer 3 is faded in, and Couple_Stand is blended back
                    // underneath so the pose returns when it ends.
                    OwnerAni.CrossFade(aniName);
                }

                if (OwnerAni[Couple_Stand] != null)
                {
                    OwnerAni.Blend(Couple_Stand);
                }
            }
        }
    }
    #endregion

    #region PlayMaker动作指令调用函数区域
    /// <summary>
    /// Time accumulates only while the body exists and the timer is on.
    /// </summary>
    private void Update()
    {
        if (OwnerPet != null)
        {
            if (OwnerPet.BodyCreated)
            {
                if (m_bPlayAnimation)
                {
                    m_nInterval += Time.deltaTime;
                    if (m_nInterval >= 10.0f)
                    {
                        // Subtracting 10 instead of zeroing keeps any overshoot: at 10.03 s the
                        // timer fires and carries 0.03 s into the next cycle.
                        m_nInterval -= 10.0f;
                        RandomActionAni();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Resetting to zero means the first random standby comes a full ten seconds after this call.
    /// </summary>
    void PlayRandomAnimation(bool isPlay)
    {
        m_bPlayAnimation = isPlay;
        m_nInterval = 0.0f;
    }

    private void RandomActionAni()
    {
        // The integer Range excludes its upper bound, so values are 0 to 3, one per standby clip.
        // Each branch cross-fades that Once clip on layer 2 and blends Stand back. A clip that
        // failed to load is skipped, leaving only the blend.
        int tempRandomValue = UnityEngine.Random.Range(0, 4);
        if (OwnerAni != null)
        {
            if (tempRandomValue == 0)
            {
                if (OwnerAni[Standby_01] != null)
                {
                    OwnerAni.CrossFade(Standby_01);
                }

                if (OwnerAni[AniMoveState.Stand.ToString()] != null)
                {
                    OwnerAni.Blend(AniMoveState.Stand.ToString());
                }
            }
            else if (tempRandomValue == 1)
            {
                if (OwnerAni[Standby_02] != null)
                {
                    OwnerAni.CrossFade(Standby_02);
                }

                if (OwnerAni[AniMoveState.Stand.ToString()] != null)
                {
                    OwnerAni.Blend(AniMoveState.Stand.ToString());
                }
            }
            else if (tempRandomValue == 2)
            {
                if (OwnerAni[Standby_03] != null)
                {
                    OwnerAni.CrossFade(Standby_03);
                }

                if (OwnerAni[AniMoveState.Stand.ToString()] != null)
                {
                    OwnerAni.Blend(AniMoveState.Stand.ToString());
                }
            }
            else if (tempRandomValue == 3)
            {
                if (OwnerAni[Standby_04] != null)
                {
                    OwnerAni.CrossFade(Standby_04);
                }

                if (OwnerAni[AniMoveState.Stand.ToString()] != null)
                {
                    OwnerAni.Blend(AniMoveState.Stand.ToString());
                }
            }
        }
    }
    #endregion

    #region 加载宠物的动作资源区域
    private IEnumerator PrepareStandAnimation(string aniName)
    {
        // The name is recorded before loading so BeRemoved releases it even if the clip never
        // arrives. On success the clip becomes the looping Stand clip on layer 1, weight 1, and
        // plays at once.
        m_ListLoadedAniName.Add(aniName);
        IEnumerator itor = PrideLor.Client.Loader.AnimationLoader.LoadSingleAnimation(aniName);
        while (itor.MoveNext())
        {
            yield return null;
        }

        AnimationClip tempAniClip = PrideLor.Client.Loader.AnimationLoader.GetAnimationClip(aniName);
        if (tempAniClip != null)
        {
            OwnerAni.AddClip(tempAniClip, AniMoveState.Stand.ToString());
            OwnerAni[AniMoveState.Stand.ToString()].wrapMode = WrapMode.Loop;
            OwnerAni[AniMoveState.Stand.ToString()].layer = 1;
            OwnerAni[AniMoveState.Stand.ToString()].weight = 1.0f;
            OwnerAni.CrossFade(AniMoveState.Stand.ToString());
        }
        else
        {
            // A missing clip is only logged; the name stays in the list and no Stand clip exists.
            Debug.LogError("Can not Get Pet Stand Animation. Animation Name : " + aniName);
        }
    }

    private IEnumerator PrepareStandbyAnimation(List<string> aniNameList)
    {
        IEnumerator itor = null;
        string tempAniName = string.Empty;

        // Loads run one after another. OnBodyCreated always passes four names, so i runs from 0 to
        // 3 and selects Standby_01 to Standby_04.
        for (int i = 0; i < aniNameList.Count; i++)
        {
            tempAniName = aniNameList[i];
            m_ListLoadedAniName.Add(tempAniName);
            itor = PrideLor.Client.Loader.AnimationLoader.LoadSingleAnimation(tempAniName);
            while (itor.MoveNext())
            {
                yield return null;
            }

            AnimationClip tempAniClip = PrideLor.Client.Loader.AnimationLoader.GetAnimationClip(tempAniName);
            if (tempAniClip != null)
            {
                string tempClipName = string.Empty;
                if (i == 0)
                {
                    tempClipName = Standby_01;
                }
                else if (i == 1)
                {
                    tempClipName = Standby_02;
                }
                else if (i == 2)
                {
                    tempClipName = Standby_03;
                }
                else if (i == 3)
                {
                    tempClipName = Standby_04;
                }

                OwnerAni.AddClip(tempAniClip, tempClipName);
                // Once on layer 2 with weight 0 keeps each standby silent until RandomActionAni
                // fades it in over the layer 1 stand loop.
                OwnerAni[tempClipName].wrapMode = WrapMode.Once;
                OwnerAni[tempClipName].layer = 2;
                OwnerAni[tempClipName].weight = 0.0f;
            }
            else
            {
                Debug.LogError("Can not Get Pet Animation. Animation Name : " + tempAniName);
            }
        }

        // The timer is enabled after every load has finished, whether or not each one succeeded.
        PlayRandomAnimation(true);
    }

    private IEnumerator PrepareCoupleStandAnimation(string aniName)
    {
        // The couple stand loops on layer 2 at full weight, and the Stand clip is stopped so the
        // couple pose replaces it.
        m_ListLoadedCoupleAniName.Add(aniName);
        IEnumerator itor = PrideLor.Client.Loader.AnimationLoader.LoadSingleAnimation(aniName);
        while (itor.MoveNext())
        {
            yield return null;
        }

        AnimationClip tempAniClip = PrideLor.Client.Loader.AnimationLoader.GetAnimationClip(aniName);
        if (OwnerAni != null && tempAniClip != null)
        {
            OwnerAni.AddClip(tempAniClip, Couple_Stand);
            OwnerAni[Couple_Stand].wrapMode = WrapMode.Loop;
            OwnerAni[Couple_Stand].layer = 2;
            OwnerAni[Couple_Stand].weight = 1.0f;
            OwnerAni.Stop(AniMoveState.Stand.ToString());
            OwnerAni.CrossFade(Couple_Stand);
        }
        else
        {
            Debug.LogError("Can not Get Pet Couple Animation. Animation Name : " + aniName);
        }
    }

    private IEnumerator PrepareCoupleRandomAnimation(string[] aniArray)
    {
        // Each name goes into both lists before loading, even if its load fails. This keeps couple
        // indices in split order; for a failed load, PlayCoupleAnimation finds no clip and only
        // blends the stand.
        for (int i = 0; i < aniArray.Length; i++)
        {
            string tempAniName = aniArray[i];
            m_ListLoadedCoupleAniName.Add(tempAniName);
            m_listEachOtherCoupleAniName.Add(tempAniName);

            IEnumerator itor = PrideLor.Client.Loader.AnimationLoader.LoadSingleAnimation(tempAniName);
            while (itor.MoveNext())
            {
                yield return null;
            }

            AnimationClip tempAniClip = PrideLor.Client.Loader.AnimationLoader.GetAnimationClip(tempAniName);
            if (OwnerAni != null && tempAniClip != null)
            {
                OwnerAni.AddClip(tempAniClip, tempAniName);
                OwnerAni[tempAniName].wrapMode = WrapMode.Once;
                // Couple one-shots sit on layer 3 with weight 0, above the couple stand loop on
                // layer 2, until PlayCoupleAnimation fades one in.
                OwnerAni[tempAniName].layer = 3;
                OwnerAni[tempAniName].weight = 0;
            }
            else
            {
                Debug.LogError("Can not Get Pet Couple Animation. Animation Name : " + tempAniName);
            }
        }
    }
    #endregion
}

#endregion

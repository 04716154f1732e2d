/*
 * Controls a pet on the dance stage. On body creation it decides whether the owner is a dancer by
 * looking up BelongID in the audience and operator lists; non-dancers' pets are hidden. For
 * dancers it loads a normal loop plus happy and upset one-shots, which SetPetMood plays over the
 * loop. SetPetEmotion can show an emotion sprite above the pet and report the emotion to the
 * server, with an optional five-second cooldown that Update counts down. BeRemoved stops loading,
 * destroys the clips, releases the assets and destroys the emotion object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Data.Setting;
using PrideLor.Client.Network.SystemSetting;
using PrideLor.Client.Loader;

#region 宠物舞台状态

public class PetStageStyle : PetStyle
{
    #region 成员变量区域
    /// <summary>
    /// Fixed clip names on OwnerAni, kept separate from the asset names read from OwnerPetAniInfo.
    /// </summary>
    private string HappyAni
    {
        get
        {
            return "HappyAni";
        }
    }

    private string UpsetAni
    {
        get
        {
            return "UpsetAni";
        }
    }

    private string NormalAni
    {
        get
        {
            return "NormalAni";
        }
    }

    /// <summary>
    /// Asset names, recorded before each load starts and released in BeRemoved.
    /// </summary>
    private List<string> m_ListLoadedAniName = new List<string>();

    /// <summary>
    /// True only when the owner is in neither the audience nor the operator list. It gates mood
    /// animations and emotion display.
    /// </summary>
    private bool m_bIsDancer = false;

    /// <summary>
    /// Sprite component on a child object built by InitPetDanceEmotion and destroyed in BeRemoved.
    /// </summary>
    private Pet_DanceEmotionSprite m_PetEmotion;
    /// <summary>
    /// Cooldown flag and remaining seconds used by SetPetEmotion when needInterval is set.
    /// </summary>
    private bool m_bPlayEmotion = false;
    private float m_nInterval = 0.0f;
    #endregion

    #region 重写父类函数区域
    /// <summary>
    /// 返回当前状态类型
    /// </summary>
    public override PlayerStyleType StyleType
    {
        get
        {
            return PlayerStyleType.Stage;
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
            if (OwnerPet.PetAttr != null)
            {
                if (OwnerPet.BodyCreated)
                {
                    // The normal loop resumes only if the owner is in the dancer list and
                    // NormalAni has already been added.
                    uint tempUserID = OwnerPet.PetAttr.BelongID;
                    RoomPlayer tempPlayerInfo = RoomData.GetPlayerInfoByID(RoleRoomType.Dancer, tempUserID);
                    if (tempPlayerInfo != null)
                    {
                        if (OwnerAni != null)
                        {
                            if (OwnerAni.GetClip(NormalAni) != null)
                            {
                                OwnerAni.CrossFade(NormalAni);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 初始化资源
    /// </summary>
    public override void OnBodyCreated()
    {
        base.OnBodyCreated();

        // Starts as true, and any hit in the Audience or Operator lists clears it. If OwnerPet or
        // PetAttr is null, the flag stays true but nothing is loaded.
        m_bIsDancer = true;
        if (OwnerPet != null)
        {
            if (OwnerPet.PetAttr != null)
            {
                uint tempUserID = OwnerPet.PetAttr.BelongID;
                RoomPlayer tempPlayerInfo = RoomData.GetPlayerInfoByID(RoleRoomType.Audience, tempUserID);
                if (tempPlayerInfo != null)
                {
                    m_bIsDancer = false;
                }

                tempPlayerInfo = RoomData.GetPlayerInfoByID(RoleRoomType.Operator, tempUserID);
                if (tempPlayerInfo != null)
                {
                    m_bIsDancer = false;
                }

                if (!m_bIsDancer)
                {
                    // A non-dancer's pet is hidden and no dance clips are loaded for it.
                    OwnerPet.IsToShow = false;
                }
                else
                {
                    // The emotion sprite object is created only for the All package type.
                    if (GlobalValue.s_PackageType == Package_Type.All)
                    {
                        InitPetDanceEmotion();
                    }

                    if (OwnerPetAniInfo != null)
                    {
                        StartCoroutine("PrepareDanceAnimation");
                    }
                }
            }
        }
    }

    /// <summary>
    /// 当玩家造型被移除时, 添加的还原数据
    /// </summary>
    public override void BeRemoved()
    {
        base.BeRemoved();

        // Coroutines are stopped before the clips are destroyed, so PrepareDanceAnimation cannot
        // add a clip afterwards.
        StopAllCoroutines();

        if (OwnerAni != null)
        {
            OwnerAni.Stop();
            DestroyClip(OwnerAni, HappyAni);
            DestroyClip(OwnerAni, UpsetAni);
            DestroyClip(OwnerAni, NormalAni);

            int aniCount = m_ListLoadedAniName.Count;
            for (int i = 0; i < aniCount; i++)
            {
                AnimationLoader.ReleaseSignleAnimation(m_ListLoadedAniName[i]);
            }

            m_ListLoadedAniName.Clear();
        }

        if (m_PetEmotion != null)
        {
            // The field is cleared before Destroy, so later SetPetEmotion calls see no sprite.
            GameObject tempObj = m_PetEmotion.gameObject;
            m_PetEmotion = null;
            Object.Destroy(tempObj);
        }
    }

    public void SetPetMood(PetDanceMood mood)
    {
        // Non-dancers are ignored, and so is any mood other than Happy or Upset.
        if (m_bIsDancer)
        {
            if (mood == PetDanceMood.Happy)
            {
                PlayHappyAnimation();
            }
            else if (mood == PetDanceMood.Upset)
            {
                PlayUpsetAnimation();
            }
        }
    }

    public void SetPetEmotion(PetDanceEmotion emotion, bool needSync = false, bool needInterval = false)
    {
        // Sending depends only on needSync, except that an active cooldown clears it. It is still
        // sent for non-dancers or when no sprite exists. With needInterval, a second call within
        // five seconds neither shows nor sends.
        bool tempNeedSync = needSync;

        if (m_bIsDancer)
        {
            if (m_PetEmotion != null)
            {
                bool tempHidePetEmotion = true;
                // When the pet system switch is off, emotions stay hidden; otherwise the player
                // setting decides.
                if (SystemManager.SysMgr.GetFunctionState(FunctionSwitch.PetSystem))
                {
                    tempHidePetEmotion = PlayerSetting.HidePetEmotion;
                }

                if (needInterval)
                {
                    if (!m_bPlayEmotion)
                    {
                        m_bPlayEmotion = true;
                        // Five seconds, counted down in Update until another interval-gated
                        // emotion is accepted.
                        m_nInterval = 5.0f;

                        if (GlobalValue.s_PackageType == Package_Type.All)
                        {
                            if (!tempHidePetEmotion)
                            {
                                if (m_PetEmotion != null)
                                {
                                    m_PetEmotion.AddEmotionSprite(emotion, 1.5f);
                                }
                            }
                        }
                    }
                    else
                    {
                        tempNeedSync = false;
                    }
                }
                else
                {
                    if (GlobalValue.s_PackageType == Package_Type.All)
                    {
                        if (!tempHidePetEmotion)
                        {
                            if (m_PetEmotion != null)
                            {
                                m_PetEmotion.AddEmotionSprite(emotion, 1.5f);
                            }
                        }
                    }
                }
            }
        }

        if (tempNeedSync)
        {
            GameMsg_C2S_ReportPetDanceEmotion tempMsg = new GameMsg_C2S_ReportPetDanceEmotion();
            // The emotion enum is sent to the server as a single byte.
            tempMsg.m_nPetEmotionType = (byte)emotion;
            MainLogic.SendMsg(tempMsg);
        }
    }
    #endregion

    #region 加载宠物的动作资源区域
    private IEnumerator PrepareDanceAnimation()
    {
        IEnumerator itor = null;
        string tempAniName = string.Empty;

        // Loads normal, happy and upset in that order. Normal is faded in as soon as it loads, so
        // the pet loops it while the others load. A failed load is logged and the next one still
        // runs.
        if (OwnerPetAniInfo != null)
        {
            tempAniName = OwnerPetAniInfo.m_strDanceNormalAni;
            m_ListLoadedAniName.Add(tempAniName);
            itor = PrideLor.Client.Loader.AnimationLoader.LoadSingleAnimation(tempAniName);
            while (itor.MoveNext())
            {
                yield return null;
            }

            AnimationClip tempAniClip = PrideLor.Client.Loader.AnimationLoader.GetAnimationClip(tempAniName);
            if (tempAniClip != null)
            {
                OwnerAni.AddClip(tempAniClip, NormalAni);
                // Normal loops on layer 2 at full weight. Happy and upset are Once on layer 3 at
                // weight 0, so a fade plays them over the loop, which shows again when they end.
                OwnerAni[NormalAni].wrapMode = WrapMode.Loop;
                OwnerAni[NormalAni].layer = 2;
                OwnerAni[NormalAni].weight = 1.0f;
                OwnerAni.CrossFade(NormalAni);
            }
            else
            {
                Debug.LogError("Can not Get Pet Normal Animation. Animation Name : " + tempAniName);
            }

            tempAniName = OwnerPetAniInfo.m_strDanceHappyAni;
            m_ListLoadedAniName.Add(tempAniName);
            itor = PrideLor.Client.Loader.AnimationLoader.LoadSingleAnimation(tempAniName);
            while (itor.MoveNext())
            {
                yield return null;
            }

            tempAniClip = PrideLor.Client.Loader.AnimationLoader.GetAnimationClip(tempAniName);
            if (tempAniClip != null)
            {
                OwnerAni.AddClip(tempAniClip, HappyAni);
                OwnerAni[HappyAni].wrapMode = WrapMode.Once;
                OwnerAni[HappyAni].layer = 3;
                OwnerAni[HappyAni].weight = 0.0f;
            }
            else
            {
                Debug.LogError("Can not Get Pet Happy Animation. Animation Name : " + tempAniName);
            }

            tempAniName = OwnerPetAniInfo.m_strDanceUpsetAni;
            m_ListLoadedAniName.Add(tempAniName);
            itor = PrideLor.Client.Loader.AnimationLoader.LoadSingleAnimation(tempAniName);
            while (itor.MoveNext())
            {
                yield return null;
            }

            tempAniClip = PrideLor.Client.Loader.AnimationLoader.GetAnimationClip(tempAniName);
            if (tempAniClip != null)
            {
                OwnerAni.AddClip(tempAniClip, UpsetAni);
                OwnerAni[UpsetAni].wrapMode = WrapMode.Once;
                OwnerAni[UpsetAni].layer = 3;
                OwnerAni[UpsetAni].weight = 0.0f;
            }
            else
            {
                Debug.LogError("Can not Get Pet Upset Animation. Animation Name : " + tempAniName);
            }
        }
    }
    private void Update()
    {
        if (m_bPlayEmotion)
        {
            m_nInterval -= Time.deltaTime;
            if (m_nInterval <= 0.0f)
            {
                // The timer is clamped to zero, and clearing the flag ends the cooldown.
                m_nInterval = 0.0f;
                m_bPlayEmotion = false;
            }
        }
    }

    private void PlayHappyAnimation()
    {
        if (m_bIsDancer)
        {
            if (OwnerAni != null)
            {
                // The happy one-shot is faded in on layer 3, and NormalAni is blended back so the
                // loop continues underneath.
                if (OwnerAni[HappyAni] != null)
                {
                    OwnerAni.CrossFade(HappyAni);
                }

                if (OwnerAni[NormalAni] != null)
                {
                    OwnerAni.Blend(NormalAni);
                }
            }
        }
    }

    private void PlayUpsetAnimation()
    {
        if (m_bIsDancer)
        {
            if (OwnerAni != null)
            {
                // Same pattern as the happy clip, using the upset one-shot.
                if (OwnerAni[UpsetAni] != null)
                {
                    OwnerAni.CrossFade(UpsetAni);
                }

                if (OwnerAni[NormalAni] != null)
                {
                    OwnerAni.Blend(NormalAni);
                }
            }
        }
    }

    private void InitPetDanceEmotion()
    {
        // An existing sprite object is reused. A new one is parented to PivotLookCamera, 1.2 units
        // above it, and scaled down for sprite units.
        if (m_PetEmotion == null)
        {
            GameObject tempObj = new GameObject("PetEmotion");
            tempObj.transform.parent = OwnerPet.PetPivot.PivotLookCamera;
            tempObj.transform.localPosition = new Vector3(0.0f, 1.2f, 0.0f);
            tempObj.transform.localRotation = Quaternion.identity;
            tempObj.transform.localScale = new Vector3(0.005f, 0.005f, 1.0f);
            m_PetEmotion = tempObj.AddComponent<Pet_DanceEmotionSprite>();
        }

        if (m_PetEmotion != null)
        {
            // If the atlas is missing, only an error is logged and the sprite keeps no atlas.
            UIAtlas tempAtlas = PrideLor.Client.Loader.UIAtlasLoader.GetUIAtlas("pr_pet_bq");
            if (tempAtlas != null)
            {
                m_PetEmotion.SetAtlas(tempAtlas);
            }
            else
            {
                Debug.LogError("Pet Stage Emotion Atlas not Exist. Atlas Name : pr_pet_bq");
            }
        }
    }
    #endregion
}

#endregion

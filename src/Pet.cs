/*
 * Builds and manages a pet's presence in the scene in two stages. CreatePetLogic makes a
 * GameObject that holds the Pet and its PetAttr data. The CreatePetPhysics coroutines later load
 * the bone rig, textures, materials and body-part models, attach them to bones, and then add a
 * title, a chat bubble and an upgrade effect. The data-driven overload turns table rows into a
 * cloth map and hands it to the map-driven overload, which compares it with m_CurClothsMaps so
 * that unchanged parts stay loaded. A busy flag set by BeginHandling lets only one
 * CreatePetPhysics run do its work at a time, and DestroyPet waits on the same flag. UI preview
 * cameras are stored under increasing integer keys and share one pet light, which the first camera
 * creates and the removal of the last one destroys.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Loader;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Pet;
using PrideLor.Client.Network.Pet;

public class Pet : MonoBehaviour
{
    //当前的显示Layer，每当切换层时更新
    private GameLayer m_CurrentLayer = GameLayer.Pet;
    /// <summary>
    /// Part map that was most recently applied, keyed by cloth type. CreatePetPhysics compares the
    /// next map against it to decide which parts to release and which to load, and DestroyPetSync
    /// releases every entry in it. After a rebuild it holds the caller's dictionary object itself
    /// rather than a copy.
    /// </summary>
    private Dictionary<PetCloth_Type, PetModelPartInfo> m_CurClothsMaps = new Dictionary<PetCloth_Type, PetModelPartInfo>();

    /// <summary>
    /// Runtime copy of the DefaultBody material with its texture set. Pet owns this copy: it is
    /// destroyed before a new one replaces it and again in DestroyPetSync. Every non-extra part is
    /// rendered with it when attached.
    /// </summary>
    private Material m_DefaultBodyMat = null;

    /// <summary>
    /// Upgrade effect that is currently loaded, or null. It is replaced by LoadPetUpgradeEffect and
    /// released by UnloadPetEffect.
    /// </summary>
    private EffectElemPetUpgrade m_EffectPetUpgrade = null;

    private PlayerMoveType m_PetMoveType = PlayerMoveType.None;
    private MovementMotor m_MovementMotor = null;

    /// <summary>
    /// Name of the bone prefab loaded for this pet. It stays empty until CreatePetPhysics loads the
    /// bone, and the lazy PetBody getter needs it.
    /// </summary>
    private string m_BoneName = string.Empty;

    #region Public

    //主体
    private GameObject m_PetBody = null;

    public GameObject PetBody
    {
        get
        {
            // The body is created lazily the first time it is read, from the bone prefab named by
            // m_BoneName. Reading this property before CreatePetPhysics has loaded and recorded a
            // bone would ask BoneLoader for an empty name.
            if (m_PetBody == null)
            {
                m_PetBody = (GameObject)Instantiate(BoneLoader.GetPetBone(m_BoneName));
                // The bone instance is parented to the pet root at zero local offset, so moving
                // the pet moves the whole skeleton with it.
                m_PetBody.transform.parent = this.transform;
                m_PetBody.transform.localPosition = Vector3.zero;

                // The PetBone component is found inside the new instance here. The PetBone
                // property stays null until PetBody has been read at least once.
                m_PetBone = m_PetBody.GetComponentInChildren<PetBone>();
            }

            return m_PetBody;
        }
    }

    //是否正在显示
    private bool m_bToShow = false;

    public bool IsToShow
    {
        get
        {
            return this.m_bToShow;
        }
        set
        {
            // Setting this property also forces the lazy creation of PetBody, because the setter
            // activates or deactivates that object.
            this.m_bToShow = value;
            PetBody.SetActive(this.m_bToShow);
        }
    }

    /// <summary>
    /// Set only at the end of the map-driven CreatePetPhysics, once all parts are attached. Until
    /// then RefreshPetLayer does nothing.
    /// </summary>
    private bool m_bBodyCreated = false;

    public bool BodyCreated
    {
        get { return this.m_bBodyCreated; }
    }

    //骨骼节点管理
    private PetBone m_PetBone = null;

    public PetBone PetBone
    {
        get { return this.m_PetBone; }
    }

    //人物定点管理器
    private PetPivot m_PetPivot = null;

    public PetPivot PetPivot
    {
        get { return this.m_PetPivot; }
    }

    //当前的场景图层
    public GameLayer CurrentLayer
    {
        get { return this.m_CurrentLayer; }
    }

    //替换的域
    private PetStyle m_PetStyle = null;

    public PetStyle PetStyle
    {
        get { return this.m_PetStyle; }
    }

    private PetAttr m_PetAttr = null;

    public PetAttr PetAttr
    {
        get { return this.m_PetAttr; }
    }

    //称号
    private PetTitle m_PetTitle = null;

    public PetTitle PetTitle
    {
        get { return this.m_PetTitle; }
    }

    public PlayerMoveType PetMoveType
    {
        get { return this.m_PetMoveType; }
        set { this.m_PetMoveType = value; }
    }

    public MovementMotor MovementMotor
    {
        get { return this.m_MovementMotor; }
        set { this.m_MovementMotor = value; }
    }

    private bool m_bInitBone = false;
    /// <summary>
    /// Height of the pet, taken from the z extent of the DefaultBody renderer bounds. The title is
    /// placed just above this value.
    /// </summary>
    private float m_PetHeight = 0.0f;

    public float PetHeight
    {
        get { return this.m_PetHeight; }
    }

    #endregion

    #region Private

    //人偶模型部件
    private GameObject[] m_arBodyExtra = new GameObject[(int)PetCloth_Type.MaxNumber];
    /// <summary>
    /// Per cloth type, an optional child object named with "_separate-effect" that is split off an
    /// extra and reparented to the pet root. It is destroyed together with its extra.
    /// </summary>
    private GameObject[] m_arBodyExtraSpEffect = new GameObject[(int)PetCloth_Type.MaxNumber];
    /// <summary>
    /// Loader for each cloth-type slot. AddRoleBody fills only empty slots, and ReleaseBodyLoader
    /// empties them again, so a part has to be released before its slot can take a new loader.
    /// </summary>
    private PetBodyLoader[] m_arBodyLoader = new PetBodyLoader[(int)PetCloth_Type.MaxNumber];
    /// <summary>
    /// Render objects of each attached body part, stored by AttachBodyToBone per cloth type.
    /// </summary>
    private List<GameObject>[] m_arBodyRenderList = new List<GameObject>[(int)PetCloth_Type.MaxNumber];

    private PlayerStyleType m_CurStyle = PlayerStyleType.None;

    //防止异步问题
    private bool m_bHandling = false;

    //设置聊天泡泡
    private PetChatBubble m_PetChatBubble = null;

    /// <summary>
    /// Light-probe setting that is applied to renderers attached later, so parts added while a UI
    /// camera is open also have probes off.
    /// </summary>
    private bool m_buseLightProb = true;
    /// <summary>
    /// Next key to hand out for a UI camera. Keys start at 1 and only grow, so a removed key is
    /// never reused and 0 is never returned.
    /// </summary>
    private int m_nBaseCameraKey = 1;
    /// <summary>
    /// Layer that the shared pet light was created for. NONE means that no light currently exists.
    /// </summary>
    private GameLayer m_petLightLayer = GameLayer.NONE;
    private Dictionary<int, Camera> m_DicPetCamera = new Dictionary<int, Camera>();
    #endregion

    #region Property

    public PlayerStyleType CurrentStyle
    {
        get
        {
            return this.m_CurStyle;
        }
        set
        {
            // When the style changes, every PetStyle component on the object is told it is being
            // removed and is then destroyed, before the matching new style component is added. For
            // None, or any value not listed, no new component is added.
            if (m_CurStyle != value)
            {
                PetStyle[] selfStyleArray = base.gameObject.GetComponents<PetStyle>();

                if (selfStyleArray != null)
                {
                    //销毁之前的Style
                    for (int i = 0; i < selfStyleArray.Length; i++)
                    {
                        selfStyleArray[i].BeRemoved();
                        Destroy(selfStyleArray[i]);
                    }
                }

                //创建新Style
                m_CurStyle = value;
                switch (m_CurStyle)
                {
                    case PlayerStyleType.World:
                        m_PetStyle = base.gameObject.AddComponent<PetWorldStyle>();
                        break;
                    case PlayerStyleType.Amusement:
                        m_PetStyle = base.gameObject.AddComponent<PetAmusementStyle>();
                        break;
                    case PlayerStyleType.Stage:
                        m_PetStyle = base.gameObject.AddComponent<PetStageStyle>();
                        break;
                    case PlayerStyleType.Room:
                        m_PetStyle = base.gameObject.AddComponent<PetRoomStyle>();
                        break;
                    case PlayerStyleType.Studio:
                        m_PetStyle = base.gameObject.AddComponent<PetStudioStyle>();
                        break;
                    case PlayerStyleType.WeddingOut:
                        m_PetStyle = base.gameObject.AddComponent<PetWeddingOutStyle>();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // When the same style is set again, the existing component of that style is looked
                // up and ReAwake is called on it, instead of rebuilding it.
                PetStyle selfStyleArray = null;

                switch (m_CurStyle)
                {
                    case PlayerStyleType.World:
                        selfStyleArray = base.gameObject.GetComponent<PetWorldStyle>();
                        break;
                    case PlayerStyleType.Amusement:
                        selfStyleArray = base.gameObject.GetComponent<PetAmusementStyle>();
                        break;
                    case PlayerStyleType.Stage:
                        selfStyleArray = base.gameObject.GetComponent<PetStageStyle>();
                        break;
                    case PlayerStyleType.Room:
                        selfStyleArray = base.gameObject.GetComponent<PetRoomStyle>();
                        break;
                    case PlayerStyleType.Studio:
                        selfStyleArray = base.gameObject.GetComponent<PetStudioStyle>();
                        break;
                    case PlayerStyleType.WeddingOut:
                        selfStyleArray = base.gameObject.GetComponent<PetWeddingOutStyle>();
                        break;
                    default:
                        break;
                }

                if (selfStyleArray != null)
                {
                    selfStyleArray.ReAwake();
                }
            }

            // Runs in both branches, so the chat bubble updates even when the style did not
            // change.
            if (m_PetChatBubble != null)
            {
                m_PetChatBubble.SwitchChatBubbleWorldType();
            }
        }
    }
    #endregion

    public static Pet CreatePetLogic(PlayerPet playerPet, uint nBelongID, bool dontDestroyOnLoad = false)
    {
        if (playerPet == null)
        {
            Debug.LogError("Pet CreatePetLogic, playerPet can not be null.");
            return null;
        }

        // The object name joins name, quality and owner ID with underscores; for example a pet
        // named Cat with quality 3 owned by 1001 becomes "Cat_3_1001".
        GameObject petLogicObj = new GameObject(playerPet.m_strPetName + "_" +
                                                playerPet.m_nPetQlt + "_" + nBelongID.ToString());

        // 在场景中 宠物通过函数进行销毁，脚本不进行销毁
        if (dontDestroyOnLoad)
        {
            DontDestroyOnLoad(petLogicObj);
        }

        Pet pet = petLogicObj.AddComponent<Pet>();
        PetAttr petAttr = petLogicObj.AddComponent<PetAttr>();

        // Only logic and data exist after this point: no bone, model or camera. CreatePetPhysics
        // has to run afterwards before the pet can be seen.
        pet.m_PetAttr = petAttr;
        pet.m_PetAttr.SerializePetAttr(playerPet, nBelongID, true);

        return pet;
    }

    public static Pet CopyPetLogic(Pet srcPet)
    {
        if (srcPet == null)
        {
            Debug.LogError("Pet CopyPetLogic, srcPet can no be null.");
            return null;
        }

        // The copy is rebuilt from the source's PlayerPet and BelongID, so it shares the source's
        // data object rather than its loaded models. It is never marked DontDestroyOnLoad.
        return CreatePetLogic(srcPet.PetAttr.PlayerPet, srcPet.PetAttr.BelongID, false);
    }

    /// <summary>
    /// 创建玩家物理对象
    /// </summary>
    public IEnumerator CreatePetPhysics(bool bVisible, bool bTitled, Dictionary<PetCloth_Type, PetModelPartInfo> clothMap,
                                          string modelName, string boneName)
    {
        // Waits frame by frame until no other build holds the busy flag, then takes it.
        // EndHandling at the end of this coroutine gives it back.
        while (!BeginHandling())
        {
            yield return null;
        }

        this.m_PetPivot = this.gameObject.GetComponent<PetPivot>();
        if (this.m_PetPivot == null)
        {
            this.m_PetPivot = this.gameObject.AddComponent<PetPivot>();
        }

        IEnumerator itor = null;
        // The bone is loaded only once per pet. On later calls the boneName argument is ignored
        // and the bone recorded the first time is kept.
        if (!m_bInitBone)
        {
            itor = BoneLoader.LoadPetBone(boneName);
            while (itor.MoveNext())
            {
                yield return null;
            }

            m_bInitBone = true;
            m_BoneName = boneName;
        }

        // Runs after m_BoneName is set, because the setter reads PetBody, which instantiates the
        // bone on first access.
        IsToShow = bVisible;

        if (clothMap != null && clothMap.Count > 0)
        {
            //先清除旧的部件
            Dictionary<PetCloth_Type, PetModelPartInfo> refreshMap = new Dictionary<PetCloth_Type, PetModelPartInfo>(clothMap);

            foreach (PetCloth_Type oldItemType in m_CurClothsMaps.Keys)
            {
                PetModelPartInfo oldInfo = m_CurClothsMaps[oldItemType];

                if (clothMap.ContainsKey(oldItemType))
                {
                    PetModelPartInfo newInfo = clothMap[oldItemType];
                    // Decided by PetModelPartInfo.Equals. A part of the same type that compares
                    // unequal is released and then loaded again from the new info.
                    if (oldInfo.Equals(newInfo))
                    {
                        refreshMap.Remove(oldItemType);
                        continue;
                    }
                }

                ReleaseModelPart(oldInfo);
            }

            // Saved before loading so that a later rebuild or DestroyPetSync sees the new set of
            // parts, including those still loading.
            m_CurClothsMaps = clothMap;

            //加载拆分部件
            foreach (PetCloth_Type itemType in refreshMap.Keys)
            {
                PetModelPartInfo info = clothMap[itemType];

                Dictionary<string, string>.KeyCollection enumKey = info.MatMap.Keys;
                foreach (string matName in enumKey)
                {
                    string textureName = info.MatMap[matName];

                    // The texture is loaded before its material, so that both are available when
                    // the DefaultBody copy below is built from them.
                    itor = PetLoader.LoadAssetTexture(modelName, textureName, false);
                    while (itor.MoveNext())
                    {
                        yield return null;
                    }

                    itor = PetLoader.LoadAssetMaterial(modelName, matName, false);
                    while (itor.MoveNext())
                    {
                        yield return null;
                    }

                    // Only the DefaultBody part produces the shared replacement material. It is a
                    // fresh copy with the loaded texture set as its main texture.
                    if (itemType == PetCloth_Type.DefaultBody)
                    {
                        Material mat = PetLoader.GetMainAssetMaterial(matName);
                        if (mat != null)
                        {
                            if (m_DefaultBodyMat != null)
                            {
                                Destroy(m_DefaultBodyMat);
                                m_DefaultBodyMat = null;
                            }
                            m_DefaultBodyMat = new Material(mat);
                            m_DefaultBodyMat.name = mat.name + "(copy)";
                            m_DefaultBodyMat.mainTexture = PetLoader.GetMainAssetTexture(textureName);
                        }
                        else
                        {
                            Debug.LogError("Pet CreatePetPhysics, Material can not be null." + matName);
                        }
                    }
                }

                //获取部件加载器
                PetBodyLoader bodyLoad = GetRoleBodyLoader(info.ModelName, itemType, null,
                    modelName);

                //加载部件模型
                AddRoleBody(itemType, bodyLoad);
            }
        }
        else
        {
            Debug.LogError("CreatePetPhysics failed, No pet cloth.");
        }

        // Polls every filled loader slot once per frame, and leaves only when none of them reports
        // not ready. Empty slots are skipped.
        while (true)
        {
            bool bReady = true;

            foreach (PetBodyLoader bodyLoader in m_arBodyLoader)
            {
                if (bodyLoader != null && !bodyLoader.CheckReady())
                {
                    bReady = false;
                }
            }

            if (bReady)
            {
                break;
            }
            yield return null;
        }

        // Every slot is attached again, including parts kept from the previous build; AttachToBone
        // skips null slots.
        foreach (PetBodyLoader bodyLoader in m_arBodyLoader)
        {
            //部件绑定
            AttachToBone(bodyLoader, m_DefaultBodyMat);
        }

        // The title and chat bubble come after attachment, because the title's height offset uses
        // m_PetHeight, which is set while DefaultBody is attached.
        if (bTitled)
        {
            //创建角色主称号
            CreateTitle();
            CreateChatBubble();
        }

        this.m_bBodyCreated = true;

        //发送创建完毕消息
        SendMessage("OnBodyCreated", null, SendMessageOptions.DontRequireReceiver);

        //创建特效
        itor = CreateEffect();
        while (itor.MoveNext())
        {
            yield return null;
        }

        EndHandling();
    }

    public void CreateChatBubble()
    {
        // The bubble prefab is instantiated only once per pet; later calls do nothing while
        // m_PetChatBubble is set.
        if (m_PetChatBubble == null)
        {
            GameObject _newObj = (GameObject)Instantiate(GlobalValue.s_PetChatBubble.gameObject);
            if (_newObj != null)
            {
                m_PetChatBubble = _newObj.GetComponent<PetChatBubble>();
                if (m_PetChatBubble != null)
                {
                    m_PetChatBubble.CreateChatBubble(this);
                }
            }
        }
    }

    public IEnumerator CreatePetPhysics(bool bVisible = true, bool bTitled = false)
    {
        // If there is no image info for the type, the coroutine ends at once, without building
        // anything and without logging.
        PetImageInfo gtImageInfo = PetData.GetPetImageInfoByTypeID(PetAttr.TypeID);
        if (gtImageInfo != null)
        {
            List<PetBodyPart> gtBodyPartList = PetData.GetPetBodyPartInfoByTypeID(PetAttr.TypeID, PetAttr.Qulity);
            if (gtBodyPartList == null)
            {
                Debug.Log("Pet CreatePetModel, PetBodyPart is NULL , ID = " + PetAttr.TypeID
                          + " ,Qlt = " + PetAttr.Qulity);
                yield break;
            }

            Dictionary<PetCloth_Type, PetModelPartInfo> cloths = new Dictionary<PetCloth_Type, PetModelPartInfo>();
            for (int i = 0; i < gtBodyPartList.Count; i++)
            {
                PetModelPartInfo info = new PetModelPartInfo();
                // Each table row becomes one part whose cloth type is the row's body-part ID. Two
                // rows with the same ID would make Dictionary.Add throw.
                info.ClothType = (PetCloth_Type)(gtBodyPartList[i].m_nBodyPartID);
                info.ModelName = gtBodyPartList[i].m_strBodyPartModelName + ".clh";
                // Every part gets the same material and texture pair from the image info, so all
                // parts share one material name.
                info.MatMap.Add(gtImageInfo.m_strPetMaterialName, gtImageInfo.m_strPetTextureName);

                cloths.Add(info.ClothType, info);
            }

            IEnumerator itor = CreatePetPhysics(bVisible, bTitled, cloths, gtImageInfo.m_strPetModelName,
                                                gtImageInfo.m_strPetBoneName);
            while (itor.MoveNext())
            {
                yield return null;
            }

            // Reapplies the stored layer to the whole body once it exists, because RefreshPetLayer
            // does nothing before the body is created.
            RefreshPetLayer(m_CurrentLayer);
        }
    }

    // 切换宠物层
    public void SetCurrentLayer(GameLayer layer)
    {
        m_CurrentLayer = layer;
    }

    public void RefreshPetLayer(GameLayer layer)
    {
        // Before the body exists the request is dropped completely; the layer is not stored
        // either, since SetCurrentLayer is only reached after this check.
        if (!m_bBodyCreated)
        {
            return;
        }

        SetCurrentLayer(layer);
        // Applies the layer recursively to the whole bone hierarchy, including attached parts and
        // effects.
        GlobalFunc.SetLayer(PetBody, m_CurrentLayer, true, GameLayer.NONE);
    }

    // 设置宠物位置
    public void SetPetPosition(Vector3 pos)
    {
        transform.position = pos;
    }

    //创建人偶相机
    public int CreateUIPetCamera(Vector3 topLeft, Vector3 bottomRight, Camera ca, CameraLevel camLevel,
                                  GameLayer targetLayer)
    {
        // Falls back to the main camera for turning the corner points into screen positions when
        // no camera is given.
        if (ca == null)
        {
            ca = Camera.main;
        }

        IsToShow = true;

        GameObject bodyCameraObj = new GameObject("UIBodyCamera");
        Quaternion rot = bodyCameraObj.transform.localRotation;
        rot.eulerAngles = new Vector3(168.3f, 0.0f, 180.0f);

        bodyCameraObj.transform.parent = this.transform;
        bodyCameraObj.transform.localPosition = new Vector3(0.0f, 1.98f, 7.3f);
        bodyCameraObj.transform.localRotation = rot;
        bodyCameraObj.transform.localScale = Vector3.zero;

        //添加Camera
        Camera bodyCamera = bodyCameraObj.AddComponent<Camera>();
        // The camera clears nothing and uses the same depth as the reference camera. It draws only
        // targetLayer, on top of what is already on screen.
        bodyCamera.clearFlags = CameraClearFlags.Nothing;
        bodyCamera.depth = ca.depth;
        bodyCamera.cullingMask = 1 << (int)targetLayer;
        bodyCamera.fieldOfView = 8.0f;
        bodyCamera.nearClipPlane = camLevel.Level.x;
        bodyCamera.farClipPlane = camLevel.Level.y;

        //计算位置
        Vector3 topLeftScreenPos = ca.WorldToScreenPoint(topLeft);
        Vector3 bottomRightScreenPos = ca.WorldToScreenPoint(bottomRight);

        // Converts the two screen corners into a normalized viewport rect; screen y grows upward,
        // so the bottom-right corner gives the lower y. On a 1000x500 screen with corners
        // (200,400) and (600,100), the rect is x 0.2, y 0.2, width 0.4, height 0.6.
        Rect rect = new Rect(topLeftScreenPos.x / Screen.width, bottomRightScreenPos.y / Screen.height,
                             (bottomRightScreenPos.x - topLeftScreenPos.x) / Screen.width,
                             (topLeftScreenPos.y - bottomRightScreenPos.y) / Screen.height);

        if (rect != bodyCamera.rect)
        {
            bodyCamera.rect = rect;
        }

        // Forces the World style and moves the whole pet onto the camera's target layer, so that
        // only this preview camera sees it.
        CurrentStyle = PlayerStyleType.World;
        GlobalFunc.SetLayer(gameObject, targetLayer, true, GameLayer.Player);
        // Called before the new camera is added to the dictionary, so only the first camera for
        // this pet creates the light.
        CreateLight(targetLayer, this.transform);

        int nKey = m_nBaseCameraKey;
        m_DicPetCamera.Add(nKey, bodyCamera);
        m_nBaseCameraKey++;

        //关闭Light Prob
        EnableLightProb(false);

        return nKey;
    }

    public void RefreshUIPetCamera(Vector3 topLeft, Vector3 bottomRight, Camera cam, int key)
    {
        // An unknown key is ignored. The viewport is recomputed with the same math as
        // CreateUIPetCamera, but against the camera passed in.
        if (m_DicPetCamera.ContainsKey(key))
        {
            Camera newCam = m_DicPetCamera[key];
            //计算位置
            Vector3 topLeftScreenPos = cam.WorldToScreenPoint(topLeft);
            Vector3 bottomRightScreenPos = cam.WorldToScreenPoint(bottomRight);

            Rect rect = new Rect(topLeftScreenPos.x / Screen.width, bottomRightScreenPos.y / Screen.height,
                                 (bottomRightScreenPos.x - topLeftScreenPos.x) / Screen.width,
                                 (topLeftScreenPos.y - bottomRightScreenPos.y) / Screen.height);

            if (rect != newCam.rect)
            {
                newCam.rect = rect;
            }
        }
    }

    private void CreateLight(GameLayer gameLayer, Transform parentTrans)
    {
        // The light is shared by all preview cameras of this pet, so it is created only while the
        // dictionary is still empty.
        if (m_DicPetCamera.Count != 0)
        {
            return;
        }

        m_petLightLayer = gameLayer;

        {
            PetLightMgr.CreatePetLight(gameLayer);
        }
    }

    private void DestoryLight()
    {
        // Runs after a camera has been removed, so the light is destroyed only when the last
        // camera is gone.
        if (m_DicPetCamera.Count == 0 && m_petLightLayer != GameLayer.NONE)
        {
            PetLightMgr.DestoryPetLight(m_petLightLayer);
            m_petLightLayer = GameLayer.NONE;
        }
    }

    public Camera GetCameraByKey(int nKey)
    {
        if (m_DicPetCamera.ContainsKey(nKey))
        {
            return m_DicPetCamera[nKey];
        }
        return null;
    }

    //销毁人偶照相机
    public void DestroyUIPetCamera(int nKey)
    {
        if (m_DicPetCamera.ContainsKey(nKey))
        {
            // Destroys the camera's whole GameObject, then its key. Light probes are turned back
            // on after any single removal, even if other cameras remain.
            Destroy(m_DicPetCamera[nKey].gameObject);
            m_DicPetCamera.Remove(nKey);
            DestoryLight();

            //恢复Light Prob
            EnableLightProb(true);
        }
    }

    //销毁人偶
    public IEnumerator DestroyPet()
    {
        // Waits until any running CreatePetPhysics has released the busy flag, so that resources
        // are not freed in the middle of a build.
        while (m_bHandling)
        {
            yield return null;
        }

        // Does not check the busy flag itself; calling it while a build is running tears down that
        // build's resources.
        DestroyPetSync();
    }

    //强制立即销毁人偶物理模型资源
    public void DestroyPetSync()
    {
        if (m_bInitBone)
        {
            BoneLoader.ReleasePetBone(m_BoneName);
            m_bInitBone = false;
            m_BoneName = string.Empty;
        }
        //销毁人偶照相机
        Dictionary<int, Camera> tempCameraDic = new Dictionary<int, Camera>(m_DicPetCamera);
        foreach (int key in tempCameraDic.Keys)
        {
            DestroyUIPetCamera(key);
        }

        m_DicPetCamera.Clear();
        tempCameraDic.Clear();

        if (m_DefaultBodyMat != null)
        {
            Destroy(m_DefaultBodyMat);
            m_DefaultBodyMat = null;
        }

        foreach (PetCloth_Type oldItemType in m_CurClothsMaps.Keys)
        {
            PetModelPartInfo oldInfo = m_CurClothsMaps[oldItemType];
            ReleaseModelPart(oldInfo);
        }
        m_CurClothsMaps.Clear();

        // Resetting the style to None destroys all PetStyle components; no new style is added for
        // None.
        CurrentStyle = PlayerStyleType.None;

        UnloadPetEffect(m_EffectPetUpgrade);

        // Destroy of the root also takes the bone, parts, title, bubble and effect objects
        // parented under it.
        Destroy(this.gameObject);
    }

    //Light Prob
    public void EnableLightProb(bool bEnable)
    {
        // Passing true also reaches inactive renderers. The flag is stored so that parts attached
        // later get the same setting.
        SkinnedMeshRenderer[] arMeshRender = this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);

        foreach (SkinnedMeshRenderer meshRender in arMeshRender)
        {
            meshRender.useLightProbes = bEnable;
        }

        m_buseLightProb = bEnable;
    }

    //提取装备
    public GameObject GetBodyExtra(PetCloth_Type itemClothType)
    {
        // Only values strictly between Begin and MaxNumber are accepted; anything else, including
        // Begin itself, returns null.
        if ((int)itemClothType < (int)PetCloth_Type.MaxNumber && (int)itemClothType > (int)PetCloth_Type.Begin)
        {
            return m_arBodyExtra[(int)itemClothType];
        }
        return null;
    }

    //刷新玩家称号
    public void RefreshPetName(string newName)
    {
        if (this.PetAttr != null)
        {
            this.PetAttr.RefreshPetName(newName);

            //Create Title
            if (m_PetTitle != null)
            {
                bool bshow = false;

                // The name is shown only when the main player owns this pet; otherwise the title
                // is set with its display flag off.
                if (NewPlayer.MainPlayer.RoleAttr.RoleID == PetAttr.BelongID)
                {
                    bshow = true;
                }

                m_PetTitle.SetPlayerName(this.PetAttr.PetName, bshow);
            }
        }
    }

    private void CreateTitle()
    {
        if (m_PetTitle == null)
        {
            GameObject sampleTitleObj = (GameObject)Instantiate(GlobalValue.s_PetTitle.gameObject);
            PetTitle title = sampleTitleObj.GetComponent<PetTitle>();
            if (title != null)
            {
                //创建称号
                m_PetTitle = title;
                m_PetTitle.m_OwnPet = this;
                // The title is placed under the pivot's camera-facing transform, 0.14 above the
                // measured pet height.
                sampleTitleObj.layer = 9;
                sampleTitleObj.transform.parent = PetPivot.PivotLookCamera;
                sampleTitleObj.transform.localRotation = GlobalValue.s_PetTitle.transform.localRotation;
                sampleTitleObj.transform.localPosition = new Vector3(0.0f, m_PetHeight + 0.14f, 0.0f);

                bool bshow = false;

                if (NewPlayer.MainPlayer.RoleAttr.RoleID == PetAttr.BelongID)
                {
                    bshow = true;
                }
                m_PetTitle.SetPlayerName(this.PetAttr.PetName, bshow);
            }
        }
    }

    public void SwitchChatBubbleWorldType()
    {
        if (m_PetChatBubble != null)
        {
            m_PetChatBubble.SwitchChatBubbleWorldType();
        }
    }

    //创建角色特效
    private IEnumerator CreateEffect()
    {
        IEnumerator itor = null;

        // The current upgrade effect is unloaded and the field cleared before anything is loaded.
        // A pet whose Upgrade is 0 or less therefore ends with no upgrade effect.
        UnloadPetEffect(m_EffectPetUpgrade);
        m_EffectPetUpgrade = null;

        if (this.PetAttr != null && PetAttr.Upgrade > 0)
        {
            // 等级特效
            itor = LoadPetUpgradeEffect();
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    private IEnumerator LoadPetUpgradeEffect()
    {
        if (this.PetAttr != null && PetAttr.Upgrade > 0)
        {
            EffectElemPetUpgrade tempNewEffect = new EffectElemPetUpgrade();
            tempNewEffect.m_nUpgrade = PetAttr.Upgrade;
            // The effect name comes from the pet manager for the current Upgrade value.
            tempNewEffect.EffectName = PrideLor.Client.Data.StaticData.PetMgr.GetPetUpgradeEffectName(PetAttr.Upgrade);

            //如果特效没变化
            if (m_EffectPetUpgrade != null && m_EffectPetUpgrade.m_nUpgrade == tempNewEffect.m_nUpgrade
                && m_EffectPetUpgrade.EffectName.Equals(tempNewEffect.EffectName))
            {
                yield break;
            }

            //如果特效变化，卸载当前特效
            if (m_EffectPetUpgrade != null)
            {
                // The field is cleared before unloading, so that no reference to the destroyed
                // effect stays on the pet.
                EffectElemPetUpgrade tempOldEffect = m_EffectPetUpgrade;
                this.m_EffectPetUpgrade = null;
                UnloadPetEffect(tempOldEffect);
            }

            //载入新等级特效
            IEnumerator itor = LoadPetEffect(tempNewEffect);
            while (itor.MoveNext())
            {
                yield return null;
            }

            // The new effect is stored only after its load coroutine has finished.
            this.m_EffectPetUpgrade = tempNewEffect;
        }
    }

    ////加载特效
    private IEnumerator LoadPetEffect(EffectBase newEffect)
    {
        // An effect with an empty name loads nothing, and its EffectMain stays null.
        if (!string.IsNullOrEmpty(newEffect.EffectName))
        {
            IEnumerator itor = EffectLoader.LoadEffectAsync(newEffect.EffectName);
            while (itor.MoveNext())
            {
                yield return null;
            }

            GameObject tempEffectAsset = EffectLoader.GetEffectSource(newEffect.EffectName);
            if (tempEffectAsset != null)
            {
                //创建特效
                newEffect.EffectMain = (GameObject)Instantiate(tempEffectAsset);
                // Placed at the root bone with zero local offset and identity world rotation, then
                // put on the pet's current layer.
                newEffect.EffectMain.transform.parent = PetBone.m_RootBone.transform;
                newEffect.EffectMain.transform.localPosition = Vector3.zero;
                newEffect.EffectMain.transform.rotation = Quaternion.identity;
                GlobalFunc.SetLayer(newEffect.EffectMain, m_CurrentLayer, true, GameLayer.NONE);
            }
            else
            {
                Debug.LogError("Pet Effect not Exist! Effect Name : " + newEffect.EffectName);
            }
        }
    }

    //卸载角色特效
    private void UnloadPetEffect(EffectBase oldEffect)
    {
        if (oldEffect != null)
        {
            //销毁
            if (!string.IsNullOrEmpty(oldEffect.EffectName))
            {
                //删除渲染Effect
                if (oldEffect.EffectMain != null)
                {
                    // Unparented before Destroy, because Unity destroys objects only at the end of
                    // the frame. Detaching takes them out of the pet's hierarchy at once.
                    oldEffect.EffectMain.transform.parent = null;
                    Destroy(oldEffect.EffectMain);
                }

                if (oldEffect.EffectAux != null)
                {
                    oldEffect.EffectAux.transform.parent = null;
                    Destroy(oldEffect.EffectAux);
                }

                //销毁资源
                EffectLoader.ReleaseEffect(oldEffect.EffectName);
            }
            oldEffect = null;
        }
    }

    /// <summary>
    /// 角色主体与骨骼绑定
    /// </summary>
    /// <param name="bodyLoader">资源加载器</param>
    private void AttachToBone(PetBodyLoader bodyLoader, Material replaceMat)
    {
        if (bodyLoader == null)
        {
            return;
        }

        string clothName = bodyLoader.ResuceName;

        // The part kind comes from the case-sensitive prefix of the resource name. Each known
        // prefix is an extra hung on its own bone with that bone's offsets, and any other name is
        // treated as a skinned body part.
        if (clothName.StartsWith("wing_"))
        {
            //绑定翅膀
            AttachExtraToBone(bodyLoader, this.PetBone.m_BackBone, this.PetBone.WingOffsetPos,
                              this.PetBone.WingOffsetRot);
        }
        else if (clothName.StartsWith("hip_"))
        {
            //绑定尾巴
            AttachExtraToBone(bodyLoader, this.PetBone.m_TailBone, this.PetBone.HipOffsetPos,
                              this.PetBone.HipOffsetRot);
        }
        else if (clothName.StartsWith("lefthand_"))
        {
            AttachExtraToBone(bodyLoader, this.PetBone.m_LeftHandBone, this.PetBone.LeftHandOffsetPos,
                              this.PetBone.LeftHandOffsetRot);
        }
        else if (clothName.StartsWith("righthand_"))
        {
            AttachExtraToBone(bodyLoader, this.PetBone.m_RightHandBone, this.PetBone.RightHandOffsetPos,
                              this.PetBone.RightHandOffsetRot);
        }
        else if (clothName.StartsWith("shoulders_"))
        {
            //左右肩旁
            int nIndex = 0;
            // Shoulder parts pick one of four bones from the last two characters of the name
            // without ".clh". For example, a name ending in "r2" gives index 2 + 1 = 3, and one
            // ending in "l1" gives 0.
            string shoulderName = clothName.Replace(@".clh", string.Empty);
            if (shoulderName[shoulderName.Length - 2] == 'r')
            {
                nIndex = 2;
            }

            if (shoulderName[shoulderName.Length - 1] == '2')
            {
                nIndex += 1;
            }

            AttachExtraToBone(bodyLoader, this.PetBone.m_ShoulderBone[nIndex], this.PetBone.ShoulderOffsetPos[nIndex],
                              this.PetBone.ShoulderOffsetRot[nIndex]);
        }
        else if (clothName.StartsWith("leftear_"))
        {
            //左耳
            AttachExtraToBone(bodyLoader, this.PetBone.m_LeftEarBone, this.PetBone.LeftEarOffsetPos,
                              this.PetBone.LeftEarOffsetRot);
        }
        else if (clothName.StartsWith("rightear_"))
        {
            //右耳
            AttachExtraToBone(bodyLoader, this.PetBone.m_RightEarBone, this.PetBone.RightEarOffsetPos,
                              this.PetBone.RightEarOffsetRot);
        }
        else
        {
            //身体base,head,hair,cap
            AttachBodyToBone(bodyLoader, replaceMat);
        }
    }

    //绑定角色
    private void AttachBodyToBone(PetBodyLoader bodyLoader, Material replaceMat)
    {
        if (bodyLoader != null)
        {
            // All four quaternion components are zero; this value is assigned as the world
            // rotation of each skinned mesh below.
            Quaternion allCrash = new Quaternion(0, 0, 0, 0);

            List<string[]> boneNames = new List<string[]>();

            // Bone-name arrays are matched by order to the renderer-bearing objects in the main
            // object list. Entries that are null or not StringHolder-typed are dropped.
            List<object> tempBoneNames = bodyLoader.GetBoneNames;
            if (tempBoneNames != null)
            {
                foreach (object obj in tempBoneNames)
                {
                    if (obj != null)
                    {
                        StringHolder tempStrArray = (StringHolder)obj;
                        boneNames.Add(tempStrArray.content);
                    }
                }
            }
            List<GameObject> tempGameObjectList = bodyLoader.GetMainGameObject;
            // Keeps the part's render objects per cloth type.
            m_arBodyRenderList[(int)bodyLoader.ClothType] = tempGameObjectList;

            int index = 0;
            for (int iMainCount = 0; iMainCount < tempGameObjectList.Count; iMainCount++)
            {
                GameObject renderObj = tempGameObjectList[iMainCount];

                if (renderObj.renderer != null)
                {
                    SkinnedMeshRenderer meshRender = renderObj.renderer as SkinnedMeshRenderer;
                    if (meshRender.sharedMesh != null)
                    {
                        //模型
                        meshRender.transform.parent = PetBody.transform;
                        meshRender.transform.localPosition = Vector3.zero;
                        meshRender.transform.rotation = allCrash;
                        meshRender.updateWhenOffscreen = true;
                        meshRender.useLightProbes = m_buseLightProb;

                        // Each mesh with a shared mesh is moved under the body, uses the pet's
                        // current layer and probe setting, and is rendered with the DefaultBody
                        // material copy.
                        meshRender.gameObject.layer = (int)m_CurrentLayer;
                        meshRender.material = replaceMat;

                        if (bodyLoader.ClothType == PetCloth_Type.DefaultBody)
                        {
                            Bounds bounds = meshRender.bounds;
                            // Height is twice the z extent of the DefaultBody bounds; an extent of
                            // 0.5 gives a height of 1.0.
                            this.m_PetHeight = bounds.extents.z * 2.0f;
                        }

                        // index counts only objects with a renderer, so it lines up with the
                        // bone-name arrays. Missing bone names are skipped, and bones are replaced
                        // only if at least one was found.
                        if (index < boneNames.Count && boneNames[index] != null)
                        {
                            List<Transform> boneList = new List<Transform>();

                            foreach (string boneName in boneNames[index])
                            {
                                Transform boneTrans = PetBody.transform.Find(boneName);

                                if (boneTrans)
                                {
                                    boneList.Add(boneTrans);
                                }
                            }

                            if (boneList.Count > 0)
                            {
                                meshRender.bones = boneList.ToArray();
                            }
                        }
                    }
                    else
                    {
                        // A renderer without a mesh is still moved under the body, but it is
                        // deactivated.
                        meshRender.transform.parent = PetBody.transform;
                        meshRender.gameObject.SetActive(false);
                    }

                    index++;
                }
                else
                {
                    // An object without a renderer is hung on the bone that has its own name, with
                    // a zero local transform. It is left in place if no such bone exists.
                    Transform boneTrans = PetBody.transform.Find(renderObj.name);
                    if (boneTrans != null)
                    {
                        renderObj.transform.parent = boneTrans;
                        renderObj.transform.localPosition = Vector3.zero;
                        renderObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
                        renderObj.transform.localScale = Vector3.one;

                        GlobalFunc.SetLayer(renderObj, m_CurrentLayer, true, GameLayer.NONE);
                    }
                }
            }
        }
    }

    //绑定extra模型到骨骼上
    private void AttachExtraToBone(PetBodyLoader bodyLoader, Transform bone, Vector3 offsetPos, Vector3 offsetRot)
    {
        if (bodyLoader != null)
        {
            // Any extra already in this slot is destroyed first, so that a slot never holds two
            // extras.
            DettachExtraFromBone(bodyLoader.ClothType);

            GameObject extraObj = bodyLoader.GetExtraGameObject;
            extraObj.name = bodyLoader.ResuceName.Replace(@".clh", string.Empty);
            m_arBodyExtra[(int)bodyLoader.ClothType] = extraObj;

            if (extraObj.animation != null)
            {
                //摇摆动画
                extraObj.animation.wrapMode = WrapMode.Loop;
                extraObj.animation.Play();
            }

            Vector3 pbPos = bone.position;
            Quaternion pbRot = bone.rotation;

            // The bone is temporarily moved to the offset relative to the pet and given no
            // rotation while the extra is placed, tagged and scanned.
            bone.position = offsetPos + base.transform.position;
            bone.rotation = Quaternion.Euler(Vector3.zero);

            extraObj.transform.parent = bone;

            GlobalFunc.SetLayer(extraObj, m_CurrentLayer, true, GameLayer.NONE);

            SkinnedMeshRenderer[] meshRenderList = extraObj.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            foreach (SkinnedMeshRenderer meshRender in meshRenderList)
            {
                meshRender.useLightProbes = m_buseLightProb;
                meshRender.updateWhenOffscreen = true;
            }

            //帽子和单挂件特殊处理
            GameObject spObj = null;
            foreach (Transform item in extraObj.transform)
            {
                // Only the first child whose name contains the marker is split off. It is moved to
                // the pet root, so it does not follow the bone.
                if (item.name.Contains("_separate-effect"))
                {
                    spObj = item.gameObject;
                    break;
                }
            }

            if (spObj != null)
            {
                m_arBodyExtraSpEffect[(int)bodyLoader.ClothType] = spObj;
                spObj.transform.parent = gameObject.transform;
            }

            // Setting transform.parent keeps the world pose, so parenting the extra while the bone
            // sits at offsetPos with offsetRot stores its pose relative to that bone pose. For
            // example, an extra at the origin with offsetPos (0,0.2,0) and zero rotation gets a
            // local position of (0,-0.2,0). Restoring the bone then carries the extra to the right
            // place.
            extraObj.transform.parent = null;
            bone.position = offsetPos;
            bone.rotation = Quaternion.Euler(offsetRot);
            extraObj.transform.parent = bone;
            bone.position = pbPos;
            bone.rotation = pbRot;
        }
    }

    //忘骨骼上提取资源
    private void DettachFromBone(PetCloth_Type clothType)
    {
        PetBodyLoader bodyLoad = m_arBodyLoader[(int)clothType];

        // Only extras, meaning parts with the same prefixes as in AttachToBone, are destroyed
        // here. Skinned body parts are left to their loader's release.
        if (bodyLoad != null)
        {
            string clothName = bodyLoad.ResuceName;

            if (clothName.StartsWith("wing_"))
            {
                DettachExtraFromBone(clothType);
            }
            else if (clothName.StartsWith("hip_"))
            {
                DettachExtraFromBone(clothType);
            }
            else if (clothName.StartsWith("lefthand_"))
            {
                DettachExtraFromBone(clothType);
            }
            else if (clothName.StartsWith("righthand_"))
            {
                DettachExtraFromBone(clothType);
            }
            else if (clothName.StartsWith("shoulders_"))
            {
                DettachExtraFromBone(clothType);
            }
            else if (clothName.StartsWith("leftear_"))
            {
                DettachExtraFromBone(clothType);
            }
            else if (clothName.StartsWith("rightear_"))
            {
                DettachExtraFromBone(clothType);
            }
        }
    }

    //提取extra
    private void DettachExtraFromBone(PetCloth_Type clothType)
    {
        if (m_arBodyExtra[(int)clothType] != null)
        {
            GameObject obj = m_arBodyExtra[(int)clothType];
            // The slot is cleared before Destroy. The split-off effect object is removed only when
            // an extra existed in the slot.
            m_arBodyExtra[(int)clothType] = null;
            Destroy(obj);

            GameObject spObj = m_arBodyExtraSpEffect[(int)clothType];
            m_arBodyExtraSpEffect[(int)clothType] = null;
            if (spObj != null)
            {
                Destroy(spObj);
            }
        }
    }

    //释放部件
    private void ReleaseBodyLoader(PetCloth_Type partType)
    {
        int index = (int)partType;
        if (m_arBodyLoader[index] != null)
        {
            // Release is called on the loader, and the slot is emptied so that AddRoleBody can
            // accept a new loader for this type.
            m_arBodyLoader[index].Release();
            m_arBodyLoader[index] = null;
        }
    }

    //卸载部件
    private void ReleaseModelPart(PetModelPartInfo info)
    {
        if (info != null)
        {
            PetCloth_Type partType = info.ClothType;
            // The part is detached from the pet before its loader and assets are released.
            DettachFromBone(partType);

            //场景中卸载之前先从宠物身上脱掉
            ReleaseBodyLoader(partType);

            // Each material and texture pair in the part's map is released by name, the texture
            // first.
            Dictionary<string, string>.KeyCollection enumKey = info.MatMap.Keys;
            foreach (string matName in enumKey)
            {
                string texName = info.MatMap[matName];
                PetLoader.ReleaseTextureAsset(texName);
                PetLoader.ReleaseMaterialAsset(matName);
            }
        }
        else
        {
            Debug.LogError("Pet ReleaseModelPart failed. PetModelPartInfo can not be null.");
        }
    }

    //角色部件赋值
    private bool AddRoleBody(PetCloth_Type Part, PetBodyLoader bodyLoader)
    {
        // Rejected when the loader is null, the type is out of range, or the slot is already
        // taken. In that case false is returned and the loader is not stored.
        if (bodyLoader != null && (int)Part > (int)PetCloth_Type.Begin && (int)Part < (int)PetCloth_Type.MaxNumber
            && m_arBodyLoader[(int)Part] == null)
        {
            int index = (int)Part;
            m_arBodyLoader[index] = bodyLoader;
            return true;
        }
        return false;
    }

    //获得人偶部件加载器
    private PetBodyLoader GetRoleBodyLoader(string strFileName, PetCloth_Type Type,
                                               PetCloth_Type[] excludeTypes, string modelName)
    {
        // Model files are looked up under the pet child directory plus the model name and a
        // trailing slash.
        return PetBodyLoader.GetPetBodyLoader(strFileName, Type, excludeTypes, GlobalValue.s_PetChildDir + modelName + @"/");
    }

    private bool BeginHandling()
    {
        // Coroutines run on the main thread, so the check and the set happen without another build
        // getting in between.
        if (m_bHandling)
        {
            return false;
        }

        m_bHandling = true;

        return true;
    }

    private void EndHandling()
    {
        m_bHandling = false;
    }
}

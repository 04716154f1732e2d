/*
 * Builds and tears down a character in two stages. For the logic, CreateLogic, CopyLogic and
 * CopyLogicDress put a NewPlayer with PlayerAttr, PlayerItem and PlayerGene components on a new or
 * given object and fill them from server data or from another player. For the physics, the
 * CreatePhysics coroutines load the skeleton, dress it from GetDressItems, add pivots and the
 * title, send OnBodyCreated, and then add gene effects. Parts and effects are later swapped by the
 * Load and Unload coroutines, which keep dictionaries keyed by cloth position or gene id in step;
 * DestroyPlayerImmediate releases everything they hold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.Lantern;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Loader;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;

/// <summary>
/// One character: its logic (attributes, items, genes) made from what the server sends, and its
/// physics (body, parts, title, style) made when a scene shows it. The main player is the one the
/// server sent at login; it survives scene loads.
/// </summary>
public partial class NewPlayer : MonoBehaviour
{
    /// <summary>
    /// Read by MainPlayer, IsMainPlayer and CreateMainPlayerPhysics. DestroyPlayerImmediate clears
    /// it when this player is the one destroyed.
    /// </summary>
    private static NewPlayer s_MainPlayer = null;

    private PlayerAttr m_RoleAttr = null;
    private PlayerItem m_RoleItem = null;
    private PlayerGene m_RoleGene = null;
    private PlayerTitle m_RoleTitle = null;
    private PlayerStyle m_RoleStyle = null;
    private PlayerBone m_RoleBone = null;
    private PlayerPivot m_RolePivot = null;
    /// <summary>
    /// The instantiated skeleton, a child of this object. It is null until CreatePhysics runs, and
    /// every method that needs it returns early while it is null.
    /// </summary>
    private GameObject m_RoleBody = null;
    private MovementMotor m_MovementMotor = null;
    private Camera m_UIRoleCamera = null;
    private Camera m_UIFaceCamera = null;
    private Camera m_UIHalfBodyCamera = null;

    /// <summary>
    /// Passed to the title's SetPlayerName when the title is made.
    /// </summary>
    private bool m_bIsMainRole = false;
    /// <summary>
    /// The wanted visibility. The IsToShow setter stores it, and CreatePhysics applies it to the
    /// new body and title.
    /// </summary>
    private bool m_bToShow = true;
    private bool m_bBodyCreated = false;
    private bool m_bTitled = false;
    private PhysicsType m_PhysicsType = PhysicsType.Player;
    private PlayerStyleType m_CurStyle = PlayerStyleType.None;
    private PlayerMoveType m_PlayerMoveType = PlayerMoveType.Walk;
    /// <summary>
    /// The scale used when the body is created. InitBodySize sets it and also rescales an existing
    /// body.
    /// </summary>
    private float m_fBodySize = 1f;

    /// <summary>
    /// Parts worn on the body, by cloth position: the part object and the item it shows.
    /// </summary>
    private Dictionary<ItemCloth_Type, GameObject> m_BodyParts = new Dictionary<ItemCloth_Type, GameObject>();
    /// <summary>
    /// The item type of each worn part, or 0 for a part loaded from a resource name alone.
    /// LoadBodyPartAsync and DettachBodyPart keep it in step with m_BodyParts.
    /// </summary>
    private Dictionary<ItemCloth_Type, uint> m_BodyPartItems = new Dictionary<ItemCloth_Type, uint>();
    /// <summary>
    /// The loader of each part, released when the part is taken off.
    /// </summary>
    private Dictionary<ItemCloth_Type, SkinnLoader> m_PartLoaders = new Dictionary<ItemCloth_Type, SkinnLoader>();
    /// <summary>
    /// One cloth effect per position. Each is named after its effect bundle, so that name can be
    /// released.
    /// </summary>
    private Dictionary<ItemCloth_Type, GameObject> m_ClothEffects = new Dictionary<ItemCloth_Type, GameObject>();
    /// <summary>
    /// Gene effects by gene id. A gene already in this table is not loaded again.
    /// </summary>
    private Dictionary<ushort, GameObject> m_EffectParts = new Dictionary<ushort, GameObject>();

    /// <summary>
    /// The layer given to parts loaded later. RefashPlayerLayerTo sets it and moves the body too.
    /// </summary>
    public GameLayer m_CurrentPlayerLayer = GameLayer.Player;

    #region Property

    public static NewPlayer MainPlayer
    {
        get { return s_MainPlayer; }
    }

    public static bool IsMainPlayer(uint nRoleID)
    {
        // False until there is a main player with attributes.
        return s_MainPlayer != null && s_MainPlayer.RoleAttr != null && s_MainPlayer.RoleAttr.RoleID == nRoleID;
    }

    public PlayerAttr RoleAttr
    {
        get { return m_RoleAttr; }
    }

    public PlayerItem RoleItem
    {
        get { return m_RoleItem; }
    }

    public PlayerGene RoleGene
    {
        get { return m_RoleGene; }
    }

    public PlayerTitle RoleTitle
    {
        get { return m_RoleTitle; }
    }

    public PlayerStyle RoleStyle
    {
        get { return m_RoleStyle; }
    }

    public PlayerBone RoleBone
    {
        get { return m_RoleBone; }
    }

    public PlayerPivot RolePivot
    {
        get { return m_RolePivot; }
    }

    public GameObject RoleBody
    {
        get { return m_RoleBody; }
    }

    public MovementMotor MovementMotor
    {
        get { return m_MovementMotor; }
        set { m_MovementMotor = value; }
    }

    public Camera UIRoleCamera
    {
        get { return m_UIRoleCamera; }
    }

    public bool IsMainRole
    {
        get { return m_bIsMainRole; }
    }

    public bool BodyCreated
    {
        get { return m_bBodyCreated; }
    }

    public PlayerMoveType PlayerMoveType
    {
        get { return m_PlayerMoveType; }
        set { m_PlayerMoveType = value; }
    }

    /// <summary>
    /// Whether the body is shown; the title and body follow it.
    /// </summary>
    public bool IsToShow
    {
        get { return m_bToShow; }
        set
        {
            m_bToShow = value;
            // Setting this before the body exists only stores the wish; CreatePhysics applies it
            // later.
            if (m_RoleBody != null)
            {
                m_RoleBody.SetActive(value);
            }
            if (m_RoleTitle != null)
            {
                m_RoleTitle.gameObject.SetActive(value);
            }
        }
    }

    /// <summary>
    /// On a change the old style is removed and the new one added; setting the same style again
    /// re-awakes it.
    /// </summary>
    public PlayerStyleType CurrentStyle
    {
        get { return m_CurStyle; }
        set
        {
            // The style is rebuilt when it changes or when no style component is held. Otherwise
            // the same component is re-awoken.
            if (m_CurStyle != value || m_RoleStyle == null)
            {
                // Every PlayerStyle on the object is removed, not only m_RoleStyle, so at most the
                // new one stays.
                foreach (PlayerStyle style in gameObject.GetComponents<PlayerStyle>())
                {
                    style.BeRemoved();
                    // Unity defers Destroy to the end of the frame, so the old components exist
                    // briefly next to the new one.
                    Destroy(style);
                }
                m_RoleStyle = null;
                m_CurStyle = value;
                switch (value)
                {
                    case PlayerStyleType.World:
                    case PlayerStyleType.Guide:
                    case PlayerStyleType.Amusement:
                    case PlayerStyleType.Constellation:
                    case PlayerStyleType.Encounter:
                    case PlayerStyleType.Divorce:
                        m_RoleStyle = gameObject.AddComponent<PlayerWorldStyle>();
                        break;
                    case PlayerStyleType.Room:
                        m_RoleStyle = gameObject.AddComponent<PlayerRoomStyle>();
                        break;
                    case PlayerStyleType.Stage:
                        m_RoleStyle = gameObject.AddComponent<PlayerStageStyle>();
                        break;
                    case PlayerStyleType.Studio:
                        m_RoleStyle = gameObject.AddComponent<PlayerStudioStyle>();
                        break;
                    case PlayerStyleType.WeddingOut:
                        m_RoleStyle = gameObject.AddComponent<PlayerWeddingOutStyle>();
                        break;
                    case PlayerStyleType.WeddingIn:
                        m_RoleStyle = gameObject.AddComponent<PlayerWeddingInStyle>();
                        break;
                    case PlayerStyleType.Create:
                        m_RoleStyle = gameObject.AddComponent<PlayerCreateStyle>();
                        break;
                    case PlayerStyleType.CeremonyOut:
                        m_RoleStyle = gameObject.AddComponent<PlayerCeremonyOutStyle>();
                        break;
                    case PlayerStyleType.CeremonyIn:
                        m_RoleStyle = gameObject.AddComponent<PlayerCeremonyInStyle>();
                        break;
                    // Any other value leaves no style while m_CurStyle is still set. Because
                    // m_RoleStyle is then null, setting the same value again goes through the
                    // rebuild path.
                    default:
                        break;
                }
            }
            else
            {
                m_RoleStyle.ReAwake();
            }
        }
    }

    #endregion

    #region Logic

    /// <summary>
    /// Creates the main player's body in the given style.
    /// </summary>
    public static IEnumerator CreateMainPlayerPhysics(PlayerStyleType styleType)
    {
        if (s_MainPlayer == null)
        {
            Debug.LogError("CreateMainPlayerPhysics failed, no main player.");
            yield break;
        }

        IEnumerator itor = s_MainPlayer.CreatePhysics(true, PhysicsType.Player);
        // Nested coroutines are advanced here with MoveNext, one step per frame, instead of being
        // yielded to Unity. The same pattern is used throughout this class.
        while (itor.MoveNext())
        {
            yield return null;
        }
        // The style is set only after the body is finished, so the new style component sees a
        // built body.
        s_MainPlayer.CurrentStyle = styleType;
    }

    public static NewPlayer CreateLogic(BriefAttr attr, bool bToShow)
    {
        return CreateLogic(attr, bToShow, null, null, true);
    }

    public static NewPlayer CreateLogic(BriefAttr attr, bool bToShow, NetReadBuffer itemPacket, NetReadBuffer genePacket)
    {
        return CreateLogic(attr, bToShow, itemPacket, genePacket, true);
    }

    /// <summary>
    /// Another player (or a model) from its brief attributes and its item and gene packets.
    /// </summary>
    public static NewPlayer CreateLogic(BriefAttr attr, bool bToShow, NetReadBuffer itemPacket, NetReadBuffer genePacket, bool bDontDestroyOnLoad)
    {
        if (attr == null)
        {
            Debug.LogError("NewPlayer CreateLogic, attr can not be null.");
            return null;
        }

        // The object name carries the role id, so role 1001 gives Player_1001.
        NewPlayer player = CreatePlayerObject("Player_" + attr.m_nRoleID, bDontDestroyOnLoad);
        player.m_bToShow = bToShow;
        // Attributes are filled first: CreatePhysics reads IsBoy from them and the title reads the
        // name.
        player.m_RoleAttr.Serialize(attr);
        player.m_RoleItem.SerializeItem(itemPacket);
        player.m_RoleGene.SerializeGene(genePacket);
        return player;
    }

    /// <summary>
    /// A model of the other sex wearing nothing of its own, for trying on clothes; its body is
    /// being built (BodyCreated once it is).
    /// </summary>
    public static NewPlayer CreateOtherPlayer(BriefAttr attr)
    {
        // Item and gene packets are null, and the object is not kept across scene loads. The build
        // runs as a coroutine on MainGame.maingame, and the player is returned before the build
        // ends.
        NewPlayer player = CreateLogic(attr, true, null, null, false);
        MainGame.maingame.StartCoroutine(player.CreatePhysics(false, PhysicsType.Player));
        return player;
    }

    /// <summary>
    /// A copy of srcPlayer's logic on targetGO (attributes, items and genes).
    /// </summary>
    public static NewPlayer CopyLogic(NewPlayer srcPlayer, GameObject targetGO)
    {
        if (srcPlayer == null || targetGO == null)
        {
            Debug.LogError("NewPlayer CopyLogic, player or target can not be null.");
            return null;
        }

        NewPlayer player = targetGO.GetComponent<NewPlayer>();
        // A stand point holds no player, or a bare one without its parts.
        if (player == null || player.m_RoleAttr == null)
        {
            player = AddPlayerComponents(targetGO);
        }
        else if (player.m_RoleAttr == null)
        {
            // A scene's stand that held no player yet gets its parts.
            player.m_RoleAttr = targetGO.AddComponent<PlayerAttr>();
            player.m_RoleItem = targetGO.AddComponent<PlayerItem>();
            player.m_RoleGene = targetGO.AddComponent<PlayerGene>();
        }
        // The source's attributes go through a BriefAttr made by GetBriefAttr, so only the fields
        // it copies carry over.
        player.m_RoleAttr.Serialize(srcPlayer.GetBriefAttr());
        player.m_RoleItem.CopyFrom(srcPlayer.m_RoleItem);
        player.m_RoleGene.CopyFrom(srcPlayer.m_RoleGene);
        // The move type is copied too. Body, style and effects are not copied, so the copy needs
        // CreatePhysics.
        player.m_PlayerMoveType = srcPlayer.m_PlayerMoveType;
        return player;
    }

    /// <summary>
    /// A copy of srcPlayer wearing what it wears, for showing in a window.
    /// </summary>
    public static NewPlayer CopyLogicDress(NewPlayer srcPlayer, bool bDontDestroyOnLoad)
    {
        if (srcPlayer == null)
        {
            Debug.LogError("NewPlayer CopyLogicDress, player can not be null.");
            return null;
        }

        // Named Copy_ followed by the source's role id. CopyLogic then finds the components just
        // added and fills them.
        NewPlayer player = CreatePlayerObject("Copy_" + srcPlayer.RoleAttr.RoleID, bDontDestroyOnLoad);
        return CopyLogic(srcPlayer, player.gameObject);
    }

    private static NewPlayer CreatePlayerObject(string name, bool bDontDestroyOnLoad)
    {
        GameObject playerObj = new GameObject(name);
        if (bDontDestroyOnLoad)
        {
            // Kept across scene loads.
            DontDestroyOnLoad(playerObj);
        }
        return AddPlayerComponents(playerObj);
    }

    private static NewPlayer AddPlayerComponents(GameObject playerObj)
    {
        // An existing NewPlayer is reused, but fresh PlayerAttr, PlayerItem and PlayerGene
        // components are always added.
        NewPlayer player = playerObj.GetComponent<NewPlayer>();
        if (player == null)
        {
            player = playerObj.AddComponent<NewPlayer>();
        }
        player.m_RoleAttr = playerObj.AddComponent<PlayerAttr>();
        player.m_RoleItem = playerObj.AddComponent<PlayerItem>();
        player.m_RoleGene = playerObj.AddComponent<PlayerGene>();
        return player;
    }

    private BriefAttr GetBriefAttr()
    {
        BriefAttr attr = new BriefAttr();
        attr.m_nRoleID = m_RoleAttr.RoleID;
        attr.m_strRoleName = m_RoleAttr.RoleName;
        attr.m_bIsBoy = m_RoleAttr.IsBoy;
        attr.m_nSkinColor = m_RoleAttr.SkinColor;
        attr.m_strDanceGroup = m_RoleAttr.DanceGroup;
        attr.m_nDanceGroupPos = m_RoleAttr.DanceGroupPos;
        attr.m_nBadgeId = m_RoleAttr.BadgeId;
        attr.m_nEffectId = m_RoleAttr.EffectId;
        attr.m_bIsVIP = m_RoleAttr.IsVIP;
        attr.m_nVIPLevel = m_RoleAttr.VIPLevel;
        // Cast to ushort, so a transform id above 65535 wraps.
        attr.m_nTransformId = (ushort)m_RoleAttr.TransformID;
        // A new dictionary holding the same medal entries as the source.
        attr.m_dicMedals = new Dictionary<byte, string>(m_RoleAttr.DicMedalIcon);
        return attr;
    }

    public void OnRefreshTransformID(int transformId)
    {
        m_RoleAttr.OnRefreshTransformID(transformId);
        if (m_RoleStyle != null)
        {
            // The move animation is refreshed only when a style exists.
            m_RoleStyle.ChangeMoveAnimation();
        }
    }

    #endregion

    #region Physics

    /// <summary>
    /// A body dressed in the given parts (part resource names by cloth position), as an NPC is.
    /// </summary>
    public IEnumerator CreatePhysics(bool bTitled, Dictionary<ItemCloth_Type, string> cloths)
    {
        // The body and its worn items come first. Then each given part is loaded by resource name,
        // with item type 0 and no exclusions.
        IEnumerator itor = CreatePhysics(bTitled, PhysicsType.Player);
        while (itor.MoveNext())
        {
            yield return null;
        }
        if (cloths != null)
        {
            foreach (KeyValuePair<ItemCloth_Type, string> kvp in cloths)
            {
                itor = LoadBodyPartAsync(0, kvp.Key, kvp.Value, null, false);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// A lantern story NPC's body, dressed in the items its record names.
    /// </summary>
    public IEnumerator CreatePhysics(bool bTitled, PhysicsType physicsType, byte nNpcID)
    {
        IEnumerator itor = CreatePhysics(bTitled, physicsType);
        while (itor.MoveNext())
        {
            yield return null;
        }

        // Only NPCLantern looks up a record. Any other type, or an id with no record, ends after
        // the plain body.
        LanternNpcData npcInfo = physicsType == PhysicsType.NPCLantern ? StaticData.LanternMgr.GetLanternNpcInfoByID(nNpcID) : null;
        if (npcInfo == null)
        {
            yield break;
        }
        // Sixteen slots; a 0 in a slot means nothing is worn there.
        uint[] items = { npcInfo.m_Hair, npcInfo.m_Face, npcInfo.m_Body, npcInfo.m_Gloves, npcInfo.m_Leg, npcInfo.m_Cap, npcInfo.m_Facial,
            npcInfo.m_Shoulders, npcInfo.m_Wing, npcInfo.m_LeftHand, npcInfo.m_RightHand, npcInfo.m_Wrist, npcInfo.m_Hip,
            npcInfo.m_Socks, npcInfo.m_Feet, npcInfo.m_Trans };
        foreach (uint itemType in items)
        {
            CItemInfo itemInfo = itemType != 0 ? StaticData.ItemDataMgr.GetByID(itemType) : null;
            if (itemInfo != null)
            {
                // Each item first takes off the positions it excludes, so a later item in this
                // list can remove a part loaded earlier.
                itor = LoadBodyPartAsync(itemType, (ItemCloth_Type)itemInfo.GetClothPos(), itemInfo.m_strIcon + ".clh", itemInfo.ExcludeItems, false);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// Builds the body: the skeleton, then a part for each cloth the player wears, the pivots and,
    /// when titled, the title over the head. Sends OnBodyCreated to the player's scripts at the end.
    /// </summary>
    public IEnumerator CreatePhysics(bool bTitled, PhysicsType physicsType)
    {
        m_PhysicsType = physicsType;
        m_bTitled = bTitled;

        // The skeleton is built once. A second call keeps it, reloads the parts and repeats the
        // steps after.
        if (m_RoleBody == null)
        {
            // The skeleton depends on sex, so the attributes must be filled first.
            string boneName = BoneLoader.GetPlayerBoneName(m_RoleAttr.IsBoy);
            IEnumerator itor = BoneLoader.LoadPlayerBone(boneName);
            while (itor.MoveNext())
            {
                yield return null;
            }

            GameObject bone = BoneLoader.GetPlayerBone(boneName);
            // If the bone asset did not load, an empty object becomes the body so that the
            // remaining steps still run.
            m_RoleBody = bone != null ? (GameObject)Instantiate(bone) : new GameObject();
            m_RoleBody.name = "Body";
            m_RoleBody.transform.parent = transform;
            m_RoleBody.transform.localPosition = Vector3.zero;
            m_RoleBody.transform.localRotation = Quaternion.identity;
            m_RoleBody.transform.localScale = Vector3.one * m_fBodySize;
            m_RoleBone = m_RoleBody.GetComponent<PlayerBone>();
            if (m_RoleBone == null)
            {
                m_RoleBone = m_RoleBody.AddComponent<PlayerBone>();
            }
            // With no root bone set, the body's own transform is used as the root.
            if (m_RoleBone.m_RootBone == null)
            {
                m_RoleBone.m_RootBone = m_RoleBody.transform;
            }
        }

        // Parts load one after another, each waiting for its loader.
        foreach (KeyValuePair<ItemCloth_Type, uint> kvp in GetDressItems())
        {
            CItemInfo itemInfo = StaticData.ItemDataMgr.GetByID(kvp.Value);
            if (itemInfo != null)
            {
                IEnumerator itor = LoadBodyPartAsync(kvp.Value, kvp.Key, itemInfo.m_strIcon + ".clh", itemInfo.ExcludeItems, false);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }

        if (m_RolePivot == null)
        {
            m_RolePivot = gameObject.AddComponent<PlayerPivot>();
        }

        // A title is made only once. A later untitled build keeps an existing title.
        if (bTitled && m_RoleTitle == null)
        {
            CreateTitle();
        }

        // Assigning through the property shows or hides the new body and title to match the stored
        // wish.
        IsToShow = m_bToShow;
        m_bBodyCreated = true;
        RefashPlayerLayerTo(m_CurrentPlayerLayer);
        // Sent after BodyCreated is true but before the gene effects load, so receivers see no
        // gene effects yet.
        SendMessage("OnBodyCreated", SendMessageOptions.DontRequireReceiver);

        if (m_RoleGene != null)
        {
            // The gene values are copied to a list, so the gene table can change during the
            // yields.
            foreach (PrideLor.Client.Network.Gene.GeneData gene in new List<PrideLor.Client.Network.Gene.GeneData>(m_RoleGene.AllGene.Values))
            {
                IEnumerator itor = LoadEffectPartAsync(gene.nGeneID, gene.nParam1, gene.nParam2, false);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// What the body wears: the equipped cloths, or the default cloth of each position left empty.
    /// </summary>
    private Dictionary<ItemCloth_Type, uint> GetDressItems()
    {
        Dictionary<ItemCloth_Type, uint> dress = new Dictionary<ItemCloth_Type, uint>();
        if (m_RoleItem == null)
        {
            return dress;
        }
        // Default cloths are read first and the capsule's cloths second, so a worn cloth overrides
        // the default at the same position. Example: default jacket 100 and worn jacket 205 at one
        // position leave 205.
        foreach (CItemBase item in m_RoleItem.GetItemList(Item_Column.ItemPlayerColumn_DefaultCloth))
        {
            CEquipItem equip = item as CEquipItem;
            if (equip != null && equip.ItemInfo != null)
            {
                dress[(ItemCloth_Type)equip.GetClothPos()] = equip.ItemInfo.m_nType;
            }
        }
        foreach (CItemBase item in m_RoleItem.GetItemList(Item_Column.ItemPlayerColumn_ClothCapsule))
        {
            CEquipItem equip = item as CEquipItem;
            if (equip != null && equip.ItemInfo != null)
            {
                dress[(ItemCloth_Type)equip.GetClothPos()] = equip.ItemInfo.m_nType;
            }
        }
        // A cloth covering other positions (a suit over the jacket's) leaves nothing to wear there.
        foreach (uint nType in new List<uint>(dress.Values))
        {
            CItemInfo itemInfo = StaticData.ItemDataMgr.GetByID(nType);
            if (itemInfo != null)
            {
                foreach (ItemCloth_Type excludeType in itemInfo.ExcludeItems)
                {
                    if (excludeType != (ItemCloth_Type)itemInfo.GetClothPos())
                    {
                        dress.Remove(excludeType);
                    }
                }
            }
        }
        return dress;
    }

    private void CreateTitle()
    {
        // With no title prefab there is no title. m_RoleTitle stays null, and a later titled build
        // tries again.
        if (GlobalValue.s_PlayerTitle == null)
        {
            return;
        }
        GameObject titleObj = (GameObject)Instantiate(GlobalValue.s_PlayerTitle.gameObject);
        titleObj.transform.parent = transform;
        m_RoleTitle = titleObj.GetComponent<PlayerTitle>();
        if (m_RoleTitle != null)
        {
            m_RoleTitle.m_OwnPlayer = this;
            m_RoleTitle.SetPlayerName(m_RoleAttr.RoleName, m_bIsMainRole);
            // Group details are set only when the player has a group. The VIP icon is always set.
            if (!string.IsNullOrEmpty(m_RoleAttr.DanceGroup))
            {
                m_RoleTitle.SetDanceGroup(m_RoleAttr.DanceGroup, m_RoleAttr.DanceGroupPos, m_RoleAttr.BadgeId, m_RoleAttr.EffectId);
            }
            m_RoleTitle.SetVIPIcon(m_RoleAttr.IsVIP, m_RoleAttr.VIPLevel);
        }
    }

    /// <summary>
    /// Puts on the part of itemType at clothType, taking off what it excludes first.
    /// </summary>
    public IEnumerator LoadBodyPartAsync(uint itemType, ItemCloth_Type clothType, string partResName, ItemCloth_Type[] excludeTypes, bool bShowLoading)
    {
        // Does nothing until the body exists.
        if (m_RoleBody == null)
        {
            yield break;
        }

        if (excludeTypes != null)
        {
            foreach (ItemCloth_Type excludeType in excludeTypes)
            {
                // Excluded positions are taken off without putting the default cloth back.
                IEnumerator itorEx = UnloadBodyPartAsync(excludeType, false, false);
                while (itorEx.MoveNext())
                {
                    yield return null;
                }
            }
        }

        SkinnLoader loader = SkinnLoader.GetkinnedMeshRendererLoader(partResName, string.Empty);
        // Checks once per frame until the skinned mesh loader is ready. A loader that never
        // becomes ready keeps this coroutine waiting.
        while (!loader.CheckReady())
        {
            yield return null;
        }

        // The old part at this position is removed only now, after the new one has loaded, so the
        // position is not bare while loading.
        DettachBodyPart(clothType);
        GameObject part = new GameObject(partResName);
        part.transform.parent = m_RoleBody.transform;
        part.transform.localPosition = Vector3.zero;
        part.transform.localRotation = Quaternion.identity;
        part.transform.localScale = Vector3.one;
        // Element 0 of the loader's main objects is the list of mesh objects, and each is moved
        // under the new part.
        foreach (GameObject mesh in (List<GameObject>)loader.GetMainGameObject[0])
        {
            mesh.transform.parent = part.transform;
        }
        // The part takes the current layer, so parts added after a camera moved the body stay on
        // that layer.
        GlobalFunc.SetLayer(part, m_CurrentPlayerLayer, true);
        // All three tables get this position together, and DettachBodyPart removes it from all
        // three together.
        m_PartLoaders[clothType] = loader;
        m_BodyParts[clothType] = part;
        m_BodyPartItems[clothType] = itemType;
    }

    /// <summary>
    /// Takes off the part at clothType; with bRevert the default cloth of that position goes on.
    /// </summary>
    public IEnumerator UnloadBodyPartAsync(ItemCloth_Type clothType, bool bRevert, bool bShowLoading)
    {
        DettachBodyPart(clothType);
        if (bRevert)
        {
            uint defaultItem;
            // The cloth goes back on only if the dress table has one for this position and nothing
            // is equipped there, which leaves only a default cloth.
            if (GetDressItems().TryGetValue(clothType, out defaultItem) && m_BodyPartItems.ContainsKey(clothType) == false)
            {
                CItemInfo itemInfo = StaticData.ItemDataMgr.GetByID(defaultItem);
                if (itemInfo != null && m_RoleItem.GetCurrentEquip(clothType) == null)
                {
                    // The default cloth is put on without exclusions.
                    IEnumerator itor = LoadBodyPartAsync(defaultItem, clothType, itemInfo.m_strIcon + ".clh", null, bShowLoading);
                    while (itor.MoveNext())
                    {
                        yield return null;
                    }
                }
            }
        }
    }

    private void DettachBodyPart(ItemCloth_Type clothType)
    {
        GameObject part;
        // A position with no part is left as it is.
        if (m_BodyParts.TryGetValue(clothType, out part))
        {
            m_BodyParts.Remove(clothType);
            m_BodyPartItems.Remove(clothType);
            SkinnLoader loader;
            if (m_PartLoaders.TryGetValue(clothType, out loader))
            {
                m_PartLoaders.Remove(clothType);
                // The loader is released and then the part object is destroyed.
                loader.Release();
            }
            if (part != null)
            {
                Destroy(part);
            }
        }
    }

    /// <summary>
    /// Puts back what the player wears, after trying things on.
    /// </summary>
    public IEnumerator RevertBodyAsync(bool bShowLoading)
    {
        Dictionary<ItemCloth_Type, uint> dress = GetDressItems();
        // The first pass takes off parts at positions the dress no longer covers. The keys are
        // copied because DettachBodyPart edits the dictionary.
        foreach (ItemCloth_Type clothType in new List<ItemCloth_Type>(m_BodyParts.Keys))
        {
            if (!dress.ContainsKey(clothType))
            {
                DettachBodyPart(clothType);
            }
        }
        foreach (KeyValuePair<ItemCloth_Type, uint> kvp in dress)
        {
            uint curItem;
            // A position already showing the right item is skipped, so only changed parts reload.
            // Example: after trying hat 310 on over worn hat 300, only the hat position reloads
            // 300.
            if (m_BodyPartItems.TryGetValue(kvp.Key, out curItem) && curItem == kvp.Value)
            {
                continue;
            }
            CItemInfo itemInfo = StaticData.ItemDataMgr.GetByID(kvp.Value);
            if (itemInfo != null)
            {
                // No exclusions are needed here, because the dress table has already dropped the
                // covered positions.
                IEnumerator itor = LoadBodyPartAsync(kvp.Value, kvp.Key, itemInfo.m_strIcon + ".clh", null, bShowLoading);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// Puts the cloth effect nEffectId on the part at clothType; 0 takes it off.
    /// </summary>
    public IEnumerator LoadClothEffect(uint nEffectId, ItemCloth_Type clothType, uint nColor)
    {
        // Any effect at this position is removed first, so each position holds at most one.
        // nEffectId 0 stops here.
        IEnumerator itor = UnloadClothEffect(clothType);
        while (itor.MoveNext())
        {
            yield return null;
        }
        if (nEffectId == 0 || m_RoleBody == null)
        {
            yield break;
        }

        string effectName = GetClothEffectName(nEffectId, nColor);
        itor = EffectLoader.LoadEffectAsync(effectName);
        while (itor.MoveNext())
        {
            yield return null;
        }
        GameObject src = EffectLoader.GetEffectSource(effectName);
        GameObject effect = src != null ? (GameObject)Instantiate(src) : new GameObject();
        effect.name = effectName;
        GameObject part;
        // Attached to the part at this position, or to the body when the position has no part.
        effect.transform.parent = m_BodyParts.TryGetValue(clothType, out part) && part != null ? part.transform : m_RoleBody.transform;
        effect.transform.localPosition = Vector3.zero;
        m_ClothEffects[clothType] = effect;
    }

    /// <summary>
    /// The effect bundle of a cloth effect in a cloth colour.
    /// </summary>
    public static string GetClothEffectName(uint nEffectId, uint nColor)
    {
        // Effect 12 in colour 3 gives clotheffect_12_3.
        return "clotheffect_" + nEffectId + "_" + nColor;
    }

    public IEnumerator UnloadClothEffect(ItemCloth_Type clothType)
    {
        GameObject effect;
        if (m_ClothEffects.TryGetValue(clothType, out effect))
        {
            m_ClothEffects.Remove(clothType);
            // The effect's object name is its bundle name, which is used to release it.
            if (effect != null)
            {
                EffectLoader.ReleaseEffect(effect.name);
                Destroy(effect);
            }
        }
        // Nothing waits here; all the work is done on the first MoveNext, which
        // DestroyPlayerImmediate depends on.
        yield break;
    }

    /// <summary>
    /// Puts back the cloth effects of what the player wears.
    /// </summary>
    public IEnumerator RevertClothEffectAsync()
    {
        // Every cloth effect is removed first. Then one effect is loaded for each worn position
        // whose equipped item has an effect.
        foreach (ItemCloth_Type clothType in new List<ItemCloth_Type>(m_ClothEffects.Keys))
        {
            IEnumerator itor = UnloadClothEffect(clothType);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
        foreach (ItemCloth_Type clothType in GetDressItems().Keys)
        {
            // A default cloth that is not equipped gives no effect.
            CEquipItem equip = m_RoleItem.GetCurrentEquip(clothType);
            if (equip != null && equip.m_EffectId != 0)
            {
                IEnumerator itor = LoadClothEffect(equip.m_EffectId, clothType, equip.ItemInfo.m_ClothColor);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// Shows the effect of a gene (a buff) on the body.
    /// </summary>
    public IEnumerator LoadEffectPartAsync(ushort nGeneID, int nParam1, int nParam2, bool bShowLoading)
    {
        // Does nothing without a body or when the gene is already shown.
        if (m_RoleBody == null || m_EffectParts.ContainsKey(nGeneID))
        {
            yield break;
        }
        // Gene 7 loads the bundle gene7.
        string effectName = "gene" + nGeneID;
        IEnumerator itor = EffectLoader.LoadEffectAsync(effectName);
        while (itor.MoveNext())
        {
            yield return null;
        }
        GameObject src = EffectLoader.GetEffectSource(effectName);
        // A missing bundle gives an empty object, which is still recorded, so that gene is not
        // tried again.
        GameObject effect = src != null ? (GameObject)Instantiate(src) : new GameObject();
        effect.name = effectName;
        effect.transform.parent = m_RoleBody.transform;
        effect.transform.localPosition = Vector3.zero;
        m_EffectParts[nGeneID] = effect;
    }

    public IEnumerator UnloadEffectPartAsync(ushort nGeneID, bool bShowLoading)
    {
        GameObject effect;
        if (m_EffectParts.TryGetValue(nGeneID, out effect))
        {
            m_EffectParts.Remove(nGeneID);
            if (effect != null)
            {
                EffectLoader.ReleaseEffect(effect.name);
                Destroy(effect);
            }
        }
        yield break;
    }

    /// <summary>
    /// Wears the transform cloth (bTransform) or goes back to the own cloths.
    /// </summary>
    public void ChangeClothToTransform(bool bTransform)
    {
        if (!bTransform)
        {
            // Going back starts RevertBodyAsync on this object, which puts on what GetDressItems
            // lists.
            StartCoroutine(RevertBodyAsync(false));
        }
    }

    public void InitBodySize(float fSize)
    {
        m_fBodySize = fSize;
        SetBodyScale(fSize);
    }

    public void SetBodyScale(float fScale)
    {
        if (m_RoleBody != null)
        {
            m_RoleBody.transform.localScale = Vector3.one * fScale;
        }
    }

    public void SetCurrentLayer(GameLayer layer)
    {
        // Only stores the layer for parts loaded later. RefashPlayerLayerTo also moves the
        // existing body.
        m_CurrentPlayerLayer = layer;
    }

    public void RefashPlayerLayerTo(GameLayer layer)
    {
        m_CurrentPlayerLayer = layer;
        if (m_RoleBody != null)
        {
            // Applied recursively, so every part and effect under the body follows.
            GlobalFunc.SetLayer(m_RoleBody, layer, true);
        }
    }

    public void EnableLightProb(bool bEnable)
    {
        if (m_RoleBody != null)
        {
            foreach (Renderer render in m_RoleBody.GetComponentsInChildren<Renderer>())
            {
                render.useLightProbes = bEnable;
            }
        }
    }

    public void HideChatBubble()
    {
        // Only the first chat bubble found under the player is hidden.
        ChatBubble bubble = gameObject.GetComponentInChildren<ChatBubble>();
        if (bubble != null)
        {
            bubble.gameObject.SetActive(false);
        }
    }

    public void RefreshVIPIcon()
    {
        if (m_RoleTitle != null)
        {
            m_RoleTitle.SetVIPIcon(m_RoleAttr.IsVIP, m_RoleAttr.VIPLevel);
        }
    }

    public void RefreshVIPAnimation()
    {
        // Skipped until the body is built.
        if (m_RoleStyle != null && m_bBodyCreated)
        {
            m_RoleStyle.RefreshVIPAnimation();
        }
    }

    public void UnloadVIPEnterRoomEffect()
    {
        if (m_RoleTitle != null)
        {
            m_RoleTitle.UnloadPlayerTitleEffect();
        }
    }

    #endregion

    #region Camera

    /// <summary>
    /// A camera that shows the whole body inside the screen rectangle from topLeft to bottomRight
    /// of uiCamera, on layer (the body moves to that layer).
    /// </summary>
    public void CreateUIRoleCamera(Vector3 topLeft, Vector3 bottomRight, Camera uiCamera)
    {
        CreateUIRoleCamera(topLeft, bottomRight, uiCamera, GameLayer.Player_UI);
    }

    public void CreateUIRoleCamera(Vector3 topLeft, Vector3 bottomRight, Camera uiCamera, GameLayer layer)
    {
        CreateUIRoleCamera(topLeft, bottomRight, uiCamera, new CameraLevel(CameraLevel.Default), layer);
    }

    public void CreateUIRoleCamera(Vector3 topLeft, Vector3 bottomRight, Camera uiCamera, CameraLevel level)
    {
        CreateUIRoleCamera(topLeft, bottomRight, uiCamera, level, GameLayer.Player_UI);
    }

    /// <summary>
    /// The camera draws between level's near and far planes (how it sits among the UI cameras).
    /// </summary>
    public void CreateUIRoleCamera(Vector3 topLeft, Vector3 bottomRight, Camera uiCamera, CameraLevel level, GameLayer layer)
    {
        DestroyUIRoleCamera();
        // The whole-body camera sits 2.2 in front of the player and 1.0 up, in the player's local
        // space.
        m_UIRoleCamera = CreateViewCamera("UIRoleCamera", topLeft, bottomRight, uiCamera, layer, 2.2f, 1.0f);
        // level.Level holds the near plane in x and the far plane in y.
        m_UIRoleCamera.nearClipPlane = level.Level.x;
        m_UIRoleCamera.farClipPlane = level.Level.y;
    }

    public void DestroyUIRoleCamera()
    {
        DestroyViewCamera(ref m_UIRoleCamera);
    }

    public void CreateUIFaceCamera(Vector3 topLeft, Vector3 bottomRight, Camera uiCamera)
    {
        CreateUIFaceCamera(topLeft, bottomRight, uiCamera, GameLayer.Player_UI);
    }

    public void CreateUIFaceCamera(Vector3 topLeft, Vector3 bottomRight, Camera uiCamera, GameLayer layer)
    {
        DestroyUIFaceCamera();
        // The face camera sits 0.6 in front and 1.6 up. Its clip planes are left at the camera
        // defaults.
        m_UIFaceCamera = CreateViewCamera("UIFaceCamera", topLeft, bottomRight, uiCamera, layer, 0.6f, 1.6f);
    }

    public void UpdateUIFaceCamera(Vector3 topLeft, Vector3 bottomRight, Camera uiCamera)
    {
        if (m_UIFaceCamera != null)
        {
            m_UIFaceCamera.rect = GetViewRect(topLeft, bottomRight, uiCamera);
        }
    }

    public void DestroyUIFaceCamera()
    {
        DestroyViewCamera(ref m_UIFaceCamera);
    }

    /// <summary>
    /// A camera on the upper body, turned by fAngle degrees round the player.
    /// </summary>
    public void CreateUIHalfBodyCamera(Vector3 topLeft, Vector3 bottomRight, Camera uiCamera, float fAngle)
    {
        DestroyUIHalfBodyCamera();
        m_UIHalfBodyCamera = CreateViewCamera("UIHalfBodyCamera", topLeft, bottomRight, uiCamera, GameLayer.Player_UI, 1.2f, 1.3f);
        // The turn happens after placing, around the player's position and world up, so fAngle 90
        // swings the camera a quarter turn around the player.
        m_UIHalfBodyCamera.transform.RotateAround(transform.position, Vector3.up, fAngle);
    }

    public void DestroyUIHalfBodyCamera()
    {
        DestroyViewCamera(ref m_UIHalfBodyCamera);
    }

    private Camera CreateViewCamera(string name, Vector3 topLeft, Vector3 bottomRight, Camera uiCamera, GameLayer layer, float fDistance, float fHeight)
    {
        // The body is moved to layer first, because the camera's culling mask shows only that
        // layer.
        RefashPlayerLayerTo(layer);
        GameObject camObj = new GameObject(name);
        camObj.transform.parent = transform;
        // Placed fDistance along the player's local forward at height fHeight, then turned 180
        // degrees so it faces back at the player.
        camObj.transform.localPosition = new Vector3(0f, fHeight, fDistance);
        camObj.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        Camera cam = camObj.AddComponent<Camera>();
        // Clears only depth, so the body is drawn over whatever the earlier cameras rendered.
        cam.clearFlags = CameraClearFlags.Depth;
        cam.cullingMask = 1 << (int)layer;
        cam.rect = GetViewRect(topLeft, bottomRight, uiCamera);
        // One depth above the UI camera, so it renders after it.
        cam.depth = uiCamera != null ? uiCamera.depth + 1 : 1;
        return cam;
    }

    private Rect GetViewRect(Vector3 topLeft, Vector3 bottomRight, Camera uiCamera)
    {
        // Without a UI camera, the view fills the screen.
        if (uiCamera == null)
        {
            return new Rect(0f, 0f, 1f, 1f);
        }
        Vector3 tl = uiCamera.WorldToViewportPoint(topLeft);
        Vector3 br = uiCamera.WorldToViewportPoint(bottomRight);
        // Viewport y grows upward, so the rect starts at bottomRight's y. Example: topLeft at
        // (0.2, 0.8) and bottomRight at (0.5, 0.3) give x 0.2, y 0.3, width 0.3 and height 0.5.
        return new Rect(tl.x, br.y, br.x - tl.x, tl.y - br.y);
    }

    private void DestroyViewCamera(ref Camera cam)
    {
        if (cam != null)
        {
            Destroy(cam.gameObject);
        }
        // The field is passed by ref, so the caller's field is cleared even when the camera was
        // already gone.
        cam = null;
    }

    #endregion

    #region Destroy

    /// <summary>
    /// Ends the player over the coming frame: parts, effects, cameras and the object.
    /// </summary>
    public IEnumerator DestroyPlayer()
    {
        // Waits one frame before tearing down.
        yield return null;
        DestroyPlayerImmediate();
    }

    public void DestroyPlayerImmediate()
    {
        // The keys are copied before each loop because the called methods remove entries.
        foreach (ItemCloth_Type clothType in new List<ItemCloth_Type>(m_BodyParts.Keys))
        {
            DettachBodyPart(clothType);
        }
        foreach (ItemCloth_Type clothType in new List<ItemCloth_Type>(m_ClothEffects.Keys))
        {
            // A single MoveNext runs the unload to the end, because it finishes before its only
            // yield.
            UnloadClothEffect(clothType).MoveNext();
        }
        foreach (ushort geneId in new List<ushort>(m_EffectParts.Keys))
        {
            UnloadEffectPartAsync(geneId, false).MoveNext();
        }
        DestroyUIRoleCamera();
        DestroyUIFaceCamera();
        DestroyUIHalfBodyCamera();
        if (m_RoleTitle != null)
        {
            Destroy(m_RoleTitle.gameObject);
            m_RoleTitle = null;
        }
        // The main player reference is cleared only when this object is that player.
        if (s_MainPlayer == this)
        {
            s_MainPlayer = null;
        }
        m_bBodyCreated = false;
        // Unity defers Destroy to the end of the frame, so the object can still be reached during
        // the current frame.
        Destroy(gameObject);
    }

    #endregion
}

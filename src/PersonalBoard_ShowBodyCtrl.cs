/*
 * Builds a preview of the local player, and of the partner when one exists, together with their
 * equipped pets. The models are rendered into on-screen rectangles through dedicated UI cameras.
 * ShowPlayer(true) starts the build. Without a partner, it copies the main player and pet right
 * away. With a partner, it asks the server for the partner's info and builds both models once
 * OnGetPersonInfoResult receives the reply. After the couple clips are preloaded, a random
 * matching pair of boy and girl clips is played. An animation event then restarts a two-second
 * countdown in Update, which plays the next pair. ShowPlayer(false) releases the clips and
 * destroys the models, pets and pet cameras.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Network.Wedding;
using PrideLor.Client.Loader;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Pet;
using PrideLor.Client.Data.StaticData;

public class PersonalBoard_ShowBodyCtrl : NetMonoBehaviour
{
    /// <summary>
    /// Spawn position shared by both player models and the partner pet; the main pet is placed at
    /// the main player's position rather than here.
    /// </summary>
    Vector3 m_playerPosition = new Vector3(-10000, 0, 0);

    /// <summary>
    /// Corners whose world positions bound the screen rectangle handed to CreateUIRoleCamera for
    /// the main player.
    /// </summary>
    [SerializeField]
    Transform m_ShowRectTL;

    [SerializeField]
    Transform m_ShowRectBR;

    [SerializeField]
    PlayerScrutinizeControl m_ScrutinizeControl;



    /// <summary>
    /// Corners whose world positions bound the rectangle used to create or refresh the pet camera.
    /// </summary>
    [SerializeField]
    Transform m_PetRectTL;

    [SerializeField]
    Transform m_PetRectBR;

    [SerializeField]
    PetScrutinizeControl m_PetScrutinizeControl;

    [SerializeField]
    Camera m_ShowCamera;

    NewPlayer m_MainPlayer = null;
    NewPlayer m_CouplePlayer = null;

    /// <summary>
    /// Seconds left before the next couple pair plays; it only counts down while startWatch is
    /// true, which PlayAinmationEvent sets.
    /// </summary>
    float interval = 2f;
    bool startWatch = false;

    /// <summary>
    /// Parallel clip lists from CoupleAnimationMgr: the same index in each gives a matching boy and
    /// girl clip. Both are null while no couple is shown.
    /// </summary>
    List<string> m_boyAniList = null;
    List<string> m_girlAniList = null;

    /// <summary>
    /// True between ShowPlayer(true) and ShowPlayer(false); the server reply, animation events and
    /// the timer do nothing while it is false.
    /// </summary>
    bool m_bInShow = false;

    /// <summary>
    /// Key returned by CreateUIPetCamera for whichever pet got the pet camera first; 0 means none
    /// exists, which ShowCouplePetModel checks before creating one.
    /// </summary>
    int m_nPetCameraKey = 0;
    Pet m_curPet = null;

    Pet m_CouplePetModel = null;

    /// <summary>
    /// Number of couple pet clips both pets can play, narrowed by PrepareCouplePetAnimation to the
    /// shortest list; 0 turns pet animation off.
    /// </summary>
    int m_nCouplePetAniCount = 0;

    void Start()
    {
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_GetPersonInfoResult, new NetMsgProcessor(OnGetPersonInfoResult));
    }

    void Update()
    {
        if (startWatch)
        {
            interval -= Time.deltaTime;
            if (interval < 0)
            {
                // Reset and stop before playing, so each animation event leads to exactly one new
                // pair; the next event restarts the countdown.
                interval = 2f;
                startWatch = false;
                PlayAnimation();
            }
        }
    }

    public void ShowPlayer(bool show)
    {
        if (show)
        {
            Show();
        }
        else
        {
            ClearData();
        }
        // m_bInShow is set last. The server reply and the later coroutine steps run after this
        // returns, so they see it as true.
        SetPlayerScrutinizeControl(show);
        SetPetScrutinizeControl(show);
        m_bInShow = show;
    }

    public void SetPlayerScrutinizeControl(bool active)
    {
        m_ScrutinizeControl.gameObject.SetActive(active);

    }

    public void SetPetScrutinizeControl(bool isActive)
    {
        // The pet control is optional; the player control is not checked.
        if (m_PetScrutinizeControl != null)
        {
            m_PetScrutinizeControl.gameObject.SetActive(isActive);
        }
    }

    void Show()
    {
        // Runs on MainGame.maingame rather than on this component.
        MainGame.maingame.StartCoroutine(ShowPlayers());
    }

    IEnumerator ShowPlayers()
    {
        IEnumerator itor = null;
        // With a partner, the build continues in OnGetPersonInfoResult when the reply arrives.
        // Without one, only the main player is built here, behind the loading screen.
        if (CoupleData.m_HasCouple && CoupleData.m_MyCoupleInfo != null)
        {
            MainLogic.SendMsg((new GameMsg_C2S_GetPersonInfo
            {
                m_RoleID = CoupleData.m_MyCoupleInfo.m_CoupleRoleId

            }));
            MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_GetPersonInfoResult);
        }
        else
        {
            LoadingControl.ShowLoading(true);
            itor = ShowMainPlayer();
            // Stepping the nested iterator by hand waits one frame per step; values the nested
            // iterator yields are not passed on.
            while (itor.MoveNext())
            {
                yield return null;
            }
            LoadingControl.ShowLoading(false);
        }

        yield break;
    }

    /// <summary>
    /// Chooses the clip list for the player's side of the couple (see GetPlayerSexType) and
    /// preloads it through the player's world style, yielding until loading ends.
    /// </summary>
    IEnumerator PrepareCoupleAnimation(NewPlayer player, List<string> boyAniList, List<string> strAniList)
    {
        Sex_Type sexType = GetPlayerSexType(player);
        List<string> aniList = null;
        // A null RoleStyle stays null and is logged below.
        PlayerWorldStyle style = (PlayerWorldStyle)player.RoleStyle;
        
        if (sexType == Sex_Type.Male)
        {
            aniList = boyAniList;
        }
        else
        {
            aniList = strAniList;
        }

        if (style != null)
        {
            bool isBoy = (sexType == Sex_Type.Male ? true : false);
            //预加载情侣动画
            IEnumerator itor = style.PrepareCoupleAnimation(isBoy, gameObject, aniList);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
        else
        {
            Debug.LogError("PlayerWorldStyle can not be null.");
        }

        yield break;
    }

    void PlayAnimation()
    {
        if (m_bInShow)
        {
            // The index is drawn from the girl list's count and used for both lists;
            // ShowCoupleModel logs an error when the counts differ.
            int count = m_girlAniList.Count;
            // The integer Range excludes its upper bound: with 3 pairs it returns 0, 1 or 2, and
            // both players take clips from that same slot.
            int index = UnityEngine.Random.Range(0, count);
            string boyAni = m_boyAniList[index];
            string girlAni = m_girlAniList[index];

            PlayAnimation(m_MainPlayer, boyAni, girlAni);
            PlayAnimation(m_CouplePlayer, boyAni, girlAni);

            // Pets animate only when both exist, and both use the same index so their clips stay
            // paired.
            if (m_curPet != null && m_CouplePetModel != null)
            {
                if (m_nCouplePetAniCount > 0)
                {
                    index = UnityEngine.Random.Range(0, m_nCouplePetAniCount);
                    PetWorldStyle tempStyle = (PetWorldStyle)m_curPet.PetStyle;
                    if (tempStyle != null)
                    {
                        tempStyle.PlayCoupleAnimation(index);
                    }
                    tempStyle = (PetWorldStyle)m_CouplePetModel.PetStyle;
                    if (tempStyle != null)
                    {
                        tempStyle.PlayCoupleAnimation(index);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Each player plays the clip for its own side of the pair, boyAni for the male side and
    /// girlAni otherwise.
    /// </summary>
    void PlayAnimation(NewPlayer player, string boyAni, string girlAni)
    {
        Sex_Type sexType = GetPlayerSexType(player);

        PlayerWorldStyle style = (PlayerWorldStyle)player.RoleStyle;
        if (style != null)
        {
            if (sexType == Sex_Type.Male)
            {
                style.PlaySingleAnimation(boyAni);
            }
            else
            {
                style.PlaySingleAnimation(girlAni);
            }
        }
    }

    /// <summary>
    /// Returns the player's side in the couple. By default it follows RoleAttr.IsBoy. When a couple
    /// exists and m_nSmallRoleId is non-zero, the role with that ID is Female and any other is
    /// Male. Example: with m_nSmallRoleId 42, role 42 is Female even if IsBoy is true.
    /// </summary>
    Sex_Type GetPlayerSexType(NewPlayer player)
    {

        Sex_Type sexType = (player.RoleAttr.IsBoy ? Sex_Type.Male : Sex_Type.Female);
        if (CoupleData.m_HasCouple)
        {
            CoupleInfo info = CoupleData.m_MyCoupleInfo;
            if (info != null && info.m_nSmallRoleId != 0)
            {
                if (info.m_nSmallRoleId == player.RoleAttr.RoleID)
                {
                    sexType = Sex_Type.Female;
                }
                else
                {
                    sexType = Sex_Type.Male;
                }
            }
        }
        return sexType;
    }


    void OnGetPersonInfoResult(GameMsgBase msg)
    {
        if (m_bInShow)
        {
            GameMsg_S2C_GetPersonInfoResult even = (msg as GameMsg_S2C_GetPersonInfoResult);
            // Replies for any role other than the partner's are ignored.
            if (even.personInfo.m_nRoleId == CoupleData.m_MyCoupleInfo.m_CoupleRoleId)
            {
                MainGame.maingame.StartCoroutine(ShowCoupleModel(even.personInfo));
            }
        }
    }

    /// <summary>
    /// Copies the local player's appearance, builds its physics, places it at the spawn point and
    /// opens a role camera over the show rectangle. If an equipped pet exists, a copy is built at
    /// the player's position with its own pet camera. The camera key is stored for later refresh
    /// and destruction. Both the solo and couple builds use this.
    /// </summary>
    IEnumerator ShowMainPlayer()
    {
        m_MainPlayer = NewPlayer.CopyLogicDress(NewPlayer.MainPlayer, true);

        IEnumerator itor = m_MainPlayer.CreatePhysics(false, PhysicsType.Player);
        while(itor.MoveNext())yield return null;
        m_MainPlayer.transform.position = m_playerPosition;
        m_MainPlayer.CreateUIRoleCamera(m_ShowRectTL.position, m_ShowRectBR.position, m_ShowCamera, GameLayer.Player_Multi);

        m_ScrutinizeControl.TargetPlayer = m_MainPlayer;

        Pet gtPet = PetData.GetPlayerEquipedPet(m_MainPlayer.RoleAttr.RoleID);

        if (gtPet != null)
        {
            m_curPet = Pet.CopyPetLogic(gtPet);

            if (m_curPet != null)
            {
                itor = m_curPet.CreatePetPhysics(true);

                while (itor.MoveNext()) yield return null;

                m_curPet.SetPetPosition(m_MainPlayer.transform.position);

                // The key is kept in m_nPetCameraKey so ShowCouplePetModel refreshes this camera
                // instead of creating a second one.
                m_nPetCameraKey = m_curPet.CreateUIPetCamera(m_PetRectTL.position, 
                                                      m_PetRectBR.position, 
                                                      m_ShowCamera, 
                                                      new CameraLevel(CameraLevel.UICross),
                                                      GameLayer.Pet);

                m_PetScrutinizeControl.InitControl(m_curPet, m_nPetCameraKey);
            }
            
        }


        // Scale depends on the couple side, so it is applied after the model exists.
        ResetRoleSize(m_MainPlayer);
    }

    /// <summary>
    /// Runs the couple build under a loading screen in this order: the main player, the partner
    /// model built from the server's PersonInfo, the partner's pet if the info carries one,
    /// preloading of couple clips for both players and pets, and finally the first pair.
    /// </summary>
    IEnumerator ShowCoupleModel(PersonInfo m_PlayerInfo)
    {
        LoadingControl.ShowLoading(true);
        IEnumerator itor = ShowMainPlayer();
        while (itor.MoveNext()) yield return null;

        BriefAttr attr = new BriefAttr();
        attr.m_strRoleName = m_PlayerInfo.m_roleName;
        // m_cSex is compared with the Male enum value cast to a byte.
        attr.m_bIsBoy = m_PlayerInfo.m_cSex == (byte)Sex_Type.Male;
        attr.m_nSkinColor = m_PlayerInfo.m_cSkin;
        attr.m_nRoleID = m_PlayerInfo.m_nRoleId;
        

        m_CouplePlayer = NewPlayer.CreateLogic(attr, true, m_PlayerInfo.m_ItemPacket, m_PlayerInfo.m_GenePacket, false);
        itor = m_CouplePlayer.CreatePhysics(false, PhysicsType.Player);
        while (itor.MoveNext()) yield return null;
        m_CouplePlayer.transform.position = m_playerPosition;

        m_CouplePlayer.CurrentStyle = PlayerStyleType.World;
        // The partner goes on Player_Multi, the same layer passed for the main player's role
        // camera; the third argument applies it recursively by name.
        GlobalFunc.SetLayer(m_CouplePlayer.gameObject, GameLayer.Player_Multi, true);
        m_CouplePlayer.EnableLightProb(false);

        ResetRoleSize(m_CouplePlayer);

        
        // The partner pet is built only when the flag, the pet data and the skill data are all
        // present. Otherwise, any main pet's camera is refreshed over the same rectangle.
        if (m_PlayerInfo.m_bHasPet && m_PlayerInfo.m_PlayerPet != null && m_PlayerInfo.m_PlayerPetSkill != null)
        {
            PetBaseInfo tempPetInfo = new PetBaseInfo();
            tempPetInfo.SetPetInfo(m_PlayerInfo.m_PlayerPet);
            tempPetInfo.SetPetSkill(m_PlayerInfo.m_PlayerPetSkill);

            itor = ShowCouplePetModel(tempPetInfo, m_PlayerInfo.m_nRoleId);

            while (itor.MoveNext()) yield return null;

        }
        else
        {
            if (m_curPet != null)
            {
                m_curPet.RefreshUIPetCamera(m_PetRectTL.position,
                                            m_PetRectBR.position,
                                            m_ShowCamera,
                                            m_nPetCameraKey);
            }
        }

        
        m_boyAniList = CoupleAnimationMgr.GetCoupleAnimation(true);
        m_girlAniList = CoupleAnimationMgr.GetCoupleAnimation(false);

        
        // A mismatch is only logged, and the build continues.
        if (m_boyAniList.Count != m_girlAniList.Count)
        {
            Debug.LogError("PersonalBoard_ShowBodyCtrl couple animation data error");
        }
        itor = PrepareCoupleAnimation(m_MainPlayer, m_boyAniList, m_girlAniList);
        while (itor.MoveNext()) yield return null;
        itor = PrepareCoupleAnimation(m_CouplePlayer, m_boyAniList, m_girlAniList);
        while (itor.MoveNext()) yield return null;

        // m_nCouplePetAniCount is set inside these calls, so pet pairs are prepared only when both
        // pets exist.
        if (m_curPet != null && m_CouplePetModel != null)
        {
            itor = PrepareCouplePetAnimation(m_curPet, m_MainPlayer);
            while (itor.MoveNext()) yield return null;

            itor = PrepareCouplePetAnimation(m_CouplePetModel, m_CouplePlayer);
            while (itor.MoveNext()) yield return null;
        }

        // Plays the first pair directly; later pairs come from PlayAinmationEvent and the
        // countdown in Update.
        PlayAnimation();
        LoadingControl.ShowLoading(false);

        yield break;
    }

    /// <summary>
    /// Finds the owner's side, or defaults to Male after logging when the player is null. Reads the
    /// pet's comma-separated couple clip names for that side, narrows m_nCouplePetAniCount, then
    /// preloads through the pet's world style.
    /// </summary>
    IEnumerator PrepareCouplePetAnimation(Pet playerPet, NewPlayer player)
    {
        if (playerPet != null)
        {
            Sex_Type tempSex = Sex_Type.Male;
            bool isBoy = true;
            if (player != null)
            {
                tempSex = GetPlayerSexType(player);
                isBoy = (tempSex == Sex_Type.Male ? true : false);
            }
            else
            {
                Debug.LogError("PersonalBoard_ShowBodyCtrl PrepareCouplePetAnimation,NewPlayer is null.");
            }

            PetWorldStyle tempStyle = (PetWorldStyle)playerPet.PetStyle;

            if (tempStyle != null && tempStyle.OwnerPetAniInfo != null)
            {
                string[] tempStrArray = null;
                if (isBoy)
                {
                    tempStrArray = tempStyle.OwnerPetAniInfo.m_strCoupleBoyAni.Split(',');
                }
                else
                {
                    tempStrArray = tempStyle.OwnerPetAniInfo.m_strCoupleGirlAni.Split(',');
                }

                // Keeps the shortest list. Example: a first list of 4 names sets 4. A second list
                // of 3 gives 4 >= 3, so it becomes 3. A later list of 5 leaves it at 3.
                if (m_nCouplePetAniCount == 0 || m_nCouplePetAniCount >= tempStrArray.Length)
                {
                    m_nCouplePetAniCount = tempStrArray.Length;
                }

                IEnumerator itor = tempStyle.PrepareCoupleAnimation(isBoy);
                while (itor.MoveNext()) yield return null;
                
            }

        }
        else
        {
            Debug.LogError("PersonalBoard_ShowBodyCtrl PrepareCouplePetAnimation,Pet can not be null.");
        }

        yield break;
    }

    /// <summary>
    /// Builds the partner's pet only when PetMgr has image info for its type. If the main player
    /// has a pet, its camera is refreshed. Otherwise, the partner pet receives the pet camera and
    /// scrutinize control, but only when no camera key exists yet.
    /// </summary>
    IEnumerator ShowCouplePetModel(PetBaseInfo couplePet, uint coupleRoleID)
    {
        if (couplePet != null)
        {
            PetImageInfo tempImageInfo = PetMgr.GetPetImageInfoByTypeID(couplePet.m_nPetTypeID);
            if (tempImageInfo != null)
            {
                PlayerPet gtPP = PlayerPet.CopyFrom(couplePet);
                m_CouplePetModel = Pet.CreatePetLogic(gtPP, coupleRoleID, false);
                IEnumerator itor = m_CouplePetModel.CreatePetPhysics(true);
                while (itor.MoveNext()) yield return null;

                m_CouplePetModel.SetPetPosition(m_playerPosition);
                m_CouplePetModel.CurrentStyle = PlayerStyleType.World;

                if (m_curPet != null)
                {
                    m_curPet.RefreshUIPetCamera(m_PetRectTL.position,
                                                m_PetRectBR.position,
                                                m_ShowCamera, 
                                                m_nPetCameraKey);
                }
                else
                {
                    if (m_nPetCameraKey == 0)
                    {
                        m_nPetCameraKey = m_CouplePetModel.CreateUIPetCamera(m_PetRectTL.position,
                                                                              m_PetRectBR.position,
                                                                              m_ShowCamera,
                                                                              new CameraLevel(CameraLevel.UICross),
                                                                              GameLayer.Pet);
                        m_PetScrutinizeControl.InitControl(m_CouplePetModel, m_nPetCameraKey);
                    }
                }
                
            }
            else
            {
                Debug.LogError("Pet Image Info not Exist. Pet Type ID : " + couplePet.m_nPetTypeID);
            }
        }
    }

    /// <summary>
    /// Ends a show. It hides loading, stops the timer, releases every clip named in both lists,
    /// destroys the models and pets in coroutines on MainGame.maingame, and nulls the fields so the
    /// next show starts empty. Each step checks for null, so it also runs when nothing was built.
    /// </summary>
    void ClearData()
    {
        LoadingControl.ShowLoading(false);
        interval = 2f;
        startWatch = false;
        List<string> tempAniList = new List<string>();
        if (m_boyAniList != null)
        {
            tempAniList.AddRange(m_boyAniList);
        }

        if (m_girlAniList != null)
        {
            tempAniList.AddRange(m_girlAniList);
        }

        for(int i=0;i<tempAniList.Count;i++)
        {
            AnimationLoader.ReleaseSignleAnimation((tempAniList[i]));
        }
        m_boyAniList = null;
        m_girlAniList = null;

        if (m_MainPlayer != null)
        {
            // The local keeps the object for the destroy coroutine while the field is cleared at
            // once.
            NewPlayer originPlayer = m_MainPlayer;
            MainGame.maingame.StartCoroutine(originPlayer.DestroyPlayer());
            m_MainPlayer = null;
        }

        if (m_CouplePlayer != null)
        {
            NewPlayer originPlayer = m_CouplePlayer;
            MainGame.maingame.StartCoroutine(originPlayer.DestroyPlayer());
            m_CouplePlayer = null;
        }

        if (m_curPet != null)
        {
            // The pet camera is destroyed with the stored key before the pet itself.
            m_curPet.DestroyUIPetCamera(m_nPetCameraKey);
            m_nPetCameraKey = 0;
            MainGame.maingame.StartCoroutine(m_curPet.DestroyPet());
            m_curPet = null;
        }

        if (m_CouplePetModel != null)
        {
            m_CouplePetModel.DestroyUIPetCamera(m_nPetCameraKey);
            m_nPetCameraKey = 0;
            MainGame.maingame.StartCoroutine(m_CouplePetModel.DestroyPet());
            m_CouplePetModel = null;
        }
    }

    /// <summary>
    /// Takes an AnimationEvent and, while shown, restarts the two-second countdown that plays the
    /// next pair in Update.
    /// </summary>
    void PlayAinmationEvent(AnimationEvent aEvent)
    {
        if (m_bInShow)
        {
            interval = 2f;
            startWatch = true;
        }
    }

    /// <summary>
    /// The male-side player is scaled by 1.058 on every axis and the other side is set to 1, so in
    /// a couple the role matching m_nSmallRoleId stays at 1.
    /// </summary>
    void ResetRoleSize(NewPlayer player)
    {
        Sex_Type sexType = GetPlayerSexType(player);

        Vector3 vScale = Vector3.one;
        if (sexType == Sex_Type.Male)
        {
            vScale = Vector3.one * 1.058f;
        }
        player.transform.localScale = vScale;
    }
}

/*
 * Holds the client-side state of one rehearsal studio in static fields and drives its scene,
 * animation, layer and scale changes. SerializeStudio builds the seat table from the server's
 * studio message, creating logic players for guests and NPCs. CreateStudioPlayer and
 * CreateStudioNPC then build their physics as coroutines. EnterStudioPlayer, OutStudioPlayer and
 * UpdatePlayerState apply later membership and ready changes. SwitchState, LoadSingleAnimation and
 * PlayGroupAnimation move everyone between individual clips and a shared group action.
 * DestroyStudio restores the main player and clears everything for the next studio.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Studio;
using PrideLor.Client.Loader;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Data.StaticData;

/// <summary>
/// 排练室的逻辑
/// </summary>

public class StudioData
{
    /// <summary>
    /// Signature for CallBackEvent, which ResetMulitCamera raises whenever the studio layout
    /// changes.
    /// </summary>
    public delegate void CallBack();

    #region
    /// <summary>
    /// Studio-wide state kept as statics, so it holds one studio at a time and DestroyStudio must
    /// reset it before another is serialized.
    /// </summary>
    public static uint m_StudioId = 0;
    public static string m_StudioName = string.Empty;
    public static StudioType m_StudioType = StudioType.None;
    public static bool m_IsCreatingStudio = false;
    /// <summary>
    /// Seat entry of the local player; set by SerializeStudio only when a guest's role ID matches
    /// the main player's.
    /// </summary>
    public static StudioPlayerInfo m_Me = null;
    /// <summary>
    /// Logic players created by SerializeStudio for guests other than the main player, for
    /// CreateStudioPlayer to build physics for; players joining later through EnterStudioPlayer are
    /// not added here.
    /// </summary>
    public static List<NewPlayer> m_StudioPlayer = new List<NewPlayer>();
    public static List<ushort> m_OwnedGroupAction = new List<ushort>();
    public static float m_StudioTimeRemain = 0;
    public static ushort m_StudioCurtainID = 0;
    public static bool m_StudioBegin = false;
    public static bool m_ShowTitle = true;
    public static bool m_ShowPetTitle = true;
    static StudioState m_StudioState = StudioState.Free;
    /// <summary>
    /// Seat table keyed by role ID; NPC entries use their list index as the key.
    /// </summary>
    static Dictionary<uint, StudioPlayerInfo> mStudioPlayerDic = new Dictionary<uint, StudioPlayerInfo>();
    /// <summary>
    /// Current individual clip index, advanced by reference in ChangeIndividualAction.
    /// </summary>
    static byte mIndividualIndex = 0;            
    /// <summary>
    /// Group action now playing; 0 means none, which ChangePlayerPosition, SwitchState and
    /// LoadSingleAnimation test.
    /// </summary>
    static byte mGroupActionIndex = 0;     
    /// <summary>
    /// Players who entered before a StudioScene existed, keyed by seat, waiting for
    /// CreateCacheRoomPlayer.
    /// </summary>
    static Dictionary<int, StudioPlayerInfo> mCachePlayer = new Dictionary<int, StudioPlayerInfo>();
    /// <summary>
    /// NPC seats from the last SerializeStudio, waiting for CreateStudioNPC to build their physics.
    /// </summary>
    static List<StudioPlayerInfo> mCacheNPC = new List<StudioPlayerInfo>();

    /// <summary>
    /// True for Multiple, Lover and Star studios; false for None, Single and any other value.
    /// </summary>
    public static bool BeginGroup
    {
        get
        {
            switch (m_StudioType)
            {
                case StudioType.None:
                case StudioType.Single:                    
                    return false;
                case StudioType.Multiple:
                    return true;
                case StudioType.Lover:
                    return true;
                case StudioType.Star:
                    return true;
            }
            return false;
        }
    }

    public static StudioState StudioState
    {
        get
        {
            return m_StudioState;
        }
        // Every assignment re-applies guest layers and resets the camera and scale, even when the
        // value does not change.
        set
        {
            m_StudioState = value;
            SetAllGuestLayer();
            ResetMulitCamera();
        }
    }    

    public static event CallBack CallBackEvent;

    /// <summary>
    /// Shared body scale, changed additively by SetPlayerScale and kept within m_MinScale to
    /// m_MaxScale.
    /// </summary>
    static float m_RoleScale = 1.0f;
    static float m_MinScale = 0.5f;
    static float m_MaxScale = 2.5f;
    #endregion

    #region 进出排练室

    /// <summary>
    /// Rebuilds the seat table from a full studio message, creating logic players only; physics
    /// creation is left to CreateStudioPlayer and CreateStudioNPC.
    /// </summary>
    public static void SerializeStudio( StudioMsgInfo studioMsgInfo )
    {
        mStudioPlayerDic.Clear();

        m_StudioId = studioMsgInfo.m_nStudioId;
        m_StudioName = studioMsgInfo.m_strStudioName;
        m_StudioType = (StudioType)studioMsgInfo.m_nStudioType;        
        m_StudioTimeRemain = studioMsgInfo.m_nStudioTimeRemain;
        m_StudioCurtainID = studioMsgInfo.m_StudioCurtainID;
        // The table was just cleared, so the layer pass run by this setter finds no guests yet.
        StudioState = StudioState.Free;

        List<StudioMsgPlayer> guestList = studioMsgInfo.m_GuestList;
        int listCount = guestList.Count;
        for (int i = 0; i < listCount; i++)
        {
            StudioMsgPlayer msgPlayer = guestList[i];
            if (msgPlayer != null)
            {
                StudioPlayerInfo info = new StudioPlayerInfo();
                info.m_nRoleId = msgPlayer.m_nRoleId;
                info.m_strRoleName = msgPlayer.m_strRoleName;
                info.m_Position = msgPlayer.m_nPos;
                info.m_bHost = msgPlayer.m_bHost;
                info.m_State = msgPlayer.m_State;
                info.m_bIsVip = msgPlayer.m_bIsVip;
                info.m_VipLevel = msgPlayer.m_VipLevel;
                AddStudioPlayer(info);

                // Role ID 0 is never taken as the local player.
                if (info.m_nRoleId > 0 && info.m_nRoleId == NewPlayer.MainPlayer.RoleAttr.RoleID) 
                { 
                    m_Me = mStudioPlayerDic[info.m_nRoleId]; 
                }

                NewPlayer player = null;
                // The main player already exists in the world and is reused; only its pet layer
                // and medal icons change.
                if (info == m_Me)
                {
                    player = NewPlayer.MainPlayer;
                    //清空宠物层级，宠物更换主角层级
					PetData.RefashPlayerEquipedPetLayer(player.RoleAttr.RoleID,GameLayer.Player);
                    NewPlayer.MainPlayer.RoleTitle.EnableMedalIcons(false);
                }
                else
                {
                    // Other guests get a new logic player and pet and are queued in m_StudioPlayer
                    // for physics creation.
                    player = NewPlayer.CreateLogic(msgPlayer.GetBriefAttr(), true, msgPlayer.m_ItemPacket, msgPlayer.m_GenePacket);
					PetData.CreatePlayerPetLogic(msgPlayer.m_PlayerPet,player.RoleAttr.RoleID,player.RoleAttr.RoleName);
                    m_StudioPlayer.Add(player);
                }
                info.m_Player = player;
            }
            else { Debug.LogError("StudioData SerializeStudio failed.StudioMsgPlayer can not be null."); }
        }

        List<ushort> ownedGroupActionList = studioMsgInfo.m_OwnedGroupAction;
        int groupActionListCount = ownedGroupActionList.Count;
        for (int i = 0; i < groupActionListCount; i++)
        {
            AddOwnedGroupAction(ownedGroupActionList[i]);
        }

        // NPCs take seats after the guests: each gets the table size at that moment as its seat,
        // e.g. two guests put the first NPC on seat 2 and the next on seat 3.
        mCacheNPC.Clear();
        for (int index = 0, indexCount = studioMsgInfo.m_NPCList.Count; index < indexCount; index++)
        {
            StudioMsgNPCInfo npcInfo = studioMsgInfo.m_NPCList[index];
            StudioPlayerInfo info = new StudioPlayerInfo();
            info.SetCloths(npcInfo.m_strFace, npcInfo.m_strHair, npcInfo.m_strCloth, npcInfo.m_strGloves, npcInfo.m_strHeadwear, npcInfo.m_strRighthand, npcInfo.m_strLefthand, npcInfo.m_strShoes, npcInfo.m_strShoulders, npcInfo.m_strSuit, npcInfo.m_strLeg);
            info.m_nRoleId = (uint)index;
            info.m_strRoleName = npcInfo.m_strName;
            info.m_bHost = false;
            info.m_Position = (byte)mStudioPlayerDic.Count;
            info.m_PlayerType = StudioPlayerType.NPC;
            BriefAttr npcAttr = npcInfo.GetBriefAttr();
            npcAttr.m_nRoleID = (uint)index;
            info.m_Player = NewPlayer.CreateLogic(npcAttr, true, null, null);
            AddStudioPlayer(info);

            mCacheNPC.Add(info);
        }

        // In a Star studio a female host with a male NPC present swaps seats: the host moves to
        // seat 1 and that NPC takes seat 0.
        if (m_StudioType == StudioType.Star && m_Me != null)
        {
            bool hostSex = m_Me.m_Player.RoleAttr.IsBoy;
            if (!hostSex)
            {
                StudioPlayerInfo tempInfo = GetFirstOppositeSexNPC(hostSex);
                if (tempInfo != null)
                {
                    if (!hostSex)
                    {
                        m_Me.m_Position = 1;
                        tempInfo.m_Position = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the first NPC in dictionary enumeration order whose IsBoy differs from hostSex, or
    /// null when there is none.
    /// </summary>
    static StudioPlayerInfo GetFirstOppositeSexNPC(bool hostSex)
    {
        foreach (KeyValuePair<uint, StudioPlayerInfo> kvp in mStudioPlayerDic)
        {
            if (kvp.Value.m_PlayerType == StudioPlayerType.NPC &&
                kvp.Value.m_Player.RoleAttr.IsBoy != hostSex)
            {
                return kvp.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Steps every guest and pet physics creation in turn, one MoveNext each per frame, dropping
    /// each enumerator as it finishes, until the list is empty.
    /// </summary>
    public static IEnumerator CreateStudioPlayer()
    {
        List<IEnumerator> createlist = new List<IEnumerator>();
        int playerCount = m_StudioPlayer.Count;
        for (int index = 0; index < playerCount; index++)
        {
            NewPlayer player = m_StudioPlayer[index];
            if (player != null)
            {
                if (!player.IsMainRole)
                {
                    IEnumerator itor = player.CreatePhysics(true, PhysicsType.Player);                    
                    createlist.Add(itor);

                    IEnumerator itorPlayerPet = PetData.CreatePlayerPetPhysics(player.RoleAttr.RoleID, GameLayer.Player);
                    createlist.Add(itorPlayerPet);
                }
            }
            else { Debug.LogError("StudioData CreateStudioPlayer failed.NewPlayer can not be null."); }
        }

        // An empty list ends the coroutine at once without yielding.
        while (createlist.Count != 0)
        {
            yield return null;
            
            for (int index = 0; index < createlist.Count; index++)
            {
                if (!createlist[index].MoveNext())
                {
                    createlist.RemoveAt(index);
                }
            }
        }
    }

    /// <summary>
    /// Builds NPC physics one at a time with their clothing, then empties mCacheNPC so a second
    /// call does nothing.
    /// </summary>
    public static IEnumerator CreateStudioNPC()
    {
        int npcCount = mCacheNPC.Count;
        for(int index=0;index<npcCount;index++)
        {
            StudioPlayerInfo info = mCacheNPC[index];
            if (info != null)
            {
                NewPlayer player = info.m_Player;
                if (player != null && !player.IsMainRole)
                {
                    IEnumerator itor = player.CreatePhysics(true, info.m_Cloths);
                    while (itor.MoveNext())
                    {
                        yield return null;
                    }
                }
            }
            else { Debug.LogError("StudioData CreateStudioNPC failed.NewPlayer can not be null."); }
        }

        mCacheNPC.Clear();
    }

    /// <summary>
    /// 有玩家进入排练室
    /// </summary>
    /// <param name="msgPlayer"></param>
    public static void EnterStudioPlayer( StudioMsgPlayer msgPlayer )
    {
        // Stops once the table holds more than four seats.
        if( mStudioPlayerDic.Count > 4 ){
            return;
        }

        NewPlayer player = NewPlayer.CreateLogic(msgPlayer.GetBriefAttr(), true, msgPlayer.m_ItemPacket, msgPlayer.m_GenePacket);
		PetData.CreatePlayerPetLogic(msgPlayer.m_PlayerPet,player.RoleAttr.RoleID,player.RoleAttr.RoleName);

        if (player != null)
        {
            StudioPlayerInfo info = new StudioPlayerInfo();
            info.m_nRoleId = msgPlayer.m_nRoleId;
            info.m_strRoleName = msgPlayer.m_strRoleName;
            info.m_bHost = msgPlayer.m_bHost;
            info.m_Player = player;
            info.m_State = msgPlayer.m_State;
            info.m_bIsVip = msgPlayer.m_bIsVip;
            info.m_VipLevel = msgPlayer.m_VipLevel;
            // A host always takes seat 0; other players take the next seat, and when no host is
            // present one extra seat is skipped so seat 0 stays free. Example: no host and two
            // guests in the table gives seat 3.
            if (info.m_bHost)
            {
                info.m_Position = 0;
            }
            else
            {
                if (HostInStudio())
                {//房主在排练室内
                    info.m_Position = (byte)mStudioPlayerDic.Count;                    
                }
                else
                {
                    info.m_Position = (byte)(mStudioPlayerDic.Count + 1);                    
                }
            }

            string chatMes = SystemTips.GetTipsContent("Studio_TipEnterStudioPlayer", new string[] { string.Empty, info.m_strRoleName});
            MainLogic.AddChatHint(ChatChannel.System, chatMes);

            AddStudioPlayer(info);

            // Without a StudioScene the player is cached by seat for CreateCacheRoomPlayer;
            // Dictionary.Add throws if two waiting players share a seat.
            if (CSceneBehaviour.Current != null)
            {
                StudioScene studioScene = CSceneBehaviour.Current.gameObject.GetComponent<StudioScene>();
                if (studioScene != null)
                {
                    studioScene.NewPlayerEnter(info, true);

                    MainGame.maingame.StartCoroutine(player.CreatePhysics(true, PhysicsType.Player));
					MainGame.maingame.StartCoroutine(PetData.CreatePlayerPetPhysics(player.RoleAttr.RoleID,GameLayer.Player));
                }
                else { mCachePlayer.Add(info.m_Position, info); }
            }
            else { mCachePlayer.Add(info.m_Position, info); }
        }
        ResetMulitCamera();
    }

    /// <summary>
    /// Places each cached player into the current StudioScene and starts its physics and pet
    /// coroutines; CSceneBehaviour.Current must not be null here.
    /// </summary>
    public static void CreateCacheRoomPlayer()
    {
        foreach( KeyValuePair<int,StudioPlayerInfo> kvp in mCachePlayer )
        {
            NewPlayer player = kvp.Value.m_Player;

            StudioScene studioScene = CSceneBehaviour.Current.gameObject.GetComponent<StudioScene>();
            if (studioScene != null)
            {
                studioScene.NewPlayerEnter(kvp.Value, true);
            }

            MainGame.maingame.StartCoroutine(player.CreatePhysics(true, PhysicsType.Player));
			MainGame.maingame.StartCoroutine(PetData.CreatePlayerPetPhysics(player.RoleAttr.RoleID,GameLayer.Player));
        }
        mCachePlayer.Clear();
    }

    /// <summary>
    /// 有玩家离开排练室
    /// </summary>
    /// <param name="roleId"></param>
    public static IEnumerator OutStudioPlayer(uint roleId)
    {
        // Waits for studio creation to finish so the seat table is complete before it is changed.
        while (m_IsCreatingStudio) { yield return null; }//等待排练室建立完成
        if( roleId != NewPlayer.MainPlayer.RoleAttr.RoleID ){
            StudioPlayerInfo info = GetStudioPlayer(roleId);
            if (info != null)
            {
                string chatMes = SystemTips.GetTipsContent("Studio_TipOutStudioPlayer", new string[] { string.Empty, info.m_strRoleName});
                MainLogic.AddChatHint(ChatChannel.System, chatMes);

                // Seats are compacted before the entry is removed, using the leaving player's
                // seat.
                RefreshPlayerPos(info.m_Position, info.m_bHost);
                NewPlayer player = info.m_Player;
                if (player != null)
                {
                    RemoveStudioPlayer(roleId);
                    MainGame.maingame.StartCoroutine(DestoryPlayerAsync(player));
                }
            }

            ChangePlayerPosition(StudioState);
        }

        // Runs also when the main player is the one leaving, replaying the current group action
        // for whoever remains.
        if (m_StudioBegin)
        {
            MainGame.maingame.StartCoroutine(PlayGroupAnimation(mGroupActionIndex));
        }
        ResetMulitCamera();
    }

    /// <summary>
    /// Destroys the player first and its pets after, each driven to completion with one yield per
    /// step.
    /// </summary>
    static IEnumerator DestoryPlayerAsync(NewPlayer newPlayer)
    {
        IEnumerator itor = newPlayer.DestroyPlayer();
        while (itor.MoveNext())
        {
            yield return null;
        }

        itor = PetData.DestoryPlayerPets(newPlayer.RoleAttr.RoleID);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    /// <summary>
    /// Moves every seat above the freed one down by one, e.g. freeing seat 2 turns seats 3 and 4
    /// into 2 and 3; a leaving host leaves seats unchanged, so seat 0 stays open for a host.
    /// </summary>
    static void RefreshPlayerPos(byte pos,bool isHost)
    {
        if (!isHost)
        {
            foreach (StudioPlayerInfo kvp in mStudioPlayerDic.Values)
            {
                if (kvp.m_Position > pos)
                {
                    kvp.m_Position--;
                }
            }
        }
    }

    /// <summary>
    /// Stores the choice and applies it to every seated player that has a title object.
    /// </summary>
    public static void ShowPlayerTitles( bool bShow )
    {
        m_ShowTitle = bShow;
        foreach ( StudioPlayerInfo info in mStudioPlayerDic.Values )
        {
            NewPlayer player = info.m_Player;
            if (player != null && player.RoleTitle != null)
            {
                player.RoleTitle.gameObject.SetActive(bShow);
            }
        }
    }

    /// <summary>
    /// Stores the choice and shows or hides the title of each seated player's equipped pet.
    /// </summary>
    public static void ShowPetTitle( bool isShow )
    {
        m_ShowPetTitle = isShow;        
        foreach (StudioPlayerInfo info in mStudioPlayerDic.Values)
        {
            NewPlayer player = info.m_Player;            
			Pet playerPet =	PetData.GetPlayerEquipedPet(player.RoleAttr.RoleID);
            if (playerPet != null && playerPet.PetTitle != null)
            {
                playerPet.PetTitle.gameObject.SetActive(isShow);
            }
        }
    }
    #endregion

    #region 准备状态和动画状态切换
    /// <summary>
    /// The host follows the studio state, individual while Free; a guest follows its own m_State,
    /// individual while 0. Individual mode repositions players and loads single clips; otherwise
    /// single clips are removed.
    /// </summary>
    public static void SwitchState()
    {       
        bool bIndividual = true;
        if (m_Me.m_bHost)
        {
            bIndividual = StudioState == StudioState.Free ? true : false;
        }
        else
        {
            bIndividual = m_Me.m_State == 0 ? true : false;
        }
        if (bIndividual)
        {
            ChangePlayerPosition(StudioState);
            MainGame.maingame.StartCoroutine(LoadSingleAnimation());
        }
        else         
        {
            LoadingControl.ShowLoading(true);
            RemoveSingleAction();
            LoadingControl.ShowLoading(false);
        }

        // Reads m_StudioBegin before it is overwritten below, so this cleanup only runs when a
        // started session returns to Free.
        if (StudioState == StudioState.Free && m_StudioBegin)
        {
            if (mGroupActionIndex != 0)
            {
                RemoveGroupAction();
                PlayerDefaultAnimation();
            }
            ChangePlayerPosition(StudioState);
        }

        bool bReady = StudioState == StudioState.Ready ? true : false;
        m_StudioBegin = bReady;
    }

    /// <summary>
    /// Replays the group action last played, if any.
    /// </summary>
    public static void ReturnToStudio()
    {
        if (mGroupActionIndex != 0)
        {
            MainGame.maingame.StartCoroutine(PlayGroupAnimation(mGroupActionIndex));
        }
    }
    
    /// <summary>
    /// 改变排练室角色在场景的位置
    /// </summary>
    /// <param name="state"></param>
    public static void ChangePlayerPosition(StudioState state)
    {
        // Free state or no group action uses the default layout; otherwise the group action
        // layout.
        StudioScene studioScene = null;
        if (CSceneBehaviour.Current != null)
        {
            studioScene = CSceneBehaviour.Current.gameObject.GetComponent<StudioScene>();
        }

        if (studioScene != null)
        {                        
            if (state == PrideLor.Client.Common.StudioState.Free || mGroupActionIndex == 0)
            {
                studioScene.ResetPlayerPostion();
            }
            else
            {
                studioScene.PlayGroupActionPostion(); 
            }
        }
    }
    #endregion

    #region 动作
    /// <summary>
    /// Loads single clips for the main player's sex, removing any group action first, then attaches
    /// them and clears the group action index.
    /// </summary>
    public static IEnumerator LoadSingleAnimation()
    {
        LoadingControl.ShowLoading(true);
        RemoveGroupAction();
        List<string> singleAction = StudioInfoMgr.GetSingleActionList();
        IEnumerator itor = AnimationLoader.LoadStudioSceneSingleAnimation(singleAction, NewPlayer.MainPlayer.RoleAttr.IsBoy);
        while (itor.MoveNext())
        {
            yield return null;
        }
        // A Star NPC of the other sex dances the single clips of its own sex.
        if (m_StudioType == StudioType.Star && GetFirstOppositeSexNPC(NewPlayer.MainPlayer.RoleAttr.IsBoy) != null)
        {
            itor = AnimationLoader.LoadStudioSceneSingleAnimation(singleAction, !NewPlayer.MainPlayer.RoleAttr.IsBoy);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        AddSingleAction();
        // Players are returned to their default animation only when a group action had been
        // playing.
        if (mGroupActionIndex != 0)
        {
            PlayerDefaultAnimation();
            mGroupActionIndex = 0;
        }
        LoadingControl.ShowLoading(false);

        SetAllGuestLayer();

        // Pauses one more step so the camera reset runs after the new clips and layers are in
        // place.
        yield return 2;
        ResetMulitCamera();
    }

    static void PlayerDefaultAnimation()
    {
        foreach( StudioPlayerInfo info in mStudioPlayerDic.Values )
        {
            if (info != null)
            {
                PlayerStudioStyle player = info.CurrentStudioStyle;
                if (player != null)
                {
                    player.PlayerDefaultAnimation();
                }
            }
        }
    }

    /// <summary>
    /// Normally follows IsBoy, but in a Lover studio with couple info the role whose ID equals
    /// m_nSmallRoleId is Female and any other role is Male, e.g. a boy whose ID matches is treated
    /// as Female.
    /// </summary>
    public static Sex_Type GetPlayerSexType(NewPlayer player)
    {
        Sex_Type sexType = player.RoleAttr.IsBoy ? Sex_Type.Male : Sex_Type.Female;
        if (m_StudioType == StudioType.Lover && CoupleData.m_HasCouple)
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

    /// <summary>
    /// Builds one clip name per seated player from a sex prefix plus the action name for its group
    /// index and seat, loads them all, then records the index and applies the layout and clips.
    /// </summary>
    public static IEnumerator PlayGroupAnimation(byte index)
    {
        RemoveGroupAction();
        List<string> groupActions = new List<string>();
        foreach (KeyValuePair<uint, StudioPlayerInfo> kvp in GetStudioPlayers())
        {
            Sex_Type sexType = GetPlayerSexType(kvp.Value.m_Player);

            string gender = sexType == Sex_Type.Male ? AnimationLoader.StudioMultiBoy : AnimationLoader.StudioMultiGirl;
            byte pos = kvp.Value.m_Position;
            // In a Lover studio the seat comes from sex instead, Male 0 and Female 1, so the
            // table's seats do not matter.
            if (m_StudioType == StudioType.Lover)
            {
                pos = (byte)(sexType == Sex_Type.Male ? 0 : 1);
            }
            string clipName = gender + StudioInfoMgr.GetGroupActionNameByPos(index, pos);
            groupActions.Add(clipName);
        }

        IEnumerator itor = AnimationLoader.LoadStudioSceneGroupAnimation(groupActions);
        while (itor.MoveNext())
        {
            yield return null;
        }

        mGroupActionIndex = index;
        ChangePlayerPosition(StudioState);
        AddGroupAction(index);
        ChangeGroupAction(index);

        yield return 2;
        ResetMulitCamera();
    }

    /// <summary>
    /// In a Star studio each NPC advances from a copy of mIndividualIndex, leaving the shared index
    /// unchanged; only the local player's call advances it.
    /// </summary>
    public static IEnumerator ChangeIndividualAction()
    {
        if (m_StudioType == StudioType.Star)
        {
            foreach (StudioPlayerInfo kvp in mStudioPlayerDic.Values)
            {
                if (kvp != null && kvp.m_PlayerType == StudioPlayerType.NPC)
                {
                    byte temp = mIndividualIndex;
                    PlayerStudioStyle player = kvp.CurrentStudioStyle;
                    if (player != null)
                    {
                        player.PlayNextAnimation(ref temp);
                    }
                    yield return 2;
                }
            }
        }

        if (m_Me != null)
        {
            PlayerStudioStyle player = m_Me.CurrentStudioStyle;
            if (player != null)
            {
                player.PlayNextAnimation(ref mIndividualIndex);
            }
            yield return 2;
            ResetMulitCamera();
        }
    }

    /// <summary>
    /// Plays the group action on every seat that has a studio style.
    /// </summary>
    public static void ChangeGroupAction(byte mIndex)
    {
        foreach (StudioPlayerInfo kvp in mStudioPlayerDic.Values)
        {
            if (kvp != null)
            {
                PlayerStudioStyle player = kvp.CurrentStudioStyle;
                if (player != null)
                {
                    player.PlayerGroupAnimation(mIndex, kvp, m_StudioType);
                }
            }
        }
    }

    /// <summary>
    /// Attaches the group action clips for index to every seat that has a studio style.
    /// </summary>
    public static void AddGroupAction(byte index)
    {
        foreach (StudioPlayerInfo kvp in mStudioPlayerDic.Values)
        {
            if (kvp != null)
            {
                PlayerStudioStyle player = kvp.CurrentStudioStyle;
                if (player != null)
                {
                    player.AddGroupAnimation(index, kvp, m_StudioType);
                }
            }
        }
    }

    /// <summary>
    /// Detaches individual clips from every seat that has a studio style.
    /// </summary>
    static void RemoveSingleAction()
    {
        foreach (StudioPlayerInfo kvp in mStudioPlayerDic.Values)
        {
            if (kvp != null)
            {
                PlayerStudioStyle player = kvp.CurrentStudioStyle;
                if (player != null)
                {
                    player.RemoveIndividualAnimation();
                }
            }
        }
    }

    /// <summary>
    /// Detaches group clips from every seat that has a studio style.
    /// </summary>
    static void RemoveGroupAction()
    {
        foreach (StudioPlayerInfo kvp in mStudioPlayerDic.Values)
        {
            if (kvp != null)
            {
                PlayerStudioStyle player = kvp.CurrentStudioStyle;
                if (player != null)
                {
                    player.RemoveGroupAnimation();
                }
            }
        }
    }

    /// <summary>
    /// Needs m_Me and its studio style to be set; in a Star studio NPCs also receive individual
    /// clips.
    /// </summary>
    public static void AddSingleAction()
    {
        PlayerStudioStyle playerStyle = m_Me.CurrentStudioStyle;
        playerStyle.AddIndividualAnimation();

        if (m_StudioType == StudioType.Star)
        {
            foreach (StudioPlayerInfo info in mStudioPlayerDic.Values)
            {
                if (info.m_PlayerType == StudioPlayerType.NPC)
                {
                    PlayerStudioStyle player = info.CurrentStudioStyle;
                    if (player != null)
                    {
                        player.AddIndividualAnimation();
                    }
                }
            }
        }
    }
    #endregion

    #region 幕布
    /// <summary>
    /// Advances the curtain sequence for the current studio type; does nothing when no StudioScene
    /// is present.
    /// </summary>
    public static void ChangeCurtain()
    {
        StudioScene studioScene = null;
        if (CSceneBehaviour.Current != null)
        {
            studioScene = CSceneBehaviour.Current.gameObject.GetComponent<StudioScene>();
        }

        if (studioScene != null)
        {
            studioScene.ToSequenceCurtain(m_StudioType);
        }
    }

    /// <summary>
    /// Sets curtain index for the current studio type; does nothing when no StudioScene is present.
    /// </summary>
    public static void ChangeCurtain( byte index )
    {
        StudioScene studioScene = null;
        if (CSceneBehaviour.Current != null)
        {
            studioScene = CSceneBehaviour.Current.gameObject.GetComponent<StudioScene>();
        }

        if (studioScene != null)
        {
            studioScene.ChangeCurtain(m_StudioType,index);
        }
    }

	/// <summary>
	/// Asks the scene for the next curtain ID, returning 0 when no StudioScene is present.
	/// </summary>
	public static ushort GetNextCurtainID()
	{
		StudioScene studioScene = null;
        if (CSceneBehaviour.Current != null)
        {
            studioScene = CSceneBehaviour.Current.gameObject.GetComponent<StudioScene>();
        }

        if (studioScene != null)
        {
            return studioScene.GetNextCurtainID();
        }

		return 0;
	}
    #endregion

    #region 回到场景和销毁
    // 退出排练室
    public static IEnumerator QuitStudio()
    {        
        // 如果排练室正在创建过程中，等待排练室建立完成
        while (m_IsCreatingStudio) { yield return null; }

        // 回到场景
        BackToWorldData dataBTW = new BackToWorldData();
        // Tips are taken and the studio destroyed before BackToWorld runs.
        dataBTW.m_strTips = RoomData.QuitTips();
        DestroyStudio();
        IEnumerator itor = MainLogic.BackToWorld(UIFlag.UI_Studio_Create, dataBTW);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    /// <summary>
    /// False both for non-host seats and for role IDs not in the table.
    /// </summary>
    public static bool IsHost(uint roleId)
    {
        bool bHost = false;
        StudioPlayerInfo info = GetStudioPlayer(roleId);
        if (info != null)
        {
            bHost = info.m_bHost;
        }
        return bHost;
    }

    /// <summary>
    /// Clears studio state; the main player's transform, title, medals and pet are restored for the
    /// world, while every other player is destroyed asynchronously.
    /// </summary>
    public static void DestroyStudio()
    {
        m_StudioId = 0;
        m_StudioName = string.Empty;
        m_Me = null;
        mIndividualIndex = 0;
        m_StudioBegin = false;
        m_StudioType = StudioType.None;
        
        // Role IDs are copied to a list before iterating.
        List<uint> roleIdList = new List<uint>(mStudioPlayerDic.Keys);
        int roleIdCount = roleIdList.Count;
        for (int index = 0; index < roleIdCount; index++)
        {
            uint roleId = roleIdList[index];
            StudioPlayerInfo info = mStudioPlayerDic[roleId];
            NewPlayer player = info.m_Player;
            if (info != null && player != null)
            {
                if (player.IsMainRole)
                {
                    player.RoleTitle.gameObject.SetActive(true);
                    player.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    player.transform.position = Vector3.zero;
                    player.transform.localScale = Vector3.one;
                    if (player.RoleAttr.IsBoy)
                    {
                        // Boys are given a slightly larger base scale than the unit scale set just
                        // above.
                        player.transform.localScale = Vector3.one * 1.058f;
                    }
                    player.RoleTitle.EnableMedalIcons(true);

					Pet temPet = PetData.GetPlayerEquipedPet(player.RoleAttr.RoleID);
					if( temPet != null )
					{
						temPet.SetPetPosition(player.transform.position + GlobalDef.PET_POSITION_OFFSET);
						temPet.RefreshPetLayer(GameLayer.Pet);
					}
                }
                else
                {
                    info = null;
                    MainGame.maingame.StartCoroutine(DestoryPlayerAsync(player));
                }
            }
        }
        m_StudioPlayer.Clear();
        mStudioPlayerDic.Clear();
        m_OwnedGroupAction.Clear();
        mCacheNPC.Clear();
    }
    #endregion

    #region 获取玩家信息
    /// <summary>
    /// Returns null for unknown role IDs instead of throwing.
    /// </summary>
    public static StudioPlayerInfo GetStudioPlayer(uint roleId)
    {
        if (mStudioPlayerDic.ContainsKey(roleId))
        {
            return mStudioPlayerDic[roleId];
        }
        return null;
    }

    /// <summary>
    /// 根据排练室座位编号取得排练室座位信息
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static StudioPlayerInfo GetPlayerInfoByPos(byte pos)
    {
        StudioPlayerInfo tempInfo = null;
        foreach (KeyValuePair<uint,StudioPlayerInfo> kvp in mStudioPlayerDic)
        {
            if (kvp.Value.m_Position == pos)
            {
                tempInfo = kvp.Value;
            }
        }
        return tempInfo;
    }

    /// <summary>
    /// Returns the live table, not a copy, so changes made by callers affect studio state.
    /// </summary>
    public static Dictionary<uint, StudioPlayerInfo> GetStudioPlayers()
    {
        return mStudioPlayerDic;
    }

    /// <summary>
    /// Seats of everyone but the local player, ordered by seat number; needs m_Me to be set
    /// whenever the table is not empty, and SortedDictionary.Add throws on duplicate seats.
    /// </summary>
    public static SortedDictionary<byte, StudioPlayerInfo> GetStudioGuestsPos()
    {
        SortedDictionary<byte, StudioPlayerInfo> studioPlayers = new SortedDictionary<byte, StudioPlayerInfo>();
        foreach (StudioPlayerInfo info in mStudioPlayerDic.Values)
        {
            if (info.m_nRoleId != m_Me.m_nRoleId)
            {
                studioPlayers.Add(info.m_Position, info);
            }
        }
        return studioPlayers;
    }

    /// <summary>
    /// Replaces any existing entry with the same role ID instead of throwing.
    /// </summary>
    static void AddStudioPlayer(StudioPlayerInfo info)
    {
        if (mStudioPlayerDic.ContainsKey(info.m_nRoleId))
        {
            mStudioPlayerDic.Remove(info.m_nRoleId);
        }
        mStudioPlayerDic.Add(info.m_nRoleId, info);
    }

    static void RemoveStudioPlayer(uint roleId)
    {
        mStudioPlayerDic.Remove(roleId);
    }
    #endregion

    #region 加载完成
    // <summary>
    // 更新玩家状态
    // </summary>
    public static void UpdatePlayerState(uint roleId, byte state)
    {
        // Only the host sees the chat tip; state 0 is a cancelled ready and any other value a
        // ready. Unknown role IDs are ignored.
        StudioPlayerInfo temp = GetStudioPlayer(roleId);
        if (temp != null)
        {
            if (m_Me.m_bHost)
            {
                string tips = string.Empty;
                if (state == 0)
                {
                    tips = "Studio_TipCancelPrepareStudioPlayer";
                }
                else
                {
                    tips = "Studio_TipPrepareStudioPlayer";
                }
                string chatMes = SystemTips.GetTipsContent(tips, new string[] { string.Empty, temp.m_strRoleName});
                MainLogic.AddChatHint(ChatChannel.System, chatMes);
            }            
            temp.m_State = state;
        }
    }

    /// <summary>
    /// Only guests are counted, and only m_State 1 counts as ready; with no guests it returns true.
    /// </summary>
    public static bool AllReady()
    {
        SortedDictionary<byte, StudioPlayerInfo> studioPlayers = GetStudioGuestsPos();
        bool allReady = true;
        foreach (KeyValuePair<byte, StudioPlayerInfo> kvp in studioPlayers)
        {
            allReady &= (kvp.Value.m_State == 1);
        }
        return allReady;
    }

    static bool HostInStudio()
    {
        foreach( StudioPlayerInfo info in mStudioPlayerDic.Values )
        {
            if (info.m_bHost)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region

    /// <summary>
    /// Owned group actions form a list kept free of duplicates by AddOwnedGroupAction.
    /// </summary>
    public static bool HasGroupAction(ushort groupAcitonId)
    {
        return m_OwnedGroupAction.Contains(groupAcitonId);
    }

    public static void AddOwnedGroupAction(ushort groupActionId)
    {
        if (!HasGroupAction(groupActionId))
        {
            m_OwnedGroupAction.Add(groupActionId);
        }
    }
    #endregion

    #region 镜头控制

    /// <summary>
    /// Raises CallBackEvent, then resets the scale to 1 and applies it through SetPlayerScale(0).
    /// </summary>
    public static void ResetMulitCamera()
    {        
        if (CallBackEvent != null )
        {
            CallBackEvent();            
        }
        m_RoleScale = 1;
        SetPlayerScale(0);
    }

    /// <summary>
    /// Applies SetGuestLayer to every seat except the local player's.
    /// </summary>
    public static void SetAllGuestLayer()
    {
        SortedDictionary<byte, StudioPlayerInfo> studioPlayers = GetStudioGuestsPos();
        foreach (KeyValuePair<byte, StudioPlayerInfo> kvp in studioPlayers)
        {
            SetGuestLayer(kvp.Value.m_Player);
        }
    }
    
    //	设置排练室组合动画部分隐藏
    static void SetGuestLayer(NewPlayer player)
    {
        if (player == null || player == NewPlayer.MainPlayer)
        {
            return;
        }

        // In Ready guests use the Player layers with pivots enabled; otherwise they use the
        // StudioPlayer layers, their title holder is reset and pivots are disabled.
        if (m_StudioState == StudioState.Ready)
        {
            GlobalFunc.SetLayer(player.gameObject, GameLayer.Player, true, GameLayer.StudioPlayer);
            GlobalFunc.SetLayer(player.RoleTitle.gameObject, GameLayer.Player_Title, true, GameLayer.StudioPlayer_Title);
            player.SetCurrentLayer(GameLayer.Player);
            player.RolePivot.enabled = true;
            PetData.RefashPlayerEquipedPetLayer(player.RoleAttr.RoleID,GameLayer.Player);
        }
        else
        {
            GlobalFunc.SetLayer(player.gameObject, GameLayer.StudioPlayer, true, GameLayer.Player);
            GlobalFunc.SetLayer(player.RoleTitle.gameObject, GameLayer.StudioPlayer_Title, true, GameLayer.Player_Title);
            player.SetCurrentLayer(GameLayer.StudioPlayer);
            player.RoleTitle.transform.parent.localPosition = Vector3.zero;
            player.RoleTitle.transform.parent.localRotation = Quaternion.Euler(Vector3.zero);
            player.RolePivot.enabled = false;
            PetData.RefashPlayerEquipedPetLayer(player.RoleAttr.RoleID,GameLayer.StudioPlayer);
        }
    }

    /// <summary>
    /// 设置角色的缩放
    /// </summary>
    public static void SetPlayerScale(float scale)
    {
        m_RoleScale += scale;
        m_RoleScale = Mathf.Clamp(m_RoleScale, m_MinScale, m_MaxScale);

        if (m_StudioState != StudioState.Ready)
        {
            if (m_Me != null)
            {
                m_Me.m_Player.SetBodyScale(m_RoleScale);
            }
        }
        else
        {
            foreach (KeyValuePair<uint, StudioPlayerInfo> kvp in mStudioPlayerDic)
            {
                if (kvp.Value != null)
                {
                    kvp.Value.m_Player.SetBodyScale(m_RoleScale);
                }
            }
        }
    }
    #endregion
}

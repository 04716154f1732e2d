using System.Collections;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Loader;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Chat;
using PrideLor.Client.Network.DanceGroup;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network.Room;

/// <summary>
/// MainLogic's own state: the connection to the game server, the sending of every message, the
/// login and the switches between the world and the other scenes.
/// </summary>
public partial class MainLogic : NetMonoBehaviour
{
    private static MainLogic s_MainLogic = null;

    // The first visit of the world, the mall and the personal board after a login; each login
    // sets them again.
    public static bool FirstEnterWorld = true;
    public static bool FirstEnterMall = true;
    public static bool FirstOpenPersonalBoard = true;
    // Set by the role creation screen; the next world entry reports the new role once.
    public static bool UnCreateRoleFlag = false;

    private const string c_WorldScene = "map_of_World";
    private const string c_RoomScene = "Room_modify";
    private const string c_GuideScene = "Stage_guide";
    private const string c_EncounterScene = "Stage_encounter";
    private const string c_WeddingInScene = "Stage_wedding_Indoor";
    private const string c_WeddingOutScene = "Stage_wedding_outdoor";
    // The new role's teaching; the scene's root carries NoviceTeachScene.
    private const string c_NoviceTeachScene = "NoviceTeach";

    private NetConnection m_NetConn = null;
    // A message sent while the link is not up; OnConnected sends it once the link is there.
    private GameMsgBase m_LoginMsg = null;

    // World entry waits for these three replies after a login.
    private bool hasRecBlackData = false;
    private bool hasRecMallData = false;
    private bool hasRecMyDanceGroupData = false;

    void Awake()
    {
        s_MainLogic = this;
        MsgFactoryBuilder.BuilderFactory();
        m_NetConn = new NetConnection(OnProcessMsg);
        _RegNetMsg();
    }

    void Update()
    {
        m_NetConn.Update();
        // The horn repeat: its next line goes at the send space once the last is answered, and a run (held too) ends
        // once its done space has passed.
        if (ChatData.CurrentState == AutoSpeechState.Speeching && ChatData.SendNextSpeech)
        {
            ChatData.SendAutoSpeech(Time.deltaTime);
        }
        if (ChatData.CurrentState != AutoSpeechState.Stop)
        {
            ChatData.AccumlateAutoSpeech(Time.deltaTime);
        }
    }

    public override void OnDestroyEx()
    {
        m_NetConn.Close();
        s_MainLogic = null;
        base.OnDestroyEx();
    }

    #region net
    public static void SendMsg(GameMsgBase msg)
    {
        if (s_MainLogic == null)
        {
            Debug.LogError("MainLogic: no connection for " + msg.GetType().Name);
            return;
        }
        if (s_MainLogic.m_NetConn.IsConnected)
        {
            s_MainLogic.m_NetConn.SendMessage(msg);
        }
        else
        {
            s_MainLogic.m_LoginMsg = msg;
        }
    }

    /// <summary>
    /// Connects anew to the chosen server; what is sent before the link is up goes once it is.
    /// </summary>
    public static void ReConnectNet()
    {
        if (s_MainLogic != null)
        {
            s_MainLogic.m_NetConn.Connect(ServerSetting.ServerIP, ServerSetting.ServerPort);
        }
    }

    /// <summary>
    /// Shows the login window. The sign-in platforms are stand-ins that never sign a player in,
    /// so the game's own account login is the way in.
    /// </summary>
    public static IEnumerator PrepareLogin()
    {
        IEnumerator itor = UIMgr.ShowUIAsync(UIFlag.UI_OwnLogin, null);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    /// <summary>
    /// After a lost link has been torn down: a new link and the login window again.
    /// </summary>
    private void ReconnectLogin()
    {
        m_NetConn.Close();
        m_LoginMsg = null;
        ReConnectNet();
        MainGame.maingame.StartCoroutine(PrepareLogin());
    }

    /// <summary>
    /// Progress of the match loading, told to the other players of the room.
    /// </summary>
    private void RequestProgressMsg(int progress)
    {
        GameMsg_C2S_LoadingStartRoomProgress msg = new GameMsg_C2S_LoadingStartRoomProgress();
        msg.m_nRate = (byte)progress;
        SendMsg(msg);
    }
    #endregion

    #region requests of the screens
    /// <summary>
    /// Money is bought through the platform's billing (the platform stand-in: nothing is paid).
    /// </summary>
    public static void RequestRecharge()
    {
        GlobalFunc.CallPlatformMethod("Recharge");
    }

    public static void RequestViewInfocard(uint roleId)
    {
        GameMsg_C2S_AskPlayerInfo msg = new GameMsg_C2S_AskPlayerInfo();
        msg.m_nRoleID = roleId;
        SendMsg(msg);
    }

    public static void RequestAddFriend(FriendInfo info)
    {
        FriendUIApplyData data = new FriendUIApplyData();
        data.m_nRoleId = info.m_nRoleID;
        data.m_strRoleName = info.m_strRoleName;
        data.m_bSex = info.m_nSex;
        data.m_bIsVIP = info.m_bIsVIP;
        data.m_nVIPLevel = info.m_nVIPLevel;
        UIMgr.ShowUISync(UIFlag.UI_Friend_Apply, data);
    }

    /// <summary>
    /// A friend goes from the friend list to the blacklist; anyone else goes on it directly.
    /// </summary>
    public static void RequestForbidFriend(FriendInfo info)
    {
        if (FriendData.IsInFriendList(info.m_nRoleID))
        {
            GameMsg_C2S_AddBlackFriend msg = new GameMsg_C2S_AddBlackFriend();
            msg.m_nRoleID = info.m_nRoleID;
            SendMsg(msg);
        }
        else
        {
            GameMsg_C2S_AddBlackList msg = new GameMsg_C2S_AddBlackList();
            msg.m_nRoleId = info.m_nRoleID;
            SendMsg(msg);
        }
    }

    public static void RequestAddToDanceGroup(uint roleId)
    {
        GameMsg_C2S_InviteDanceGroupMember msg = new GameMsg_C2S_InviteDanceGroupMember();
        msg.m_nRoleID = roleId;
        SendMsg(msg);
    }

    /// <summary>
    /// The photo is shared through the platform, which calls ShareSuc when it went out.
    /// </summary>
    public static void SharePhoto(string filePath, string content, string platform, string uiFlag)
    {
        GlobalFunc.CallPlatformMethod("SharePhoto", filePath, content, platform, uiFlag);
    }

    /// <summary>
    /// A line of the game's own in the chat, on the given channel; an open chat window shows it at once.
    /// </summary>
    public static void AddChatHint(ChatChannel channel, string text)
    {
        GameMsg_S2C_Chat chat = new GameMsg_S2C_Chat();
        chat.m_nChannel = (byte)channel;
        chat.m_strText = text;
        chat.m_strSenderName = string.Empty;
        chat.m_strRecivRoleName = string.Empty;
        ChatData.AddChat(chat);
        if (ChatUI_Ctrl.Singletion != null)
        {
            ChatUI_Ctrl.Singletion.ShowChatContent();
        }
    }
    #endregion

    #region teardown
    private void DestroyExtraData()
    {
        hasRecBlackData = false;
        hasRecMallData = false;
        hasRecMyDanceGroupData = false;
        ChatData.ClearChatCache();
    }

    private void DestroyMainPlayerData()
    {
        RoomData.DestroyRoom();
    }

    private void DestroyMainPlayer()
    {
        if (NewPlayer.MainPlayer != null)
        {
            MainGame.maingame.StartCoroutine(NewPlayer.MainPlayer.DestroyPlayer());
        }
    }

    private void DestroyGuideNpc()
    {
        if (MainGame.NpcPlayer != null)
        {
            NewPlayer npc = MainGame.NpcPlayer;
            MainGame.NpcPlayer = null;
            MainGame.maingame.StartCoroutine(npc.DestroyPlayer());
        }
    }
    #endregion

    #region scenes
    /// <summary>
    /// Clears the screens and the other scenes' animations, then loads the named scene.
    /// </summary>
    private static IEnumerator LoadScene(string sceneName)
    {
        UIMgr.DestoryAllUI();
        // The main player may stand on a stand of the scene left (the constellation lobby's): it is kept.
        if (NewPlayer.MainPlayer != null)
        {
            NewPlayer.MainPlayer.transform.parent = null;
        }
        AnimationLoader.ClearRoomSceneAnimation();
        AnimationLoader.ClearStageSceneAnimation();
        AnimationLoader.ClearStudioSceneAnimation();
        AnimationLoader.ClearGuideSceneAnimation();
        IEnumerator itor = SceneLoader.LoadStageScene(sceneName);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    /// <summary>
    /// The world scene with the player in it, opened at the given building's window (the world's
    /// own window for UI_World).
    /// </summary>
    private static IEnumerator EnterWorld(UIFlag uiFlag)
    {
        IEnumerator itor = LoadScene(c_WorldScene);
        while (itor.MoveNext())
        {
            yield return null;
        }
        if (CSceneBehaviour.Current != null)
        {
            WorldScene world = CSceneBehaviour.Current.gameObject.AddComponent<WorldScene>();
            world.gameObject.SendMessage("PlayerEnterScene", true);
            itor = world.InBuilding(uiFlag);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// The first world entry after a login or a role's creation. A role that has not finished the
    /// teaching (CompleteDanceAni) goes into it instead; its end leads through the osu guide into
    /// the world.
    /// </summary>
    private IEnumerator ChangeScene()
    {
        GameObject loginUI = GameObject.Find("LoginUI");
        if (loginUI != null)
        {
            Destroy(loginUI);
        }
        IEnumerator itor = NewPlayer.MainPlayer != null && !NewPlayer.MainPlayer.RoleAttr.CompleteDanceAni
            ? SwitchToNoviceTeach() : EnterWorld(UIFlag.UI_World);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    /// <summary>
    /// The teaching: its scene, the teaching's window that takes the scene's events, then the
    /// teacher and the player on the stage and the welcome.
    /// </summary>
    private static IEnumerator SwitchToNoviceTeach()
    {
        IEnumerator itor = LoadScene(c_NoviceTeachScene);
        while (itor.MoveNext())
        {
            yield return null;
        }
        if (CSceneBehaviour.Current != null)
        {
            NoviceTeachScene curScene = CSceneBehaviour.Current.GetComponent<NoviceTeachScene>();
            itor = UIMgr.ShowUIAsync(UIFlag.UI_NoviceTeaching, null);
            while (itor.MoveNext())
            {
                yield return null;
            }
            itor = curScene.PlayerEnterScene();
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Back to the world from a room, a stage or any other scene, into the given window. The
    /// data's tips are shown there, and a guide's second window is opened again.
    /// </summary>
    public static IEnumerator BackToWorld(UIFlag uiFlag, BackToWorldData data)
    {
        FirstEnterWorld = false;
        IEnumerator itor = SwitchingControl.ShowSwitching();
        while (itor.MoveNext())
        {
            yield return null;
        }
        itor = EnterWorld(uiFlag);
        while (itor.MoveNext())
        {
            yield return null;
        }
        if (data != null)
        {
            if (!string.IsNullOrEmpty(data.m_strTips))
            {
                TipsBoxControl.ShowOKTipsBox(data.m_strTips, null);
            }
            if (data.m_SecondFlagToWorld != null)
            {
                UIMgr.ShowUISync(data.m_SecondFlagToWorld.m_UIFlag, data.m_SecondFlagToWorld);
            }
        }
        SwitchingControl.HideSwitching();
    }

    /// <summary>
    /// Back into the room after a match's result: the marks go, the roles stay. A live room's match goes back
    /// into the live room.
    /// </summary>
    public static IEnumerator BackToRoom()
    {
        RoomData.ResetRoom();
        return RoomData.IsLiveRoom ? s_MainLogic.SwitchToLiveRoom() : s_MainLogic.SwitchToRoom();
    }

    /// <summary>
    /// Into the room scene once the server has made or matched a room.
    /// </summary>
    private IEnumerator SwitchToRoom()
    {
        RoomData.IsCreatingRoom = true;
        IEnumerator itor = SwitchingControl.ShowSwitching();
        while (itor.MoveNext())
        {
            yield return null;
        }
        UIMgr.DestoryAllUI();
        AnimationLoader.ClearStageSceneAnimation();
        itor = AnimationLoader.LoadRoomSceneAnimation();
        while (itor.MoveNext())
        {
            yield return null;
        }
        itor = SceneLoader.LoadStageScene(c_RoomScene);
        while (itor.MoveNext())
        {
            yield return null;
        }
        RoomScene curScene = null;
        if (CSceneBehaviour.Current != null)
        {
            curScene = CSceneBehaviour.Current.gameObject.AddComponent<RoomScene>();
        }
        itor = UIMgr.PrepareUIAsync(UIFlag.UI_Room);
        while (itor.MoveNext())
        {
            yield return null;
        }
        if (curScene != null)
        {
            curScene.gameObject.SendMessage("PlayerEnterScene", true);
            RoomUI_Control.roomcontrol.InitPlayerPos(curScene.GetTransScreenPos());
        }
        RoomData.IsCreatingRoom = false;
        if (!RoomData.HasInMatch)
        {
            itor = UIMgr.SwitchUIAsync(UIFlag.UI_Room, null);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
        SwitchingControl.HideSwitching();
    }

    /// <summary>
    /// Into the live room: the room scene with the live room's window.
    /// </summary>
    private IEnumerator SwitchToLiveRoom()
    {
        RoomData.IsCreatingRoom = true;
        IEnumerator itor = SwitchingControl.ShowSwitching();
        while (itor.MoveNext())
        {
            yield return null;
        }
        itor = LoadScene(c_RoomScene);
        while (itor.MoveNext())
        {
            yield return null;
        }
        RoomScene curScene = null;
        if (CSceneBehaviour.Current != null)
        {
            curScene = CSceneBehaviour.Current.gameObject.AddComponent<RoomScene>();
        }
        if (curScene != null)
        {
            curScene.gameObject.SendMessage("PlayerEnterScene", true);
        }
        RoomData.IsCreatingRoom = false;
        itor = UIMgr.ShowUIAsync(UIFlag.UI_LiveRoom, null);
        while (itor.MoveNext())
        {
            yield return null;
        }
        SwitchingControl.HideSwitching();
    }

    /// <summary>
    /// Leaves the room: back to the lobby (the live lobby) with the reason of the quit, or to the world. During a
    /// match the reason is only kept: the match sees RoomData.HasQuit and goes back itself.
    /// </summary>
    private IEnumerator QuitFromRoom(RoomQuitType quitType, RoomQuitTo quitTo, uint roleIdKicked)
    {
        RoomData.SetQuit(quitType);
        if (RoomData.HasInMatch)
        {
            yield break;
        }
        while (RoomData.IsCreatingRoom)
        {
            yield return null;
        }
        BackToWorldData data = new BackToWorldData();
        data.m_strTips = RoomData.QuitTips();
        RoomData.DestroyRoom();
        UIFlag uiFlag = quitTo == RoomQuitTo.World ? UIFlag.UI_World : quitTo == RoomQuitTo.LiveLobby ? UIFlag.UI_LiveLobby : UIFlag.UI_Lobby;
        IEnumerator itor = BackToWorld(uiFlag, data);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    /// <summary>
    /// From the room into the match once the server has prepared it, as the lantern stage does.
    /// </summary>
    private IEnumerator RoomToMatch(byte[] stageInfo, float countDownTime)
    {
        MediaPlayerControl.StopMusic();
        Loading_StageCtrl.ShowStageLoading(true);
        RoomData.HasInMatch = true;
        RoomData.HasInEquip = false;
        while (RoomData.IsCreatingRoom)
        {
            yield return null;
        }
        UIMgr.DestoryAllUI();
        IEnumerator itor = RoomData.CreateAllRoomPlayer();
        while (itor.MoveNext())
        {
            yield return null;
        }
        RequestProgressMsg(10);
        itor = UIMgr.LoadMatch(stageInfo);
        while (itor.MoveNext())
        {
            yield return null;
        }
        Loading_StageCtrl.ShowStageLoading(false);
    }

    private IEnumerator SwitchToWeddingInRoom(byte weddingType)
    {
        IEnumerator itor = SwitchingControl.ShowSwitching();
        while (itor.MoveNext())
        {
            yield return null;
        }
        itor = LoadScene(c_WeddingInScene);
        while (itor.MoveNext())
        {
            yield return null;
        }
        if (CSceneBehaviour.Current != null)
        {
            WeddingInScene curScene = CSceneBehaviour.Current.gameObject.AddComponent<WeddingInScene>();
            itor = curScene.PlayerEnterScene(true);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
        itor = UIMgr.ShowUIAsync(UIFlag.UI_WeddingRoom, null);
        while (itor.MoveNext())
        {
            yield return null;
        }
        SwitchingControl.HideSwitching();
    }

    private IEnumerator SwitchToWeddingOutRoom(byte weddingType)
    {
        IEnumerator itor = SwitchingControl.ShowSwitching();
        while (itor.MoveNext())
        {
            yield return null;
        }
        itor = LoadScene(c_WeddingOutScene);
        while (itor.MoveNext())
        {
            yield return null;
        }
        if (CSceneBehaviour.Current != null)
        {
            WeddingOutScene curScene = CSceneBehaviour.Current.gameObject.AddComponent<WeddingOutScene>();
            curScene.PlayerEnterScene(true);
        }
        itor = UIMgr.ShowUIAsync(UIFlag.UI_WeddingRoom, null);
        while (itor.MoveNext())
        {
            yield return null;
        }
        SwitchingControl.HideSwitching();
    }

    public static IEnumerator SwitchToEncounter()
    {
        IEnumerator itor = SwitchingControl.ShowSwitching();
        while (itor.MoveNext())
        {
            yield return null;
        }
        itor = LoadScene(c_EncounterScene);
        while (itor.MoveNext())
        {
            yield return null;
        }
        if (CSceneBehaviour.Current != null)
        {
            EncounterScene curScene = CSceneBehaviour.Current.gameObject.AddComponent<EncounterScene>();
            itor = curScene.PlayerEnterScene(true);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
        SwitchingControl.HideSwitching();
    }

    public static IEnumerator SwitchToGuide(SongMode mode, bool bFromSetting)
    {
        return SwitchToGuide(mode, bFromSetting, null);
    }

    /// <summary>
    /// Into the guide stage of a dance mode; the guide's window gets the window to return to.
    /// </summary>
    public static IEnumerator SwitchToGuide(SongMode mode, bool bFromSetting, GuideSwitchInfo switchInfo)
    {
        IEnumerator itor = SwitchingControl.ShowSwitching();
        while (itor.MoveNext())
        {
            yield return null;
        }
        itor = LoadScene(c_GuideScene);
        while (itor.MoveNext())
        {
            yield return null;
        }
        itor = CreateGuideNpc();
        while (itor.MoveNext())
        {
            yield return null;
        }
        if (CSceneBehaviour.Current != null)
        {
            CSceneBehaviour.Current.gameObject.AddComponent<GuideScene>();
            CSceneBehaviour.Current.gameObject.SendMessage("PlayerEnterScene");
        }
        UIFlag uiFlag = UIFlag.UI_Guide;
        switch (mode)
        {
            case SongMode.Osu: uiFlag = UIFlag.UI_GuideOsu; break;
            case SongMode.Rhythm: uiFlag = UIFlag.UI_GuideRhythm; break;
            case SongMode.Audition: uiFlag = UIFlag.UI_GuideAudition; break;
            case SongMode.Rainbow: uiFlag = UIFlag.UI_GuideRainbow; break;
            case SongMode.SuperOsu: uiFlag = UIFlag.UI_GuideSuperOsu; break;
        }
        itor = UIMgr.ShowUIAsync(uiFlag, switchInfo);
        while (itor.MoveNext())
        {
            yield return null;
        }
        SwitchingControl.HideSwitching();
    }

    /// <summary>
    /// The guide's teacher, who dances each step first: a role of the player's sex, kept in
    /// MainGame.NpcPlayer until the guide's window sends the player back to the world.
    /// </summary>
    private static IEnumerator CreateGuideNpc()
    {
        if (MainGame.NpcPlayer != null)
        {
            yield break;
        }
        BriefAttr attr = new BriefAttr();
        attr.m_strRoleName = SystemTips.GetTipsContent("Guide_NpcName");
        attr.m_bIsBoy = NewPlayer.MainPlayer == null || NewPlayer.MainPlayer.RoleAttr.IsBoy;
        NewPlayer npc = NewPlayer.CreateLogic(attr, true);
        IEnumerator itor = npc.CreatePhysics(false, PhysicsType.NPCGuide);
        while (itor.MoveNext())
        {
            yield return null;
        }
        MainGame.NpcPlayer = npc;
    }
    #endregion
}

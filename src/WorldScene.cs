/*
 * Runs the world map scene. Awake caches the camera, the stand positions and the scene FSM from
 * the CSceneBehaviour on the same object, and Start applies the scene effects and registers the
 * dance group reply handler. Each building click handler checks the package type, function
 * switches, the player's level or activity times before it opens a screen, sends a server request,
 * or shows a tip. Screens are opened and closed through coroutines that step UIMgr's async show
 * one frame at a time. The shared mOpen flag records whether the world UI is the active screen, so
 * only one enter or leave transition starts at a time. UI flags are mapped to FSM events so the
 * scene FSM can move to the matching zone.
 */
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Constellation;
using PrideLor.Client.Network.DanceGroup;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Network.SystemSetting;
using PrideLor.Client.Network;
using PrideLor.Client.Data.Setting;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Tips;
using UnityEngine;
using PrideLor.Client.Common.Messenger;


public class WorldScene : NetMonoBehaviour
{
    /// <summary>
    /// These are event names sent to the scene FSM by ChangeZone. They are reached only through the
    /// UIFlagFSMEvent table.
    /// </summary>
    private const string FSMEventToGuangchange = "change_guangchang_nb";
    private const string FSMEventToHuodong = "change_huodong_nb";
    private const string FSMEventToMain = "change_main_nb";

    private CSceneCamera m_SceneCamera;
    private Transform[] m_CameraPos;
    private PlayMakerFSM m_FSM;
    /// <summary>
    /// This flag is true while the world UI is showing. EnterBuilding only acts while it is true
    /// and LeaveBuilding only while it is false, so repeated clicks during a transition are
    /// ignored.
    /// </summary>
    private bool mOpen = true;

    private UIFlagFSMEvent m_UIFlagFSMEvent;

    /// <summary>
    /// A lookup table from UI flag to FSM event. UI_AmusementHall uses one event, and the lobby,
    /// mall, dance group hall and wedding hall all share the main event.
    /// </summary>
    private class UIFlagFSMEvent
    {
        public Dictionary<UIFlag, string> m_ListUIFsmEvent = new Dictionary<UIFlag, string>();

        public UIFlagFSMEvent()
        {
            m_ListUIFsmEvent.Add(UIFlag.UI_AmusementHall, FSMEventToGuangchange);
            m_ListUIFsmEvent.Add(UIFlag.UI_Lobby, FSMEventToMain);
            m_ListUIFsmEvent.Add(UIFlag.UI_Mall, FSMEventToMain);
            m_ListUIFsmEvent.Add(UIFlag.UI_DanceGroupHall, FSMEventToMain);
            m_ListUIFsmEvent.Add(UIFlag.UI_WeddingHall, FSMEventToMain);
        }

        /// <summary>
        /// Flags that are not in the table, such as UI_Ranking, return an empty string, and
        /// ChangeZone treats that as no event to send.
        /// </summary>
        public string GetFsmEventByGuideStep(UIFlag flag)
        {
            if (m_ListUIFsmEvent.ContainsKey(flag))
            {
                return m_ListUIFsmEvent[flag];
            }

            return string.Empty;
        }
    }
    /// <summary>
    /// Needs a CSceneBehaviour on the same object whose StandPlayerPosition has at least one entry.
    /// The camera positions are taken from that first entry. It also sets VSync to the idle value.
    /// </summary>
    void Awake()
	{
        CSceneBehaviour sceneBehav = GetComponent<CSceneBehaviour>();
        m_SceneCamera = sceneBehav.CameraControl;
        m_CameraPos = sceneBehav.StandPlayerPosition[0].m_PlayerPosition;
		m_FSM = sceneBehav.WorldSceneFSM;

        MainGame.maingame.VSyncCount = GlobalValue.s_IdleVSync;

        m_UIFlagFSMEvent = new UIFlagFSMEvent();
    }

    void Start()
    {
        // These run in Start, after Awake has cached the camera and the positions they read.
        SetConstellationBuildEffect();
        SetWorldMapSpecialEffect();
        
        // Handles the dance group info reply that OnFirmClick waits for.
        NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_DanceGroupInfo, ShowDanceGroupHall);
    }

    public void SetWorldMapSpecialEffect()
    {
        if (null != m_SceneCamera)
        {
            // The component is looked up by its type name as a string, so the scene works without
            // it. When it is found, it is enabled or disabled to follow the player's setting.
            var bloom = m_SceneCamera.gameObject.GetComponent("MobileBloom") as Behaviour;
            if(bloom != null)
            {
                bloom.enabled = PlayerSetting.ShowWorldMapSpecialEffect;
            }
        }
    }

    private void SetBuildingName()
    {
        GameObject go = GameObject.Find("World_Build_Title");
        if (go != null)
        {
            GlobalFunc.SetFont(go);
        }

        if (m_FSM != null)
        {
            // Copies the tip texts World_Build_Title_b1 to b11 into the FSM string variables b1 to
            // b11. It then sends setbuilding, so the FSM reads the values only after all eleven
            // are set.
            for (int i = 1; i < 12; i++)
            {
                m_FSM.FsmVariables.FindFsmString("b" + i).Value = SystemTips.GetTipsContent("World_Build_Title_b" + i);
            }

            m_FSM.SendEvent("setbuilding");
        }
        else
        {
            Debug.LogError("World_Build_Title FSM can not be null");
        }
    }

    public void SetConstellationBuildEffect()
    {
        // Switches the ninth stand position on or off to follow whether the constellation lobby is
        // open. This needs at least nine entries in the array.
        if (null != m_CameraPos[8])
            m_CameraPos[8].gameObject.SetActive(ConstellationLobbyData.IsOpen);
    }

    void OnShopClick()
    {
        EnterBuilding(UIFlag.UI_Mall);
    }

    void OnHallClick()
    {
        EnterBuilding(UIFlag.UI_Lobby);
    }

    void OnNoticeClick()
    {
        EnterBuilding(UIFlag.UI_Activity);
    }

    void OnFirmClick()
    {
        // A player without a dance group enters the hall directly. A player who has one but whose
        // group details are not loaded yet requests them first and waits for the reply.
        if (MyDanceGroupData.HasDanceGroup==true)
        {
            if (MyDanceGroupData.LoadOverMyDanceInfo > 0)
            {
                EnterBuilding(UIFlag.UI_DanceGroupHall);
            }
            else
            {
                GameMsg_C2S_RequestMyDanceGroup msgSend = new GameMsg_C2S_RequestMyDanceGroup();
                // The value 2 is what ShowDanceGroupHall checks for in the reply, so only replies
                // to this request open the hall.
                msgSend.m_ClickPlace = 2;

                MainLogic.SendMsg(msgSend);

                MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_DanceGroupInfo);
            }
        }
        else
        {
            EnterBuilding(UIFlag.UI_DanceGroupHall);
        }
    }

    void ShowDanceGroupHall(GameMsgBase msg)
    {
        GameMsg_S2C_DanceGroupInfo msgRev = (GameMsg_S2C_DanceGroupInfo)msg;


        if (null != msgRev)
        {
            if (msgRev.m_ClickPlace == 2)
            {
                // If the details are still not loaded after the reply, a tip is shown instead of
                // opening the hall.
                if (MyDanceGroupData.LoadOverMyDanceInfo > 0)
                {
                    EnterBuilding(UIFlag.UI_DanceGroupHall);
                }
                else
                {
                    string strTips = SystemTips.GetTipsContent("MyDanceGroupInFo_UnFinished");
                    TipsBoxControl.ShowOKTipsBox(strTips);
                }
            }
        }

    }

    private void ShowDownWholeTips()
    {
        TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("UpdateResource_DownTips", string.Empty, GlobalValue.PackageSize), GlobalFunc.ShowDownloadPackage);
    }

    void OnWeddingClick()
    {
        // On a New package type the download prompt is shown and nothing else happens. Most other
        // building handlers begin with this same check.
        if (GlobalValue.s_PackageType == Package_Type.New)
        {
            ShowDownWholeTips();
            return;
        }

        if(SystemManager.SysMgr.GetFunctionState(FunctionSwitch.WeddingHall))
        {
            EnterBuilding(UIFlag.UI_WeddingHall);
        }
        else
        {
            string NotOpenWordStr = SystemTips.GetTipsContent("Wedding_NotOpen");

            TipsBoxControl.ShowOKTipsBox(NotOpenWordStr);
        }
    }

    void OnXmasTreeClick()
    {
        // A value of 0 enters the festival, a negative value shows the finished tip, and a
        // positive value is formatted by GetTimeStr into the not-started tip.
        if (FestivalData.m_XmasActivityTime == 0)
        {
            EnterBuilding(UIFlag.UI_Festival);
        }
        else
        {
            string strTips = string.Empty;

            if (FestivalData.m_XmasActivityTime < 0)
            {
                strTips = SystemTips.GetTipsContent("Festival_AlreadyFin");
            }
            else
            {
                strTips = SystemTips.GetTipsContent("Festival_NotStart", string.Empty, FestivalData.GetTimeStr((int)FestivalData.m_XmasActivityTime));
            }

            TipsBoxControl.ShowOKTipsBox(strTips);
        }
    }

    void OnStudioClick()
    {
        if (SystemManager.SysMgr.m_StudioActivityTime == 0)
        {
            EnterBuilding(UIFlag.UI_Studio_Create);
        }
        else
        {
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Studio_NoActivity"));
        }
    }

    private void OnAmusementClick()
    {
        if(GlobalValue.s_PackageType == Package_Type.New)
        {
            ShowDownWholeTips();
            return;
        }

        EnterBuilding(UIFlag.UI_AmusementHall);
    }

    private void OnXuliangClick()
    {
        if (FestivalData.m_XmasActivityTime == 0)
        {
            // Opens the UI directly through UIMgr rather than EnterBuilding, so mOpen and the FSM
            // zone are left unchanged.
            UIMgr.ShowUISync(UIFlag.UI_ActivityXuliang);
        }
        else
        {
            string strTips = string.Empty;

            if (FestivalData.m_XmasActivityTime < 0)
            {
                strTips = SystemTips.GetTipsContent("Festival_AlreadyFin");
            }
            else
            {
                strTips = SystemTips.GetTipsContent("Festival_NotStart", string.Empty, FestivalData.GetTimeStr((int)FestivalData.m_XmasActivityTime));
            }

            TipsBoxControl.ShowOKTipsBox(strTips);
        }
    }

    private void OnLivingRoomClick()
    {
        if (GlobalValue.s_PackageType == Package_Type.New)
        {
            ShowDownWholeTips();
            return;
        }

        // Without a main player the click does nothing. The level check is inclusive: with a
        // required level of 20, a level 20 player gets in.
        if (NewPlayer.MainPlayer != null)
        {
            int level = NewPlayer.MainPlayer.RoleAttr.Level;

            if(SystemManager.SysMgr.m_RequiredLevelToLive <= level)
            {
                EnterBuilding(UIFlag.UI_LiveLobby);
            }
            else
            {
                TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("EnterLiveLobby_LevelTooLow", string.Empty, SystemManager.SysMgr.m_RequiredLevelToLive.ToString()));
            }
        }
    }

    private void OnConstellationClick()
    {
        if (GlobalValue.s_PackageType == Package_Type.New)
        {
            ShowDownWholeTips();
            return;
        }

        if (NewPlayer.MainPlayer != null)
        {
            if (NewPlayer.MainPlayer.RoleAttr.Level >= ConstellationLobbyData.MinRoleLevel)
            {
                // Only sends the request and waits for either the success or the failure reply.
                // Opening the lobby itself is left to the handling of those replies.
                GameMsg_C2S_EnterConstellationLobby msg = new GameMsg_C2S_EnterConstellationLobby();
                MainLogic.SendMsg(msg);

                MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_EnterConstellationLobbySuc, GameMsgType.MSG_S2C_EnterConstellationLobbyFail);
            }
            else
            {
                string str = SystemTips.GetTipsContent("ConstellationMatch_Level_Too_Low", string.Empty, ConstellationLobbyData.MinRoleLevel.ToString());
                TipsBoxControl.ShowOKTipsBox(str);
            }
        }
    }

    private void OnLanternClick()
    {
        if(GlobalValue.s_PackageType == Package_Type.New)
        {
            ShowDownWholeTips();
            return;
        }

        if (SystemManager.SysMgr.GetFunctionState(FunctionSwitch.MagicLamp))
        {
            GameMsg_C2S_RequestLanternBaseInfo msg = new GameMsg_C2S_RequestLanternBaseInfo();
            // Sends the phone OS as a single byte along with the request.
            msg.m_nPhoneOS = (byte)GlobalFunc.GetPhoneOS();
            MainLogic.SendMsg(msg);

            MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_GetLanternBaseInfoResult);
        }
        else
        {
            string NotOpenWordStr = SystemTips.GetTipsContent("LanternNotOpen");
            TipsBoxControl.ShowOKTipsBox(NotOpenWordStr);
        }
    }

    private void OnSecretshopClick()
    {
        if(GlobalValue.s_PackageType == Package_Type.New)
        {
            ShowDownWholeTips();
            return;
        }

        if(SystemManager.SysMgr.GetFunctionState(FunctionSwitch.SpecialMall))
        {
            EnterBuilding(UIFlag.UI_SpecialMall);
        }
        else
        {
            string NotOpenWordStr = SystemTips.GetTipsContent("SpecialMall_NotOpen");

            TipsBoxControl.ShowOKTipsBox(NotOpenWordStr);
        }
    }

    private void OnRankingClick()
    {
        if(GlobalValue.s_PackageType == Package_Type.New)
        {
            ShowDownWholeTips();
            return;
        }

        if (SystemManager.SysMgr.GetFunctionState(FunctionSwitch.Ranking))
        {
            EnterBuilding(UIFlag.UI_Ranking);
        }
        else
        {
            string NotOpenWordStr = SystemTips.GetTipsContent("Ranking_NotOpen");

            TipsBoxControl.ShowOKTipsBox(NotOpenWordStr);
        }
    }

    private void OnPetsClick()
    {
        // The function switch is checked before the package type here. When the switch is off, the
        // click does nothing and shows no tip.
        if (SystemManager.SysMgr.GetFunctionState(FunctionSwitch.PetSystem))
        {
            if (GlobalValue.s_PackageType == Package_Type.New)
            {
                ShowDownWholeTips();
                return;
            }

            GameMsg_C2S_PetEnterIncubationRoom msg = new GameMsg_C2S_PetEnterIncubationRoom();
            MainLogic.SendMsg(msg);

            MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_Pet_EnterIncubationRoomRes);
        }
    }

    private void OnClothEffectClick()
    {
        if(SystemManager.SysMgr.GetFunctionState(FunctionSwitch.ClothEffect))
        {
            EnterBuilding(UIFlag.UI_ClothEffect);
        }
        else
        {
            string NotOpenWordStr = SystemTips.GetTipsContent("ClothEffect_NotOpen");

            TipsBoxControl.ShowOKTipsBox(NotOpenWordStr);
        }
    }

    private void PlayerEnterScene(bool bNewStyle)
    {
        // Only when bNewStyle is set: the main player is put in World style at the origin, and any
        // equipped pet follows at the fixed pet offset from the player.
        if (bNewStyle && NewPlayer.MainPlayer != null)
        {
            NewPlayer.MainPlayer.CurrentStyle = PlayerStyleType.World;
            NewPlayer.MainPlayer.transform.position = Vector3.zero;

            Pet petPlayer = PetData.GetPlayerEquipedPet(NewPlayer.MainPlayer.RoleAttr.RoleID);
            if (petPlayer != null)
            {
                petPlayer.CurrentStyle = PlayerStyleType.World;
                petPlayer.SetPetPosition(NewPlayer.MainPlayer.transform.position + GlobalDef.PET_POSITION_OFFSET);
            }
        }
    }
	
    #region  UI控制    
    /// <summary>
    /// Sends the zone event first, then sets mOpen to true only when the target is the world UI
    /// itself. Unlike EnterGracefully, it hides no other UI.
    /// </summary>
    public IEnumerator InBuilding(UIFlag uiGo)
    {
        if (uiGo != UIFlag.None)
        {
            ChangeZone(uiGo);
            if (UIFlag.UI_World == uiGo)
            {
                mOpen = true;
            }
            else
            {
                mOpen = false;
            }

            var itor = UIMgr.ShowUIAsync(uiGo, null);
            // Steps the inner enumerator by hand and yields after each step, so UIMgr's async show
            // runs one step per frame inside this coroutine.
            while (itor.MoveNext())
                yield return null;
        }
    }

    public EWorldSceneZone GetCurZone()
    {
        EWorldSceneZone eZone = EWorldSceneZone.Zone_Main;
        if (m_FSM != null)
        {
            // Reads the FSM int my_place as the zone. If there is no FSM, it falls back to
            // Zone_Main.
            eZone = (EWorldSceneZone)m_FSM.FsmVariables.GetFsmInt("my_place").Value;
        }
        return eZone;
    }
    private IEnumerator EnterGracefully(UIFlag uiGo)
    {
        // mOpen is cleared before any yield, so further clicks are ignored while the screen loads.
        // The world UI is passed as the previous screen for the target.
        mOpen = false;

		UIMgr.HideUI(UIFlag.UI_World);

        IEnumerator itor = null;
		itor = UIMgr.ShowUIAsync(uiGo, UIFlag.UI_World);

        while (itor.MoveNext())
            yield return null;
    }

    private IEnumerator EnterViolently(UIFlag uiFrom, UIFlag uiGo)
    {
        // Moves from one building to another without going through the world UI. mOpen stays false
        // because the world UI never shows.
        mOpen = false;

        UIMgr.HideUI(uiFrom);

        IEnumerator itor = null;
        itor = UIMgr.ShowUIAsync(uiGo, uiFrom);

        while (itor.MoveNext())
            yield return null;
    }

    private IEnumerator GoBack(UIFlag fromID)
    {
		UIMgr.HideUI(fromID);

        IEnumerator itor = null;
        itor = UIMgr.ShowUIAsync(UIFlag.UI_World, null);
        while (itor.MoveNext())
            yield return null;

        // This is set only after the world UI has finished showing, so EnterBuilding calls made
        // during the transition are ignored.
        mOpen = true;
    }
    #endregion UI

    private void ChangeZone(UIFlag flag)
    {
        string event_name = GetFsmEventByGuideUIFlag(flag);

        if (m_FSM != null && !string.IsNullOrEmpty(event_name))
        {
            m_FSM.SendEvent(event_name);
        }
    }

    private string GetFsmEventByGuideUIFlag(UIFlag flag)
    {
        if (m_UIFlagFSMEvent != null)
        {
            return m_UIFlagFSMEvent.GetFsmEventByGuideStep(flag);
        }

        return string.Empty;
    }

    public void EnterBuilding(UIFlag goID)
    {
        if (mOpen)
        {
            StartCoroutine(EnterGracefully(goID));
        }
       
    }

    public void LeaveBuilding(UIFlag fromID)
    {
        if (!mOpen)
        {
            StartCoroutine(GoBack(fromID));
        }
    }

    public void SwitchBuilding(SwitchInfo switchInfo)
    {
        // Unlike the enter and leave calls, this one does not check mOpen.
        StartCoroutine(EnterViolently(switchInfo.From, switchInfo.To));
    }

    private void change_finish()
    {
        // Both broadcasts use DONT_REQUIRE_LISTENER, so they are sent even when nothing is
        // listening.
        Messenger.Broadcast("NewGuide_ShowGuideArrow", MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger.Broadcast("WORLD_ZONE_CHANGE", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}

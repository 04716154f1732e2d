/*
 * Drives the lantern menu window, which has a main page (a picture list with buttons for main
 * plot, themed area, board and news) and a section page (the info panel and the section list). The
 * window first waits for the player to open the book, unless LanternData already records a chosen
 * plot or a show argument asks for a specific panel. Plot buttons send a stage-list request; the
 * response handler fades the main page out and then builds the section page, and the back button
 * fades the other way. The flags m_IsChooseMainPlot and m_IsChooseThemedPlot in LanternData are
 * shared state that lets a later OnShowWnd reopen the same page. Story results sent back from the
 * info panel are handled here too and open the story or zone window.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Loader;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Lantern;

/// <summary>
/// Window controller for the lantern menu; every network handler is registered in Start and reads
/// the shared LanternData rather than the message body, except the story and failure handlers,
/// which cast the message.
/// </summary>
public class LanternControl : UIWnd
{
	#region inspector params		
    [SerializeField] private Transform m_TransMainUI;
    [SerializeField] private Transform m_TransSectionUI;
    [SerializeField] private LanternInfomation m_LanternInfo;
    [SerializeField] private LanternBoard      m_LanternBoard;
    [SerializeField] private LanternNews       m_LanternNews;
    [SerializeField] private LanternSection    m_LanternSection;
    [SerializeField] private UISprite          m_SpriteNewMainPlot;
    [SerializeField] private UISprite          m_SpriteNewThemed;
    [SerializeField] private UIButtonMessage   m_BtnMsgOpenBook;
    [SerializeField] private GameObject m_GoBlocking;
    [SerializeField] private GameObject m_GoMainCover;
    [SerializeField] private GameObject m_GoMainExistBtn;
    [SerializeField] private GameObject m_GoShowPicturePrefab;
	#endregion

    /// <summary>
    /// Picture list instantiated from m_GoShowPicturePrefab on first use and destroyed in
    /// OnHideWnd; null until ShowPictureList runs.
    /// </summary>
    private LanternPictureList m_PictureList = null;
    /// <summary>
    /// True when the section page shows the main plot, false for the themed area; ShowSection
    /// copies it into the LanternData flags.
    /// </summary>
    private bool m_bIsMainPlot = false;
	 			
	#region interface for UIWnd
	/// <summary>
	/// Rebuilds the page from the shared flags first, then lets the show argument override it, and
	/// calls the base class last.
	/// </summary>
	public override void OnShowWnd(WndData wndData)
	{
        bool bShowMain = true;

        // A plot chosen before the window was last hidden skips the book and goes straight to the
        // section page for that plot, so main and themed take the same path with opposite
        // m_bIsMainPlot.
        if (LanternData.m_IsChooseMainPlot)
        {
            bShowMain = false;
            m_bIsMainPlot = true;
            ShowWholeUI();
            ShowSection();
        }
        else if (LanternData.m_IsChooseThemedPlot)
        {
            bShowMain = false;
            m_bIsMainPlot = false;
            ShowWholeUI();
            ShowSection();
        }

        if (wndData != null && wndData.ExData != null)
        {
            // ExData must hold a boxed byte, because unboxing to byte throws for any other boxed
            // type; 0 means no special action.
            byte nType = (byte)wndData.ExData;
            if (nType != 0)
            {
                bShowMain = false;

                // Type 1 clears the star dust story flag and then fires the info panel's dust
                // button by message, so the panel opens the rub guide, or shows the tip when no
                // rub is available, without asking for the story again.
                if (nType == 1)
                {
                    LanternData.m_StarDustStroy = false;
                    m_LanternInfo.SendMessage("OnClickDustBtn", SendMessageOptions.DontRequireReceiver);
                }
                else if (nType == 2)
                {
                    // Type 2 opens the zone window at the current stage, but only when zone info
                    // is already cached; otherwise nothing opens, and the book stays disabled
                    // because bShowMain is false.
                    if (null != LanternData.m_CurZoneInfo)
                    {
                        LanternZoneWndParam LanternZoneParam = new LanternZoneWndParam();
                        LanternZoneParam.m_EnterZoneType = ZoneEnterType.Type_EnterFromBottle;
                        LanternZoneParam.m_CurStage = LanternData.m_CurZoneInfo.m_CurStageIndex;
                        LanternZoneParam.m_NextStage = LanternData.m_CurZoneInfo.m_CurStageIndex;
                        LanternZoneParam.m_AutoStart = false;
                        UIMgr.ShowUISync(UIFlag.UI_LanternZone, LanternZoneParam);
                    }
                }
            }
        }

        // In the book state the blocker and exit button are on and the book button is live,
        // waiting for OnClickBook; any other state disables the book button so it can't be clicked
        // again.
        if (bShowMain)
        {
            m_GoBlocking.SetActive(true);
            m_GoMainExistBtn.SetActive(true);
            m_BtnMsgOpenBook.enabled = true;
        }
        else
        {
            m_GoBlocking.SetActive(false);
            m_BtnMsgOpenBook.enabled = false;
        }	        

	    base.OnShowWnd(wndData);
	}
	
    /// <summary>
    /// Tears down both pages on hide: the section list is cleared only if it is showing, and the
    /// picture list object is destroyed so the next show builds a fresh one.
    /// </summary>
    public override void OnHideWnd()
    {                	
        if (m_LanternSection.gameObject.activeSelf)
        {
            m_LanternSection.ClearSectionList();
            m_LanternSection.gameObject.SetActive(false);
        }

        if (null != m_PictureList)
        {
            // The GameObject is held before the field is nulled so it can still be destroyed after
            // the list has been cleared.
            GameObject Obj = m_PictureList.gameObject;

            m_PictureList.ClearPictureList();
            m_PictureList = null;
            GameObject.Destroy(Obj);
        }

        base.OnHideWnd();
    }
	#endregion
	
	 			
	#region unity interface func
	/// <summary>
	/// Server replies for the stage lists, zone info and lantern story are routed to the handlers
	/// in the net msg callback region.
	/// </summary>
	private void Start()
	{        
        // Register Net Msg
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_RequestMainStageListRes, OnGetMainStageList);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_RequestThemedStageListRes, OnGetThemedStageList);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_SendInstanceZoneInfo, OnGetInstanceZoneInfo);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_SendInstanceZoneInfoFail, OnGetInstanceZoneInfoFail);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_RequestLanternStoryRes, OnGetLanternStory);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_RequestLanternStoryFail, OnGetLanternStoryFail);
    }	
	#endregion
	
	 			
	#region inspector event
    /// <summary>
    /// Needs a LanternScene on the current scene; while the book animation runs, the blocker is on
    /// and the book and exit buttons are off, and ShowWholeUI is handed over as the callback.
    /// </summary>
    private void OnClickBook()
    {
        if (null != CSceneBehaviour.Current)
        {            
            LanternScene LiScene = CSceneBehaviour.Current.GetComponent<LanternScene>();
            if (null != LiScene)
            {
                m_GoBlocking.SetActive(true);
                m_GoMainExistBtn.SetActive(false);
                m_BtnMsgOpenBook.enabled = false;
                LiScene.OpenMagicBook(ShowWholeUI);
            }
        }
    }

    /// <summary>
    /// Records the choice in LanternData before the request goes out, so OnGetMainStageList and a
    /// later window show both see main plot; clearing m_HasNewMainStage hides the new badge the
    /// next time ShowMainUI runs.
    /// </summary>
    private void OnClickMainPlotBtn()
    {
        m_bIsMainPlot = true;
        LanternData.m_HasNewMainStage = false;
        LanternData.m_IsChooseMainPlot = m_bIsMainPlot;
        LanternData.m_IsChooseThemedPlot = !m_bIsMainPlot;

        GameMsg_C2S_RequestMainStageList GameMsg = new GameMsg_C2S_RequestMainStageList();
        MainLogic.SendMsg(GameMsg);
        // The wait is tied to the reply type that OnGetMainStageList handles.
        MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_RequestMainStageListRes);
    }

    /// <summary>
    /// Mirror of OnClickMainPlotBtn for the themed area; the reply is handled by
    /// OnGetThemedStageList.
    /// </summary>
    private void OnClickThemedAreaBtn()
    {
        m_bIsMainPlot = false;
        LanternData.m_HasNewThemedStage = false;
        LanternData.m_IsChooseMainPlot = m_bIsMainPlot;
        LanternData.m_IsChooseThemedPlot = !m_bIsMainPlot;

        GameMsg_C2S_RequestThemedStageList GameMsg = new GameMsg_C2S_RequestThemedStageList();
        MainLogic.SendMsg(GameMsg);
        MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_RequestThemedStageListRes);
    }

    private void OnClickLanternBoardBtn()
    {
        m_LanternBoard.gameObject.SetActive(true);
        m_LanternBoard.InitLanternBoard();
    }

    private void OnClickLanternNewsBtn()
    {                             
        m_LanternNews.gameObject.SetActive(true);
        m_LanternNews.InitLanternNews();
    }

    /// <summary>
    /// Clears both choice flags so a later show opens on the book, then fades out every picture and
    /// section element and returns to the main page.
    /// </summary>
    private void OnClickBackBtn()
    {
        LanternData.m_IsChooseMainPlot = false;
        LanternData.m_IsChooseThemedPlot = false;
        List<LanternTweenAlphaType> typeList = new List<LanternTweenAlphaType> { LanternTweenAlphaType.PictureUI, LanternTweenAlphaType.PictureList,
                                                                                 LanternTweenAlphaType.SectionUI, LanternTweenAlphaType.SectionList };        
        DoFadeOutToSection(typeList, true);
    }

    /// <summary>
    /// Clears the picture list and all lantern data before leaving, and runs the return coroutine
    /// on the main game object, so the coroutine belongs to that object rather than to this window.
    /// </summary>
    private void OnClickBackToWorld()
    {
        if (null != m_PictureList)
        {
            m_PictureList.ClearPictureList();
        }
        
        LanternData.m_IsChooseMainPlot = false;
        LanternData.m_IsChooseThemedPlot = false;
        LanternData.ClearLanternData();

        BackToWorldData backToWorldData = new BackToWorldData();
        MainGame.maingame.StartCoroutine(MainLogic.BackToWorld(UIFlag.UI_World, backToWorldData));
    }
    #endregion	

	 			
	#region private func	
    /// <summary>
    /// Instantiates the picture list on first call and attaches it to the first stand position in
    /// the scene; later calls only reactivate it and reload the picture names from LanternData.
    /// </summary>
    private void ShowPictureList()
    {
        if (null == m_PictureList)
        {
            GameObject Obj = (GameObject)Instantiate(m_GoShowPicturePrefab, m_GoShowPicturePrefab.transform.position, m_GoShowPicturePrefab.transform.rotation);
            if (null != Obj)
            {
                //change transform
                if (null != CSceneBehaviour.Current)
                {
                    StandPlayerPosition[] StandPosition = CSceneBehaviour.Current.StandPlayerPosition;
                    // Only the first stand position and its first player transform are used;
                    // without a stand position the list keeps the prefab's world transform.
                    if (StandPosition.Length > 0 && null != StandPosition[0])
                    {
                        // Setting parent keeps the world pose, so the local position, rotation and
                        // scale are written after it to place the list at a fixed offset from the
                        // anchor.
                        Obj.transform.parent = StandPosition[0].m_PlayerPosition[0];
                        Obj.transform.localPosition = new Vector3(-170.0f, 0.0f, 0.0f);
                        Obj.transform.localRotation = Quaternion.identity;
                        Obj.transform.localScale = Vector3.one;
                    }
                }

                m_PictureList = Obj.GetComponent<LanternPictureList>();
            }
        }        
        
        if (null != m_PictureList)
        {
            m_PictureList.gameObject.SetActive(true);
            m_PictureList.InitPictureList(LanternData.m_ListTotlePicName);
        }
        else
        {
            Debug.LogError("Lantern Picture List not Exsit !");
        }          
    }
        
    /// <summary>
    /// Moves a UI root onto the first stand position in the scene and switches its layer from UI to
    /// Scene_UI recursively; a null transform or scene does nothing.
    /// </summary>
    private void SetTransformToScene(Transform trans)
    {
        if (null != trans && null != CSceneBehaviour.Current)
        {
            StandPlayerPosition[] StandPosition = CSceneBehaviour.Current.StandPlayerPosition;
            if (StandPosition.Length > 0 && null != StandPosition[0])
            {
                trans.position = StandPosition[0].m_PlayerPosition[0].position;
                trans.rotation = StandPosition[0].m_PlayerPosition[0].rotation;                
                GlobalFunc.SetLayer(trans.gameObject, GameLayer.Scene_UI, true, GameLayer.UI);
            }
        }
    }

    /// <summary>
    /// Moves both UI roots into the scene, closes the board and news popups, and then shows the
    /// main page; it is used after the book opens and on a show with a plot already chosen.
    /// </summary>
    private void ShowWholeUI()
    {
        SetTransformToScene(m_TransMainUI);
        SetTransformToScene(m_TransSectionUI);
        
        m_LanternBoard.gameObject.SetActive(false);
        m_LanternNews.gameObject.SetActive(false);

        ShowMainUI();
    }

    /// <summary>
    /// Builds the main page: the picture list and cover are shown, the info panel is hidden, the
    /// section list is cleared and hidden, and the new badges follow the LanternData flags.
    /// </summary>
    private void ShowMainUI()
    {       
        ShowPictureList();

        m_GoMainCover.SetActive(true);
        m_GoMainExistBtn.SetActive(true);
        m_GoBlocking.SetActive(false);
        
        m_LanternInfo.gameObject.SetActive(false);

        if (m_LanternSection.gameObject.activeSelf)
        {
            m_LanternSection.ClearSectionList();        
            m_LanternSection.gameObject.SetActive(false);   
        }
         
        m_SpriteNewMainPlot.gameObject.SetActive(LanternData.m_HasNewMainStage);
        m_SpriteNewThemed.gameObject.SetActive(LanternData.m_HasNewThemedStage);

        if (null != CSceneBehaviour.Current)
        {
            LanternScene LiScene = CSceneBehaviour.Current.GetComponent<LanternScene>();
            if (null != LiScene)
            {
                // Both page builders end by telling the scene that the fade has finished, whether
                // or not a fade was running.
                LiScene.FinishTweenAlphaFadeOut();
            }
        }
    }
    
    /// <summary>
    /// Builds the section page for m_bIsMainPlot and writes the choice back to LanternData, so
    /// reopening the window comes back here.
    /// </summary>
    private void ShowSection()
    {
        LanternData.m_IsChooseMainPlot = m_bIsMainPlot;
        LanternData.m_IsChooseThemedPlot = !m_bIsMainPlot;
        
        m_GoMainCover.SetActive(false);
        m_GoMainExistBtn.SetActive(false);
        m_GoBlocking.SetActive(false);

        m_LanternInfo.gameObject.SetActive(true);
        m_LanternInfo.InitLanternInfo(m_bIsMainPlot);

        if (null != m_PictureList)
        {
            m_PictureList.gameObject.SetActive(false);
        }

        m_LanternSection.gameObject.SetActive(true);
        // The picture list may be null here if ShowPictureList has not created it yet.
        m_LanternSection.InitSectionList(m_bIsMainPlot, m_PictureList);
            
        if (null != CSceneBehaviour.Current)
        {
            LanternScene LiScene = CSceneBehaviour.Current.GetComponent<LanternScene>();
            if (null != LiScene)
            {
                LiScene.FinishTweenAlphaFadeOut();
            }
        }
    }

    /// <summary>
    /// Turns the blocker on and the exit button off, then fades the listed elements; true means
    /// "PreviousPage" and then ShowMainUI, false means "NextPage" and then ShowSection, and both
    /// builders turn the blocker off again.
    /// </summary>
    private void DoFadeOutToSection(List<LanternTweenAlphaType> typeList, bool showMainUI)
    {
        m_GoBlocking.SetActive(true);
        m_GoMainExistBtn.SetActive(false);

        if (null != CSceneBehaviour.Current)
        {
            LanternScene LiScene = CSceneBehaviour.Current.GetComponent<LanternScene>();
            if (null != LiScene)
            {
                if (showMainUI)
                {
                    LiScene.DoTweenAlphaFadeOut(typeList, "PreviousPage", ShowMainUI);
                }
                else
                {
                    LiScene.DoTweenAlphaFadeOut(typeList, "NextPage", ShowSection);
                }
            }
        }
    }
    #endregion

	 			
	#region net msg callback	    
    /// <summary>
    /// Moves to the section page only when LanternData holds at least one instance zone; with none,
    /// it logs and the main page stays as it is.
    /// </summary>
    private void OnGetMainStageList(GameMsgBase msg)
    {        
        if (LanternData.m_InstanceZoneList.Count > 0)
        {
            List<LanternTweenAlphaType> typeList = new List<LanternTweenAlphaType> { LanternTweenAlphaType.PictureUI, LanternTweenAlphaType.PictureList,
                                                                                     LanternTweenAlphaType.MainCoverUI };
            DoFadeOutToSection(typeList, false);
        }
        else
        {
            Debug.Log("Main Stage List Count = 0");
        }                       
    }

    /// <summary>
    /// Unlike the main plot reply, this goes to the section page without checking the zone count.
    /// </summary>
    private void OnGetThemedStageList(GameMsgBase msg)
    {   
        List<LanternTweenAlphaType> typeList = new List<LanternTweenAlphaType> { LanternTweenAlphaType.PictureUI, LanternTweenAlphaType.PictureList,
                                                                                 LanternTweenAlphaType.MainCoverUI };
        DoFadeOutToSection(typeList, false);                        
    }

    /// <summary>
    /// Opens the zone window at the stage in LanternData.m_CurZoneInfo, with current and next stage
    /// equal and no auto start; it is the same window that OnShowWnd opens for type 2.
    /// </summary>
    private void OnGetInstanceZoneInfo(GameMsgBase msg)
    {               
        LanternZoneWndParam LanternZoneParam    = new LanternZoneWndParam();
        LanternZoneParam.m_EnterZoneType   = ZoneEnterType.Type_EnterFromBottle;
        LanternZoneParam.m_CurStage        = LanternData.m_CurZoneInfo.m_CurStageIndex;
        LanternZoneParam.m_NextStage       = LanternData.m_CurZoneInfo.m_CurStageIndex;
        LanternZoneParam.m_AutoStart       = false;
        UIMgr.ShowUISync(UIFlag.UI_LanternZone, LanternZoneParam);
    }

    /// <summary>
    /// Shows the server error key through SystemTips in an OK box.
    /// </summary>
    private void OnGetInstanceZoneInfoFail(GameMsgBase msg)
    {        
        GameMsg_S2C_SendInstanceZoneInfoFail Msg = (GameMsg_S2C_SendInstanceZoneInfoFail)msg;
        string strError = SystemTips.GetTipsContent(Msg.m_strError);
        TipsBoxControl.ShowOKTipsBox(strError, null);
    }

    /// <summary>
    /// Opens the story window and passes along the zone window parameters it will need afterwards;
    /// every other UI is destroyed first.
    /// </summary>
    private void OnGetLanternStory(GameMsgBase msg)
    {
        GameMsg_S2C_RequestLanternStoryRes Msg = (GameMsg_S2C_RequestLanternStoryRes)msg;        
        LanternStroyWndParam LanternStoryParam   = new LanternStroyWndParam();
        LanternStoryParam.m_StroyType     = Msg.m_StoryType;
        LanternStoryParam.m_ZoneID        = Msg.m_ZoneID;
        LanternStoryParam.m_StageID       = Msg.m_StageID;
        LanternStoryParam.m_UIFrom        = this;        
        
        LanternZoneWndParam LanternZoneParam    = new LanternZoneWndParam();
        LanternZoneParam.m_CurStage = Msg.m_StageID;
        LanternZoneParam.m_NextStage = Msg.m_StageID;

        // Only a zone end story sets the enter type and auto start; for other story types the zone
        // parameters keep just the stage, and the enter type and auto start stay at their
        // defaults.
        if (Msg.m_StoryType == LanternControl_Param.Lantern_Story_Type.Zone_End)
        {
            LanternZoneParam.m_EnterZoneType = ZoneEnterType.Type_EnterFromZoneEnd;
            LanternZoneParam.m_AutoStart = true;
        }        

        LanternStoryParam.m_Param = LanternZoneParam;
        UIMgr.DestoryAllUI();
        UIMgr.ShowUISync(UIFlag.UI_LanternStory, LanternStoryParam);
    }

    /// <summary>
    /// When the star dust story is refused, the flag is cleared and the dust button is fired again
    /// so the rub guide opens instead.
    /// </summary>
    private void OnGetLanternStoryFail(GameMsgBase msg)
    {
        GameMsg_S2C_RequestLanternStoryFail Msg = (GameMsg_S2C_RequestLanternStoryFail)msg;
        if (Msg.m_StoryType == LanternControl_Param.Lantern_Story_Type.StarDust)
        {
            LanternData.m_StarDustStroy = false;
            m_LanternInfo.SendMessage("OnClickDustBtn", SendMessageOptions.DontRequireReceiver);
        }
        else if (Msg.m_StoryType == LanternControl_Param.Lantern_Story_Type.Box)
        {
            GameMsg_C2S_RequestInstanceZoneInfo InstanceZoneInfoMsg = new GameMsg_C2S_RequestInstanceZoneInfo();
            InstanceZoneInfoMsg.m_IsMainStage = LanternData.m_IsChooseMainPlot;
            InstanceZoneInfoMsg.m_ZoneIndex = LanternData.m_ChoosedZone;
            MainLogic.SendMsg(InstanceZoneInfoMsg);
            MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_SendInstanceZoneInfo, GameMsgType.MSG_S2C_SendInstanceZoneInfoFail);
        }        
    }    
	#endregion
}

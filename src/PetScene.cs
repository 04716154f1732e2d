/*
 * Runs the pet incubation scene: it shows the incubator, previews and hatches eggs, times the
 * hatch and swaps a hatched egg for a pet model. Awake finds the scene behaviour and its PlayMaker
 * FSM and registers network handlers. PlayerEnterScene then rebuilds the scene from the enter-room
 * reply, and later player clicks, confirmation boxes and server replies move it between three
 * phases: idle, counting down and ready to open. Most visuals are driven by writing an FSM
 * variable and then firing an FSM event. Update checks the countdown every frame and asks the
 * server to confirm once local time passes the target. m_isIncubating, m_nLastTime, m_nTargetTime
 * and m_curEggInfo are the state these paths share, and guide steps are advanced through Messenger
 * listeners.
 */
using System;
using System.Collections;
using UnityEngine;
using HutongGames.PlayMaker;
using PrideLor.Client.Common;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Data.Pet;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Network.Item;

public class PetScene : NetMonoBehaviour 
{
    //Data
    #region Data

    public enum BtnEnum
    {
        /// <summary>
        /// The colours are numbered 0 to 2, and MAX sits one past the last colour, so it equals the
        /// count of colours.
        /// </summary>
        Green =  0,
        Red =    1,
        Grey =   2,

        MAX =    3,
    }

    #endregion

    //Local Member
    #region Member

    private PetSceneBehaviour m_Scene = null;   
    /// <summary>
    /// Taken from the scene behaviour in Awake. Every FSM call below uses it without a null check,
    /// so it must be set before any of them runs.
    /// </summary>
    private PlayMakerFSM m_PlayMaker = null;
    /// <summary>
    /// Assigned from outside through PetRoomCtrl. OpenUIWnd closes its window only when it is
    /// non-null.
    /// </summary>
    private Pet_RoomCtrl m_PetRoomCtrl = null;

    /// <summary>
    /// The pet shown after an egg is opened. DeletePetModel and ClearPetScene destroy it.
    /// </summary>
    private Pet m_petModel = null;
    private PetEgg m_petEggModel = null;

    /// <summary>
    /// Gates OnSelfTimer. BeginTimer sets it, and EndTimer or a countdown that reaches its target
    /// clears it.
    /// </summary>
    private bool m_hasTimer = false;
    /// <summary>
    /// Remaining hatch time in seconds, as sent to BeginTimer. Zero while incubating means the
    /// hatch is done: OnClickOpenEgg then sends the open request, and OnClickHatchSpeedUp shows the
    /// shake guide instead of a price.
    /// </summary>
    private long m_nLastTime = 0L;
    /// <summary>
    /// DateTime.Now ticks at which the countdown ends. It stays 0 until BeginTimer first runs, and
    /// ShowPetGuide_SpeedUp treats 0 as no time left.
    /// </summary>
    private long m_nTargetTime = 0L;

    /// <summary>
    /// Backing field of IsIncubating. Write through the property so the FSM heartbeat follows.
    /// </summary>
    private bool m_isIncubating = false;
    /// <summary>
    /// Filled from the enter-room reply and raised by one on each successful level-up reply.
    /// </summary>
    private ushort m_nIncubatorLevel = 0;
    
    /// <summary>
    /// Config of the egg in the incubator or in the preview. It is cleared when the egg is opened,
    /// and the begin-hatch click does nothing while it is null.
    /// </summary>
    private PrideLor.Client.Data.Pet.PetEggBaseInfo m_curEggInfo = null;
    /// <summary>
    /// Item chosen in the egg preview. Its m_nIndex is what TipsBoxResult_HatchPetYes sends to the
    /// server.
    /// </summary>
    private CItemBase m_curEggItem = null;

    /// <summary>
    /// Countdown view added to TransCountdown in Awake. The countdown setters log an error while it
    /// is null.
    /// </summary>
    private PetSceneTimeCountDown m_sceneCountDown = null;

    #endregion

    //Methods
    #region Method

    public Pet_RoomCtrl PetRoomCtrl
    {
        get{ return m_PetRoomCtrl; }
        set{ m_PetRoomCtrl = value; }
    }

    public PetSceneBehaviour PetSceneBehaviour
    {
        get { return m_Scene; }
    }

    /// <summary>
    /// The setter pushes the value to the FSM heartbeat on every assignment, even when the value
    /// does not change.
    /// </summary>
    public bool IsIncubating
    {
        get { return m_isIncubating; }
        set
        {
            m_isIncubating = value;
            SetHasPetInHatch( m_isIncubating );
        }
    }

    /// <summary>
    /// m_Scene must be found before SetPetHatchPayIcon and the countdown setup, since both read it.
    /// The handlers are registered even when the behaviour is missing.
    /// </summary>
    private void Awake()
    {
        // Drops the frame sync to the idle value while this scene is shown.
        MainGame.maingame.VSyncCount = GlobalValue.s_IdleVSync;

        //PetSceneBehaviour
        m_Scene = gameObject.GetComponent<PetSceneBehaviour>();
        if ( m_Scene != null )
        {
            // Without a behaviour this stays null, and later FSM calls would fail.
            m_PlayMaker = m_Scene.PetSceneFSM;
            GlobalFunc.SetFont( m_Scene.LabelGroup );

            //Hatch Pay Tips
            SetPetHatchPayIcon();
            
            //Count Down
            m_sceneCountDown = m_Scene.TransCountdown.AddComponent<PetSceneTimeCountDown>();
            // Gives the countdown its digit pictures and grid. SetPetHatchTimeCountDown later
            // feeds it formatted strings.
            m_sceneCountDown.InitTimeView( m_Scene.PreNumPic, m_Scene.GridCountDown );
        }
        else
            Debug.LogError( "PetScene Awake,PetSceneBehaviour can not be null." );

        //Add MsgProcessor
        NetObserver.AddNetMsgProcessor( (short)GameMsgType.MSG_S2C_Pet_EnterIncubationRoomRes  , OnGetPetEnterIncubationRoomRes    );
        NetObserver.AddNetMsgProcessor( (short)GameMsgType.MSG_S2C_Pet_StartIncubationRes      , OnMsg_GetPetStartIncubationRes      );
        
        // Inventory refreshes can change the egg count, so this handler refreshes the begin button
        // while idle.
        NetObserver.AddNetMsgProcessor( (short)GameMsgType.MSG_S2C_RefreshItem                 , OnMsg_RefreshItem                   );
        NetObserver.AddNetMsgProcessor( (short)GameMsgType.MSG_S2C_Pet_IncubationSpeedUpRes    , OnMsg_GetPetSpeedUpIncubationRes    );
        NetObserver.AddNetMsgProcessor( (short)GameMsgType.MSG_S2C_Pet_OpenEggRes              , OnMsg_GetPetOpenEggRes              );

        NetObserver.AddNetMsgProcessor( (short)GameMsgType.MSG_S2C_Pet_IncubationRequestRes    , OnMsg_GetPetIncubationRequestRes    );
        NetObserver.AddNetMsgProcessor( (short)GameMsgType.MSG_S2C_Pet_IncubatorLevelUpRes     , OnMsg_LevelUp                       );
    }

    /// <summary>
    /// Coroutine that adds the three guide listeners removed in ClearPetScene. msgBase must be an
    /// enter-room reply, or the cast throws InvalidCastException.
    /// </summary>
    public IEnumerator PlayerEnterScene( bool bNewStyle, GameMsgBase msgBase )
    {
        //Message
        Messenger.AddListener( "PetGuide_FinishGoHatch"     , ShowPetGuide_GoIncubator );
        Messenger.AddListener( "PetGuide_FinishLevelUpWord" , ShowPetGuide_SpeedUp     );
        Messenger.AddListener( "PetGuide_EggShake"          , ShowPetGuide_EggShake    );

        //Hero Style 
        if ( bNewStyle && NewPlayer.MainPlayer != null )
            NewPlayer.MainPlayer.CurrentStyle = PlayerStyleType.World;

        //Init
        GameMsg_S2C_PetEnterIncubationRoomRes res = (GameMsg_S2C_PetEnterIncubationRoomRes)msgBase;
        // Pumps the nested coroutine by hand. Whatever it yields is replaced by null, so each of
        // its steps waits exactly one frame.
        IEnumerator itor = InitIncubation( res );
        while( itor.MoveNext() )
            yield return null;
    }

    /// <summary>
    /// Picks the tip text by remaining time. A target of 0 or one already passed selects the
    /// no-time text; a target 10 seconds ahead leaves 100,000,000 ticks and selects the normal
    /// text. Both branches anchor the arrow on the same dock and advance the same step.
    /// </summary>
    public void ShowPetGuide_SpeedUp()
    {
        long nNow = System.DateTime.Now.Ticks;
        if ( m_nTargetTime == 0L || m_nTargetTime - nNow <= 0L )
        {
            if ( PetGuideData.CheckIsCurrentStepShow( PetGuideData.PetGuideStep.ClickSpeedUp ) )
            {
                //Refresh
                Vector3 tl = m_Scene.UseCamera.WorldToScreenPoint( m_Scene.HatchSpeedUpDockTL.position );
                Vector3 br = m_Scene.UseCamera.WorldToScreenPoint( m_Scene.HatchSpeedUpDockBR.position );

                //Guide
                PetGuideCtrl.AttachPetGuideArrowIn3DScene( SystemTips.GetTipsContent( "PetGuide_ClickSpeedUpNoTime" ),
                                                           m_Scene.HatchSpeedUpDock, GuideArrowDir.T2B,
                                                           tl, br );

                //SetNext
                PetGuideData.SetToNextStep( PetGuideData.PetGuideStep.ClickSpeedUp );
            }
        }
        else
        {
            if ( PetGuideData.CheckIsCurrentStepShow( PetGuideData.PetGuideStep.ClickSpeedUp ) )
            {
                //Refresh
                Vector3 tl = m_Scene.UseCamera.WorldToScreenPoint( m_Scene.HatchSpeedUpDockTL.position );
                Vector3 br = m_Scene.UseCamera.WorldToScreenPoint( m_Scene.HatchSpeedUpDockBR.position );

                //Guide
                PetGuideCtrl.AttachPetGuideArrowIn3DScene( SystemTips.GetTipsContent( "PetGuide_ClickSpeedUp" ),
                                                           m_Scene.HatchSpeedUpDock, GuideArrowDir.T2B,
                                                           tl, br );

                //SetNext
                PetGuideData.SetToNextStep( PetGuideData.PetGuideStep.ClickSpeedUp );
            }
        }
    }

    /// <summary>
    /// Looks up the PetScene on the current scene behaviour's game object instead of using this
    /// instance. It returns silently if the step is not current or any link in that chain is null.
    /// </summary>
    public void ShowPetGuide_GoIncubator()
    {
        //Valid
        if ( !PetGuideData.CheckIsCurrentStepShow( PetGuideData.PetGuideStep.GoIncubator2 ) )
            return;

        if ( CSceneBehaviour.Current == null )
            return;

        //Component
        PetScene scene = CSceneBehaviour.Current.gameObject.GetComponent<PetScene>();
        if ( scene == null )
            return;

        if ( scene.PetSceneBehaviour == null )
            return;

        //Refresh
        Transform tl = scene.PetSceneBehaviour.IncubationDockTL;
        Transform br = scene.PetSceneBehaviour.IncubationDockBR;

        Vector3 tl_sc = scene.PetSceneBehaviour.UseCamera.WorldToScreenPoint( tl.position );
        Vector3 br_sc = scene.PetSceneBehaviour.UseCamera.WorldToScreenPoint( br.position );

        //Guide
        PetGuideCtrl.AttachPetGuideArrowIn3DScene( SystemTips.GetTipsContent( "PetGuide_GoToIncubator2" ),
                                                   scene.PetSceneBehaviour.IncubationDock, GuideArrowDir.T2B,
                                                   tl_sc, br_sc );

        //SetNext
        PetGuideData.SetToNextStep( PetGuideData.PetGuideStep.GoIncubator2 );
    }

    /// <summary>
    /// Shown from InitEggPreview once an egg model is loaded, pointing at the begin-hatch dock.
    /// </summary>
    public void ShowPetGuide_BeginHatch()
    {
        if ( PetGuideData.CheckIsCurrentStepShow( PetGuideData.PetGuideStep.BeginHatch ) )
        {
            //Refresh
            Vector3 tl = m_Scene.UseCamera.WorldToScreenPoint( m_Scene.HatchBtnDockTL.position );
            Vector3 br = m_Scene.UseCamera.WorldToScreenPoint( m_Scene.HatchBtnDockBR.position );

            //Guide
            PetGuideCtrl.AttachPetGuideArrowIn3DScene( SystemTips.GetTipsContent( "PetGuide_BeginHatch" ),
                                                       m_Scene.HatchBtnDock, GuideArrowDir.T2B,
                                                       tl, br );

            //SetNext
            PetGuideData.SetToNextStep( PetGuideData.PetGuideStep.BeginHatch );
        }
    }

    /// <summary>
    /// Points at the shell dock. It is reached when the hatch finishes after a speed-up, or when
    /// speed-up is clicked with no time left.
    /// </summary>
    public void ShowPetGuide_EggShake()
    {
        if ( PetGuideData.CheckIsCurrentStepShow( PetGuideData.PetGuideStep.EggShake ) )
        {
            //Refresh
            Vector3 tl = m_Scene.UseCamera.WorldToScreenPoint( m_Scene.HatchShellDockTL.position );
            Vector3 br = m_Scene.UseCamera.WorldToScreenPoint( m_Scene.HatchShellDockBR.position );

            //Guide
            PetGuideCtrl.AttachPetGuideArrowIn3DScene( SystemTips.GetTipsContent( "PetGuide_EggShake" ),
                                                       m_Scene.HatchShellDock, GuideArrowDir.T2B,
                                                       tl, br );

            //SetNext
            PetGuideData.SetToNextStep( PetGuideData.PetGuideStep.EggShake );
        }
    }

    /// <summary>
    /// HatchPay
    /// </summary>    
    private void SetPetHatchPayIcon()
    {
        // Sets the default gold icon once at Awake. SetPetHatchPayValuePreview later switches the
        // sprite by currency.
        if ( m_Scene == null )
        {
            Debug.LogError( "PetScene SetPetHatchTitles,PetSceneBehaviour can not be null." );
            return;
        }

        if ( m_Scene.PicMoney == null )
        {
            Debug.LogError( "PetScene SetPetHatchTitles,m_Scene.PicMoney can not be null." );
            return;
        }

        m_Scene.PicMoney.atlas = CommonUI.AtlasCommonUIPic;
        m_Scene.PicMoney.spriteName = "jinquan";
        // Sizes the sprite to its source pixels. The layout code below then reads that size from
        // localScale.
        m_Scene.PicMoney.MakePixelPerfect();

        m_Scene.PicMoney.enabled = true;
    }

    /// <summary>
    /// Builds the pay label from the need-pay tip plus the amount, picks the icon by currency, then
    /// centres icon and text as one block. An unknown payType leaves the label without the number
    /// and keeps the previous sprite.
    /// </summary>
    public void SetPetHatchPayValuePreview( byte payType, uint nValue )
    {
        if ( m_Scene == null )
        {
            Debug.LogError( "PetScene SetPetHatchPayValue,PetSceneBehaviour can not be null." );
            return;
        }
        
        m_Scene.TxtPayValue.text = SystemTips.GetTipsContent( "PetScene_NeedPay" );

        switch( (Money_Type)payType )
        {
            case Money_Type.GoldCoin:
                {
                    m_Scene.PicMoney.spriteName = "jinquan";
                    m_Scene.TxtPayValue.text += nValue.ToString();
                }
                break;
            case Money_Type.MB:
                {
                    m_Scene.PicMoney.spriteName = "Mb";
                    m_Scene.TxtPayValue.text += nValue.ToString();
                }
                break;
            case Money_Type.MBbind:
                {
                    m_Scene.PicMoney.spriteName = "Mbpink";
                    m_Scene.TxtPayValue.text += nValue.ToString();
                }
                break;
        }

        m_Scene.PicMoney.MakePixelPerfect();
        
        //Pos
        //PayIconWidth
        float fPayIconWidth = m_Scene.PicMoney.transform.localScale.x;
        
        //TextWidth
        string strPayValue = m_Scene.TxtPayValue.text;
        // Measured width of the full label text times the label's x scale, rounded up to whole
        // pixels.
        int nTextWidth = Mathf.CeilToInt( GlobalValue.s_UIFont.CalculatePrintedSize( strPayValue, false, UIFont.SymbolStyle.None ).x * m_Scene.TxtPayValue.transform.localScale.x );

        //Move
        float fMove = ( fPayIconWidth + nTextWidth ) / 2;
        
        //PayValue.pos.x
        Vector3 payValueLocalPos = m_Scene.TxtPayValue.transform.localPosition;
        payValueLocalPos.x = -( nTextWidth - fMove );
        m_Scene.TxtPayValue.transform.localPosition = payValueLocalPos;
        
        //PayIcon.pos.x
        Vector3 payIconLocalPos = m_Scene.PicMoney.transform.localPosition;
        payIconLocalPos.x = -( nTextWidth - fMove ) - m_Scene.PicMoney.transform.localScale.x / 2;
        m_Scene.PicMoney.transform.localPosition = payIconLocalPos;
    }

    /// <summary>
    /// Shows or hides the pay label and its icon together.
    /// </summary>
    private void EnablePetHatchPayValuePreview( bool isEnable )
    {
        if ( m_Scene == null )
        {
            Debug.LogError( "PetScene EnablePetHatchPayValuePreview,PetSceneBehaviour can not be null." );
            return;
        }

        m_Scene.TxtPayValue.gameObject.SetActive( isEnable );
        m_Scene.PicMoney.gameObject.SetActive( isEnable );
    }

    /// <summary>
    /// HatchTime
    /// </summary>
    private void SetPetHatchTimePreview( int nSecond )
    {
        if ( m_Scene == null )
        {
            Debug.LogError( "PetScene SetPetHatchTimePreview,PetSceneBehaviour can not be null." );
            return;
        }
        
        // Tip text followed by the formatted duration; for example, 3725 seconds shows as 1:02:05.
        m_Scene.TxtTimeValue.text = SystemTips.GetTipsContent( "PetScene_NeedTime" ) + GetTimeStringBySecond( nSecond );
    }    

    private void EnablePetHatchTimePreview( bool isEnable )
    {
        if ( m_Scene == null )
        {
            Debug.LogError( "PetScene EnablePetHatchTimePreview,PetSceneBehaviour can not be null." );
            return;
        }

        m_Scene.TxtTimeValue.gameObject.SetActive( isEnable );
    }

    /// <summary>
    /// Takes a tick count, not seconds; 0 shows as 00:00.
    /// </summary>
    public void SetPetHatchTimeCountDown( long nTick )
    {
        if ( m_Scene == null )
        {
            Debug.LogError( "PetScene SetPetHatchTimeCountDown,PetSceneBehaviour can not be null." );
            return;
        }

        if ( m_sceneCountDown != null )
            m_sceneCountDown.SetTimeStr( GetTimeStringByTicks( nTick ) );
        else
            Debug.LogError( "PetScene EnablePetHatchTimeCountdown,m_sceneCountDown can not be null." );
    }

    public void EnablePetHatchTimeCountdown( bool isEnable )
    {
        if ( m_Scene == null )
        {
            Debug.LogError( "PetScene EnablePetHatchTimeCountdown,PetSceneBehaviour can not be null." );
            return;
        }

        if ( m_sceneCountDown != null )
            m_sceneCountDown.gameObject.SetActive( isEnable );
        else
            Debug.LogError( "PetScene EnablePetHatchTimeCountdown,m_sceneCountDown can not be null." );
    }

    /// <summary>
    /// The FSM owns the effect and only receives the open or close event.
    /// </summary>
    private void EnablePetHatchingEffect( bool isEnable )
    {
        //Open
        if ( isEnable )
        {
            //Play
            m_PlayMaker.SendEvent("OpenHatchingEffect");
        }
        //Close
        else
            m_PlayMaker.SendEvent("CloseHatchingEffect");
    }

    /// <summary>
    /// A tick is 100 ns, so 50,000,000 ticks give a 5-second span.
    /// </summary>
    private string GetTimeStringByTicks( long nTicks )
    {
        TimeSpan timeSpan = new TimeSpan( nTicks );
        return GetTimeString( timeSpan );
    }

    /// <summary>
    /// TimeSpan normalises the seconds, so 90000 becomes 1 day and 1 hour.
    /// </summary>
    private string GetTimeStringBySecond( int nSecond )
    {
        TimeSpan timeSpan = new TimeSpan( 0, 0, nSecond );
        return GetTimeString( timeSpan );
    }

    /// <summary>
    /// Leading zero fields are dropped: days while zero, then hours while days and hours are both
    /// zero. Minutes and seconds always show with two digits. So 1 d 2 h 3 m 4 s gives 1:02:03:04,
    /// 5 h 3 m 4 s gives 5:03:04, and 3 m 4 s gives 03:04.
    /// </summary>
    private string GetTimeString( TimeSpan timeSpan )
    {
        bool isOmit = true;
        string strTimeText = string.Empty;

        if ( !CheckOmit( ref isOmit, timeSpan.Days ) )
        {
            strTimeText += timeSpan.Days.ToString();
            strTimeText += ':';
        }
        
        if ( !CheckOmit( ref isOmit, timeSpan.Hours ) )
        {
            // Hours go unpadded when they lead the string and are padded after a days field, as in
            // 1:00:03:04.
            if ( string.IsNullOrEmpty( strTimeText ) )
                strTimeText += timeSpan.Hours.ToString();
            else
                strTimeText += MakeTimeStrPadLeft( timeSpan.Hours );
            strTimeText += ':';
        }
        
        strTimeText += MakeTimeStrPadLeft( timeSpan.Minutes );
        strTimeText += ':';
        strTimeText += MakeTimeStrPadLeft( timeSpan.Seconds );
        
        return strTimeText;
    }

    /// <summary>
    /// Pads to two digits, so 7 becomes 07; values of 10 or more stay as they are.
    /// </summary>
    private string MakeTimeStrPadLeft( int nValue )
    {
        string str = nValue.ToString();
        str = str.PadLeft( 2, '0' );
        return str;
    }

    /// <summary>
    /// isOmit stays true only while every field passed so far is zero. Once a non-zero field clears
    /// it, every later field returns false and is printed, even if it is zero.
    /// </summary>
    private bool CheckOmit( ref bool isOmit, int nValue )
    {
        if ( isOmit )
        {
            isOmit = ( nValue == 0 );
            return isOmit;
        }
        return false;
    }

    /// <summary>
    /// Hatch Button
    /// </summary>    

    public void SetHatchSpeedUpBtnState( int nState )
    {
        // States set in this class are 0 while counting down, 1 when the hatch is done and 2 when
        // idle. The variable is written before the event so the FSM reads the new value; if the
        // variable is missing, the event still fires with the old one.
        FsmInt isEnable = m_PlayMaker.FsmVariables.FindFsmInt( "isSpeedUpBtnEnable" );
        if ( isEnable != null )
            isEnable.Value = nState;

        m_PlayMaker.SendEvent("SetHatchSpeedUpBtnState");
    }

    /// <summary>
    /// States set in this class are 0 when idle with eggs, 1 while incubating and 2 when idle with
    /// no eggs.
    /// </summary>
    public void SetHatchBeginBtnState( int nState )
    {
        FsmInt hatchState = m_PlayMaker.FsmVariables.FindFsmInt( "nHatchBeginBtnState" );
        if ( hatchState != null )
            hatchState.Value = nState;

        m_PlayMaker.SendEvent("SetHatchBeginBtnState");
    }

    /// <summary>
    /// Passed false at max level, which the FSM uses for the level-up button.
    /// </summary>
    public void SetHatchLevelUpBtnState( bool isCanHatch )
    {
        FsmBool isEnable = m_PlayMaker.FsmVariables.FindFsmBool( "isCanHatch" );
        if( isEnable != null )
            isEnable.Value = isCanHatch;

        m_PlayMaker.SendEvent( "SetHatchLevelUpBtnState" );
    }

    /// <summary>
    /// Writes the "lv. n" label, then maps the level to one of three model tiers for the FSM.
    /// </summary>
    public void SetHatchLevelModel( int nLevel )
    {
        //Lv Text
        if ( m_Scene == null )
        {
            Debug.LogError( "PetScene SetHatchLevelModel,PetSceneBehaviour can not be null." );
            return;
        }

        if ( m_Scene.TxtIncubatorLevel != null )
            m_Scene.TxtIncubatorLevel.text = "lv. " + nLevel;
        else
            Debug.LogError( "PetScene SetHatchLevelModel,m_Scene.TxtIncubatorLevel can not be null." );

        //Model
        FsmInt hatchLevel = m_PlayMaker.FsmVariables.FindFsmInt( "nHatchLevel" );
        if ( hatchLevel != null )
        {
            int nLv = 0;
            // Levels 1 to 2 give tier 0 and 3 to 4 give tier 1; every other value, including 0 and
            // anything above 4, gives tier 2.
            if ( nLevel >= 1 && nLevel <=2 )
                nLv = 0;
            else
            if ( nLevel >= 3 && nLevel <= 4 )
                nLv = 1;
            else
                nLv = 2;

            hatchLevel.Value = nLv;
        }

        m_PlayMaker.SendEvent("SetHatchLevelModel");
    }

    /// <summary>
    /// Called by the IsIncubating setter, so the heartbeat background follows each change of
    /// incubation state.
    /// </summary>
    public void SetHasPetInHatch( bool isHatching )
    {
        FsmBool isShow = m_PlayMaker.FsmVariables.FindFsmBool( "isShowHeartBeat" );
        if ( isShow != null )
            isShow.Value = isHatching;
        
        m_PlayMaker.SendEvent( "EnableHeartBeatBackground" );
    }

    /// <summary>
    /// An idle incubator with no eggs offers the mall first; declining still opens the hatch
    /// window.
    /// </summary>
    public void OnClickHatch()
    {
        if ( !m_isIncubating && PetData.PetEggCount == 0 )
        {
            TipsBoxControl.ShowYesNoTipsBox( SystemTips.GetTipsContent( "Pet_NoEggChooseMallOrIncubator" ), 
                                             SystemTips.GetTipsContent( "Pet_TipsYes" ),
                                             TipBoxClickYes, 
                                             TipBoxClickNo );                                            
        }
        else
            OpenUIWnd( UIFlag.UI_PetHatchEgg );
    }

    private void TipBoxClickYes()
    {
        OpenUIWnd( UIFlag.UI_PetMall );
    }

    private void TipBoxClickNo()
    {
        OpenUIWnd( UIFlag.UI_PetHatchEgg );
    }

    public void OnClickSkill()
    {
        OpenUIWnd( UIFlag.UI_PetSkillTraining );
    }

    public void OnClickMall()
    {
        OpenUIWnd( UIFlag.UI_PetMall );
    }

    public void OnClickQuality()
    {
        OpenUIWnd( UIFlag.UI_PetImproveQuality );
    }

    public void OnClickUpgrade()
    {
        OpenUIWnd( UIFlag.UI_PetUpgrade );
    }

    public void OnClickFeeding()
    {
        OpenUIWnd( UIFlag.UI_PetFeeding );
    }

    public void OnClickPetSystem()
    {
        OpenUIWnd( UIFlag.UI_PetSystem );
    }

    //Call By PlayMaker SendMessages
    public void FinishAnimationPetSystem()
    {
        // Runs after the open animation. The window itself is shown here, not in OpenUIWnd. The
        // other FinishAnimation methods do the same for their own windows.
        UIMgr.ShowUISync( UIFlag.UI_PetSystem, null );
    }

    //Call By PlayMaker SendMessages
    public void FinishAnimationHatch()
    {
        UIMgr.ShowUISync( UIFlag.UI_PetHatchEgg, null );
    }

    //Call By PlayMaker SendMessages
    public void FinishAnimationSkill()
    {
        UIMgr.ShowUISync( UIFlag.UI_PetSkillTraining, null );
    }

    //Call By PlayMaker SendMessages
    public void FinishAnimationMall()
    {
        UIMgr.ShowUISync( UIFlag.UI_PetMall, null );
    }
    
    //Call By PlayMaker SendMessages
    public void FinishAnimationQuality()
    {
        UIMgr.ShowUISync( UIFlag.UI_PetImproveQuality, null );
    }

    //Call By PlayMaker SendMessages
    public void FinishAnimationUpgrade()
    {
        UIMgr.ShowUISync( UIFlag.UI_PetUpgrade, null );
    }

    //Call By PlayMaker SendMessages
    public void FinishAnimationFeeding()
    {
        UIMgr.ShowUISync( UIFlag.UI_PetFeeding, null );
    }

    //Call By PlayMaker SendMessages
    public void FinishReturnRoom()
    {
        // Shows the room UI, which OpenUIWnd closes when a window opens.
        UIMgr.ShowUISync( UIFlag.UI_PetRoom, null );
    }

    public void OpenHatchShell()
    {
        m_PlayMaker.SendEvent( "OpenHatchShell" );
    }

    public void CloseHatchShell()
    {
        m_PlayMaker.SendEvent( "CloseHatchShell" );
    }

    /// <summary>
    /// The same event fires for both directions; the isHatchOpen value decides whether the shell
    /// ends open or closed.
    /// </summary>
    public void SetHatchShellOpenOrClose( bool isOpen )
    {
        FsmBool isOpenOrClose = m_PlayMaker.FsmVariables.FindFsmBool( "isHatchOpen" );
        if( isOpenOrClose != null )
            isOpenOrClose.Value = isOpen;

        m_PlayMaker.SendEvent( "SetHatchShellClose" );
    }

    /// <summary>
    /// Incubator
    /// </summary>    
    public void OnClickHatchSpeedUp()
    {
        // Only acts while incubating. A non-zero remaining time prices the speed-up; zero means
        // the hatch is done, so it shows the shake guide instead.
        if( m_isIncubating )
        {
            if( m_nLastTime != 0 )
            {
                //Spend
                string strSpendMoney = string.Empty;
                // During the shake guide step the price is shown as 0.
                if ( PetGuideData.m_curStep == PetGuideData.PetGuideStep.EggShake )
                    strSpendMoney = SwitchPayStringByType( m_curEggInfo.m_nSpeedupMoneyType, 0 );
                else
                {
                    long dlt = m_nTargetTime - System.DateTime.Now.Ticks;
                    TimeSpan ts = new TimeSpan( dlt );
                    // Whole minutes left, with seconds dropped. A remaining time of 1 h 30 m 45 s
                    // gives 90 minutes, so the price is 90 times the per-minute count; under one
                    // minute left gives 0.
                    int nSpendTime = ts.Days * 1440 + ts.Hours * 60 + ts.Minutes;
                    strSpendMoney = SwitchPayStringByType( m_curEggInfo.m_nSpeedupMoneyType, m_curEggInfo.m_nSpeedupMoneyCount * (uint)nSpendTime );
                }
                
                //Tips
                TipsBoxControl.ShowYesNoTipsBox( SystemTips.GetTipsContent( "Pet_PayHatchSpeedUp", string.Empty, strSpendMoney ),
                                                 TipsBoxResult_SpeedUpYes, null );
                
                //Close Guide
                PetGuideCtrl.DettachPetGuideArrow();
            }
            else
                ShowPetGuide_EggShake();
        }
    }

    /// <summary>
    /// Needs a previewed egg, and does nothing while incubating. The server request is sent only
    /// after the player confirms.
    /// </summary>
    public void OnClickHatchBeginHatch()
    {
        //Valid
        if ( m_curEggInfo == null )
            return;

        if ( !m_isIncubating )
        {
            // Eggs that need a higher incubator level are refused here before any price is shown.
            if ( m_curEggInfo.m_nNeedIncubationLevel > m_nIncubatorLevel )
            {
                TipsBoxControl.ShowOKTipsBox( SystemTips.GetTipsContent( "Pet_BeginHatch_LevelLow" ), null );
                return;
            }

            //Spend
            string strSpendMoney = string.Empty;
            // During the speed-up-word guide step the price is shown as 0.
            if ( PetGuideData.m_curStep == PetGuideData.PetGuideStep.SpeedUpWord )
                strSpendMoney = SwitchPayStringByType( m_curEggInfo.m_nHatchMoneyType, 0 );
            else
                strSpendMoney = SwitchPayStringByType( m_curEggInfo.m_nHatchMoneyType, m_curEggInfo.m_nHatchMoneyCount );
            
            //Tips
            TipsBoxControl.ShowYesNoTipsBox( SystemTips.GetTipsContent( "Pet_PayDoHatch", string.Empty, strSpendMoney ),
                                             TipsBoxResult_HatchPetYes, null );
        }
    }

    public void OnClickHatchLevelUp()
    {
        // Stops at the max level, and stops when no level info exists for the current level. That
        // info supplies the currency and the amount.
        if ( m_nIncubatorLevel == PetData.IncubatorMaxLevel )
        {
            TipsBoxControl.ShowOKTipsBox( SystemTips.GetTipsContent( "Pet_HatchLevelUpMaxError" ), null );
            return;
        }

        PetIncubatorLevelInfo levelInfo = PetData.GetPetIncubatorLevelInfoByLevel( m_nIncubatorLevel );
        if ( levelInfo == null )
        {
            TipsBoxControl.ShowOKTipsBox( SystemTips.GetTipsContent( "Pet_HatchLevelUpMaxError" ), null );
            return;
        }

        //Spend
        string strSpendMoney = SwitchPayStringByType( levelInfo.m_nMoneyType, levelInfo.m_nPayValue );

        TipsBoxControl.ShowYesNoTipsBox( SystemTips.GetTipsContent( "Pet_PayIncubationLevelUp", string.Empty, strSpendMoney ),                                          
                                         TipsBoxResult_LevelUpYes, null );
    }

    /// <summary>
    /// Only sends the open request when incubating with no time left, then waits for the open-egg
    /// reply.
    /// </summary>
    public void OnClickOpenEgg()
    {
        if ( m_isIncubating && m_nLastTime == 0L )
        {
            GameMsg_C2S_PetOpenEgg msg = new GameMsg_C2S_PetOpenEgg();
            MainLogic.SendMsg( msg );

            MsgWaitControl.StartWaiting( GameMsgType.MSG_S2C_Pet_OpenEggRes );
        }
    }

    /// <summary>
    /// UI Window
    /// </summary>
    private void OpenUIWnd( UIFlag uiFlag )
    {
        //Play Animation
        string strAniEvent = string.Empty;
        // Maps the window to its FSM open animation; the matching FinishAnimation method then
        // shows the window. A flag not listed sends an empty event name.
        switch ( uiFlag )
        {
            case UIFlag.UI_PetHatchEgg       : strAniEvent = "OpenHatch"; break;
            case UIFlag.UI_PetSkillTraining  : strAniEvent = "OpenSkill"; break;
            case UIFlag.UI_PetMall           : strAniEvent = "OpenMall"; break;
            case UIFlag.UI_PetImproveQuality : strAniEvent = "OpenQuality"; break;
            case UIFlag.UI_PetUpgrade        : strAniEvent = "OpenUpgrade"; break;
            case UIFlag.UI_PetFeeding        : strAniEvent = "OpenFeeding"; break;
            case UIFlag.UI_PetSystem         : strAniEvent = "OpenPetSystem"; break;
        }
        // Also plays the title tween forward and closes the room window.
        m_PlayMaker.SendEvent( strAniEvent );            

        //Open Title
        if ( m_Scene != null && m_Scene.TweenAllTitle != null )
            m_Scene.TweenAllTitle.Play( true );
        
        //Close RoomUI
        if ( m_PetRoomCtrl != null )
            m_PetRoomCtrl.CloseUIWnd();
    }

    /// <summary>
    /// Plays the close animation and the title tween in reverse. It does not reopen the room UI.
    /// </summary>
    public void CloseUIWnd( UIFlag uiFlag )
    {
        //Play Animation
        string strAniEvent = string.Empty;
        switch( uiFlag )
        {
            case UIFlag.UI_PetHatchEgg       : strAniEvent = "CloseHatch"; break;
            case UIFlag.UI_PetSkillTraining  : strAniEvent = "CloseSkill"; break;
            case UIFlag.UI_PetMall           : strAniEvent = "CloseMall"; break;
            case UIFlag.UI_PetImproveQuality : strAniEvent = "CloseQuality"; break;
            case UIFlag.UI_PetUpgrade        : strAniEvent = "CloseUpgrade"; break;
            case UIFlag.UI_PetFeeding        : strAniEvent = "CloseFeeding"; break;
            case UIFlag.UI_PetSystem         : strAniEvent = "ClosePetSystem"; break;
        }
        m_PlayMaker.SendEvent( strAniEvent );
        
        //Close Title
        if (m_Scene != null && m_Scene.TweenAllTitle != null)
            m_Scene.TweenAllTitle.Play(false);
    }

    /// <summary>
    /// Loads the level and incubation state from the enter-room reply, then sets the scene up for
    /// an incubating or an idle incubator. The previews are hidden in both cases, since they belong
    /// only to egg selection.
    /// </summary>
    IEnumerator InitIncubation( GameMsg_S2C_PetEnterIncubationRoomRes res )
    {
        IEnumerator itor = null;

        //InitData
        m_nLastTime = res.m_nLastTime;
        m_nIncubatorLevel = res.m_nIncubatorLevel;

        //Level
        SetHatchLevelModel( res.m_nIncubatorLevel );
        // The level-up button is disabled only at the exact max level.
        SetHatchLevelUpBtnState( m_nIncubatorLevel == PetData.IncubatorMaxLevel ? false : true );

        //Is Incubating
        IsIncubating = res.m_isIncubating;
        if ( m_isIncubating )
        {
            //Shell
            SetHatchShellOpenOrClose( false );

            //Egg Model
            m_curEggInfo = PetData.GetEggInfo( res.m_nEggTypeID );
            // If the egg type has no config, no model or timer is set up, but the countdown and
            // effect are still switched on.
            if ( m_curEggInfo != null )
            {
                //EggModel
                itor = CreateEggModel( m_curEggInfo.m_strEggModelName );
                while ( itor.MoveNext() )
                    yield return null;

                //NowTime
                if ( res.m_nLastTime == 0 )
                {
                    //Count Down
                    SetPetHatchTimeCountDown( 0L );

                    //Play
                    PlayEggAnimation();

                    // Zero remaining time means the hatch finished while away: the countdown shows
                    // zero, the egg shakes, and speed-up state 1 is set.
                    SetHatchSpeedUpBtnState( 1 );
                }
                else
                {
                    //Count Down
                    BeginTimer( res.m_nLastTime );

                    // Otherwise the local countdown restarts from the seconds the server reported.
                    SetHatchSpeedUpBtnState( 0 );
                }
            }

            EnablePetHatchTimeCountdown( true );
            EnablePetHatchingEffect( true );
            SetHatchBeginBtnState( 1 );
        }
        else
        {
            //Eggs
            if ( PetData.PetEggCount == 0 )
                SetHatchBeginBtnState( 2 );
            else
                SetHatchBeginBtnState( 0 );

            // An idle incubator keeps its shell open, the speed-up button gets state 2, and the
            // countdown and effect are off.
            SetHatchShellOpenOrClose( true );
            SetHatchSpeedUpBtnState( 2 );

            EnablePetHatchTimeCountdown( false );
            EnablePetHatchingEffect( false );
        }

        // Selecting an egg later turns these previews back on through InitEggPreview.
        EnablePetHatchTimePreview( false );
        EnablePetHatchPayValuePreview( false );
    }

    /// <summary>
    /// Only logs error codes other than success. The scene itself is rebuilt from this reply in
    /// PlayerEnterScene.
    /// </summary>
    private void OnGetPetEnterIncubationRoomRes( GameMsgBase msg )
    {
        GameMsg_S2C_PetEnterIncubationRoomRes res = (GameMsg_S2C_PetEnterIncubationRoomRes)msg;
        if ( res != null )
        {
            ePetEnterIncubationRoomRes errorType = (ePetEnterIncubationRoomRes)res.m_nErrorCode;
            switch ( errorType )
            {
                case ePetEnterIncubationRoomRes.ePetEnterIncubationRoomRes_Success  : break;
                default: Debug.LogError( "PetScene OnGetPetEnterIncubationRoomRes Error " + res.m_nErrorCode + "  " + (ePetEnterIncubationRoomRes)res.m_nErrorCode ); break;
            }
        }
        else
            Debug.LogError( "GameMsg_S2C_PetEnterIncubationRoomRes is null !!" );
    }
    
    /// <summary>
    /// Success switches from preview to counting down from the egg's full hatch time. Failure
    /// resets to idle and shows a tip chosen by the error code.
    /// </summary>
    private void OnMsg_GetPetStartIncubationRes( GameMsgBase msg )
    {
        GameMsg_S2C_PetStartIncubationRes res = (GameMsg_S2C_PetStartIncubationRes)msg;
        if ( res.m_nErrorCode == 0 )
        {
            if ( m_curEggInfo == null )
            {
                Debug.LogError( "PetScene OnMsg_GetPetStartIncubationRes, Egg Info Can Not Be Null!" );
                return;
            }

            SetHatchBeginBtnState( 1 );

            EnablePetHatchPayValuePreview( false );
            EnablePetHatchTimePreview( false );
            CloseHatchShell();

            SetHatchSpeedUpBtnState( 0 );

            IsIncubating = true;
            // Set to the full hatch time so OnClickHatchSpeedUp prices the speed-up instead of
            // showing the shake guide.
            m_nLastTime = m_curEggInfo.m_nHatchTime;
            BeginTimer( m_curEggInfo.m_nHatchTime );
            EnablePetHatchTimeCountdown( true );
            EnablePetHatchingEffect( true );

            // Broadcasts the speed-up word step and advances the guide past it.
            if ( PetGuideData.CheckIsCurrentStepShow( PetGuideData.PetGuideStep.SpeedUpWord ) )
            {
                Messenger.Broadcast( "PetGuide_SpeedUpWord" );
                PetGuideData.SetToNextStep( PetGuideData.PetGuideStep.SpeedUpWord );
            }
        }
        else
        {
            SetHatchBeginBtnState( 0 );
            IsIncubating = false;
            switch ( (ePetStartIncubationRes)res.m_nErrorCode )
            {
                case ePetStartIncubationRes.ePetStartIncubationRes_Incubating           : TipsBoxControl.ShowOKTipsBox( SystemTips.GetTipsContent( "Pet_BeginHatch_Hatching" ), null ); break;
                // A missing item and a non-egg item show the same tip.
                case ePetStartIncubationRes.ePetStartIncubationRes_NotFoundItem:
                case ePetStartIncubationRes.ePetStartIncubationRes_IsNotEgg             : TipsBoxControl.ShowOKTipsBox( SystemTips.GetTipsContent( "Pet_BeginHatch_NoEgg" ), null ); break;
                case ePetStartIncubationRes.ePetStartIncubationRes_NotEnoughMoney       : TipsBoxControl.ShowOKTipsBox( SystemTips.GetTipsContent( "Pet_BeginHatch_NoMoney" ), null ); break;
                case ePetStartIncubationRes.ePetStartIncubationRes_IncubatorLevelTooLow : TipsBoxControl.ShowOKTipsBox( SystemTips.GetTipsContent( "Pet_BeginHatch_LevelLow" ), null ); break;
                default: Debug.Log( "PetScene OnMsg_GetPetStartIncubationRes,Error = " + (ePetStartIncubationRes)res.m_nErrorCode ); break;
            }                
        }
    }

    /// <summary>
    /// Coroutine run when an egg is chosen. It hides the previews, destroys both models, then loads
    /// the chosen egg's price, time, model and guide. A null eggItem, or an egg without config,
    /// leaves the scene empty with m_curEggInfo null.
    /// </summary>
    public IEnumerator InitEggPreview( CItemBase eggItem )
    {
        IEnumerator itor = null;

        //Reset
        EnablePetHatchPayValuePreview( false );
        EnablePetHatchTimePreview( false );

        //Pet
        itor = DeletePetModel();
        while( itor.MoveNext() )
            yield return null;

        //Egg
        itor = DeleteEggModel();
        while( itor.MoveNext() )
            yield return null;
        
        //Refresh
        m_curEggItem = eggItem;
        if ( m_curEggInfo != null )
            m_curEggInfo = null;
        
        //Load
        if ( eggItem != null )
        {
            // Looks up the egg config by the item's type.
            m_curEggInfo = PetData.GetEggInfo( eggItem.ItemInfo.m_nType );

            //Valid
            if ( m_curEggInfo != null )
            {
                //Pay
                SetPetHatchPayValuePreview( m_curEggInfo.m_nHatchMoneyType, m_curEggInfo.m_nHatchMoneyCount );
                EnablePetHatchPayValuePreview( true );

                //Time
                SetPetHatchTimePreview( (int)m_curEggInfo.m_nHatchTime );
                EnablePetHatchTimePreview( true );

                //Model
                itor = CreateEggModel( m_curEggInfo.m_strEggModelName );
                while ( itor.MoveNext() )
                    yield return null;
                
                //Guide
                ShowPetGuide_BeginHatch();
            }
            else
                Debug.LogError( "PetScene InitEggPreview, No Pet Info" );
        }
    }

    /// <summary>
    /// Builds pet data owned by the main player, creates its logic and physics, then places it
    /// under PetPos. A missing image info is only logged; creation still goes on.
    /// </summary>
    public IEnumerator CreatePetModel( uint petID, string petName, ushort typeID, byte nCurQlt )
    {
        PetImageInfo gtImageInfo = PetData.GetPetImageInfoByTypeID( typeID );
        if ( gtImageInfo == null )
            Debug.Log( "PetScene CreatePetModel, PetImageInfo can not be null. typeID = " + typeID );

        PlayerPet playerPet = new PlayerPet();
        playerPet.m_nPetID = petID;
        playerPet.m_strPetName = petName;
        playerPet.m_nPetType = typeID;
        playerPet.m_nPetQlt = nCurQlt;

        // The owner is the main player's role ID.
        m_petModel = Pet.CreatePetLogic( playerPet, NewPlayer.MainPlayer.RoleAttr.RoleID, false );
        IEnumerator itor = m_petModel.CreatePetPhysics( true, false );
        while ( itor.MoveNext() )
            yield return null;

        // Moves the model and its children onto the Scene_UI layer.
        GlobalFunc.SetLayer( m_petModel.gameObject, GameLayer.Scene_UI, true, GameLayer.NONE );
        
        //Position
        m_petModel.transform.parent = m_Scene.PetPos.transform;
        m_petModel.transform.localPosition = Vector3.zero;
        m_petModel.transform.localEulerAngles = new Vector3( 0, 0, 0 );
        m_petModel.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Destroys the pet over several frames and then forgets it; with no pet this finishes at once.
    /// </summary>
    public IEnumerator DeletePetModel()
    {
        if ( m_petModel != null )
        {
            IEnumerator itor = m_petModel.DestroyPet();
            while( itor.MoveNext() )
                yield return null;

            m_petModel = null;
        }
    }

    

    /// <summary>
    /// Rewinds the egg clip to its start before playing, so each call restarts the shake from the
    /// beginning.
    /// </summary>
    public void PlayEggAnimation()
    {
        //Valid
        if ( m_Scene == null )
        {
            Debug.LogError( "PetScene PlayEggAnimation,m_Scene can not be null." );
            return;
        }
        
        if( m_Scene.PetEggPos == null )
        {
            Debug.LogError( "PetScene PlayEggAnimation,m_Scene.PetEggPos can not be null." );
            return;
        }
        
        Animation anim = m_Scene.PetEggPos.GetComponent<Animation>();
        if ( anim == null )
        {
            Debug.LogError( "PetScene PlayEggAnimation,Egg Animation can not be null." );
            return;
        }

        //Play Egg Animation
        anim[anim.clip.name].time = 0f;
        anim.Play();
    }

    /// <summary>
    /// The animation moves PetEggPos, so its position and rotation are reset to zero before
    /// stopping.
    /// </summary>
    public void StopEggAnimation()
    {
        //Valid
        if ( m_Scene == null )
        {
            Debug.LogError( "PetScene PlayEggAnimation,m_Scene can not be null." );
            return;
        }
        
        if( m_Scene.PetEggPos == null )
        {
            Debug.LogError( "PetScene PlayEggAnimation,m_Scene.PetEggPos can not be null." );
            return;
        }
        
        Animation anim = m_Scene.PetEggPos.GetComponent<Animation>();
        if ( anim == null )
        {
            Debug.LogError( "PetScene PlayEggAnimation,Egg Animation can not be null." );
            return;
        }
        
        //Stop Egg Animation
        m_Scene.PetEggPos.localPosition = Vector3.zero;
        m_Scene.PetEggPos.localEulerAngles = Vector3.zero;
        anim.Stop();
    }

    /// <summary>
    /// Success returns the incubator to idle, refreshes the begin button from the egg count, stops
    /// the shake, clears the egg config and starts the reveal coroutine. Failure only shows a tip
    /// and logs.
    /// </summary>
    public void OnMsg_GetPetOpenEggRes( GameMsgBase msg )
    {
        GameMsg_S2C_PetOpenEggRes res = (GameMsg_S2C_PetOpenEggRes)msg;
        if ( res.m_nErrorCode != 0 )
        {
            //Tips
            TipsBoxControl.ShowOKTipsBox( SystemTips.GetTipsContent( "Pet_PetHatchOpenEggError" ), null );

            //Log
            Debug.Log( "PetScene OnMsg_GetPetOpenEggRes Error = " + (ePetOpenEggRes)res.m_nErrorCode );
            return;
        }

        //Is Incubating
        IsIncubating = false;
        EnablePetHatchTimeCountdown( false );
        EnablePetHatchingEffect( false );

        //Eggs
        if ( PetData.PetEggCount == 0 )
            SetHatchBeginBtnState( 2 );
        else
            SetHatchBeginBtnState( 0 );

        //Animation
        StopEggAnimation();

        //LogicClear
        m_curEggInfo = null;

        //PlayOpenEgg
        StartCoroutine( PlayOpenEgg( res.m_strPetDefaultName, res.m_nPetTypeID ) );
    }

    /// <summary>
    /// Opens the shell, removes the egg model, then creates the pet. The main player's role ID is
    /// used as the pet ID, with quality 1 and the name and type from the reply.
    /// </summary>
    private IEnumerator PlayOpenEgg( string strPetName,  ushort nTypeID )
    {
        IEnumerator itor = null;

        //Open Shell
        OpenHatchShell();

        //Delete Model
        itor = DeleteEggModel();
        while ( itor.MoveNext() )
            yield return null;

        //Create Model
        itor = CreatePetModel( NewPlayer.MainPlayer.RoleAttr.RoleID, strPetName, nTypeID, 1 );
        while ( itor.MoveNext() )
            yield return null;
    }

    /// <summary>
    /// Sends the index of the item chosen in the preview, then waits for the start-incubation
    /// reply.
    /// </summary>
    public void TipsBoxResult_HatchPetYes()
    {
        //Message
        GameMsg_C2S_PetStartIncubation msg = new GameMsg_C2S_PetStartIncubation();
        msg.m_nIndex = m_curEggItem.m_nIndex;
        MainLogic.SendMsg( msg );

        //Wait
        MsgWaitControl.StartWaiting( GameMsgType.MSG_S2C_Pet_StartIncubationRes );
    }

    /// <summary>
    /// Sends the speed-up request with no wait; the result arrives in
    /// OnMsg_GetPetSpeedUpIncubationRes.
    /// </summary>
    public void TipsBoxResult_SpeedUpYes()
    {
        //Message
        GameMsg_C2S_PetIncubationSpeedUp msg = new GameMsg_C2S_PetIncubationSpeedUp();
        MainLogic.SendMsg( msg );
    }

    /// <summary>
    /// Shows the speed-up guide again.
    /// </summary>
    public void TipsBoxResult_SpeedUpNo()
    {
        ShowPetGuide_SpeedUp();
    }

    public void TipsBoxResult_LevelUpYes()
    {
        GameMsg_C2S_PetIncubatorLevelUp msg = new GameMsg_C2S_PetIncubatorLevelUp();
        MainLogic.SendMsg( msg );
    }

    /// <summary>
    /// While incubating the begin button stays at state 1, so only the idle states react to egg
    /// count changes.
    /// </summary>
    private void OnMsg_RefreshItem( GameMsgBase msg )
    {
        if ( !m_isIncubating )
        {
            if ( PetData.PetEggCount == 0 )
                SetHatchBeginBtnState( 2 );
            else
                SetHatchBeginBtnState( 0 );
        }
    }

    /// <summary>
    /// Success sets remaining time to zero, stops the countdown at zero and starts the shake, so
    /// the next click on the egg opens it.
    /// </summary>
    private void OnMsg_GetPetSpeedUpIncubationRes( GameMsgBase msg )
    {
        GameMsg_S2C_PetIncubationSpeedUpRes res = (GameMsg_S2C_PetIncubationSpeedUpRes)msg;
        if ( res.m_nErrorCode == 0 )
        {
            //Tips
            TipsBoxControl.ShowOKTipsBox( SystemTips.GetTipsContent( "Pet_PayHatchSpeedUpSuc" ), null );

            //Btn
            IsIncubating = true;
            m_nLastTime = 0L;
            SetHatchSpeedUpBtnState( 1 );

            //Countdown
            EndTimer();

            //Animation
            PlayEggAnimation();
            ShowPetGuide_EggShake();
        }
        else
        {
            switch( (ePetIncubationSpeedUpRes)res.m_nErrorCode )
            {
                case ePetIncubationSpeedUpRes.ePetIncubationSpeedUpRes_NoEgg         : TipsBoxControl.ShowOKTipsBox( SystemTips.GetTipsContent( "Pet_HatchSpeedUpNoEgg" ), null ); break;
                case ePetIncubationSpeedUpRes.ePetIncubationSpeedUpRes_NotEnoughMoney: TipsBoxControl.ShowOKTipsBox( SystemTips.GetTipsContent( "Pet_HatchSpeedUpNoMoney" ), null ); break;
                default: Debug.Log( "PetScene OnMsg_GetPetSpeedUpIncubationRes Error = " + (ePetIncubationSpeedUpRes)res.m_nErrorCode ); break;
            }
        }
    }

    /// <summary>
    /// Reply to the request sent by OnSelfTimer. If the server does not report the hatch finished,
    /// the scene is left unchanged.
    /// </summary>
    private void OnMsg_GetPetIncubationRequestRes( GameMsgBase msg )
    {
        GameMsg_S2C_PetIncubationRequestRes res = (GameMsg_S2C_PetIncubationRequestRes)msg;
        if ( res.m_isFinished )
        {
            //Btn
            SetHatchSpeedUpBtnState( 1 );

            //Animation
            PlayEggAnimation();
        }
    }

    /// <summary>
    /// Success raises the local level by one, refreshes the label and model tier, and disables the
    /// button once the max level is reached.
    /// </summary>
    private void OnMsg_LevelUp( GameMsgBase msg )
    {
        GameMsg_S2C_PetIncubatorLevelUpRes res = (GameMsg_S2C_PetIncubatorLevelUpRes)msg;
        if ( res.m_nErrorCode != 0 )
        {
            switch( (ePetIncubatorLevelUpRes)res.m_nErrorCode )
            {
                case ePetIncubatorLevelUpRes.ePetIncubatorLevelUpRes_MaxLevel       : TipsBoxControl.ShowOKTipsBox( SystemTips.GetTipsContent( "Pet_HatchLevelUpMaxError" ), null ); break;
                case ePetIncubatorLevelUpRes.ePetIncubatorLevelUpRes_NotEnoughMoney : TipsBoxControl.ShowOKTipsBox( SystemTips.GetTipsContent( "Pet_HatchLevelUpNoMoney" ), null ); break;
                default: Debug.LogError( "PetScene OnMsg_LevelUp,GetError = " + (ePetIncubatorLevelUpRes)res.m_nErrorCode ); break;
            }
        }
        else
        {
            TipsBoxControl.ShowOKTipsBox( SystemTips.GetTipsContent("Pet_PayIncubationLevelUpSuc"), null );

            //Refresh
            ++m_nIncubatorLevel;

            SetHatchLevelModel( m_nIncubatorLevel );
            SetHatchLevelUpBtnState( m_nIncubatorLevel == PetData.IncubatorMaxLevel ? false : true );
        }
    }

    /// <summary>
    /// Turns a currency type and amount into tip text; an unknown type gives an empty string.
    /// </summary>
    private string SwitchPayStringByType( byte nPayType, uint nPayValue )
    {
        string strMoney = string.Empty;
        switch( (Money_Type)nPayType )
        {
            case Money_Type.GoldCoin: strMoney = SystemTips.GetTipsContent( "Goods_Pay_Show_Glod", string.Empty, nPayValue.ToString() ); break;
            case Money_Type.MB      : strMoney = SystemTips.GetTipsContent( "Goods_Pay_Show_MB", string.Empty, nPayValue.ToString() ); break;
            case Money_Type.MBbind  : strMoney = SystemTips.GetTipsContent( "Goods_Pay_Show_MBbind", string.Empty, nPayValue.ToString() ); break;
        }
        return strMoney;
    }

    /// <summary>
    /// CountDown
    /// </summary>
    private void BeginTimer( uint nTimeLen )
    {        
        // Converts seconds to ticks and adds them to the local clock; for example, 600 seconds
        // adds 6,000,000,000 ticks.
        TimeSpan timeSpan = new TimeSpan( 0, 0, (int)nTimeLen );
        m_nTargetTime = System.DateTime.Now.Ticks + timeSpan.Ticks;
        m_hasTimer = true;
    }

    /// <summary>
    /// Stops the per-frame check and shows zero.
    /// </summary>
    private void EndTimer()
    {
        m_hasTimer = false;
        SetPetHatchTimeCountDown( 0L );
    }

    /// <summary>
    /// Egg Model
    /// </summary>
    public IEnumerator CreateEggModel( string modelName )
    {
        // Removes any earlier egg first, so at most one egg model exists at a time. The new model
        // copies this object's layer and is placed under PetEggPos.
        IEnumerator itor = DeleteEggModel();
        while ( itor.MoveNext() )
            yield return null;

        m_petEggModel = PetEgg.CreatePetEggLogic( modelName, false );
        m_petEggModel.gameObject.layer = gameObject.layer;
        
        itor = m_petEggModel.CreatePetEggPhysics( modelName );
        while ( itor.MoveNext() )
            yield return null;
        
        //Position
        m_petEggModel.transform.parent = m_Scene.PetEggPos.transform;
        m_petEggModel.transform.localPosition = Vector3.zero;
        m_petEggModel.transform.localEulerAngles = Vector3.zero;
        m_petEggModel.transform.localScale = Vector3.one;
    }

    public IEnumerator DeleteEggModel()
    {
        if ( m_petEggModel != null )
        {
            IEnumerator itor = m_petEggModel.DestroyPetEgg();
            while ( itor.MoveNext() )
                yield return null;

            m_petEggModel = null;
        }
    }

    /// <summary>
    /// Removes the listeners added in PlayerEnterScene, then destroys whichever models exist. The
    /// egg test uses Unity's object-to-bool check.
    /// </summary>
    public IEnumerator ClearPetScene()
    {
        Messenger.RemoveListener( "PetGuide_FinishGoHatch"     , ShowPetGuide_GoIncubator );
        Messenger.RemoveListener( "PetGuide_FinishLevelUpWord" , ShowPetGuide_SpeedUp );
        Messenger.RemoveListener( "PetGuide_EggShake"          , ShowPetGuide_EggShake );

        IEnumerator itor = null;

        if ( m_petModel != null )
        {
            itor = m_petModel.DestroyPet();
            while ( itor.MoveNext() )
                yield return null;
        }
        
        if( m_petEggModel )
        {
            itor = m_petEggModel.DestroyPetEgg();
            while ( itor.MoveNext() )
                yield return null;
        }
    }

    /// <summary>
    /// Self Method
    /// </summary>
    private void OnSelfTimer()
    {
        // Runs every frame while the timer is on. When the clock passes the target it shows zero,
        // sends one incubation request, and clears the flag so no further request goes out. Before
        // that it shows the remaining ticks, e.g. 50,000,000 as 00:05.
        if ( !m_hasTimer )
            return;

        long nCurTicks = System.DateTime.Now.Ticks;
        if ( nCurTicks >= m_nTargetTime )
        {
            //Countdown
            SetPetHatchTimeCountDown( 0L );
            
            //Call
            GameMsg_C2S_Pet_IncubationRequest msg = new GameMsg_C2S_Pet_IncubationRequest();
            MainLogic.SendMsg( msg );

            //Refresh
            m_nLastTime = 0L;
            m_hasTimer = false;
        }
        else
            SetPetHatchTimeCountDown( m_nTargetTime - nCurTicks );
    }
    
    #endregion

    //System Callback
    #region Unity

    private void Update()
    {
        // Drives the countdown check once per frame.
        OnSelfTimer();
    }

    #endregion
}

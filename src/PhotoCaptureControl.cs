/*
 * Runs a persistent photo button panel that other screens dock at a transform of their own to take
 * screenshots and share them. The attach methods record the dock, callbacks and share flag. A
 * click or AutoPhoto starts a capture through CaptureData, or through RoleCompoundData in role
 * mode; its start and end callbacks show the logo and blocking overlay, may move the panel out of
 * the shot, and call the caller's callbacks. The capture result is kept until the capture effect
 * animation ends, when OnAniEnd opens the community sharing UI with it.
 */
using PrideLor.Client.Common;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.SystemSetting;

public class PhotoCaptureControl : NetMonoBehaviour
{
    #region Data

    public delegate void StartPhotoCallback();
    public delegate void FinishPhotoCallback();
    public delegate void ButtonClickCallback(object obj);

    #endregion

    #region Panel

    [SerializeField]
    private Transform m_PhotoCapturePanel = null;
    [SerializeField]
    private UISprite m_GameLogo = null;
    [SerializeField]
    private GameObject m_Blocking = null;
    [SerializeField]
    private UIImageButton m_PhotoIcon = null;
    [SerializeField]
    private GameObject m_ShareContent = null;
    [SerializeField]
    private UILabel m_LabelMbind = null;
    [SerializeField]
    private Animation m_CaptureEffect = null;
    [SerializeField]
    private GameObject m_AniCamera = null;

    #endregion

    /// <summary>
    /// When set, the panel is moved back to its original position for the capture and returned to
    /// m_AttachDock afterwards.
    /// </summary>
    private bool m_NeedHideUI = false;
    private Transform m_AttachDock = null;

    private StartPhotoCallback m_StartCB = null;
    private FinishPhotoCallback m_FinishCB = null;

    /// <summary>
    /// One-shot click callback: it and its parameter are cleared after the first photo button
    /// click.
    /// </summary>
    private ButtonClickCallback m_ButtonCB = null;
    private object m_ButtonCBParam = null;

    //特殊处理
    private RoleCompoundData m_RoleCompoundData = null;

    private PrideLor.Client.Common.ShareUIFlag m_ShareUIFlag;

    /// <summary>
    /// Result of the last finished capture, handed to the sharing UI when the effect animation
    /// ends. It stays null until a capture has finished.
    /// </summary>
    private CaptureDataBase m_TempCaptureData = null;

    private CaptureType m_CaptureType = CaptureType.NORMAL;
    public enum CaptureType
    {
        NORMAL,
        ROLECompound,
    }



    #region Mono

    void Awake()
    {
        s_PhotoCapture = this;
        DontDestroyOnLoad(this.gameObject);

        this.m_GameLogo.gameObject.SetActive(false);
        this.m_Blocking.gameObject.SetActive(false);

        GlobalFunc.SetFont(this.gameObject);

        // World position the panel returns to when it is detached or hidden for a capture.
        mOriPosition = m_PhotoCapturePanel.position;
        m_AniCamera.SetActive(false);
    }

    void Start()
    {
        // On this platform type the logo is swapped for a sprite from another atlas.
        if (GlobalValue.s_Platform == Platform_Type.KUGOU)
        {
            m_GameLogo.atlas           = CommonUI.AtlasTexture4;
            m_GameLogo.spriteName      = "logo_jietu_1";
            GlobalFunc.SpriteScale(CommonUI.AtlasTexture4, "logo_jietu_1");
        }

        // Both messages only refresh the share reward display.
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_CAN_SOCIALSHARE_FIRST, OnSocialShare);
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_SOCIAL_SHARE, OnSocialShare);
        AddNoticer();
    }

    private void AddNoticer()
    {
        // The noticer the effect's object holds (GetComponent would answer a blank on a stand-in object).
        CAniEventNoticer[] noticers = m_CaptureEffect.gameObject.GetComponents<CAniEventNoticer>();
        CAniEventNoticer animEventScrpStep1 = noticers.Length > 0 ? noticers[0] : null;
        // The noticer is added only when absent, so the end event is not registered twice on the
        // effect object.
        if (animEventScrpStep1 == null)
        {
            animEventScrpStep1 = m_CaptureEffect.gameObject.AddComponent<CAniEventNoticer>();
            animEventScrpStep1.Bind(m_CaptureEffect, base.gameObject);

            AnimationEvent noticeEvent = new AnimationEvent();
            // The event fires at the clip's last moment and calls OnAniEnd on this object through
            // the noticer.
            noticeEvent.time = m_CaptureEffect.clip.length;
            noticeEvent.functionName = "OnAniEnd";
            animEventScrpStep1.AddAniEvent(m_CaptureEffect.clip.name, noticeEvent);
        }
    }

    private void OnAniEnd(AnimationEvent e)
    {
        m_AniCamera.SetActive(false);
        UIMgr.ShowUISync(UIFlag.UI_CommunitySharing, m_TempCaptureData);
    }

    private void OnSocialShare(GameMsgBase msg)
    {
        ShowMBind();
    }

    private void ShowMBind()
    {
        // The share content shows only when the share function switch is on and sharing is allowed
        // for ShareUIFlag.None. The label shows the bound reward as +N.
        bool tIsShareOpen = SystemManager.SysMgr.GetFunctionState(PrideLor.Client.Common.FunctionSwitch.Share)
                            && ShareData.GetShareState(PrideLor.Client.Common.ShareUIFlag.None);
        m_ShareContent.SetActive(tIsShareOpen);
        m_LabelMbind.text = "+" + SystemManager.SysMgr.m_nSocialShareRewardBindMCoin.ToString();
    }

    public override void OnDestroyEx()
    {
        s_PhotoCapture = null;
    }

    #endregion

    #region public Method

    /// <summary>
    /// Every static entry except ShowPhotoEffect uses the instance directly, so Awake must have run
    /// first.
    /// </summary>
    public static void AttachPhotoCapture(Transform parentNode, bool hideUI,
           StartPhotoCallback startCB, FinishPhotoCallback finishCB,
           ButtonClickCallback buttonCB, object buttonCBParam, ShareUIFlag shareUIFlag)
    {
        s_PhotoCapture.m_ButtonCB = buttonCB;
        s_PhotoCapture.m_ButtonCBParam = buttonCBParam;
        PhotoCaptureControl.AttachPhotoCapture(parentNode, hideUI, startCB, finishCB, shareUIFlag);
    }

    public static void AttachPhotoCapture(Transform parentNode)
    {
        AttachPhotoCapture(parentNode, false);
    }

    public static void AttachPhotoCapture(Transform parentNode, bool hideUI)
    {
        AttachPhotoCapture(parentNode, hideUI, null, null, ShareUIFlag.None);
    }

    public static void AttachPhotoCapture(Transform parentNode, bool hideUI, 
        StartPhotoCallback startCB, FinishPhotoCallback finishCB, ShareUIFlag shareUIFlag = 0)
    {
        // The share flag is stamped onto the capture data in OnStartPhotoCallback.
        s_PhotoCapture.m_ShareUIFlag = shareUIFlag;
        s_PhotoCapture.Attach(parentNode, hideUI, startCB, finishCB);
    }

    public static void DettachPhotoCapture()
    {
        s_PhotoCapture.Dettach();
    }

    /// <summary>
    /// 专门用于换装拍照ROLE特例
    /// </summary>
    public static void AttachPhotoCaptureCamera(Transform parentNode, 
        Camera showCamera, Vector3 roleCamTopLeft, Vector3 roleCamBottomRight,
        StartPhotoCallback startCB, FinishPhotoCallback finishCB,ShareUIFlag shareUIFlag,string aniName = "")
    {
        s_PhotoCapture.AttachCaptureCamera(parentNode, showCamera,
            roleCamTopLeft, roleCamBottomRight, startCB, finishCB, aniName);
        // Set after attaching; the order does not matter because the flag is read only when a
        // capture starts.
        s_PhotoCapture.m_ShareUIFlag = shareUIFlag;
    }

    public static void AutoPhoto()
    {
        // Automatic captures always use CaptureData, whatever mode the last attach chose.
        s_PhotoCapture.OnAutoPhoto(UIFlag.None);
    }



    public static void AutoPhoto(UIFlag nextToUI)
    {
        s_PhotoCapture.OnAutoPhoto(nextToUI);
    }


    public static void SetPhotoIcon(string spriteName)
    {
        s_PhotoCapture._SetPhotoIcon(spriteName);
    }

    public static void ShowPhotoEffect()
    {
        if (s_PhotoCapture != null)
        {
            s_PhotoCapture._ShowCaptureEffect();
        }
    }
    #endregion


    #region private Method

    private void Attach(Transform trans, bool hideUI,
        StartPhotoCallback startCB, FinishPhotoCallback finishCB)
    {
        // Extra share data from an earlier capture is cleared on every attach.
        ShareData.ExData = string.Empty;
        m_CaptureType = CaptureType.NORMAL;
        m_PhotoCapturePanel.position = trans.position;
        m_NeedHideUI = hideUI;
        m_AttachDock = trans;
        m_StartCB = startCB;
        m_FinishCB = finishCB;
        ShowMBind();
    }

    private Vector3 mOriPosition = Vector3.zero;
    private void Dettach()
    {
        // The callbacks and the dock are dropped, while the one-shot click callback and the
        // capture mode are kept.
        m_PhotoCapturePanel.position = mOriPosition;
        m_NeedHideUI = false;
        m_AttachDock = null;
        m_StartCB = null;
        m_FinishCB = null;
    }

    private void AttachCaptureCamera(Transform trans, Camera showCamera,
        Vector3 roleCamTopLeft, Vector3 roleCamBottomRight,
        StartPhotoCallback startCB, FinishPhotoCallback finishCB,string aniName)
    {
        ShareData.ExData = string.Empty;
        // Role mode keeps its own capture helper, built fresh on each attach. The hide-UI flag and
        // the dock are not changed here.
        m_CaptureType = CaptureType.ROLECompound;
        m_PhotoCapturePanel.position = trans.position;
        m_RoleCompoundData = new RoleCompoundData();
        m_RoleCompoundData.Init(showCamera, roleCamTopLeft, roleCamBottomRight,aniName);
        m_StartCB = startCB;
        m_FinishCB = finishCB;
        ShowMBind();
    }

    void OnClickPhotoBtn()
    {
        // Role mode with no helper takes no photo, but the click callback and the broadcast below
        // still run.
        if (m_CaptureType == CaptureType.NORMAL)
        {
            CaptureData.CaptureImage(OnStartPhotoCallback, OnEndPhotoCallback, UIFlag.None);
        }
        else if (m_RoleCompoundData != null)
        {
            m_RoleCompoundData.CaptureImage(OnStartPhotoCallback, OnEndPhotoCallback);
        }

        if (m_ButtonCB != null)
        {
            m_ButtonCB(m_ButtonCBParam);
            m_ButtonCB = null;
            m_ButtonCBParam = null;
        }
        // Sent whether or not anything listens.
        PrideLor.Client.Common.Messenger.Messenger<uint>.Broadcast("QuestFunction", 16u, PrideLor.Client.Common.Messenger.MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void OnAutoPhoto(UIFlag nextToUI)
    {
        CaptureData.CaptureImage(OnStartPhotoCallback, OnEndPhotoCallback, nextToUI);
    }

    private void OnEndPhotoCallback(CaptureDataBase data)
    {
        this.m_TempCaptureData = data;
        FinishPhoto();
    }

    private void OnStartPhotoCallback(CaptureDataBase data)
    {
        // The logo and blocking overlay stay up until FinishPhoto.
        this.m_GameLogo.gameObject.SetActive(true);
        this.m_Blocking.gameObject.SetActive(true);

        if (data != null)
        {
            data.m_ShareUI = m_ShareUIFlag;
        }

        if (m_NeedHideUI)
        {
            m_PhotoCapturePanel.position = mOriPosition;
        }
        if (m_StartCB != null)
        {
            m_StartCB();
        }
    }

    private void FinishPhoto()
    {
        this.m_GameLogo.gameObject.SetActive(false);
        this.m_Blocking.gameObject.SetActive(false);

        if (m_NeedHideUI)
        {
            // Re-docks using the dock's current position, so the panel follows a dock that moved
            // during the capture.
            m_PhotoCapturePanel.position = m_AttachDock.position;
        }
        if (m_FinishCB != null)
        {
            m_FinishCB();
        }
    }

    private void _SetPhotoIcon(string spriteName)
    {
        // All three button states use the new sprite. After resizing to pixel-perfect, the
        // collider is refitted to the new size.
        this.m_PhotoIcon.normalSprite = spriteName;
        this.m_PhotoIcon.hoverSprite = spriteName;
        this.m_PhotoIcon.pressedSprite = spriteName;
        this.m_PhotoIcon.target.spriteName = spriteName;
        this.m_PhotoIcon.target.MakePixelPerfect();
        NGUITools.AddWidgetCollider(m_PhotoIcon.gameObject);
    }

    private void _ShowCaptureEffect()
    {
        // OnAniEnd turns the camera off again when the animation finishes.
        this.m_AniCamera.SetActive(true);
        m_CaptureEffect.Play();
    }
    #endregion

    #region public static
    /// <summary>
    /// Singleton set in Awake and cleared in OnDestroyEx.
    /// </summary>
    private static PhotoCaptureControl s_PhotoCapture = null;
    #endregion
}

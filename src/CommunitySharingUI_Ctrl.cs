/*
 * Shows a captured photo, saves it as a PNG and offers share buttons that fade out when the screen
 * is left alone. OnShowWnd takes a CaptureDataBase from the window data, docks the buttons and
 * photo under the anchors chosen for the photo's orientation, scales the photo to the screen,
 * writes the file and reports the outcome with an Android toast. The fade is driven by m_TouchTime
 * and m_NeedHide: Update starts an iTween fade once six seconds pass without touch, while presses
 * and background clicks restore full alpha and restart the countdown. Share handlers pass the
 * saved path and composed text to MainLogic.SharePhoto.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using PrideLor.Client.Common;
using PrideLor.Client.Logic.NewGuide;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.SystemSetting;

public class CommunitySharingUI_Ctrl : UIWnd
{
    //----------------------------外部可编辑属性--------------------------------
    [SerializeField]
    private UITexture m_PhotoTexture = null;
    [SerializeField]
    private Transform m_BtnQzone = null;
    [SerializeField]
    private Transform m_BtnWeChat = null;
    [SerializeField]
    private Transform m_BtnSina = null;
    [SerializeField]
    private Transform m_BtnClose = null;
    [SerializeField]
    private Transform m_Background = null;
    [SerializeField]
    private UIPanel m_BtnPanel = null;
    [SerializeField]
    private GameObject m_goShareArea = null;

    /// <summary>
    /// 分享标签数组
    /// </summary>
    [SerializeField]
    private ShareDock[] m_ShareDock = new ShareDock[4];

    /// <summary>
    /// Reference resolution; AutoSetTextureScale sizes the photo in these units while keeping the
    /// screen's aspect ratio.
    /// </summary>
    [SerializeField]
    private float m_AspectWidth = 800;
    [SerializeField]
    private float m_AspectHeight = 480;

    //----------------------------自动获取的属性--------------------------------
    private CaptureDataBase m_CommunitySharingData;
    
    /// <summary>
    /// Parent path and file name concatenated as they are, so the parent path must end with a
    /// separator; sharing reads this path.
    /// </summary>
    private string m_FilePathTemp = string.Empty;
    /// <summary>
    /// 不触摸隐藏按键的时间
    /// </summary>
    private float m_NoTouchHideTime = 6.0f;

    /// <summary>
    /// 是否需要隐藏
    /// </summary>
    private bool m_NeedHide = false;

    /// <summary>
    /// 最近一次点击屏幕的时间
    /// </summary>
    private float m_TouchTime;

    /// <summary>
    ///  界面元素显示隐藏时使用的Alpha值
    /// </summary>
    private float m_CurPanelAlpha = 1.0f;

    void Update()
    {
        // Uses real time, so the countdown ignores Time.timeScale. The fade always starts at alpha
        // 1 and lasts one second, and clearing m_NeedHide makes it start once per countdown.
        if (m_NeedHide && (m_TouchTime + m_NoTouchHideTime <= Time.realtimeSinceStartup))
        {
            m_NeedHide = false;
            TweenPanel(1.0f, 0.0f, 1.0f);
        }
    }

    private void TweenPanel(float from, float to, float duration)
    {
        // iTween.ValueTo interpolates from "from" to "to" over "time" seconds and calls
        // OnUpdateAlpha on this object each frame with the current value.
        Hashtable hash = new Hashtable();
        hash.Add("time", duration);
        hash.Add("from", from);
        hash.Add("to", to);
        hash.Add("onupdatetarget", this.gameObject);
        hash.Add("onupdate", "OnUpdateAlpha");
        iTween.ValueTo(gameObject, hash);
    }

    private void OnUpdateAlpha(float value)
    {
        m_BtnPanel.alpha = value;
        // Kept so a fade back in starts from wherever an interrupted fade out left the panel.
        m_CurPanelAlpha = value;
    }

    private void OnClickBg()
    {
        ResetTouchTime();
        // Any running fade is stopped first; otherwise the fade out and this fade in would both
        // drive the alpha.
        iTween.Stop(gameObject);
        TweenPanel(m_CurPanelAlpha, 1.0f, 0.5f);
    }

    private void ResetTouchTime()
    {
        m_TouchTime = Time.realtimeSinceStartup;
        m_NeedHide = true;
    }

    void Start()
    {
        GlobalFunc.SetFont(gameObject);

        // All four buttons, close included, share one press handler that only affects the fade
        // timer.
        UIEventListener.Get(m_BtnQzone.gameObject).onPress = OnPressBtn;
        UIEventListener.Get(m_BtnWeChat.gameObject).onPress = OnPressBtn;
        UIEventListener.Get(m_BtnSina.gameObject).onPress = OnPressBtn;
        UIEventListener.Get(m_BtnClose.gameObject).onPress = OnPressBtn;
    }

    private void OnPressBtn(GameObject go, bool pressed)
    {
        // Holding a button cancels the pending fade and brings the panel back; releasing it starts
        // a new six-second countdown.
        if (pressed)
        {
            m_NeedHide = false;
            TweenPanel(m_CurPanelAlpha, 1.0f, 0.5f);
        }
        else
        {
            ResetTouchTime();
        }
    }

    public override void OnShowWnd(WndData wndData)
    {
        if (wndData != null && wndData.ExData != null)
        {
            // Direct cast: ExData of any other type throws InvalidCastException.
            m_CommunitySharingData = (CaptureDataBase)wndData.ExData;
            // Docking runs before AutoSetTextureScale because assigning a parent keeps world scale
            // by rewriting localScale; setting the scale afterwards lets the computed value stand.
            InitBtnPosition();

            if (m_CommunitySharingData.m_Texture != null)
            {
                m_PhotoTexture.gameObject.SetActive(true);
                m_PhotoTexture.mainTexture = m_CommunitySharingData.m_Texture;
                AutoSetTextureScale();

                // Trilinear filtering, anisotropy 4 and clamping are set only when the texture is
                // a Texture2D, and they change the texture object itself.
                if (m_PhotoTexture.mainTexture is Texture2D)
                {
                    Texture2D tex = (Texture2D)m_PhotoTexture.mainTexture;
                    tex.filterMode = FilterMode.Trilinear;
                    tex.anisoLevel = 4;
                    tex.wrapMode = TextureWrapMode.Clamp;
                }
            }
            else
            {
                m_PhotoTexture.gameObject.SetActive(false);
            }
            m_FilePathTemp = m_CommunitySharingData.m_AbsoluteParentPath + m_CommunitySharingData.m_FileName;
            // Any exception in this block, including a null texture reaching EncodeToPNG, is
            // caught and reported with the failure toast instead of the success toast.
            try
            {
                if (!Directory.Exists(m_CommunitySharingData.m_AbsoluteParentPath))
                {
                    Directory.CreateDirectory(m_CommunitySharingData.m_AbsoluteParentPath);
                }
                File.WriteAllBytes(m_FilePathTemp, m_CommunitySharingData.m_Texture.EncodeToPNG());

                using (AndroidJavaClass jc1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo1 = jc1.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jo1.Call("showToast", SystemTips.GetTipsContent("CapturePhoto_Tip_Suc", string.Empty, m_CommunitySharingData.m_AbsoluteParentPath));
                    }
                }
            }
            catch (Exception ex)
            {
                using (AndroidJavaClass jc1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo1 = jc1.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jo1.Call("showToast", SystemTips.GetTipsContent("CapturePhoto_Tip_Fail"));
                    }
                }
                Debug.LogWarning("Save screenShot image failed." + ex);
            }

            // With sharing switched off, the three share buttons and their background are hidden
            // and the close button stays; the dictionary indexer throws if the Share key is
            // absent.
            if (!SystemManager.SysMgr.m_functionSwitchDic[(ushort)FunctionSwitch.Share])
            {
                m_BtnQzone.gameObject.SetActive(false);
                m_BtnSina.gameObject.SetActive(false);
                m_BtnWeChat.gameObject.SetActive(false);
                m_Background.gameObject.SetActive(false);
            }
            // HideForIos hides the whole share area, whatever the Share switch says.
            if (SystemManager.SysMgr.GetFunctionState(FunctionSwitch.HideForIos))
            {
                m_goShareArea.SetActive(false);
            }
        }

        // Runs even without window data; m_bReadyShow is set last, after the fade timer is armed.
        ShowNewGuideArrow();
        ResetTouchTime();
        m_bReadyShow = true;
    }

    private void AutoSetTextureScale()
    {
        Vector3 scale = Vector3.one;
        // Example: a 1280x720 screen gives 1.6 against 1.5, so height is pinned at 480 and width
        // becomes 1280*480/720 = 853.3; a 1024x768 screen gives 1.28 against 1.6, so width is
        // pinned at 800 and height becomes 600.
        float widthNormlize = Screen.width / m_AspectWidth;
        float heightNormlize = Screen.height / m_AspectHeight;
        if (widthNormlize < heightNormlize)
        {
            scale.x = m_AspectWidth;
            scale.y = Screen.height * scale.x / Screen.width;
        }
        else
        {
            scale.y = m_AspectHeight;
            scale.x = Screen.width * scale.y / Screen.height;
        }

        m_PhotoTexture.transform.localScale = scale;

        if (m_CommunitySharingData != null && (m_CommunitySharingData.GetOrientation() == CaptureDataBase.TextureOrientation.DownVertical || m_CommunitySharingData.GetOrientation() == CaptureDataBase.TextureOrientation.UpVertical))
        {
            // For both vertical orientations the x and y scales are swapped.
            m_PhotoTexture.transform.localScale = new Vector3(scale.y, scale.x, 1);
        }
    }

    private void InitBtnPosition()
    {
        if (m_CommunitySharingData != null)
        {
            // The orientation enum value indexes m_ShareDock directly; an index past the array or
            // a null entry leaves every element where it was.
            int index = (int)m_CommunitySharingData.GetOrientation();
            if (index < m_ShareDock.Length && m_ShareDock[index] != null)
            {
                ShareDock dockItem = m_ShareDock[index];

                Dock(m_BtnQzone, dockItem.m_DockQzone);
                Dock(m_BtnWeChat, dockItem.m_DockWeChat);
                Dock(m_BtnSina, dockItem.m_DockSina);
                Dock(m_BtnClose, dockItem.m_DockClose);
                Dock(m_PhotoTexture.transform, dockItem.m_DockPhotoTexture);
                Dock(m_Background, dockItem.m_DockBg);
            }
        }
    }

    private void Dock(Transform child, Transform parent)
    {
        // Assigning parent keeps world scale, so only local position and rotation are reset to the
        // anchor and local scale is left to the caller.
        child.parent = parent;
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.Euler(0, 0, 0);
    }

    public override void OnHideWnd()
    {
        if (m_CommunitySharingData != null)
        {
            // The image is released on hide, before the guide arrow is removed and the base window
            // logic runs.
            m_CommunitySharingData.ReleaseImage();
        }
        HideNewGuideArrow();
        base.OnHideWnd();
    }

    private void OnCloseClickEvent()
    {
        // With no next window set this one just hides; otherwise the next window is shown
        // synchronously and this window's id is passed with it.
        if (m_CommunitySharingData.m_NextShowUI == UIFlag.None)
        {
            UIMgr.HideUI(UIID);
        }
        else
        {
            UIMgr.ShowUISync(m_CommunitySharingData.m_NextShowUI, null, UIID);
        }
    }

    private void OnQzoneClick()
    {
        SharePhotoClick(SharePlatform.WeChat);
    }

    private void OnSinaClick()
    {
        SharePhotoClick(SharePlatform.SinaWeibo);
    }

    private void OnWechatClick()
    {
        SharePhotoClick(SharePlatform.WeChat);
    }

    private void SharePhotoClick(SharePlatform platform)
    {
        if (m_CommunitySharingData != null)
        {
            // Platform and share flag go to SharePhoto as their integer values in string form; the
            // window hides afterwards whether or not there was data.
            string shareContent = GetShareContent(m_CommunitySharingData.m_ShareUI, platform);
            MainLogic.SharePhoto(m_FilePathTemp, shareContent, ((int)(platform)).ToString(), ((int)(m_CommunitySharingData.m_ShareUI)).ToString());
        }
        else
        {
            Debug.LogWarning("Share photo failed.The photo data is null.");
        }
        UIMgr.HideUI(UIID);
    }

    private string GetShareContent(ShareUIFlag flag, SharePlatform platform)
    {
        // Starts from SystemManager's social share text, replaced by the factory's content when
        // the flag has one; the platform suffix is appended in both cases.
        string content = SystemManager.SysMgr.m_strSocialShareText;
        IShareContent shareContent = ShareContentFactory.GetShareContent(flag);
        if (shareContent != null)
        {
            content = shareContent.GetContent();
        }
        content += ShareContentMgr.GetContent(platform);
        return content;
    }

    private void ShowNewGuideArrow()
    {
        // The arrow appears only in guide quest state 4 at the GuidePhoto step; HideNewGuideArrow
        // checks the same condition, so attach and detach stay paired.
        if (NewGuideData.m_GuideQuestState == 4 && NeedShowGuide())
        {
            int index = (int)m_CommunitySharingData.GetOrientation();
            if (index < m_ShareDock.Length && m_ShareDock[index] != null)
            {
                m_NeedHide = false;
                // Attaches to the close button's guide dock for the current orientation, pointing
                // left to right.
                Transform closeBtnDock = m_ShareDock[(int)m_CommunitySharingData.GetOrientation()].m_NewGuideCloseDock;
                GuideArrowControl.AttachGuideArrow(closeBtnDock, GuideArrowDir.L2R);
            }
        }
    }

    private void HideNewGuideArrow()
    {
        if (NewGuideData.m_GuideQuestState == 4 && NeedShowGuide())
        {
            GuideArrowControl.DettachGuideArrow();
            PrideLor.Client.Common.Messenger.Messenger.Broadcast("NewGuide_ShowGuideArrow_StudioClose");
        }
    }

    private bool NeedShowGuide()
    {
        return NewGuideData.m_CurrentGuideStep == NewGuideStep.GuidePhoto;
    }

    /// <summary>
    /// One anchor set per photo orientation, filled in the inspector; m_ShareDock is indexed by the
    /// orientation value.
    /// </summary>
    [System.Serializable]
    private class ShareDock
    {
        [SerializeField]
        public Transform m_DockQzone;

        [SerializeField]
        public Transform m_DockWeChat;

        [SerializeField]
        public Transform m_DockSina;

        [SerializeField]
        public Transform m_DockClose;

        [SerializeField]
        public Transform m_DockPhotoTexture;

        [SerializeField]
        public Transform m_NewGuideCloseDock;

        [SerializeField]
        public GuideArrowDir m_GuideArrowDir;

        [SerializeField]
        public Transform m_DockBg;

    }
}

/*
 * Provides four UI helpers that survive scene loads: a speech bubble, a depth-clearing camera, a
 * yes/no message box and a guide arrow. The bubble, the message box and the arrow each keep their
 * live instance in a static field. That field is set in Awake and cleared in OnDestroy, and static
 * methods forward to it. Attaching moves the bubble or arrow under a caller's transform and
 * configures it; detaching moves it back under its controller, resets it and hides it. The message
 * box stores caller callbacks, runs the matching one when a button handler fires, then clears them
 * all and hides itself.
 */
using UnityEngine;
using PrideLor.Client.Logic.NewGuide;

/// <summary>
/// 气泡提示
/// </summary>
public class BubbleTipsControl : MonoBehaviour
{
    [SerializeField]
    private Transform m_BubbleTips;

    [SerializeField]
    private PlayMakerFSM m_BubbleFSM;

    [SerializeField]
    private Transform m_BubbleBegin;

    [SerializeField]
    private Transform m_BubbleEnd;

    [SerializeField]
    private UILabel m_BubbleText;

    /// <summary>
    /// Latest awakened instance; AttachBubble and DettachBubble call straight through it, so a
    /// BubbleTipsControl must exist before they are used.
    /// </summary>
    private static BubbleTipsControl s_BubbleTips;

    private void Awake()
    {
        s_BubbleTips = this;
        GameObject.DontDestroyOnLoad(this.gameObject);
        GlobalFunc.SetFont(this.gameObject);
        // The bubble starts hidden; only Attach shows it.
        m_BubbleTips.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        s_BubbleTips = null;
    }

    public static void AttachBubble(Transform parentNode, Vector3 bubbleLocal, BubblePos bubblePos, string bubbleTips)
    {
        s_BubbleTips.Attach(parentNode, bubbleLocal, bubblePos, bubbleTips);
    }

    public static void DettachBubble()
    {
        s_BubbleTips.Dettach();
    }
    private void Attach(Transform parentNode, Vector3 bubbleLocal, BubblePos bubblePos, string strTips)
    {
        m_BubbleTips.gameObject.SetActive(true);
        m_BubbleTips.parent = parentNode;
        m_BubbleTips.localPosition = bubbleLocal;
        // Scale is reset because assigning parent keeps world scale, which would otherwise leave
        // an arbitrary local scale under the new node.
        m_BubbleTips.localScale = Vector3.one;

        // The end offset comes from the corner. TL gives (-70, 90), TR gives (70, 90) and BL gives
        // (-70, -90). Any other value, including BR, gives (70, -90).
        float x = (bubblePos == BubblePos.TL || bubblePos == BubblePos.BL) ? -70f : 70f;
        float y = (bubblePos == BubblePos.TL || bubblePos == BubblePos.TR) ? 90f : -90f;
        // Positions and text are all set before the movepaopao event is sent, so the state machine
        // starts from the new layout.
        m_BubbleBegin.localPosition = Vector3.zero;
        m_BubbleEnd.localPosition = new Vector3(x, y, 0f);
        m_BubbleText.text = strTips;
        m_BubbleFSM.SendEvent("movepaopao");
    }

    private void Dettach()
    {
        // Acts only when the bubble is parented elsewhere, so a repeated detach does nothing and
        // the bubble stays hidden under this controller.
        if (m_BubbleTips.parent != transform)
        {
            m_BubbleTips.parent = transform;
            m_BubbleTips.localPosition = Vector3.zero;

            m_BubbleBegin.localPosition = Vector3.zero;
            m_BubbleEnd.localPosition = Vector3.zero;
            m_BubbleText.text = string.Empty;

            m_BubbleTips.gameObject.SetActive(false);
        }
    }
}

[RequireComponent(typeof(Camera))]
public class CameraClearExtend : MonoBehaviour
{
    private void Awake()
    {
        GameObject.DontDestroyOnLoad(this.gameObject);
    }

    private void OnPostRender()
    {
        // Clears only the depth buffer (clearDepth true, clearColor false) after this camera
        // renders, so cameras drawn later are not depth-tested against its geometry; the colour
        // argument matters only when colour is cleared.
        GL.Clear(true, false, Color.black);
    }
}

/// <summary>
/// 游戏退出系统
/// </summary>
public class GameExitControl : MonoBehaviour
{
    [SerializeField]
    private GameObject m_YesBtns;

    [SerializeField]
    private GameObject m_YesNoBtns;

    [SerializeField]
    private UILabel m_TipsLabel;

    public delegate void GameExitCB();

    /// <summary>
    /// Callbacks for the current box. Each Show call clears all three first, and each button
    /// handler clears them after running, so a bound callback fires at most once per box.
    /// </summary>
    public GameExitCB m_YesCB = null;
    public GameExitCB m_NoCB = null;
    public GameExitCB m_CancelCB = null;

    private static GameExitControl m_Instance = null;

    /// <summary>
    /// Two-button variant: m_CancelCB stays null after HandleTipsCB, so the cancel handler only
    /// closes the box. Does nothing when no instance exists.
    /// </summary>
    public static void ShowYesNoBox(string strTip, GameExitCB yesCallback, GameExitCB noCallback)
    {
        if (m_Instance != null)
        {
            m_Instance.HandleTipsCB();
            m_Instance.m_HideObject.SetActive(true);
            m_Instance.m_YesNoBtns.SetActive(true);
            m_Instance.m_YesBtns.SetActive(false);
            m_Instance.m_TipsLabel.text = strTip;
            m_Instance.m_YesCB = yesCallback;
            m_Instance.m_NoCB = noCallback;
        }
    }

    public static void ShowYesBox(string strTip)
    {
        ShowYesBox(strTip, null);
    }

    /// <summary>
    /// Single-button variant: the same callback is bound to both yes and cancel, so closing by
    /// either path runs it.
    /// </summary>
    public static void ShowYesBox(string strTip, GameExitCB yesCallback)
    {
        if (m_Instance != null)
        {
            m_Instance.HandleTipsCB();
            m_Instance.m_HideObject.SetActive(true);
            m_Instance.m_YesBtns.SetActive(true);
            m_Instance.m_YesNoBtns.SetActive(false);
            m_Instance.m_TipsLabel.text = strTip;
            m_Instance.m_YesCB = yesCallback;
            m_Instance.m_CancelCB = yesCallback;
        }
    }

    private void Awake()
    {
        m_Instance = this;
        GameObject.DontDestroyOnLoad(this.gameObject);
    }

    private void Start()
    {
        GlobalFunc.SetFont(this.gameObject);
        // A Show call that runs before Start is hidden again here.
        m_HideObject.SetActive(false);
    }

    private void OnDestroy()
    {
        m_Instance = null;
    }

    /// <summary>
    /// All four button handlers follow the same order: run the bound callback if any, then clear
    /// every callback and hide the box. OnSureClickEvent and OnYesClickEvent both use m_YesCB.
    /// </summary>
    private void OnCancelClickEvent()
    {
        if (m_CancelCB != null)
        {
            m_CancelCB();
        }
        HandleTipsCB();
        m_HideObject.SetActive(false);
    }

    private void OnYesClickEvent()
    {
        if (m_YesCB != null)
        {
            m_YesCB();
        }
        HandleTipsCB();
        m_HideObject.SetActive(false);
    }

    private void OnSureClickEvent()
    {
        if (m_YesCB != null)
        {
            m_YesCB();
        }
        HandleTipsCB();
        m_HideObject.SetActive(false);
    }

    private void OnNoClickEvent()
    {
        if (m_NoCB != null)
        {
            m_NoCB();
        }
        HandleTipsCB();
        m_HideObject.SetActive(false);
    }

    private void HandleTipsCB()
    {
        m_YesCB = null;
        m_NoCB = null;
        m_CancelCB = null;
    }

    /// <summary>
    /// Root of the whole box, activated by both Show variants and deactivated by every click
    /// handler.
    /// </summary>
    [SerializeField]
    private GameObject m_HideObject;
}

/// <summary>
/// 引导箭头与文字控制器
/// </summary>
public class GuideArrowControl : MonoBehaviour
{
    [SerializeField]
    private Transform m_ArrowTrans;

    [SerializeField]
    private UISprite m_ArrowSpriteLR;

    [SerializeField]
    private UISprite m_ArrowSpriteTtoB;

    [SerializeField]
    private UISprite m_ArrowSpriteBtoT;

    [SerializeField]
    private TweenPosition m_ArrowTween;

    [SerializeField]
    private TweenPosition m_LabelTween;

    [SerializeField]
    private UILabel m_LabelTips;

    /// <summary>
    /// Live instance; every static entry point checks it for null and does nothing without it.
    /// </summary>
    private static GuideArrowControl s_GuideArrow = null;

    private void Awake()
    {
        s_GuideArrow = this;
        GameObject.DontDestroyOnLoad(this.gameObject);
        GlobalFunc.SetFont(this.gameObject);
        m_ArrowTrans.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        s_GuideArrow = null;
    }

    /// <summary>
    /// Overloads without screen corners pass Vector3.zero for both, and overloads without a layer
    /// use GameLayer.UI; all of them end in Attach.
    /// </summary>
    public static void AttachGuideArrow(Transform arrowNode, GuideArrowDir arrowDir,
        Vector3 screenTL, Vector3 screenBR, GameLayer arrowLayer)
    {
        if (s_GuideArrow != null)
        {
            s_GuideArrow.Attach(arrowNode, arrowDir, screenTL, screenBR, arrowLayer);
        }
    }

    public static void AttachGuideArrow(Transform arrowNode, GuideArrowDir arrowDir,
        Vector3 screenTL, Vector3 screenBR)
    {
        if (s_GuideArrow != null)
        {
            s_GuideArrow.Attach(arrowNode, arrowDir, screenTL, screenBR, GameLayer.UI);
        }
    }

    public static void AttachGuideArrow(Transform arrowNode, GuideArrowDir arrowDir, GameLayer arrowLayer)
    {
        if (s_GuideArrow != null)
        {
            s_GuideArrow.Attach(arrowNode, arrowDir, Vector3.zero, Vector3.zero, arrowLayer);
        }
    }

    public static void AttachGuideArrow(Transform arrowNode, GuideArrowDir arrowDir)
    {
        if (s_GuideArrow != null)
        {
            s_GuideArrow.Attach(arrowNode, arrowDir, Vector3.zero, Vector3.zero, GameLayer.UI);
        }
    }

    public static void DettachGuideArrow()
    {
        if (s_GuideArrow != null)
        {
            s_GuideArrow.Dettach();
        }
    }

    private void Attach(Transform arrowNode, GuideArrowDir arrowDir, Vector3 screenTL, Vector3 screenBR, GameLayer arrowLayer)
    {
        m_ArrowTrans.gameObject.SetActive(true);
        m_ArrowTrans.parent = arrowNode;
        // The arrow sits on the target node, offset -10 along local z, with identity rotation and
        // unit scale after reparenting.
        m_ArrowTrans.localPosition = new Vector3(0f, 0f, -10f);
        m_ArrowTrans.localRotation = Quaternion.Euler(0f, 0f, 0f);
        m_ArrowTrans.localScale = Vector3.one;
        // Each direction enables exactly one sprite and sets both tween targets to a 20-unit
        // offset along its axis. A value matching no branch leaves sprites, tweens and label as
        // the previous call set them.
        if (arrowDir == GuideArrowDir.L2R)
        {
            m_ArrowSpriteLR.gameObject.SetActive(true);
            m_ArrowSpriteTtoB.gameObject.SetActive(false);
            m_ArrowSpriteBtoT.gameObject.SetActive(false);
            // L2R and R2L share the horizontal sprite. L2R turns the tween object 180 degrees
            // about Y to mirror it and puts the label at x = 30, the opposite side from R2L's -30.
            m_ArrowTween.transform.localRotation = Quaternion.Euler(0f, -180f, 0f);
            m_ArrowTween.to = new Vector3(-20f, 0f, 0f);
            m_LabelTween.to = new Vector3(-20f, 0f, 0f);

            Vector3 labelPos = m_LabelTips.transform.localPosition;
            labelPos.x = 30f;
            m_LabelTips.transform.localPosition = labelPos;
        }
        else if (arrowDir == GuideArrowDir.R2L)
        {
            m_ArrowSpriteLR.gameObject.SetActive(true);
            m_ArrowSpriteTtoB.gameObject.SetActive(false);
            m_ArrowSpriteBtoT.gameObject.SetActive(false);
            m_ArrowTween.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            m_ArrowTween.to = new Vector3(20f, 0f, 0f);
            m_LabelTween.to = new Vector3(20f, 0f, 0f);

            Vector3 labelPos = m_LabelTips.transform.localPosition;
            labelPos.x = -30f;
            m_LabelTips.transform.localPosition = labelPos;
        }
        else if (arrowDir == GuideArrowDir.T2B)
        {
            m_ArrowSpriteLR.gameObject.SetActive(false);
            m_ArrowSpriteTtoB.gameObject.SetActive(true);
            m_ArrowSpriteBtoT.gameObject.SetActive(false);
            m_ArrowTween.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            m_ArrowTween.to = new Vector3(0f, 20f, 0);
            m_LabelTween.to = new Vector3(0f, 20f, 0);
            // Both vertical directions keep the label at x = -30, the same as R2L.
            Vector3 labelPos = m_LabelTips.transform.localPosition;
            labelPos.x = -30f;
            m_LabelTips.transform.localPosition = labelPos;
        }
        else if (arrowDir == GuideArrowDir.B2T)
        {
            m_ArrowSpriteLR.gameObject.SetActive(false);
            m_ArrowSpriteTtoB.gameObject.SetActive(false);
            m_ArrowSpriteBtoT.gameObject.SetActive(true);
            m_ArrowTween.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            m_ArrowTween.to = new Vector3(0f, -20f, 0);
            m_LabelTween.to = new Vector3(0f, -20f, 0);
            Vector3 labelPos = m_LabelTips.transform.localPosition;
            labelPos.x = -30f;
            m_LabelTips.transform.localPosition = labelPos;
        }
        // The tweens are reset after their targets change, so playback starts from the beginning
        // with the new offsets.
        m_ArrowTween.Reset();
        m_LabelTween.Reset();

        // With the global guide flag set, GuideBlockControl receives the screen corners, and calls
        // made without corners hand it two zero vectors. Otherwise any block is hidden.
        if (NewGuideData.m_GuideBlocking)
        {
            GuideBlockControl.ShowBlock(screenTL, screenBR);
        }
        else
        {
            GuideBlockControl.HideBlock();
        }

        // Dettach restores GameLayer.UI, so the layer set here lasts only until the arrow is
        // detached.
        GlobalFunc.SetLayer(m_ArrowTrans.gameObject, arrowLayer);
    }

    private void Dettach()
    {
        // The arrow is reset only when it is parented elsewhere, but the block is hidden on every
        // call.
        if (m_ArrowTrans.parent != transform)
        {
            m_ArrowTrans.parent = transform;
            m_ArrowTrans.localPosition = Vector3.zero;
            m_ArrowTrans.localRotation = Quaternion.Euler(0f, 0f, 0f);
            m_ArrowTrans.localScale = Vector3.one;
            GlobalFunc.SetLayer(m_ArrowTrans.gameObject, GameLayer.UI);
            m_ArrowTrans.gameObject.SetActive(false);
        }
        GuideBlockControl.HideBlock();
    }
}

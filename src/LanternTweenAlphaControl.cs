/*
 * Fades its own GameObject's alpha from 1 to 0 over 0.3 seconds and calls back a receiver given by
 * the caller. It also registers itself with the current scene's LanternScene under its configured
 * LanternTweenAlphaType. The TweenAlpha is created on the first fade and reused after that.
 * Enabling, disabling and ResetTweenAlpha all reset it and turn it off, so no partial fade carries
 * over. Registration is tried in Start and again on every Update until LanternScene accepts it,
 * and OnDestroy deregisters by type.
 */
using UnityEngine;

/// <summary>
/// Desc: lantern特效渐变Icon控制脚本
/// </summary>
public class LanternTweenAlphaControl : MonoBehaviour
{
    #region Param fields
    //Metadata defined variables
    [SerializeField]
    LanternTweenAlphaType m_TweenAlphaType = LanternTweenAlphaType.None;
    /// <summary>
    /// Becomes true only when RegisterTweenAlphaControl returns true, which ends the retries in
    /// Update.
    /// </summary>
    bool m_bHasRegister = false;
    #endregion

    #region Functions

    /// <summary>
    /// Stays null until the first DoAlphaFadeOut call.
    /// </summary>
    TweenAlpha m_TweenAlpha = null;
    public LanternTweenAlphaType TweenAlphaType
    { get { return m_TweenAlphaType; } }
    /// <summary>
    /// The receiver and callback name are written on every call, so only the latest caller is told
    /// when the fade finishes.
    /// </summary>
    public void DoAlphaFadeOut(GameObject eventReceiver, string funcName)
    {
        if (m_TweenAlpha == null)
        {
            m_TweenAlpha = TweenAlpha.Begin(this.gameObject, 0.3f, 0.0f);
            // Begin starts from the current alpha, so from is forced to 1 to make each fade start
            // fully opaque.
            m_TweenAlpha.from = 1.0f;
            m_TweenAlpha.eventReceiver = eventReceiver;
            m_TweenAlpha.callWhenFinished = funcName;
        }
        else
        {
            m_TweenAlpha.from = 1.0f;
            m_TweenAlpha.to = 0.0f;
            m_TweenAlpha.eventReceiver = eventReceiver;
            m_TweenAlpha.callWhenFinished = funcName;
            // Replays forward with from and to set again, because the reset in OnEnable or
            // OnDisable may have left the tween in another state.
            m_TweenAlpha.Play(true);
        }
    }
    public void ResetTweenAlpha()
    {
        // Runs only on an active object. An inactive one is reset by OnEnable when it comes back.
        if (this.gameObject.activeSelf && m_TweenAlpha != null)
        {
            m_TweenAlpha.Reset();
            m_TweenAlpha.enabled = false;
        }
    }

    //在出现时执行一次TweenAlpha的重置，防止续用上一次的一些属性造成残影
    void OnEnable()
    {
        if (m_TweenAlpha != null)
        {
            m_TweenAlpha.Reset();
            m_TweenAlpha.enabled = false;
        }
    }
    // 在消失时执行一次TweenAlpha的重置，防止残影和一些特殊光源的高亮残影残留
    void OnDisable()
    {
        if (m_TweenAlpha != null)
        {
            m_TweenAlpha.Reset();
            m_TweenAlpha.enabled = false;
        }
    }
    void OnDestroy()
    {
        DeregisterTweenAlphaControlToScene();
    }

    void Start()
    {
        RegisterTweenAlphaControlToScene();
    }

    void Update()
    {
        // Start时未注册成功则在此重试
        if (!m_bHasRegister)
        {
            RegisterTweenAlphaControlToScene();
        }
    }
    void RegisterTweenAlphaControlToScene()
    {
        if (CSceneBehaviour.Current != null)
        {
            LanternScene lanternScene = CSceneBehaviour.Current.GetComponent<LanternScene>();
            if (lanternScene != null)
            {
                m_bHasRegister = lanternScene.RegisterTweenAlphaControl(this);
            }
        }
    }
    void DeregisterTweenAlphaControlToScene()
    {
        if (CSceneBehaviour.Current != null)
        {
            LanternScene lanternScene = CSceneBehaviour.Current.GetComponent<LanternScene>();
            if (lanternScene != null)
            {
                // Passes only the type, not this instance.
                lanternScene.DeregisterTweenAlphaControl(m_TweenAlphaType);
            }
        }
    }
    #endregion Functions
}

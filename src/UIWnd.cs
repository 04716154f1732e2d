using UnityEngine;
using PrideLor.Client.Common.Messenger;

/// <summary>
/// Base of every window that UIMgr shows. UIMgr sets UIID when it creates the window, then calls
/// OnShowWnd and OnHideWnd as the window is shown and hidden, and OnDestroyWnd before it is destroyed.
/// </summary>
public class UIWnd : NetMonoBehaviour
{
    private UIFlag m_UIID = UIFlag.None;
    private Callback m_HideWndHandler = null;

    /// <summary>
    /// Set by a window once its textures and labels have loaded (by the base OnShowWnd for a window
    /// that loads nothing first); UIMgr.ShowUIAsync ends then.
    /// </summary>
    protected bool m_bReadyShow = false;

    public bool ReadyShow
    {
        get { return m_bReadyShow; }
        set { m_bReadyShow = value; }
    }

    public UIFlag UIID
    {
        get { return m_UIID; }
        set { m_UIID = value; }
    }

    private void Awake()
    {
        OnAwake();
    }

    public virtual void OnAwake() { }

    /// <summary>
    /// Shows the window. Overrides set their fields from wndData before calling the base.
    /// </summary>
    public virtual void OnShowWnd(WndData wndData)
    {
        m_bReadyShow = true;
        gameObject.SetActive(true);
    }

    public virtual void OnHideWnd()
    {
        if (m_HideWndHandler != null)
        {
            m_HideWndHandler();
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A part of the window that must know when the window hides.
    /// </summary>
    public void AddHideWndHanlder(Callback handler)
    {
        m_HideWndHandler += handler;
    }

    public virtual void OnDestroyWnd() { }

    public override void OnDestroyEx()
    {
        OnDestroyWnd();
        UIMgr.OnWndDestroyed(this);
        base.OnDestroyEx();
    }
}

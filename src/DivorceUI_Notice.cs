/*
 * Keeps one persistent divorce notice button that other code moves and shows through static calls.
 * Awake registers the instance, keeps it across scene loads, records the panel's starting position
 * and hides the notice. The static wrappers do nothing when no instance exists. The panel is shown
 * only while DivorceData reports a divorce state other than None; Notice starts the scale tween
 * and DisNotice stops it.
 */
using UnityEngine;

using PrideLor.Client.Common;
using PrideLor.Client.Network.Divorce;

public class DivorceUI_Notice : MonoBehaviour
{
    [SerializeField] private Transform m_NoticePanel;
    [SerializeField] private TweenScale m_NoticeScale;
    [SerializeField] private UISprite m_NoticeSprite;

    private static DivorceUI_Notice s_DivorceNotice = null;
    private Vector3 mOriPosition = Vector3.zero;

    private void Awake()
    {
        s_DivorceNotice = this;
        DontDestroyOnLoad(gameObject);
        GlobalFunc.SetFont(gameObject);
        // Saved so DettachNotice can return the panel to where it started.
        mOriPosition = m_NoticePanel.position;
        DisNotice();
    }

    private void OnDestroy()
    {
        // Cleared so the static wrappers stop calling into a destroyed instance.
        s_DivorceNotice = null;
    }

    public static void AttachDivorceNotice(Transform trans)
    {
        if (s_DivorceNotice != null)
        {
            s_DivorceNotice.AttachNotice(trans);
        }
    }

    public static void DettachDivorceNotice()
    {
        if (s_DivorceNotice != null)
        {
            s_DivorceNotice.DettachNotice();
        }
    }

    public static void DivorceNotice()
    {
        if (s_DivorceNotice != null)
        {
            s_DivorceNotice.Notice();
        }
    }

    public static void DivorceDisNotice()
    {
        if (s_DivorceNotice != null)
        {
            s_DivorceNotice.DisNotice();
        }
    }

    private void OnClickDivorceBtn()
    {
        UIMgr.ShowUISync(UIFlag.UI_Divorce, false);
    }

    private void AttachNotice(Transform trans)
    {
        // Moves the panel to the given transform's world position, with visibility decided by the
        // current divorce state.
        m_NoticePanel.position = trans.position;
        m_NoticePanel.localScale = new Vector3(0.8f, 0.8f, 1.0f);
        if (DivorceData.m_DivorceState != (int)DivorceState.None)
        {
            m_NoticePanel.gameObject.SetActive(true);
        }
        else
        {
            m_NoticePanel.gameObject.SetActive(false);
        }
    }

    private void DettachNotice()
    {
        m_NoticePanel.position = mOriPosition;
        m_NoticePanel.localScale = new Vector3(0.8f, 0.8f, 1.0f);
    }

    private void Notice()
    {
        if (DivorceData.m_DivorceState != (int)DivorceState.None)
        {
            m_NoticePanel.gameObject.SetActive(true);
            m_NoticePanel.localScale = new Vector3(0.8f, 0.8f, 1.0f);
            m_NoticeSprite.gameObject.SetActive(true);
            m_NoticeScale.enabled = true;
        }
        else
        {
            m_NoticePanel.gameObject.SetActive(false);
        }
    }

    private void DisNotice()
    {
        m_NoticePanel.localScale = new Vector3(0.8f, 0.8f, 1.0f);
        m_NoticeSprite.gameObject.SetActive(false);
        // The panel itself stays active; only the sprite is hidden and the tween stopped.
        m_NoticeScale.enabled = false;
    }
}

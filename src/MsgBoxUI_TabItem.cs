using UnityEngine;

public class MsgBoxUI_TabItem : MonoBehaviour
{
    [SerializeField]
    private UICheckboxExtern m_checkboxEx;          // External UICheckbox control.
    [SerializeField]
    private GameObject m_objNewMsgCount;            // New message count background pic.
    [SerializeField]
    private UILabel m_txtNewMsgCount;               // New message count text.

    public void EnableLight(bool isEnable)
    {
        // The tab highlight follows the checkbox state.
        m_checkboxEx.CheckedInstantly = isEnable;
    }

    /// <summary>
    /// Set new message count to current tab item.
    /// </summary>
    /// <param name="nCount">Single msg tip count or double msg tip count.</param>
    public void SetNewMsgCount(int nCount)
    {
        // Count == 0 means don't have new messages.
        if (nCount == 0)
        {
            // Zero hides the badge. Any other value, negative included, shows the number.
            m_objNewMsgCount.SetActive(false);
        }
        else
        {
            m_txtNewMsgCount.text = nCount.ToString();
            m_objNewMsgCount.SetActive(true);
        }
    }
}

/*
 * Help popup: SetHelp fills in the title and text and resets the scroll panel's position, and the
 * close handler hides it again.
 */
using UnityEngine;

public class PuzzleUI_Help : MonoBehaviour
{
    [SerializeField]
    UILabel m_HelpTitle;

    [SerializeField]
    UILabel m_HelpContent;

    [SerializeField]
    UIDraggablePanel m_Panel;

    #region 公开方法
    public void SetHelp(string title, string content)
    {
        m_HelpTitle.text = title;
        m_HelpContent.text = content;
        m_Panel.ResetPosition();
    }
    #endregion

    #region 响应UI
    void OnClickCloseHelp()
    {
        gameObject.SetActive(false);
    }
    #endregion
}

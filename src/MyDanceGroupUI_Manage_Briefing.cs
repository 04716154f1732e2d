/*
 * Edits the group announcement. InitBriefing loads the stored text and disables the change button.
 * Update keeps a counter of curCharCount / 2 out of 100 and enables the button only while the
 * input differs from the stored announcement. A click sends the text through
 * RequestChangeBriefing.
 */
using UnityEngine;
using PrideLor.Client.Network.DanceGroup;

/// <summary>
/// 更改宣言
/// </summary>
public class MyDanceGroupUI_Manage_Briefing : MonoBehaviour
{
    [SerializeField]
    private MyDanceGroupUI_Control m_Control;

    [SerializeField]
    private UIInput m_InputBriefing;
    [SerializeField]
    private UILabel m_WordCount;

    [SerializeField]
    private UIImageButton m_ChangeBtn;

    public void InitBriefing()
    {
        m_InputBriefing.text = MyDanceGroupData.m_MyGroupInfo.m_strAnnouncement;
        m_WordCount.text = (m_InputBriefing.curCharCount / 2).ToString() + "/" + 100.ToString();
        m_ChangeBtn.isEnabled = false;
    }

    void Update()
    {
        // This runs only while the input has focus, so the counter and the button state freeze
        // once it loses focus.
        if (m_InputBriefing.selected)
        {
            m_WordCount.text = (m_InputBriefing.curCharCount / 2).ToString() + "/" + 100.ToString();
            if (m_InputBriefing.text.CompareTo(MyDanceGroupData.m_MyGroupInfo.m_strAnnouncement) != 0)
            {
                m_ChangeBtn.isEnabled = true;
            }
            else
            {
                m_ChangeBtn.isEnabled = false;
            }
        }
    }

    private void OnClickChangeBtn()
    {
        m_Control.RequestChangeBriefing(m_InputBriefing.text);
    }
}

/*
 * A single tab of the record view that keeps its page type and labels itself with a localized tip
 * for today, yesterday or the day before. It also points its drag contents at the given panel and
 * sends its button messages to the record control.
 */
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;

public class MyDanceGroupUI_RecordPageItem : MonoBehaviour
{

    [SerializeField]
    protected UILabel m_PageName = null;

    [SerializeField]
    protected UIButtonMessage m_Button = null;

    [SerializeField]
    protected UIDragPanelContents m_DragContent = null;

    /// <summary>
    /// Stays None until SetName is called, and GetPageType returns it as stored.
    /// </summary>
    protected RecordPageType m_pageType = RecordPageType.RecordPageType_None;

    public void SetName(RecordPageType pageType)
    {
        m_pageType = pageType;
        // Any other type, including None, still updates m_pageType but leaves the label text as it
        // was.
        switch (pageType)
        {
            case RecordPageType.RecordPageType_Tod:
                m_PageName.text = SystemTips.GetTipsContent("DanceGroup_Record_Today");
                break;
            case RecordPageType.RecordPageType_Yes:
                m_PageName.text = SystemTips.GetTipsContent("DanceGroup_Record_Yestoday");
                break;
            case RecordPageType.RecordPageType_BefYe:
                m_PageName.text = SystemTips.GetTipsContent("DacneGroup_Recrod_BeforeYestoday");
                break;
            default:
                break;
        }
    }

    public RecordPageType GetPageType()
    {
        return m_pageType;
    }

    public void SetDragPanel(UIDraggablePanel panel)
    {
        m_DragContent.draggablePanel = panel;
    }

    public void SetButtonMessage(MyDanceGroupUI_Record control)
    {
        // Button messages go to the control's GameObject, not to the control component itself.
        m_Button.target = control.gameObject;
    }
}

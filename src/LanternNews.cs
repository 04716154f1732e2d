/*
 * Fills the news popup with the help title and text from LanternData and scrolls it back to the
 * top; the close button only hides it.
 */
using UnityEngine;

public class LanternNews : MonoBehaviour
{
	#region inspector params		
    [SerializeField] private UIDraggablePanel m_DragPanel;
    [SerializeField] private UILabel          m_LabelNewsTitle;
    [SerializeField] private UILabel          m_LabelNewsContent;
	#endregion		
	 			
	#region public func
    public void InitLanternNews()
    {
        m_LabelNewsTitle.text   = LanternData.m_strHelpTitle;
        m_LabelNewsContent.text = LanternData.m_strHelpContent;
        m_DragPanel.ResetPosition();
    }
	#endregion

	 			
	#region inspector event
    private void OnClickCloseBtn()
    {
        this.gameObject.SetActive(false);
    }
    #endregion
}

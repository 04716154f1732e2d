/*
 * A scrollable rules panel: SetRule fills the text, ShowRule resets the scroll position, and the
 * close button hides it.
 */
using UnityEngine;

public class Pet_SkillRule : MonoBehaviour
{
    [SerializeField]
    private UILabel m_LabelRule;
    [SerializeField]
    private UIDraggablePanel m_DragPanel;
    
    public void SetRule(string rule)
    {
        m_LabelRule.text = rule;
    }
    
    public void ShowRule()
    {
        m_DragPanel.ResetPosition();
    }

    void OnClickCloseBtn()
    {
        gameObject.SetActive(false);
    }
}

/*
 * A quest kind tab. The IsEnable setter switches its button message, button tween and checkbox
 * components on or off, swaps the active and disabled pictures and picks the label shadow colour.
 * IsClicked reads and writes the checkbox, and HasMissionFinish toggles a marker picture. The
 * three NewGuide transforms are exposed for other code to read.
 */
using UnityEngine;
using PrideLor.Client.Logic.Quest;

public class Mission_KindNode : Mission_NodeBase
{
    [SerializeField]
    private UIButtonMessage     m_btnMessage;
    [SerializeField]
    private UIButtonTween       m_btnTween;
    [SerializeField]
    private UICheckbox          m_ChechBox;
    [SerializeField]
    private GameObject          m_picDisable;
    [SerializeField]
    private GameObject          m_picActive;
    [SerializeField]
    private GameObject          m_picHasMissionFinish;
    [SerializeField]
    private QuestData.EKindType m_Type  = QuestData.EKindType.MAX;
    [SerializeField]
    private Transform           m_NewGuideRewardTL;
    [SerializeField]
    private Transform           m_NewGuideRewardBR;
    [SerializeField]
    private Transform           m_NewGuideRewardDock;

    [SerializeField]
    private Color[]             m_shadowColor = new Color[2];
    
    private bool                m_isEnable  = true;
    
    public Transform            NewGuideTL
    {
        get { return m_NewGuideRewardTL; }
    }
    public Transform            NewGuideBR
    {
        get { return m_NewGuideRewardBR; }
    }
    public Transform            NewGuideDock
    {
        get { return m_NewGuideRewardDock; }
    }
    public bool                 IsEnable
    {
        get
        {
            return m_isEnable;
        }
        set
        {
            m_isEnable = value;
            if (m_btnMessage != null)
            {
                m_btnMessage.enabled = m_isEnable;
            }
            if (m_btnTween != null)
            {
                m_btnTween.enabled = m_isEnable;
            }
            if (m_ChechBox != null)
            {
                m_ChechBox.enabled = m_isEnable;
            }
            if (m_picActive != null)
            {
                m_picActive.SetActive(m_isEnable);
            }
            if (m_picDisable != null)
            {
                m_picDisable.SetActive(!m_isEnable);
            }

            // Unlike the null-checked components above, this step needs m_txtName assigned and
            // both shadow colour entries present.
            if (m_isEnable)
            {
                m_txtName.effectColor = m_shadowColor[0];
            }
            else
            {
                m_txtName.effectColor = m_shadowColor[1];
            }
        }
    }
    public bool             IsClicked
    {
        get
        {
            return m_ChechBox.isChecked;
        }
        set
        {
            m_ChechBox.isChecked = value;
        }
    }

    public QuestData.EKindType  KindType
    {
        get { return m_Type; }
        set { m_Type = value; }
    }

    public bool HasMissionFinish
    {
        // The marker's own active flag holds the state, so no separate field is kept.
        get { return m_picHasMissionFinish.activeSelf; }
        set { m_picHasMissionFinish.SetActive(value); }
    }
}

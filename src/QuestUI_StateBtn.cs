/*
 * Sets the quest action button's caption, colour and clickability from a quest state, with text
 * taken from SystemTips. UnAward gives an enabled claim caption. Doing shows the same caption but
 * disabled, and HaveAward shows the received caption, disabled. Any other state keeps the accept
 * caption, enabled.
 */
using UnityEngine;
using PrideLor.Client.Data.Quest;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Logic.Quest;

public class QuestUI_StateBtn : MonoBehaviour
{
    [SerializeField]
    private UILabel         m_TxtLabel;
    [SerializeField]
    private UIImageButton   m_SelfImageButton;
    [SerializeField]
    private Color           m_EnableColor;
    [SerializeField]
    private Color           m_DisableColor;

    [HideInInspector]
    public QuestState       m_CurState;

    public void SetState(QuestState qState)
    {
        string strState = SystemTips.GetTipsContent("Quest_AcceptQuest");
        m_SelfImageButton.isEnabled = true;
        Color colorTarget = m_EnableColor;
        switch (qState)
        {
            case QuestState.UnAward:
                strState = SystemTips.GetTipsContent("Quest_AcceptPrize");
                break;
            case QuestState.Doing:
                strState = SystemTips.GetTipsContent("Quest_AcceptPrize");
                m_SelfImageButton.isEnabled = false;
                colorTarget = m_DisableColor;
                break;
            case QuestState.HaveAward:
                strState = SystemTips.GetTipsContent("Quest_HaveReward");
                m_SelfImageButton.isEnabled = false;
                colorTarget = m_DisableColor;
                break;
        }
        m_TxtLabel.color = colorTarget;
        m_TxtLabel.text = strState;
        // Stored so that other code can read the last state applied.
        m_CurState = qState;
    }
}

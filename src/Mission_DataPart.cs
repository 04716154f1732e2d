/*
 * Fills the quest detail panel from one Set_DataPart call: both text panels scroll to 1.0, then
 * the title, description, conditions, reward button state and progress bar are set. Each widget
 * that is not assigned is skipped.
 */
using UnityEngine;

public class Mission_DataPart : MonoBehaviour
{
	[SerializeField]
	private UILabel		m_txtTitle			= null;
	[SerializeField]
	private UILabel		m_txtDescription	= null;
	[SerializeField]
	private UILabel		m_txtConditions		= null;

	[SerializeField]
	private UIRoundCornerProcessBar	m_ProcessBar		= null;

	[SerializeField]
	private QuestUI_StateBtn		m_btnReward			= null;

	[SerializeField]
	private UIDraggablePanel		m_DesPanel			= null;
	[SerializeField]
	private UIDraggablePanel		m_ConPanel			= null;

	public void Set_DataPart(string strTitle, string strDescription, string strConditions, float nRate, PrideLor.Client.Data.Quest.QuestState questState )
	{
		if( m_DesPanel != null )
		{
			m_DesPanel.Scroll( 1.0f );
		}
		if( m_ConPanel != null )
		{
			m_ConPanel.Scroll( 1.0f );
		}

		if( m_txtTitle != null )
		{
			m_txtTitle.text			= strTitle;
		}

		if( m_txtDescription != null )
		{
			m_txtDescription.text	= strDescription;
		}

		if( m_txtConditions != null )
		{
			m_txtConditions.text	= strConditions;
		}

		if( m_btnReward != null )
		{
			m_btnReward.SetState( questState );
		}

		if( m_ProcessBar != null )
		{
			// nRate is a fraction, such as 0.3 for three of ten required counts, or 1.0 for a
			// quest with an unclaimed reward.
			m_ProcessBar.CurValue	= nRate;
		}
	}
}

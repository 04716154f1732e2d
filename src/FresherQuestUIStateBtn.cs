/*
 * Sets the claim button's caption, enabled flag and caption color from a quest state and from
 * whether the quest is within time.
 */
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Data.Quest;
using PrideLor.Client.Network.Quest;
using PrideLor.Client.Data.Tips;

public class FresherQuestUIStateBtn : MonoBehaviour 
{
	[SerializeField]
	private UILabel m_TxtLabel;
	[SerializeField]
	private UIImageButton m_SelfImageButton;

	/// <summary>
	/// Channels are kept on a 0 to 255 scale. GetColorHelp divides each by 255 before use, so 118
	/// becomes about 0.463.
	/// </summary>
	private Color m_EnableColor = new Color (118f,241f,255f);
	private Color m_DisableColor = new Color (128f,128f,128f);

	/// <summary>
	/// Starts from the accept-quest caption with the button enabled. UnAward switches to the claim
	/// caption. Doing and HaveAward disable the button and grey the text. Any other state keeps the
	/// defaults.
	/// </summary>
	private void SetState (QuestState qState)
	{
		string content = SystemTips.GetTipsContent ("Quest_AcceptQuest");
		m_SelfImageButton.isEnabled = true;
		Color colorTxt = GetColorHelp(m_EnableColor.r,m_EnableColor.g,m_EnableColor.b);		
		
		switch (qState) 
		{
		case QuestState.UnAward:
			content = SystemTips.GetTipsContent ("Quest_AcceptPrize");

			break;
			
		case QuestState.Doing:
			content = SystemTips.GetTipsContent ("Quest_AcceptPrize");

			m_SelfImageButton.isEnabled = false;
			colorTxt = GetColorHelp(m_DisableColor.r,m_DisableColor.g,m_DisableColor.b);

			break;
			
		case QuestState.HaveAward:
			content = SystemTips.GetTipsContent ("Quest_HaveReward");
						
			m_SelfImageButton.isEnabled = false;
			colorTxt = GetColorHelp(m_DisableColor.r,m_DisableColor.g,m_DisableColor.b);

			break;
			
		default:
			break;
		}

		m_TxtLabel.color = colorTxt;
		m_TxtLabel.text = content;
	}
	
	/// <summary>
	/// Outside the valid time the button shows the claim caption, disabled and grey, whatever the
	/// state.
	/// </summary>
	public void SetState (QuestState qState,bool validTime)
	{
		if (validTime)
		{
			SetState (qState);
		}
		else
		{
			string content = SystemTips.GetTipsContent ("Quest_AcceptPrize");
			Color colorTxt = GetColorHelp(m_EnableColor.r,m_EnableColor.g,m_EnableColor.b);
			m_SelfImageButton.isEnabled = false;
			colorTxt = GetColorHelp(m_DisableColor.r,m_DisableColor.g,m_DisableColor.b);
			m_TxtLabel.color = colorTxt;
			m_TxtLabel.text = content;
		}
	}

	private Color GetColorHelp(float r,float g,float b)
	{
		float value1 = r / 255f;
		float value2 = g / 255f;
		float value3 = b / 255f;

		return new Color(value1,value2,value3,1);
	}
}

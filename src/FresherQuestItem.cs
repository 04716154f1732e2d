/*
 * One row of the fresher quest list. It holds the QuestItem it shows, a day label, a checkbox and
 * two state markers. FresherQuestItemList fills it through Init, SetRadioRoot, SetTitle and
 * SetState. When its checkbox turns on, OnClickEvent passes the row to
 * UIFresherQuest_Ctrl.OnSelectItem, which shows that quest's details.
 */
using UnityEngine;
using PrideLor.Client.Data.Quest;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Quest;
using PrideLor.Client.Data.Tips;

public class FresherQuestItem : MonoBehaviour 
{
	[SerializeField]
	private UICheckboxExtern m_SelfCheckBox;
	[SerializeField]
	private UILabel m_LabelDay;
	[SerializeField]
	private GameObject m_StateFinish;
	[SerializeField]
	private GameObject m_StateCanFinish;
	
	private UIFresherQuest_Ctrl m_FresherQuestCtrl;
	private QuestItem m_QuestInfo;

	public QuestItem GetQuestItem 
	{
		get
		{
			return m_QuestInfo;
		}
	}

	public void Init (QuestItem info) 
	{
		m_QuestInfo = info;
	}

	/// <summary>
	/// At most one marker is shown. HaveAward shows the finished marker and UnAward the can-finish
	/// marker. Any other state, or validTime false, hides both.
	/// </summary>
	public void SetState (QuestState state,bool validTime)
	{
		if (validTime)
		{
			if (state == QuestState.HaveAward)
			{
				m_StateFinish.SetActive(true);
				m_StateCanFinish.SetActive(false);
			}
			else if (state == QuestState.UnAward)
			{					
				m_StateCanFinish.SetActive(true);
				m_StateFinish.SetActive(false);
			}
			else
			{	
				m_StateCanFinish.SetActive(false);
				m_StateFinish.SetActive(false);
			}
		}
		else
		{
			m_StateCanFinish.SetActive(false);
			m_StateFinish.SetActive(false);
		}
	}

	/// <summary>
	/// Stores the controller that OnClickEvent reports to, so clicks are ignored until this runs.
	/// The given transform becomes the checkbox's radio root, shared by every row of the list.
	/// </summary>
	public void SetRadioRoot (Transform target,UIFresherQuest_Ctrl fresherQuestCtrl)
	{
		m_FresherQuestCtrl = fresherQuestCtrl;
		m_SelfCheckBox.radioButtonRoot = target;
	}

	public void SetTitle (string title)
	{
		m_LabelDay.text = title;
	}

	public UICheckboxExtern GetCheckBox ()
	{
		return m_SelfCheckBox;
	}

	public void OnClickEvent(bool isCheck)
	{
		if (isCheck && m_FresherQuestCtrl != null)
		{
			m_FresherQuestCtrl.OnSelectItem(this);
		}
	}

}

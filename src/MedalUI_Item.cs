using UnityEngine;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Medal;

/// <summary>
/// One medal of the medal window: its name, what earns it and how far the role is, whether the role
/// has it and wears it.
/// </summary>
public class MedalUI_Item : MonoBehaviour
{
	[SerializeField]
	private UILabel m_MedalName;
	[SerializeField]
	private UILabel m_Condition;
	[SerializeField]
	private UILabel m_Progress;
	[SerializeField]
	private UILabel m_State;

	public void SetInfo(MedalInfo info)
	{
		m_MedalName.text = info.m_strName;
		MedalConditionInfo condition = MedalData.GetConditionInfo(info.m_nMedalID);
		m_Condition.text = condition != null ? condition.m_strCondition : string.Empty;
		m_Progress.text = condition != null ? condition.m_nCurProgress + "/" + condition.m_nMaxProgress : string.Empty;
		string state = "Medal_NotGet";
		if (MedalData.GetMedalIDOnUsingPos(info.m_nType) == (uint)info.m_nMedalID)
		{
			state = "Medal_Wearing";
		}
		else if (condition != null && condition.m_bHasGet)
		{
			state = "Medal_HasGet";
		}
		m_State.text = SystemTips.GetTipsContent(state);
	}
}

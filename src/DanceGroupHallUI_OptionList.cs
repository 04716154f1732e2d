using UnityEngine;

/// <summary>
/// Pop-up of actions beside a dance group row or member; its buttons send to the page that
/// opened it. It stands beside the row it was opened for.
/// </summary>
public class DanceGroupHallUI_OptionList : MonoBehaviour
{
	[SerializeField]
	private GameObject m_ViewBtn;
	[SerializeField]
	private GameObject m_ChangeBtn;
	[SerializeField]
	private GameObject m_KickBtn;

	private object m_TargetInfo;

	public object TargetInfo
	{
		get { return m_TargetInfo; }
	}

	public void ShowOptionList(Transform targetTran, OptionListType type, object info)
	{
		m_TargetInfo = info;
		gameObject.SetActive(true);
		bool manage = type == OptionListType.ManageDanceGroupMember;
		m_ViewBtn.SetActive(true);
		m_ChangeBtn.SetActive(manage && MyDanceGroupData.HasPower(AuthorityType.Auth_MemberControl));
		m_KickBtn.SetActive(manage && MyDanceGroupData.HasPower(AuthorityType.Auth_MemberControl));
		Vector3 pos = transform.position;
		pos.y = targetTran.position.y;
		transform.position = pos;
	}

	public void HideObject()
	{
		m_TargetInfo = null;
		gameObject.SetActive(false);
	}
}

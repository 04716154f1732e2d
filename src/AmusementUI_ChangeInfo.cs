using UnityEngine;
using PrideLor.Client.Data.Tips;

/// <summary>
/// The host's panel for the amusement room's name and password: filled from the room when opened
/// (InitChangeInfo); Confirm asks for the change when something changed (a password may not hold
/// Chinese characters).
/// </summary>
public class AmusementUI_ChangeInfo : MonoBehaviour
{
	[SerializeField]
	private AmusementUI_Control m_Control = null;
	[SerializeField]
	private UIInput m_RoomName = null;
	[SerializeField]
	private UIInput m_RoomPwd = null;

	private string m_OldName = string.Empty;

	public void InitChangeInfo()
	{
		m_OldName = AmusementData.m_RoomName;
		if (m_RoomName != null)
		{
			m_RoomName.text = m_OldName;
		}
		if (m_RoomPwd != null)
		{
			m_RoomPwd.text = string.Empty;
		}
	}

	void OnConfirmClick()
	{
		string newName = m_RoomName != null ? m_RoomName.text : m_OldName;
		string newPwd = m_RoomPwd != null ? m_RoomPwd.text : string.Empty;
		if (GlobalFunc.HasChinese(newPwd))
		{
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Login_RegChinesePwd"));
			return;
		}
		if (string.IsNullOrEmpty(newName))
		{
			newName = m_OldName;
		}
		if (m_Control != null && (newName != m_OldName || newPwd.Length > 0 || AmusementData.m_HasPwd))
		{
			m_Control.RequestChangeInfo(newName, newPwd);
		}
		gameObject.SetActive(false);
	}

	void OnCancelClick()
	{
		gameObject.SetActive(false);
	}
}

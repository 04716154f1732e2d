using PrideLor.Client.Common;
using PrideLor.Client.Network.Friend;
using UnityEngine;

/// <summary>
/// One friend of the short friend list: name, sex (grey when offline) and online state. A tap
/// chooses the friend and tells the window that opened the list (OnSelectFriend with the
/// friend's info).
/// </summary>
public class FriendUI_SimpleItem : MonoBehaviour
{
	[SerializeField]
	private UILabel m_NameLabel;
	[SerializeField]
	private UISprite m_SexSprite;
	[SerializeField]
	private UILabel m_StateLabel;
	[SerializeField]
	private GameObject m_SelectedMark;

	public FriendInfo m_FriendInfo;
	public GameObject m_RootTarget;
	public FriendUI_SimpleCtrl m_FriendSimpleCtrl;

	public void SetName(string name, bool isShow)
	{
		m_NameLabel.text = isShow ? name : string.Empty;
	}

	public void SetSex(Sex_Type sex, bool isOnline)
	{
		if (!isOnline)
		{
			m_SexSprite.spriteName = "dating_huiren";
		}
		else
		{
			m_SexSprite.spriteName = sex == Sex_Type.Male ? "dating_nan" : "dating_nv";
		}
	}

	public void SetState(bool isOnline, bool isSelected)
	{
		m_StateLabel.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent(isOnline ? "Friend_OnLine" : "Friend_OffLine");
		m_SelectedMark.SetActive(isSelected);
	}

	void OnClick()
	{
		if (m_FriendInfo == null || m_FriendSimpleCtrl == null)
		{
			return;
		}
		FriendInfo info = m_FriendSimpleCtrl.SelectedItem(m_FriendInfo.m_nRoleID);
		if (info != null && m_RootTarget != null)
		{
			m_RootTarget.SendMessage("OnSelectFriend", info, SendMessageOptions.DontRequireReceiver);
		}
	}
}

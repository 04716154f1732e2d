using UnityEngine;
using PrideLor.Client.Network.Friend;

/// <summary>
/// One recommended player: name (in its VIP colour), level and sex; its add button tells the
/// recommendation window.
/// </summary>
public class FriendRecommendUI_Item : MonoBehaviour
{
	[SerializeField]
	private UILabel m_PlayerName;
	[SerializeField]
	private UILabel m_PlayerLevel;
	[SerializeField]
	private GameObject m_BoyIcon;
	[SerializeField]
	private GameObject m_GirlIcon;
	[SerializeField]
	private GameObject m_AddBtn;

	private PlayerInfo m_PlayerInfo;

	public PlayerInfo PlayerInfo
	{
		get { return m_PlayerInfo; }
	}

	public void SetInfo(PlayerInfo info)
	{
		m_PlayerInfo = info;
		m_PlayerName.text = info.m_strName;
		m_PlayerName.color = VIPData.GetVIPNameColor(info.m_nVIPLevel);
		m_PlayerLevel.text = "Lv " + info.m_nLevel.ToString();
		bool isBoy = info.m_nSex == 1;
		m_BoyIcon.SetActive(isBoy);
		m_GirlIcon.SetActive(!isBoy);
		m_AddBtn.SetActive(!FriendData.IsInFriendList(info.m_nRoleID));
	}
}

using PrideLor.Client.Common;
using PrideLor.Client.Network.Friend;
using UnityEngine;

/// <summary>
/// One friend row of the chat window's friend list: name (in the VIP colour when online), level,
/// sex and online state. A tap opens the friend options beside it.
/// </summary>
public class ChatUI_PlayerItem : MonoBehaviour
{
	[SerializeField]
	private UILabel m_NameLabel;
	[SerializeField]
	private UILabel m_LevelLabel;
	[SerializeField]
	private UISprite m_SexSprite;
	[SerializeField]
	private UISprite m_OnlineSprite;

	public FriendUI_OptionList m_OptionList;
	public FriendType m_CurFriendType;
	public FriendInfo m_CurFriendInfo;

	public void SetName(string name)
	{
		m_NameLabel.text = name;
	}

	public void SetLevel(string level)
	{
		m_LevelLabel.text = level;
	}

	public void SetSex(byte sex)
	{
		m_SexSprite.spriteName = sex == (byte)Sex_Type.Male ? "dating_nan" : "dating_nv";
	}

	public void SetOnlineState(bool isOnline)
	{
		m_OnlineSprite.spriteName = isOnline ? "shejiao_xuanzhong" : "shejiao_xuanzhong_hui";
	}

	public void UpdatePlayerVIPNameColor()
	{
		ushort vipLevel = 0;
		if (m_CurFriendInfo != null && m_CurFriendInfo.m_bIsVIP && m_CurFriendInfo.IsOnLine)
		{
			vipLevel = m_CurFriendInfo.m_nVIPLevel;
		}
		m_NameLabel.color = VIPData.GetVIPNameColor(vipLevel, new Color(0f, 0f, 0f, 1f));
	}

	void OnClick()
	{
		if (m_OptionList != null)
		{
			m_OptionList.m_CurSelFriend = m_CurFriendInfo;
			m_OptionList.m_CurSelFriendType = m_CurFriendType;
			m_OptionList.SetOptions(transform);
		}
	}
}

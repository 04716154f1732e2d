/*
 * Shows one nearby player's row. A tap turns the player into a FriendInfo, which the shared option
 * list takes as its current selection before opening beside this row. The row keeps the player,
 * option list and friend type given to Init; a tap before Init does nothing.
 */
using PrideLor.Client.Common;
using PrideLor.Client.Network.Friend;
using UnityEngine;

/// <summary>
/// One nearby player in the friend window: name in the VIP colour, level, sex, distance and
/// whether a stranger. A tap opens the friend options beside it.
/// </summary>
public class NearbyPlayerUI_Item : MonoBehaviour
{
	[SerializeField]
	private UILabel m_NameLabel;
	[SerializeField]
	private UILabel m_LevelLabel;
	[SerializeField]
	private UISprite m_SexSprite;
	[SerializeField]
	private UILabel m_DistLabel;
	[SerializeField]
	private GameObject m_StrangerMark;

	private NearbyPlayer m_Player;
	private FriendUI_OptionList m_OptionList;
	private FriendType m_FriendType;

	public void Init(NearbyPlayer player, FriendUI_OptionList optionList, FriendType type)
	{
		m_Player = player;
		m_OptionList = optionList;
		m_FriendType = type;
		m_NameLabel.text = player.m_strRoleName;
		m_NameLabel.color = VIPData.GetVIPNameColor(player.m_nVIPLevel, new Color(0f, 0f, 0f, 1f));
		m_LevelLabel.text = "Lv " + player.m_nLevel.ToString();
		m_SexSprite.spriteName = player.m_nSex == (byte)Sex_Type.Male ? "dating_nan" : "dating_nv";
		// Distance with one decimal, so 3.46 shows as 3.5.
		m_DistLabel.text = player.m_fDist.ToString("0.0");
		m_StrangerMark.SetActive(player.isStranger);
	}

	void OnClick()
	{
		if (m_OptionList == null || m_Player == null)
		{
			return;
		}
		FriendInfo info = new FriendInfo();
		info.m_nRoleID = m_Player.m_nRoleID;
		info.m_strRoleName = m_Player.m_strRoleName;
		info.m_nLev = m_Player.m_nLevel;
		info.m_nSex = m_Player.m_nSex;
		// VIP is derived from the level: level 0 means not VIP.
		info.m_bIsVIP = m_Player.m_nVIPLevel > 0;
		info.m_nVIPLevel = m_Player.m_nVIPLevel;
		// The selection and its type are set before SetOptions, which receives this row's
		// transform.
		m_OptionList.m_CurSelFriend = info;
		m_OptionList.m_CurSelFriendType = m_FriendType;
		m_OptionList.SetOptions(transform);
	}
}

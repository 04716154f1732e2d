/*
 * Fills one pooled guest row from a CeremonyPlayerShowInfo: SetGuestItem stores the info, points
 * the button message at the given target and sets the rookie index, background sprite, colour and
 * name, while ClesrGuestItem returns the row to the blank default look so the pool can reuse it.
 */
using UnityEngine;

using PrideLor.Client.Network.DanceGroupCeremony;

public class DanceGroup_CeremonyGuestItem : MonoBehaviour 
{
	[SerializeField]
	private UILabel				m_LabelRookieIndex = null;
	[SerializeField]
	private UILabel	  			m_LabelGuestName = null;
	[SerializeField]
	private UISprite			m_SpriteBackground = null;
	[SerializeField]
	private UIImageButton		m_BtnGuest = null;
	[SerializeField]
	private UIButtonMessage		m_BtnMsgGuest = null;

	[SerializeField]
	private Color				m_ColorNormal;
	[SerializeField]
	private Color				m_ColorRookie;
	
	private CeremonyPlayerShowInfo		m_PlayerInfo = null;
	private Color						m_ColorCurrent = Color.white;
	
	public uint PlayerID
	{
		get
		{
			// An empty row reports player ID 0.
			uint nRes = 0;
			if(m_PlayerInfo != null)
			{
				nRes = m_PlayerInfo.m_nPlayerID;
			}
			return nRes;
		}
	}
	public CeremonyPlayerShowInfo PlayerInfo
	{ 
		get{ return m_PlayerInfo; }
	}

	public void SetGuestItem(CeremonyPlayerShowInfo info, GameObject btnTarget)
	{
		m_PlayerInfo = info;
		m_BtnMsgGuest.target = btnTarget;

		// A rookie index of 0 leaves the label blank.
		if( info.m_nRookieIndex != 0 )
		{
			m_LabelRookieIndex.text = info.m_nRookieIndex.ToString();
		}
		else
		{
			m_LabelRookieIndex.text = string.Empty;
		}

		// set color
		if(info.m_nPlayerType == 2)
		{
			// Player type 2 uses the "_1" sprite for the background and every button state,
			// together with the rookie colour; any other type uses the plain sprite and the normal
			// colour.
			m_ColorCurrent = m_ColorRookie;
			m_SpriteBackground.spriteName = "chat_hy_button_1";
			m_BtnGuest.normalSprite = "chat_hy_button_1";
			m_BtnGuest.hoverSprite = "chat_hy_button_1";
			m_BtnGuest.pressedSprite = "chat_hy_button_1";
			m_BtnGuest.disabledSprite = "chat_hy_button_1";
		}
		else
		{
			m_ColorCurrent = m_ColorNormal;
			m_SpriteBackground.spriteName = "chat_hy_button";
			m_BtnGuest.normalSprite = "chat_hy_button";
			m_BtnGuest.hoverSprite = "chat_hy_button";
			m_BtnGuest.pressedSprite = "chat_hy_button";
			m_BtnGuest.disabledSprite = "chat_hy_button";
		}	
		m_LabelGuestName.text = info.m_strPlayerName;
		// This must run after m_ColorCurrent is chosen above, because that colour is passed on to
		// VIPData.
		SetVIPColor(info.m_bIsVIP, info.m_nVIPLevel);
	}

	public void ClesrGuestItem()
	{
		m_PlayerInfo = null;
		m_LabelRookieIndex.text = string.Empty;
		m_LabelGuestName.text = string.Empty;
		m_LabelGuestName.color = m_ColorNormal;
		m_SpriteBackground.spriteName = "chat_hy_button";
		m_BtnGuest.normalSprite = "chat_hy_button";
		m_BtnGuest.hoverSprite = "chat_hy_button";
		m_BtnGuest.pressedSprite = "chat_hy_button";
		m_BtnGuest.disabledSprite = "chat_hy_button";
	}

	private void SetVIPColor(bool isVIP, ushort vipLevel)
	{
		// The level is passed only when the VIP flag is set and the level is above 0; otherwise 0
		// is passed, e.g. a non-VIP row with level 3 still passes 0.
		ushort nPlayerViplevel = 0;

		if(isVIP && vipLevel > 0)
		{
			nPlayerViplevel = vipLevel;
		}
		
		m_LabelGuestName.color = VIPData.GetVIPNameColor(nPlayerViplevel, m_ColorCurrent);
	}
	
}

/*
 * Shows one free festival gift slot: it stores the gift's index for the click handler and sets its
 * button from the gift's state.
 */
using UnityEngine;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Data.Tips;

public class FestivalUI_FreeGiftType : MonoBehaviour 
{
	#region val

	[SerializeField]
	private UIImageButton m_GetBtn = null;

    [SerializeField]
    private UILabel m_GetWord = null;

    private byte m_Type;

	public byte FreeGiftType
	{
		get { return m_Type; }
	}

	#endregion

	#region base function
	public void SetFreeGift(FestivalFreeGift gift)
	{
		m_Type = gift.m_Index;
		SetBtn(gift.m_State);
	}

	void SetBtn(byte state)
	{
		// Only state 0 leaves the gift claimable; any other value disables the button and shows
		// the ChargeReward_AlreadyGet tip.
		if (state == 0)
		{
			m_GetBtn.isEnabled = true;
            m_GetWord.text = SystemTips.GetTipsContent("ChargeReward_GetReward");
		}
		else
		{
			m_GetBtn.isEnabled = false;
            m_GetWord.text = SystemTips.GetTipsContent("ChargeReward_AlreadyGet");
		}
	}

	#endregion
}

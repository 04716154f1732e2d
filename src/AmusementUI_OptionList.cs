using UnityEngine;
using GuestInfo = PrideLor.Client.Network.Amusement.AmusementPlayer;

/// <summary>
/// The menu of one guest of the amusement room, opened from the guest list beside the guest's
/// entry: view the guest's card, invite it to the player's dance group, and, for the host, make it
/// host or kick it out.
/// </summary>
public class AmusementUI_OptionList : MonoBehaviour
{
	[SerializeField]
	private AmusementUI_Control m_Control = null;
	[SerializeField]
	private UIGrid m_Grid = null;
	[SerializeField]
	private GameObject m_ViewBtn = null;
	[SerializeField]
	private GameObject m_DanceGroupBtn = null;
	[SerializeField]
	private GameObject m_SetHostBtn = null;
	[SerializeField]
	private GameObject m_KickBtn = null;
	[SerializeField]
	private Transform m_OptionParentTran = null;

	private GuestInfo m_GuestInfo = null;

	public void ShowOptionList(Transform targetTran, GuestInfo guest)
	{
		if (guest == null)
		{
			HideObject();
			return;
		}
		m_GuestInfo = guest;
		gameObject.SetActive(true);

		bool isHost = AmusementData.m_IsHost;
		SetBtn(m_ViewBtn, true);
		SetBtn(m_DanceGroupBtn, true);
		SetBtn(m_SetHostBtn, isHost);
		SetBtn(m_KickBtn, isHost);
		if (m_Grid != null)
		{
			m_Grid.repositionNow = true;
		}

		// The menu sits at the height of the guest's entry.
		if (targetTran != null && m_OptionParentTran != null)
		{
			Vector3 pos = m_OptionParentTran.position;
			pos.y = targetTran.position.y;
			m_OptionParentTran.position = pos;
		}
	}

	public void HideObject()
	{
		m_GuestInfo = null;
		gameObject.SetActive(false);
	}

	private static void SetBtn(GameObject btn, bool show)
	{
		if (btn != null)
		{
			btn.SetActive(show);
		}
	}

	void OnClickViewCardBtn()
	{
		if (m_GuestInfo != null)
		{
			MainLogic.RequestViewInfocard(m_GuestInfo.m_RoleId);
		}
		HideObject();
	}

	void OnClickDanceGroupBtn()
	{
		if (m_GuestInfo != null && m_Control != null)
		{
			m_Control.RequestAddToDanceGroup(m_GuestInfo.m_RoleId);
		}
		HideObject();
	}

	void OnClickSetHostBtn()
	{
		if (m_GuestInfo != null && m_Control != null)
		{
			m_Control.RequestSetHost(m_GuestInfo.m_RoleId);
		}
		HideObject();
	}

	void OnClickKickBtn()
	{
		if (m_GuestInfo != null && m_Control != null)
		{
			m_Control.RequestKickPlayer(m_GuestInfo.m_RoleId);
		}
		HideObject();
	}
}

using System;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Room;

/// <summary>
/// The partner-selection buttons of a heart beat match: one button over each dancer's stand point
/// (m_SelectBtns, by position), shown while the select phase lasts. A tap on a button chooses that
/// dancer as partner; the shell effect ends the phase.
/// </summary>
public class HeartBeatSelectControl : MonoBehaviour
{
	[SerializeField]
	private GameObject[] m_SelectBtns = null;
	[SerializeField]
	private GameObject m_SelectEffect = null;

	private bool m_bSelected = false;

	public void ShowSelectItem()
	{
		m_bSelected = false;
		if (m_SelectBtns == null)
		{
			return;
		}
		for (int pos = 0; pos < m_SelectBtns.Length; pos++)
		{
			if (m_SelectBtns[pos] == null)
			{
				continue;
			}
			// No button over an empty stand point or over the player itself.
			RoomPlayer player = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, pos);
			bool show = player != null && RoomData.Me != null && player.RoleID != RoomData.Me.RoleID;
			m_SelectBtns[pos].SetActive(show);
		}
	}

	public void HideSelectItem()
	{
		if (m_SelectBtns == null)
		{
			return;
		}
		foreach (GameObject btn in m_SelectBtns)
		{
			if (btn != null)
			{
				btn.SetActive(false);
			}
		}
	}

	public void ShowSelectEffect()
	{
		if (m_SelectEffect != null)
		{
			m_SelectEffect.SetActive(false);
			m_SelectEffect.SetActive(true);
		}
	}

	/// <summary>
	/// A select button was tapped: the dancer at its position is asked for as partner, once.
	/// </summary>
	void OnClickSelectBtn(GameObject btn)
	{
		if (m_bSelected || m_SelectBtns == null)
		{
			return;
		}
		int pos = Array.IndexOf(m_SelectBtns, btn);
		RoomPlayer partner = pos >= 0 ? RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, pos) : null;
		if (partner == null)
		{
			return;
		}
		m_bSelected = true;
		GameMsg_C2S_SelectPartner msg = new GameMsg_C2S_SelectPartner();
		msg.m_PartnerID = partner.RoleID;
		MainLogic.SendMsg(msg);
		HideSelectItem();
	}
}

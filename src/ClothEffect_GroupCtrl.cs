/*
 * Activates this object and fills its group list from the effect ids on the main player's
 * currently equipped clothing; hiding only deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Logic.ClothEffect;

public class ClothEffect_GroupCtrl : MonoBehaviour
{
	[SerializeField]
	private ClothEffect_GroupList m_ListGroup = null;

	public void Show()
	{
		gameObject.SetActive(true);

		if (m_ListGroup != null)
		{
			List<uint> list = new List<uint>();
			// Steps through the enum values from Hair up to but excluding MaxCount, querying each
			// slot.
			for (ItemCloth_Type em_type = ItemCloth_Type.ItemCloth_Type_Hair; em_type < ItemCloth_Type.ItemCloth_Type_MaxCount; em_type++)
			{
				CEquipItem item = NewPlayer.MainPlayer.RoleItem.GetCurrentEquip(em_type);
				// Empty slots and items with effect id 0 add nothing to the list.
				if (item != null && item.m_EffectId != 0)
				{
					list.Add(item.m_EffectId);
				}
			}
			
			List<ClothEffect_GroupUIInfo> UIGroupInfo = ClothEffectData.ParseClothEffectInfo(list);
			m_ListGroup.Init(UIGroupInfo);
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	private void OnClickClose()
	{
		Hide();
	}

}

/*
 * Rebuilds the shop grid. InitShopInfo resets the item list, adds each item from the dictionary in
 * key enumeration order, and refreshes. A null or empty dictionary still refreshes the grid
 * without adding items.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network.DanceGroup;

public class MyDanceGroupUI_Manage_Shop :MonoBehaviour
{
	//<商店>
	[SerializeField]
	MyDanceGroupUI_Control m_control;
	[SerializeField]
	MyDanceGroupUI_Shop m_shop; // 商店
	[SerializeField]
	UIDraggableGrid m_shopGrid;
	[SerializeField]
	UIDraggablePanel m_dragPanel;
	[SerializeField]
	MyDanceGroupUI_ShopItemList m_shopList;

	//初始化商店信息
	public void InitShopInfo(Dictionary<ushort, DanceGroupShopItemInfo> itemList) 
	{
		m_shopList.InitGirdList();
		
		if (itemList != null && itemList.Count > 0)
		{
			foreach(ushort itemId in itemList.Keys)
			{ 
				m_shopGrid.AddData(itemList[itemId]);
			}
		}
		m_shopGrid.RefreshGrid();
	}
}

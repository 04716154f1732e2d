/*
 * Fills tiles in a fixed order (items, then pieces, then gold), using a running count so that each
 * entry takes the next tile. Tiles come from a pool kept across calls; GetItem reuses a tile or
 * makes one, and shows it. When no tile can be had, the coroutine stops at once, before any
 * leftovers are hidden or the grid is laid out. Otherwise, at the end the unused tiles are hidden,
 * the grid is laid out and the panel is reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Lantern;

/// <summary>
/// What a lantern stage gives, in its info panel: its items, then its puzzle pieces, then its
/// gold, one GlobUI_GoodsItem each, made from m_ItemPrefab as needed. A piece shows the piece icon
/// (m_PieceAtlas / m_PieceIcon) named by the tip "LanternPiece_N".
/// </summary>
public class LanternZone_StageRewardList : MonoBehaviour
{
	[SerializeField]
	private UIGrid m_Grid = null;
	[SerializeField]
	private UIDraggablePanel m_DraggablePanel = null;
	[SerializeField]
	private GlobUI_GoodsItem m_ItemPrefab = null;
	[SerializeField]
	private string m_PieceAtlas = string.Empty;
	[SerializeField]
	private string m_PieceIcon = string.Empty;

	private List<GlobUI_GoodsItem> m_Items = new List<GlobUI_GoodsItem>();

	public IEnumerator InitItemList(List<RewardItemElem> rewards, List<LanternPieceRewardInfo> pieces, int money)
	{
		int used = 0;
		if (rewards != null)
		{
			foreach (RewardItemElem reward in rewards)
			{
				// Post-increment: the first reward gets tile 0, and used ends up as the number of
				// tiles taken.
				GlobUI_GoodsItem item = GetItem(used++);
				if (item == null)
				{
					yield break;
				}
				IEnumerator itor = item.InitGlobItem(reward.m_nItemID, reward.m_nCount, reward.m_nMatune);
				while (itor.MoveNext())
				{
					yield return null;
				}
			}
		}
		if (pieces != null)
		{
			foreach (LanternPieceRewardInfo piece in pieces)
			{
				GlobUI_GoodsItem item = GetItem(used++);
				if (item == null)
				{
					yield break;
				}
				// The tip key carries the piece index, so piece 4 reads "LanternPiece_4".
				string name = SystemTips.GetTipsContent("LanternPiece_" + piece.m_PieceIndex);
				IEnumerator itor = item.InitGlobItem(m_PieceAtlas, m_PieceIcon, name, piece.m_PieceCount);
				while (itor.MoveNext())
				{
					yield return null;
				}
			}
		}
		if (money > 0)
		{
			GlobUI_GoodsItem item = GetItem(used++);
			if (item != null)
			{
				item.InitMoney(money);
			}
		}
		// A call that uses 4 tiles after one that used 6 hides tiles 4 and 5.
		for (int i = used; i < m_Items.Count; i++)
		{
			m_Items[i].gameObject.SetActive(false);
		}
		if (m_Grid != null)
		{
			m_Grid.Reposition();
		}
		if (m_DraggablePanel != null)
		{
			m_DraggablePanel.ResetPosition();
		}
	}

	private GlobUI_GoodsItem GetItem(int index)
	{
		GlobUI_GoodsItem item = null;
		if (index < m_Items.Count)
		{
			item = m_Items[index];
		}
		else if (m_ItemPrefab != null)
		{
			GameObject go = Instantiate(m_ItemPrefab.gameObject) as GameObject;
			if (m_Grid != null)
			{
				// The new tile is parented under the grid so that Reposition lays it out, and its
				// scale is then set to one.
				go.transform.parent = m_Grid.transform;
			}
			go.transform.localScale = Vector3.one;
			item = go.GetComponent<GlobUI_GoodsItem>();
			if (m_DraggablePanel != null)
			{
				item.SetDragPanelContents(m_DraggablePanel);
			}
			m_Items.Add(item);
		}
		if (item != null)
		{
			item.gameObject.SetActive(true);
		}
		return item;
	}
}

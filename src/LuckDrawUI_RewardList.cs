/*
 * Builds the prize grid shown in the preview. Each draw item type from Orange down to Blue that
 * has prizes gets a title followed by its prize tiles. Titles and tiles come from two reusable
 * caches under the same parent. DrawRewardZonePosUtility lays out each section and returns where
 * the next one starts, so sections stack downward.
 */
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Logic.LuckDraw;
using PrideLor.Client.Network.LuckDraw;
using UnityEngine;

public class LuckDrawUI_RewardList : MonoBehaviour
{
	[SerializeField]
	private int m_ItemWidth;

	[SerializeField]
	private int m_ItemHeight;

	[SerializeField]
	private int m_ItemMaxPerline;

	[SerializeField]
	private int m_TitleHeight;

	[SerializeField]
	private GameObject m_ItemPreb;

	[SerializeField]
	private GameObject m_TitlePrefab;

	[SerializeField]
	private UIDraggablePanel m_ParentPanel;

	[SerializeField]
	private Transform m_ItemParent;

	[SerializeField]
	private LuckDrawUI_Preview m_PreviewCtrl;

	private ItemCache<LuckDrawUI_RewardItem> m_RewardItemCache;

	private ItemCache<LuckDrawUI_RewardTitle> m_RewardTitleCache;

	private Vector3 m_InitPos = Vector3.zero;

	public IEnumerator Init()
	{
		this.ResetList();
		IEnumerator itor = null;
		LuckDrawUI_RewardList.DrawRewardZonePosUtility zonPosUtility = new LuckDrawUI_RewardList.DrawRewardZonePosUtility(this.m_TitleHeight, this.m_ItemWidth, this.m_ItemHeight, this.m_ItemMaxPerline);
		ELuckDrawItemType type = ELuckDrawItemType.Orange;
		// Walks the enum downward by decrementing, so higher types come first; a type with no
		// prizes gets no title.
		while (type >= ELuckDrawItemType.Blue)
		{
			List<LuckDrawPrizeBase> drawItemList = LuckDrawData.GetByType(type);
			if (drawItemList.Count > 0)
			{
				LuckDrawUI_RewardTitle title = this.m_RewardTitleCache.OccupyItem();
				title.SetTitle(type);
				List<Transform> itemList = new List<Transform>();
				for (int i = 0; i < drawItemList.Count; i++)
				{
					LuckDrawUI_RewardItem item = this.m_RewardItemCache.OccupyItem();
					if (item != null)
					{
						// Cached tiles keep their hookup, so InitItem runs only for fresh ones.
						if (!item.HasInit())
						{
							item.InitItem(this.m_ParentPanel, this.m_PreviewCtrl);
						}
						itemList.Add(item.transform);
						itor = item.SetLuckDrawItem(drawItemList[i]);
						while (itor.MoveNext())
						{
							yield return null;
						}
					}
				}
				this.m_InitPos = zonPosUtility.ZoneGridResetpos(this.m_InitPos, title.transform, itemList);
			}
			type--;
		}
		this.m_ParentPanel.ResetPosition();
		yield break;
	}

	private void ResetList()
	{
		if (this.m_RewardItemCache == null)
		{
			this.m_RewardItemCache = new ItemCache<LuckDrawUI_RewardItem>(this.m_ItemPreb, this.m_ItemParent);
		}
		if (this.m_RewardTitleCache == null)
		{
			this.m_RewardTitleCache = new ItemCache<LuckDrawUI_RewardTitle>(this.m_TitlePrefab, this.m_ItemParent);
		}
		this.m_RewardItemCache.ResetCache();
		this.m_RewardTitleCache.ResetCache();
		// Layout restarts at the origin on each Init.
		this.m_InitPos = Vector3.zero;
	}

	private class DrawRewardZonePosUtility
	{
		private int m_TitleHeight;

		private int m_ItemHeight;

		private int m_ItemWidth;

		private int m_MaxPerline;

		public DrawRewardZonePosUtility(int titleHeight, int itemWidth, int itemHeight, int maxPerline)
		{
			this.m_TitleHeight = titleHeight;
			this.m_ItemWidth = itemWidth;
			this.m_ItemHeight = itemHeight;
			this.m_MaxPerline = maxPerline;
		}

		/// <summary>
		/// Places the title at initPos and the items below it in rows of m_MaxPerline, or in a
		/// single row if that is zero or less. E.g. title height 40, items 100x120, 4 per line,
		/// initPos y 0 and 6 items: the rows sit at y -40 and -160, and the returned y is -160 - 40
		/// + (120 - 40)/2 = -160. The returned x stays at initPos.x.
		/// </summary>
		public Vector3 ZoneGridResetpos(Vector3 initPos, Transform title, List<Transform> itemList)
		{
			Vector3 result = initPos;
			int column = 0;
			int row = 0;
			title.localPosition = Vector3.zero;
			title.localPosition += initPos;
			initPos.y -= this.m_TitleHeight;
			for (int i = 0; i < itemList.Count; i++)
			{
				column = i;
				if (this.m_MaxPerline > 0)
				{
					column = i % this.m_MaxPerline;
					row = i / this.m_MaxPerline;
				}
				itemList[i].localPosition = new Vector3(this.m_ItemWidth * column, (float)(-(float)this.m_ItemHeight * row), 0f);
				itemList[i].localPosition += initPos;
				result.y = itemList[i].localPosition.y;
			}
			result.y -= this.m_TitleHeight;
			result.y += (this.m_ItemHeight - this.m_TitleHeight) / 2f;
			return result;
		}
	}
}

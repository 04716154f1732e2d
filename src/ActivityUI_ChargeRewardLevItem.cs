/*
 * Renders one charge reward tier: its index and target, a claim button, and pooled goods cells for
 * the items plus optional money and bind-coin cells. The button state depends on whether the
 * reward was taken and on the player's grand total. Before filling the cells, the tier reports its
 * height to the owning ActivityUI_ChargeRewardControl, which moves the shared row cursor. A click
 * passes this tier's index back to that control.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Data.Tips;

public class ActivityUI_ChargeRewardLevItem : MonoBehaviour
{
	[SerializeField]
	private UILabel m_RewardTarget;//奖励目标
	[SerializeField]
	private UIImageButton m_GetRewardBtn;//获得奖励按钮
	[SerializeField]
	private UILabel m_BtnWord;//按钮状态文本
	[SerializeField]
	private UnityEngine.Color32 m_BtnColor;//按钮可用文本颜色
	[SerializeField]
	private UISimpleGrid m_RewardsGrid;//奖励物品格子
	[SerializeField]
	private GameObject m_ItemPrefab;//奖励物品预制
	
	private ActivityUI_ChargeRewardControl m_Control;//控制对象
	private ChargeRewardInfo m_info;//信息
	private List<GlobUI_GoodsItem> m_ItemList = new List<GlobUI_GoodsItem>();//物品栈
	private int mOccupyCount = 0;//被占用的物品
	
	/// <summary>
	/// 设置一对阶梯的信息
	/// </summary>
	/// <param name="info">Info.</param>
	/// <param name="control">Control.</param>
	public IEnumerator SetRewardLevItem(ChargeRewardInfo info, ActivityUI_ChargeRewardControl control)
	{
		m_Control = control;
		m_info = info;
		//目标设置
		m_RewardTarget.text = SystemTips.GetTipsContent("ChargeReward_TargetLev", null, info.m_nIndex.ToString(), info.m_nTarget.ToString());
		//按钮设置
		if (info.m_bAlreadyGet)
		{
			m_GetRewardBtn.isEnabled = false;
			m_BtnWord.text = SystemTips.GetTipsContent("ChargeReward_AlreadyGet");
			m_BtnWord.color = Color.white;
		}
		else
		{
			// The target counts as reached at equality: a total of 500 against a target of 500
			// enables the button.
			if (AllActivityData.m_ChargeRewardInfo.m_nChargeGrandTotal >= info.m_nTarget)
			{
				m_GetRewardBtn.isEnabled = true;
				m_BtnWord.text = SystemTips.GetTipsContent("ChargeReward_GetReward");
				m_BtnWord.color = m_BtnColor;
			}
			else
			{
				m_GetRewardBtn.isEnabled = false;
				m_BtnWord.text = SystemTips.GetTipsContent("ChargeReward_GetReward");
				m_BtnWord.color = Color.white;
			}
		}
		//物品初始化
		int itemCount = info.m_listItem.Count;
		if (info.m_nMoney > 0)
		{
			itemCount += 1;
		}
		if (info.m_nBindMCoin > 0)
		{
			itemCount += 1;
		}
		
		// Lines are rounded up, and MaxPerLine must not be zero. For example, 7 cells at 5 per
		// line give 1, plus 1 for the remainder, so 2 lines.
		int line = itemCount / m_RewardsGrid.MaxPerLine;
		if (itemCount % m_RewardsGrid.MaxPerLine != 0)
		{
			line += 1;
		}
		// Height is 0.8 of a cell per line plus 80: 2 lines with CellHeight 100 give 160 + 80 =
		// 240.
		Vector3 offset = new Vector3(0f, line * m_RewardsGrid.CellHeight * 0.8f, 0f);
		offset.y += 80f;
		// The cursor moves before any cell is filled, so it happens within the caller's first
		// MoveNext.
		m_Control.SetChargeRewardPos(offset);
		
		IEnumerator itor = InitItemList(info.m_listItem, info.m_nMoney, info.m_nBindMCoin);
		while (itor.MoveNext())
		{
			yield return null;
		}
	}
	
	/// <summary>
	/// 点击按钮
	/// </summary>
	private void OnClickGetBtn()
	{
		// m_info comes from the latest SetRewardLevItem call.
		m_Control.ClickGetReward(m_info.m_nIndex);
	}
	
	private IEnumerator InitItemList(List<RewardItemElem> itemList, int money, int bindmcoin)
	{
		RecycleOccupyItem();
		HideAllItem();
		for (int i = 0; i < itemList.Count; i++)
		{
			GlobUI_GoodsItem item = OccupyItem();
			if (item != null)
			{
				IEnumerator itor = item.InitGlobItem(itemList[i].m_nItemID, itemList[i].m_nCount, itemList[i].m_nMatune);
				while (itor.MoveNext())
				{
					yield return null;
				}
			}
		}
		// Money and then bind coin each take one cell after the items, for any nonzero amount.
		if (money != 0)
		{
			GlobUI_GoodsItem item = OccupyItem();
			if (item != null)
			{
				item.InitMoney(money);
			}
		}
		if (bindmcoin != 0)
		{
			GlobUI_GoodsItem item = OccupyItem();
			if (item != null)
			{
				item.InitMbindcoin(bindmcoin);
			}
		}
	}
	
	/// <summary>
	/// 回收奖励物品
	/// </summary>
	private void RecycleOccupyItem()
	{
		mOccupyCount = 0;
	}
	
	/// <summary>
	/// 隐藏没被占用的奖励物品
	/// </summary>
	private void HideAllItem()
	{
		for (int i = mOccupyCount; i < m_ItemList.Count; i++)
		{
			m_ItemList[i].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// 占用一个新的借用的奖励物品，当没有闲置的时候会产生一个新的。
	/// </summary>
	/// <returns>The item.</returns>
	private GlobUI_GoodsItem OccupyItem()
	{
		GlobUI_GoodsItem rewardItem = null;
		//可用的条目数量足够
		if (mOccupyCount < m_ItemList.Count)
		{
			rewardItem = m_ItemList[mOccupyCount];
			rewardItem.gameObject.SetActive(true);
			mOccupyCount++;
		}
		else
		{
			GameObject go = Instantiate(m_ItemPrefab, m_ItemPrefab.transform.position, m_ItemPrefab.transform.rotation) as GameObject;
			if (go != null)
			{
				rewardItem = go.GetComponent<GlobUI_GoodsItem>();
				if (rewardItem != null)
				{
					m_RewardsGrid.AddItemToGrid(go);
					m_ItemList.Add(rewardItem);
					mOccupyCount++;
					GlobalFunc.SetFont(rewardItem.gameObject);
				}
				else
				{
					Destroy(go);
				}
			}
		}
		return rewardItem;
	}
}

/*
 * Fills a grid with recharge rule rows from a list of ChargeRuleInfo, reusing rows created
 * earlier. HideAllRuleItems hides every row and resets the occupy count. InitRewardRuleList then
 * occupies one row per non-null rule, passing its index, its charge range and its coin and money
 * ratio and quota.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Logic.Charge;

/// <summary>
/// 充值UI规则列表.
/// </summary>
public class ReChargeRewardUI_RuleItemList : MonoBehaviour {
	// 规则预设.
	[SerializeField] private GameObject m_RuleItemPrefab;

	// 网格系统.
	[SerializeField] private UISimpleGrid m_SimpleGride;

	// 已占用数.
	private int mOccupyCount = 0;
	// 已创建物品列表.
	private List<ReChargeRewardUI_RuleItem> mItems = new List<ReChargeRewardUI_RuleItem> ();

	/// <summary>
	/// 初始化充值规则
	/// </summary>
	public void InitRewardRuleList (List<ChargeRuleInfo> list) {
		HideAllRuleItems ();		// 先隐藏所以已弃用的规则.
		
		// A null list leaves every row hidden.
		if (null != list) {
			int count = list.Count;
			for (int i = 0; i < count; ++i) {
				ChargeRuleInfo ruleInfo = list [i];
				if (null != ruleInfo) {
					ReChargeRewardUI_RuleItem item = OccupyItem ();
					if (item != null) {
						item.InitRewardRuleItem (i, ruleInfo.m_nChargeRangeLower, ruleInfo.m_nChargeRangeUpper, 
												ruleInfo.m_nChargeMcoinRatio, ruleInfo.m_nChargeMcoinQuota,
												ruleInfo.m_nChargeMoneyRatio, ruleInfo.m_nChargeMoneyQuota);
					}
					else {
						Debug.LogWarning ("Init Reward rule list waring,ReChargeRewardUI_RuleItem can not be null,Index=" + i);
					}
				}
				else {
					Debug.LogError ("Charge reward rule info is null.");
				}
			}
		}
	}

	/// <summary>
	/// 占用物品.
	/// </summary>
	private ReChargeRewardUI_RuleItem OccupyItem () {
		ReChargeRewardUI_RuleItem item = null;
		if (mItems.Count > mOccupyCount) {
			item = mItems[mOccupyCount];
			if (null != item) {
				item.gameObject.SetActive (true);
				mOccupyCount++;
			}
			else {
				// A null pooled entry is removed and null is returned, so that rule is logged and
				// skipped. The removal shifts later rows down, so the next call reads the same
				// index again.
				mItems.Remove (item);
			}
		}
		else {
			GameObject go = Instantiate(m_RuleItemPrefab, m_RuleItemPrefab.transform.position, m_RuleItemPrefab.transform.rotation) as GameObject;
			if (null != go) {
				item = go.GetComponent<ReChargeRewardUI_RuleItem>();
				if (null != item) {
					m_SimpleGride.AddItemToGrid(go);
					item.gameObject.SetActive(true);
					GlobalFunc.SetFont(go);
					mItems.Add(item);
					mOccupyCount++;
				}
				else {
					Destroy(go);
				}
			}
		}
		return item;
	}
	
	/// <summary>
	/// 隐藏所有规则项目.
	/// </summary>
	private void HideAllRuleItems () {
		int count = mItems.Count;
		for (int i = 0; i < count; ++i) {
			ReChargeRewardUI_RuleItem item = mItems[i];
			if (null != item) {
				item.gameObject.SetActive(false);
			}
		}

		mOccupyCount = 0;
	}
}

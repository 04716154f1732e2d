using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Logic.Charge;

public class ReChargeUI_Ctrl : UIWnd {

	// 充值规则列表.
	[SerializeField] private ReChargeRewardUI_RuleItemList m_RewardRuleList;

	/// <summary>
	/// Shows the window.
	/// </summary>
	/// <param name="wndData">Wnd data.</param>
	public override void OnShowWnd(WndData wndData) {
		// ExData must be a List<ChargeRuleInfo>. Anything else becomes null and the list is shown
		// empty.
		List<ChargeRuleInfo> list = wndData.ExData as List<ChargeRuleInfo>;
		m_RewardRuleList.InitRewardRuleList (list);
		base.OnShowWnd (wndData);
	}

	/// <summary>
	/// 关闭充值规则列表.
	/// </summary>
	private void OnCloseRewardRuleClickEvent () {
		UIMgr.HideUI (UIID);
	}
	

	/// <summary>
	/// 立刻充值 事件处理.
	/// </summary>
	private void OnRechargeClickEvent () {
        MainLogic.RequestRecharge();
		// After the top-up request this window and the first-recharge window are both closed.
		UIMgr.HideUI(new UIFlag[]{ UIID, UIFlag.UI_FirstRecharge });
	}
}

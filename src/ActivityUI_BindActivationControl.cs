/*
 * Shows the invitation-code binding activity from AllActivityData.m_BindInvCodeInfo: title and
 * content labels, reward cells drawn from a pool of GlobUI_GoodsItem, and a bind button that sends
 * the typed code as a network message. InitBindActivation is an iterator the caller must run. It
 * steps SetRewardInfo by hand, turning each inner step into a yield of null and dropping whatever
 * the inner iterator yielded. The pool keeps every cell ever created in m_RewardList, with
 * mOccupyCount counting the ones in use at its front.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Common;
public class ActivityUI_BindActivationControl : MonoBehaviour
{
	[SerializeField]
	private UILabel m_TitleLabel;//绑定推荐码的标题
	[SerializeField]
	private UILabel m_ContentLabel;//绑定推荐码的内容
	[SerializeField]
	private UIInput m_InvCodeInput;//绑定的推荐码内容
	[SerializeField]
	private UIImageButton m_BindBtn;//绑定推按钮
	[SerializeField]
	private UILabel m_BindBtnLabel;//绑定推按钮文本
	[SerializeField]
	private UIDraggablePanel m_RewardPanel;//奖励显示框
	[SerializeField]
	private UISimpleGrid m_RewardGrid;//奖励营格子
	[SerializeField]
	private GameObject m_RewardPrefab;//奖励预制
	
	private List<GlobUI_GoodsItem> m_RewardList = new List<GlobUI_GoodsItem>();//空闲的物品栈
	private int mOccupyCount = 0;//被占用的物品
	
	/// <summary>
	/// 禁用绑定按钮
	/// </summary>
	public void DisableBindButton()
	{
		// Disabling also swaps the label for the already-bound tip, and nothing in this class
		// enables the button again.
		m_BindBtn.isEnabled = false;
		m_BindBtnLabel.text = SystemTips.GetTipsContent("Bind_Button_HaveBind");
	}
	
	/// <summary>
	/// 用数据初始化绑定状态
	/// </summary>
	public IEnumerator InitBindActivation(bool reposition)
	{
		BindInvCodeActivityInfo info = AllActivityData.m_BindInvCodeInfo;
		
		if (info != null)
		{
			m_TitleLabel.text = info.m_Title;
			m_ContentLabel.text = info.m_Content;
			IEnumerator itor = SetRewardInfo(reposition, info);
			while (itor.MoveNext())
			{
				yield return null;
			}
		}
		else
		{
			// Without data, the labels and reward cells keep whatever they last showed.
			Debug.LogError("ActivityUI_BindActivationControl InitBindActivation error,no data can be used.");
		}
	}
	
	private IEnumerator SetRewardInfo(bool resposition, BindInvCodeActivityInfo info)
	{
		// Resetting the count first makes HideAllItem hide every pooled cell, and cells are then
		// re-enabled in reward order.
		RecycleOccupyItem();
		HideAllItem();
		List<RewardItemElem> rewardInfoList = info.m_ListRewardInfo;
		int listCount = rewardInfoList.Count;
		for (int i = 0; i < listCount; i++)
		{
			RewardItemElem elem = rewardInfoList[i];
			if (elem != null)
			{
				GlobUI_GoodsItem item = OccupyItem();
				if (item != null)
				{
					IEnumerator itor = item.InitGlobItem(elem.m_nItemID, elem.m_nCount, elem.m_nMatune);
					while (itor.MoveNext())
					{
						yield return null;
					}
				}
				else
				{
					// A null cell means the prefab lacked GlobUI_GoodsItem. That reward is skipped
					// and the rest still show.
					Debug.LogError("BindActivation SetRewardInfo failed. OccupyItem can not be null." + elem.m_nItemID);
				}
			}
			else
			{
				Debug.LogError("BindActivation SetRewardInfo failed. RewardItemElem can not be null.");
			}
		}
		// Money takes one extra cell after all item rewards, for any nonzero amount.
		if (info.m_nMoney != 0)
		{
			GlobUI_GoodsItem item = OccupyItem();
			if (item != null)
			{
				item.InitMoney(info.m_nMoney);
			}
		}
		if(resposition)
		{
			m_RewardPanel.ResetPosition();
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
		if (mOccupyCount < m_RewardList.Count)
		{
			rewardItem = m_RewardList[mOccupyCount];
			rewardItem.gameObject.SetActive(true);
			mOccupyCount++;
		}
		else
		{
			GameObject go = Instantiate(m_RewardPrefab, m_RewardPrefab.transform.position, m_RewardPrefab.transform.rotation) as GameObject;
			if (go != null)
			{
				rewardItem = go.GetComponent<GlobUI_GoodsItem>();
				if (rewardItem != null)
				{
					m_RewardGrid.AddItemToGrid(go);
					m_RewardList.Add(rewardItem);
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
	
	private void RecycleOccupyItem()
	{
		mOccupyCount = 0;
	}

	private void HideAllItem()
	{
		for (int i = mOccupyCount; i < m_RewardList.Count; i++)
		{
			m_RewardList[i].gameObject.SetActive(false);
		}
	}
	
	private void OnBindCodeClickEvent()
	{
		string text = m_InvCodeInput.text;
		if (!string.IsNullOrEmpty(text))
		{
			GameMsg_C2S_BindInvitationCode msg = new GameMsg_C2S_BindInvitationCode();
			msg.m_strInvitationCode = m_InvCodeInput.text;
			MainLogic.SendMsg(msg);
			
			// The input is reset right after sending, without waiting for any reply, and the bind
			// button stays as it was.
			m_InvCodeInput.text = m_InvCodeInput.defaultText;
		}
		else
		{
			// An empty input sends nothing and only shows a tip box.
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Recruit_BindCode_EmptyCode"), null);
		}
	}
}

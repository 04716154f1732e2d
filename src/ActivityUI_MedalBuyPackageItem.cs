/*
 * Shows one medal-reward tier of the buy-package page: condition text, a description naming the
 * required item and the reward medals, a claim button, and a grid of medal icons.
 * InitMedalBuyPackageItem fills the text and button state and loads one icon per reward through
 * GetEmptyItemNode. FreeEmptyItemNode then hides the unused icons and resets the counter.
 * OnClick_GetReward asks for confirmation when a reward medal would take an occupied slot.
 * DoGetReward then sends the tier level through the ActivityCenterUI_Control found in Start.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Common;
using PrideLor.Client.Data;
using System.Collections.Generic;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network.Medal;
using PrideLor.Client.Data.Item;

public class ActivityUI_MedalBuyPackageItem : MonoBehaviour 
{
	[SerializeField]
	UILabel		   m_txtDescription;		///description

	[SerializeField]
	UILabel		   m_txtCondition;			///condition

	[SerializeField]
	UIImageButton  m_btnReward;

	[SerializeField]
	UILabel		   m_txtBtn;

	[SerializeField]
	UISimpleGrid	m_Grid;

	[SerializeField]
	MedalUI_MedalInfoCardEquipItem	m_preMedalIconItem;
	/// <summary>
	/// Tier shown by this row; the claim path reads its level and reward list.
	/// </summary>
	BuyItemGotMedalRewardData		m_curRewardData;

	List<MedalUI_MedalInfoCardEquipItem> m_ListItem = new List<MedalUI_MedalInfoCardEquipItem>();
	/// <summary>
	/// Index of the next icon to hand out; it starts each fill at 0 and FreeEmptyItemNode returns
	/// it to 0.
	/// </summary>
	int				m_nUsePos = 0;
	ActivityCenterUI_Control  m_Control;

	void Start()
	{
		// The control is found among parent objects, so this row works only when placed under an
		// ActivityCenterUI_Control.
		m_Control = NGUITools.FindInParents<ActivityCenterUI_Control>(gameObject);
		GlobalFunc.SetFont(this.gameObject);
	}

	public IEnumerator InitMedalBuyPackageItem(BuyItemGotMedalRewardData mrd, int nIndex)
	{
		m_curRewardData = mrd;

		m_txtCondition.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Medal_ActivityHasBuyItem", new string[]{string.Empty, m_curRewardData.m_nCurrentCount.ToString()});

		// Claimable only when the bought count reaches the requirement and the tier was not
		// already received. For example, 3 bought of 5 keeps the button disabled.
		if ( m_curRewardData.m_nCurrentCount >= m_curRewardData.m_nItemCount && !mrd.m_bHasReceived)
		{
			m_btnReward.isEnabled = true;
		}
		else
		{
			m_btnReward.isEnabled = false;
		}

		if(mrd.m_bHasReceived) 
		{
			m_txtBtn.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Activity_MedalHasGet");
		}
		else 
		{
			m_txtBtn.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Activity_MedalNotGet");
		}

		m_nUsePos = 0;
		string strRewardItemNames = string.Empty;
		IEnumerator itor = null;
		// A medal ID with no MedalInfo adds no name and its icon is not initialized, but
		// GetEmptyItemNode has already taken and activated a slot for it.
		for (int i = 0; i < mrd.m_listReward.Count; i++ )
		{
			MedalUI_MedalInfoCardEquipItem gtIcon = GetEmptyItemNode();
			if (null != gtIcon)
			{
				MedalInfo gtInfo = MedalData.GetMedalInfo(mrd.m_listReward[i]);
				if (gtInfo != null)
				{
					strRewardItemNames += gtInfo.m_strName + ",";

					itor = gtIcon.InitEquipItem(gtInfo);
					while( itor.MoveNext() )
					{
						yield return null;
					}
				}
			}
		}
		if (!string.IsNullOrEmpty(strRewardItemNames))
		{
			// Drops the trailing comma, so "A,B," becomes "A,B".
			strRewardItemNames = strRewardItemNames.Substring(0, strRewardItemNames.Length-1);
		}

		CItemInfo gtItem = ItemDataMgr.GetByID(m_curRewardData.m_nItemType);
		string strItemName = string.Empty;
		if (null != gtItem) 
		{
			strItemName = gtItem.m_strName;
		}
		// Reward names are appended after the formatted tip text; a missing item type leaves the
		// name slot empty.
		m_txtDescription.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Medal_ActivityBuyPackage", new string[]{string.Empty, m_curRewardData.m_nItemCount.ToString(), strItemName}) + strRewardItemNames;

		// Icons past the reward count are freed and hidden, and the counter returns to 0 for the
		// next fill.
		FreeEmptyItemNode(mrd.m_listReward.Count);
	}

	MedalUI_MedalInfoCardEquipItem GetEmptyItemNode()
	{
		MedalUI_MedalInfoCardEquipItem returnObj = null;
		// A new icon is cloned from the template only when every existing node is in use;
		// otherwise the node at m_nUsePos is reused.
		if (m_ListItem.Count <= m_nUsePos)
		{
			GameObject icon = (GameObject)Instantiate(m_preMedalIconItem.gameObject);
			if ( null != icon )
			{
				icon.transform.localScale = Vector3.one;
				//生成对象之后需要挂载到Grid控制组下.
				returnObj = icon.GetComponent<MedalUI_MedalInfoCardEquipItem>();
				m_ListItem.Add(returnObj);

				m_Grid.AddItemToGrid(icon);
			}
			else
			{
				Debug.LogError("ActivityUI_MedalBuyPackageItem GetEmptyItemNode, Instantiate return null object.");
			}
		}
		else
		{
			returnObj = m_ListItem[m_nUsePos];
		}

		if (returnObj != null)
		{
			returnObj.gameObject.SetActive(true);
		}
		else
		{
			Debug.LogError("ActivityUI_MedalBuyPackageItem GetEmptyItemNode, returnObj can not be null.");
		}
		// The counter advances even when no node was produced, so node positions stay aligned with
		// reward indices.
		m_nUsePos++;
		return returnObj;
	}

	public void FreeEmptyItemNode(int nPos)
	{
		m_nUsePos = 0;
		// Nothing to free when the position is at or past the last node.
		if (nPos >= m_ListItem.Count)
		{
			return;
		}
		for (int i = nPos; i < m_ListItem.Count; i++)
		{
			m_ListItem[i].FreeResources();
			m_ListItem[i].gameObject.SetActive(false);
		}
	}

	public void FreeResources()
	{
		// Freeing from 0 releases and hides every icon.
		FreeEmptyItemNode(0);
	}

	public void OnClick_GetReward()
	{
		if (null == m_Control)
		{
			Debug.LogError("ActivityUI_MedalBuyPackageItem OnClick_GetReward,m_Control can not be null.");
		}
		if (null == m_curRewardData)
		{
			Debug.LogError("ActivityUI_MedalBuyPackageItem OnClick_GetReward,m_curRewardData can not be null.");
		}

		bool isReplaceEquip = false;
		// If any reward medal's type already has a medal in use, confirmation is triggered; a zero
		// ID means that slot is empty.
		for (int i = 0; i < m_curRewardData.m_listReward.Count; i++)
		{
			MedalInfo medalInfo = MedalData.GetMedalInfo(m_curRewardData.m_listReward[i]);
			uint useMedalID = MedalData.GetMedalIDOnUsingPos(medalInfo.m_nType);
			if ( useMedalID != 0 )
			{
				isReplaceEquip = true;
				break;
			}
		}

		if (isReplaceEquip)
		{
			// DoGetReward is passed as the callback of the yes/no box, so the request goes out
			// only through that box.
			TipsBoxControl.ShowYesNoTipsBox(PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Medal_ReplaceCheckEquipPos"), DoGetReward);
		}
		else
		{
			DoGetReward();
		}
	}

	void DoGetReward()
	{
		m_Control.RequestBuyItemGotMedalReward(m_curRewardData.m_nLevel);
	}
}

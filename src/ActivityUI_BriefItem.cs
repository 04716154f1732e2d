/*
 * A cell of the hot-announcement brief list that shows one announcement title. OnCellCreate takes
 * its ActivityControl from the first attached data entry and aims the jump button at it.
 * OnCellShow casts the refresh data to CAnnounceInfo.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using PrideLor.Client.Common;
using PrideLor.Client.Logic.Announcement;
using PrideLor.Client.Data.Tips;

public class ActivityUI_BriefItem : MonoBehaviour
{
	[SerializeField]
	private UILabel m_Brief;//活动简介
	[SerializeField]
	private UIButtonMessage m_Button;//跳转按钮
	
	private ActivityControl m_Control;
	public CAnnounceInfo m_Info;
	
	/// <summary>
	/// 设置简介
	/// </summary>
	/// <param name="info">Info.</param>
	private void SetBrief(CAnnounceInfo info)
	{
		m_Brief.text = info.m_strAnnounceTitle;
		m_Info = info;
	}
	
	private void OnCellCreate(List<object> attachData)
	{
		m_Control = (ActivityControl)attachData[0];
		m_Button.target = m_Control.gameObject;
	}
	
	private void OnCellAdd()
	{
		GlobalFunc.SetFont(gameObject);
	}
	
	private void OnCellShow(object refreshData)
	{
		CAnnounceInfo announceInfo = (CAnnounceInfo)refreshData;
		// A cell whose title already matches keeps its previous m_Info.
		if (!m_Brief.text.Equals(announceInfo.m_strAnnounceTitle))
		{
			SetBrief(announceInfo);
		}
	}
}

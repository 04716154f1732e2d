/*
 * One row of the member-management list, driven by grid callbacks. OnCellCreate wires the row to
 * the control and drag panel and caches its button components, and OnCellAdd applies the font.
 * OnCellShow redraws through SetMemberInfo when the member data differs from the cached snapshot.
 * SetMemberInfo needs the components from OnCellCreate, so the create callback must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network.DanceGroup;
using PrideLor.Client.Data.Tips;

public class MyDanceGroupUI_Manage_MemberItem : MonoBehaviour
{
	[SerializeField]
	UISprite m_GirlIcon;
	[SerializeField]
	UISprite m_BoyIcon;

	[SerializeField]
	UILabel m_MemberName;
	[SerializeField]
	UILabel m_MemberLevel;
	[SerializeField]
	UILabel m_Position;
	[SerializeField]
	UILabel m_LastOlTime;
	[SerializeField]
	UILabel m_Contribution;

	[SerializeField]
	UILabel m_LabelMemProperty;

	[SerializeField]
	string m_OnlineSprite;
	[SerializeField]
	string m_OffLineSprite;
	[SerializeField]
	Color32 m_OnLineColor;
	[SerializeField]
	Color32 m_OffLineColor;

	[SerializeField]
	UIButtonMessage m_MemberButton;
	[SerializeField]
	UIDragPanelContents m_DragContent;

	MyDanceGroupUI_Manage_MemberControl m_MemberControl;

	UIImageButton m_Button;
	UIButtonColor m_Color;

	public DanceGroupMember m_MemberInfo;

	//各个标志 用来更新
	string m_RoleName = string.Empty;
	byte m_PosLev;
	ushort m_Lev;
	byte m_State;
	string m_PosTitle = string.Empty;
	uint m_Contri;
	bool m_bIsVIP = false;
	ushort m_nVIPLevel = 0;

	//设置信息
	void SetMemberInfo( DanceGroupMember info )
	{
		//性别
		bool sex = info.m_nSex == 1 ? true : false;
		m_GirlIcon.gameObject.SetActive(!sex);
		m_BoyIcon.gameObject.SetActive(sex);

		//姓名
		m_MemberName.text = info.m_strRoleName;
		ushort curLevel = 0;
		// The name colour uses VIP level 0 unless the member is VIP with a level above zero.
		if (info.m_bIsVIP && info.m_nVIPLevel > 0)
		{
			curLevel = info.m_nVIPLevel;
		}

		//vip颜色
		m_MemberName.color = VIPData.GetVIPNameColor(curLevel);

		m_MemberLevel.text = "Lv " + info.m_nLevel.ToString();
		//职位
		m_Position.text = MyDanceGroupData.GetPositionTitle( info.m_nPosition );
		//贡献度
		m_Contribution.text = info.m_nTotalContibution.ToString();

		// The tip key is built from the property number; for example, property 2 reads
		// "DanceGroup_MemberProperty_2".
		m_LabelMemProperty.text = SystemTips.GetTipsContent("DanceGroup_MemberProperty_" + info.m_nMemProperty.ToString());

		//在线状态
		if (info.m_nState == 1)
		{
			//在线
			m_LastOlTime.text = "--";
			// Every button state gets the same sprite, so the row keeps one look when hovered or
			// pressed.
			m_Button.target.spriteName = m_OnlineSprite;
			m_Button.normalSprite = m_OnlineSprite;
			m_Button.hoverSprite = m_OnlineSprite;
			m_Button.pressedSprite = m_OnlineSprite;
			m_Color.pressed = m_OnLineColor;
		}
		else
		{
			//离线
			m_LastOlTime.text = CountTime((int)info.m_nLastOffLineTime);
			m_Button.target.spriteName = m_OffLineSprite;
			m_Button.normalSprite = m_OffLineSprite;
			m_Button.hoverSprite = m_OffLineSprite;
			m_Button.pressedSprite = m_OffLineSprite;
			m_Color.pressed = m_OffLineColor;
		}

		m_MemberInfo = info;

		m_RoleName = info.m_strRoleName;
		m_PosLev = info.m_nPosition;
		m_Lev = info.m_nLevel;
		m_State = info.m_nState;
		m_PosTitle = MyDanceGroupData.GetPositionTitle( info.m_nPosition );
		m_bIsVIP = info.m_bIsVIP;
		m_nVIPLevel = info.m_nVIPLevel;
	}

	//剩余时间转字符串
	string CountTime(int times)
	{
		string sTime = string.Empty;

		// Uses 30-day months and 360-day years and keeps only the largest nonzero unit, so 100000
		// seconds gives 1 day. Anything under a minute, including 0, shows as 1 minute.
		int Year = times/(86400*30*12);
		int Month = (times%(86400*30*12))/(86400*30);
		int Day = (times%(86400*30))/86400;
		int Hour = (times%86400)/3600;
		int minute = (times%3600)/60;

		if (Year > 0)
		{
			sTime = Year.ToString() + SystemTips.GetTipsContent( "DanceGroup_Year" );
		}
		else if(Month > 0)
		{
			sTime = Month.ToString() + SystemTips.GetTipsContent("DanceGroup_Mounth");
		}
		else if (Day > 0)
		{
			sTime = Day.ToString() + SystemTips.GetTipsContent("DanceGroup_Day");
		}
		else if (Hour > 0)
		{
			sTime = Hour.ToString() + SystemTips.GetTipsContent("DanceGroup_Hour");
		}
		else if (minute > 0)
		{
			sTime = minute.ToString() + SystemTips.GetTipsContent("DanceGroup_Minute");
		}
		else
		{
			sTime = "1" + SystemTips.GetTipsContent("DanceGroup_Minute");
		}

		return sTime;
	}

	//Cell创建
	void OnCellCreate(List<object> attachData)
	{
		// Index 0 is the control and index 1 the drag panel, the order in which
		// MyDanceGroupUI_Manage_MemberList.Awake attaches them.
		m_MemberControl = (MyDanceGroupUI_Manage_MemberControl)attachData[0];
		// Points the row's button at the control's object, where OnClickMemberItem receives the
		// clicked row.
		m_MemberButton.target = m_MemberControl.gameObject;

		UIDraggablePanel dragPanelScr = (UIDraggablePanel)attachData[1];
		m_DragContent.draggablePanel = dragPanelScr;

		// Taken from the row's own GameObject; SetMemberInfo requires both.
		m_Button = gameObject.GetComponent<UIImageButton>();
		m_Color = gameObject.GetComponent<UIButtonColor>();
	}

	//Cell加入
	void OnCellAdd()
	{
		GlobalFunc.SetFont(gameObject);
	}

	//Cell刷新显示
	void OnCellShow(object refreshData)
	{
		DanceGroupMember memberInfo = (DanceGroupMember)refreshData;
		if (memberInfo != null)
		{
			// Redraws only when the object reference or a cached field differs, so repeated
			// refreshes with unchanged data leave the labels alone.
			if (m_MemberInfo != memberInfo 
				|| !m_RoleName.Equals(memberInfo.m_strRoleName)
				|| m_PosLev != memberInfo.m_nPosition 
				|| m_Lev != memberInfo.m_nLevel
				|| m_State != memberInfo.m_nState
				|| m_bIsVIP != memberInfo.m_bIsVIP 
				|| m_nVIPLevel != memberInfo.m_nVIPLevel
				|| !m_PosTitle.Equals(MyDanceGroupData.GetPositionTitle (memberInfo.m_nPosition)) 
				|| m_Contri != memberInfo.m_nContribution)
			{
				SetMemberInfo(memberInfo);
			} 
		}
	}
}

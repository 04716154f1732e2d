/*
 * Drives the group dismissal widget. InitDismiss reads the two elapsed-time fields in
 * MyDanceGroupData.m_MyGroupInfo and decides whether a dismissal countdown or a post-cancel
 * cooldown is running. It then sets the buttons and flags to match, and Update re-renders the
 * remaining time every frame until that time runs out. The button handlers only forward requests
 * to MyDanceGroupUI_Control; the state changes come from InitDismiss and the shared group data.
 */
using UnityEngine;
using PrideLor.Client.Data.Tips;

public class MyDanceGroupUI_Manage_Dismiss :MonoBehaviour
{
	///<解散Widget>
	[SerializeField]
	MyDanceGroupUI_Control m_Control;
	[SerializeField]
	UIImageButton m_DismissBtn;	//解散按钮
	[SerializeField]
	UIImageButton m_CancelBtn;	//取消解散按钮
	[SerializeField]
	UILabel m_TimeCount;	//解散时间
	/// <summary>
	/// True while a dismissal countdown is shown; Update clears it once the elapsed time reaches
	/// 604800 seconds.
	/// </summary>
	bool m_IsDismiss;
	/// <summary>
	/// True while the cooldown after cancelling is shown; on expiry Update restores the enabled
	/// dismiss button and hides cancel.
	/// </summary>
	bool m_IsCancelDismiss;

	void Update()
	{
		if (m_IsDismiss)
		{
			if (MyDanceGroupData.m_MyGroupInfo.m_nLastDismissTime < 604800f)
			{
				string [] content = new string[2];
				// Only index 1 of the tip arguments is filled. For example, an elapsed time of
				// 4000 leaves 600800 seconds, which renders as 6 days 22 hours 53 minutes 20
				// seconds.
				content[1] = CountTime( (int)(604800f - MyDanceGroupData.m_MyGroupInfo.m_nLastDismissTime) );
				m_TimeCount.text = SystemTips.GetTipsContent( "DanceGroup_DismissTimeCount", content );
			}
			else
			{
				m_IsDismiss = false;
			}
		}
		if (m_IsCancelDismiss)
		{
			if(MyDanceGroupData.m_MyGroupInfo.m_nLastCancelDismissTime < 86400f)
			{
				string [] content = new string[2];
				content[1] = CountTime((int)(86400f - MyDanceGroupData.m_MyGroupInfo.m_nLastCancelDismissTime));
				m_TimeCount.text = SystemTips.GetTipsContent("DanceGroup_DismissTimeCdCount", content);
			}
			else
			{
				m_TimeCount.text = string.Empty;
				m_DismissBtn.gameObject.SetActive(true);
				m_DismissBtn.isEnabled = true;
				m_CancelBtn.gameObject.SetActive(false);
				m_IsCancelDismiss = false;
			}
		}
	}

	void OnClickDismissBtn()
	{
		m_Control.RequestDismissGroup();
	}

	void OnClickCancelBtn()
	{
		m_Control.RequestCancelDismissGroup();
	}

	public void InitDismiss()
	{
		m_TimeCount.text = string.Empty;

		m_DismissBtn.gameObject.SetActive(true);
		m_DismissBtn.isEnabled = true;
		m_CancelBtn.gameObject.SetActive(false);

		string [] content = new string[2];
		// The smaller elapsed time wins, so whichever of dismissal or cancellation happened more
		// recently decides which timer is shown.
		if (MyDanceGroupData.m_MyGroupInfo.m_nLastDismissTime <= MyDanceGroupData.m_MyGroupInfo.m_nLastCancelDismissTime)
		{
			//倒计时 解散组织
			if(MyDanceGroupData.m_MyGroupInfo.m_nLastDismissTime < 604800f)
			{
				content[1] = CountTime( (int)(604800f - MyDanceGroupData.m_MyGroupInfo.m_nLastDismissTime) );
				m_TimeCount.text = SystemTips.GetTipsContent("DanceGroup_DismissTimeCount",content);

				m_DismissBtn.gameObject.SetActive(false);
				m_CancelBtn.gameObject.SetActive(true);

				m_IsDismiss = true;
				m_IsCancelDismiss = false;
			}
			// Pushes the cancel time to its limit so the cooldown reads as expired while a
			// dismissal is active.
			MyDanceGroupData.m_MyGroupInfo.m_nLastCancelDismissTime = 86400f;
		}
		else
		{
			//解散CD时间
			if (MyDanceGroupData.m_MyGroupInfo.m_nLastCancelDismissTime < 86400f)
			{
				content[1] = CountTime((int)(86400f - MyDanceGroupData.m_MyGroupInfo.m_nLastCancelDismissTime));
				m_TimeCount.text = SystemTips.GetTipsContent("DanceGroup_DismissTimeCdCount", content);

				m_DismissBtn.gameObject.SetActive(true);
				m_DismissBtn.isEnabled = false;
				m_CancelBtn.gameObject.SetActive(false);

				m_IsDismiss = false;
				m_IsCancelDismiss = true;
			}
			// Pushes the dismiss time to its limit so only the cooldown applies.
			MyDanceGroupData.m_MyGroupInfo.m_nLastDismissTime = 604800f;
		}
	}

	///<剩余时间转字符串>
	string CountTime(int times)
	{
		string sTime = string.Empty;

		// Splits seconds into days, hours, minutes and seconds. Zero days, hours or minutes are
		// omitted, but seconds are always appended, so 3600 becomes 1 hour 0 seconds.
		int Day = times/(24*3600);
		int Hour = (times%(24*3600))/3600;
		int minute = (times%3600)/60;
		int second = (times%60);

		//天
		if (Day > 0)
		{
			sTime += Day.ToString() + SystemTips.GetTipsContent( "ItemBag_Day" );
		}
		//小时
		if (Hour > 0)
		{
			sTime += Hour.ToString() + SystemTips.GetTipsContent("ItemBag_Hour");
		}
		//分钟
		if (minute > 0)
		{
			sTime += minute.ToString() + SystemTips.GetTipsContent("ItemBag_Minute");
		}
		//秒
		if (second >= 0)
		{
			sTime += second.ToString() + SystemTips.GetTipsContent("ItemBag_Second");
		}

		return sTime;
	}
}

/*
 * Shows the group's activity records for one of three days. GetRecord resets the page selector and
 * requests records from the control, and InitRecord redraws the list for the day held in
 * m_nShowIndex. OnClickPageItem switches the day and its button label, then sends the FSM click
 * event.
 */
using UnityEngine;
using PrideLor.Client.Network.DanceGroup;

public class MyDanceGroupUI_Record : MonoBehaviour
{
	//<组织 动态>
	[SerializeField]
	MyDanceGroupUI_Control m_control ;
	[SerializeField]
	MyDanceGroupUI_RecordList m_recrodList ;
	[SerializeField]
	MyDanceGroupUI_RecordPageItemList m_pageItemList ;
	[SerializeField]
	UIImageButton m_changBtn ;
	[SerializeField]
	UILabel m_changeBtnName ;
	[SerializeField]
	PlayMakerFSM m_FSM;
	
	/// <summary>
	/// Values 1, 2 and 3 select the first, second and third day record lists; any other value makes
	/// InitRecord draw nothing.
	/// </summary>
	ushort m_nShowIndex = 1; // 默认第一组数据

	void Start()
	{

	}

	public void GetRecord()
	{
		m_pageItemList.InitList();
        m_control.RequestDanceGroupGetRecords();
	}

	public void InitRecord(bool bAdd = false ,DanceGroupRecordInfo info = null)
	{
		// Keeps the day the player last chose whenever records are redrawn.
		switch (m_nShowIndex) 
		{
		case 1:
			{
				m_recrodList.InitRecordList(MyDanceGroupData.m_firstDayRecords);
			}
			break ;
		case 2:
			{
				m_recrodList.InitRecordList(MyDanceGroupData.m_secondDayRecords);
			}
			break ;
		case 3:
			{
				m_recrodList.InitRecordList(MyDanceGroupData.m_thirdDayRecords);
			}
			break ;
		}
	}
	
	void OnClickDayRecord()
	{
	}

	void OnClickPageItem(GameObject obj)
	{
		MyDanceGroupUI_RecordPageItem pageItem = obj.GetComponent<MyDanceGroupUI_RecordPageItem>();
		if(pageItem != null && m_changeBtnName != null)
		{
			switch (pageItem.GetPageType()) 
			{
			case RecordPageType.RecordPageType_Tod:
				{
					m_changeBtnName.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("DanceGroup_Record_Today");
					m_nShowIndex = 1 ;
					m_recrodList.InitRecordList(MyDanceGroupData.m_firstDayRecords);
				}
				break ;
			case RecordPageType.RecordPageType_Yes:
				{
					m_changeBtnName.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("DanceGroup_Record_Yestoday");
					m_nShowIndex = 2 ;
					m_recrodList.InitRecordList(MyDanceGroupData.m_secondDayRecords);
				}
				break ;
			case RecordPageType.RecordPageType_BefYe:
				{
					m_changeBtnName.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("DacneGroup_Recrod_BeforeYestoday");
					m_nShowIndex = 3 ;
					m_recrodList.InitRecordList(MyDanceGroupData.m_thirdDayRecords);
				}
				break ;
			}
		}

		// Sent even if the clicked object has no page item, so the FSM transition always happens.
		m_FSM.Fsm.Event("OnClick");
	}
}

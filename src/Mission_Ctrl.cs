/*
 * Runs a quest window that lists quest categories, the quests in the chosen category, and the
 * selected quest's text, progress and normal and VIP rewards, and it places new-player guide
 * arrows. Showing the window hides the sub-panels and requests states for all known quests. The
 * state reply then picks a category, selects its first quest, applies the states to the list and
 * reveals the panels. Selecting a quest rebuilds the reward panel in a coroutine, guarded by a
 * serial number. A successful claim clears the selection, requests the quest list again, whose
 * reply triggers a new state request, and opens a reward summary window.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using PrideLor.Client.Data.Quest;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Logic.Quest;
using PrideLor.Client.Logic.NewGuide;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Quest;
using PrideLor.Client.Common.Messenger;

public class Mission_Ctrl : UIWnd
{
	[SerializeField]
	private Mission_KindGroup	m_KindGroup;			// 任务大类组建

	[SerializeField]
	private Mission_DataPart	m_DataPart;				// 任务数据部分

	[SerializeField]
	private Mission_RewardList	m_RewardPart;			// 任务奖励部分

	[SerializeField]
	private Mission_ItemList	m_ItemList;				// 任务列表部分

	[SerializeField]
	private Camera				m_MainCamera;

	[SerializeField]
	private Transform			m_NewGuideRewardDock;
	[SerializeField]
	private Transform			m_NewGuideCloseDock;
	[SerializeField]
	private Transform			m_NewGuideRewardTL;
	[SerializeField]
	private Transform			m_NewGuideRewardBR;
	[SerializeField]
	private Transform			m_NewGuideCloseTL;
	[SerializeField]
	private Transform			m_NewGuideCloseBR;
	[SerializeField]
	private Transform			m_NewGuideScrollUpDock;
	[SerializeField]
	private Transform			m_NewGuideScrollUpTL;
	[SerializeField]
	private Transform			m_NewGuideScrollUpBR;
	[SerializeField]
	private Transform			m_NewGuideScrollDownDock;
	[SerializeField]
	private Transform			m_NewGuideScrollDownTL;
	[SerializeField]
	private Transform			m_NewGuideScrollDownBR;

	/// <summary>
	/// Zero means no quest is selected. Click_ItemNode ignores a repeat of the current ID, so
	/// callers reset this to 0 to force the next selection to refresh.
	/// </summary>
	private ushort				m_nCurMissionID				= 0;			// 当前选中的任务ID

	/// <summary>
	/// MAX means no category is open; OnMsg_StateChange turns MAX into MAIN the first time states
	/// arrive.
	/// </summary>
	private QuestData.EKindType	m_eCurOpenKind				= QuestData.EKindType.MAX;	// 当前打开的任务种类

	// Raised each time a reward rebuild starts; an older rebuild stops when it no longer matches.
	private int					m_nRewardRefreshSerial		= 0;

	// Use this for initialization
	void Start ()
	{
		// Handlers and kind buttons are set up here in Start, not in OnShowWnd, so this happens
		// once per component rather than on every show.
		Init();
	}

	public override void OnShowWnd(WndData wndData)
	{
		// The panels stay hidden and m_bReadyShow stays false until OnMsg_StateChange receives the
		// reply to this request and reverses both.
		EnableAll( false );
		m_bReadyShow	= false;
		Send_GetMissionState();
	}

	public override void OnHideWnd()
	{
		// List and reward nodes are released on hide; the next show rebuilds them from fresh
		// server state.
		m_ItemList.FreeAll();
		m_RewardPart.FreeAll();
		base.OnHideWnd();
	}

	private void Init()
	{
		// Each server reply type is routed to one handler: quest list, quest states, accept result
		// and reward result.
		NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetQuestListResult,		new NetMsgProcessor( OnMsg_GetQuestList ));
		NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetQuestStateRes,		new NetMsgProcessor( OnMsg_StateChange ));
		NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_AcceptQuestResult,		new NetMsgProcessor( OnMsg_AcceptQuest ));
		NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetQuestRewardResult,	new NetMsgProcessor( OnMsg_GetReward ));
		
		// Kind buttons do not depend on server data, so they are built once here and only their
		// state changes later.
		Refresh_KindList();
	}
	
	// 获取ItemList节点
	public Mission_ItemList GetListNode()
	{
		return m_ItemList;
	}

	//  客户端交互通用函数
	public void OnClick_KindNode(GameObject gameObj)
	{
		Mission_KindNode cNode = gameObj.GetComponent< Mission_KindNode >();
		if ( cNode == null )
		{
			Debug.LogError( "[Error] OnClick_KindNode Kind Node Error! No Script! Click It! GameObj :" + gameObj );
			return;
		}

		// Clicking the category that is already open does nothing.
		if ( cNode.KindType == m_eCurOpenKind )
			return;

		// Any other category clears the selection, so Click_KindNode auto-selects the new
		// category's first quest.
		if( cNode.KindType != m_eCurOpenKind )
			m_nCurMissionID = 0;
		
		Click_KindNode( cNode.KindType );
	}	
	// 点击大类按钮
	private void Click_KindNode( QuestData.EKindType eKindType )
	{
		// The list is rebuilt before a quest is selected, so the highlight set by Click_ItemNode
		// lands on the new list nodes.
		m_eCurOpenKind = eKindType;
		Refresh_ItemList( eKindType );

		// 选中左边列表第一个节点
		if( m_nCurMissionID == 0 )
		{
			// Auto-selection happens only when nothing is selected, for example after a category
			// switch or a state reply; an empty category leaves nothing selected.
			List<ushort> missionList = QuestData.Get_KindList( eKindType );
			if( missionList != null && missionList.Count > 0 )
				Click_ItemNode( missionList[0] );

		}

		m_KindGroup.TurnLight( eKindType, true );
	}

	// 点击任务按钮
	public void OnClick_ItemNode(GameObject gameObj)
	{
		Mission_ItemNode cNode = gameObj.GetComponent< Mission_ItemNode >();
		if ( cNode == null )
		{
			Debug.LogError( "[Error] OnClick_ItemNode Item Node Error! No Script! Click It! GameObj :" + gameObj );
			return;
		}

		Click_ItemNode( cNode.MissionID );
	}
	public void Click_ItemNode( ushort nMissionID )
	{
		// A quest needs both server data and local table data; if either is missing the click is
		// logged and the selection stays unchanged.
		QuestItem missionItem = QuestData.GetQuestByID( nMissionID );
		if ( missionItem == null )
		{
			Debug.LogError( "[Error] No Mission ServerData " + nMissionID );
			return;
		}
		CQuestDocNew missionDoc = QuestData.GetLocalDataByID( nMissionID );
		if ( missionDoc == null )
		{
			Debug.LogError( "[Error] No Mission LocalData " + nMissionID );
			return;
		}

		// Re-clicking the selected quest returns here, so the reward coroutine is not restarted
		// for the same quest.
		if( m_nCurMissionID == nMissionID )
			return;

		m_nCurMissionID = nMissionID;

		// The reward panel fills over later frames, while the detail panel, highlight and arrow
		// below update at once.
		StartCoroutine( Refresh_RewardPart( nMissionID ) );

		Set_DataPart( missionItem, missionDoc );

		Set_ListNodeLight( nMissionID, true );

		// The arrow choice uses the quest's current state and the open category; see
		// ShowNewGuideArrow.
		ShowNewGuideArrow( nMissionID, missionItem.m_nState, m_eCurOpenKind );
	}

	// 点击奖励按钮
	public void OnClick_GetReward()
	{
		// Asks the server to pay out the selected quest; the answer arrives in OnMsg_GetReward.
		GameMsg_C2S_GetReward msg	= new GameMsg_C2S_GetReward();
		msg.m_nQuestID				= m_nCurMissionID;

		MainLogic.SendMsg( msg );
	}
	
	// 点击关闭按钮
	public void OnClick_Close()
	{
		// The selection is reset, so the next time states arrive the window opens MAIN, or the
		// first category with quests, with its first quest selected.
		m_nCurMissionID		= 0;
		m_eCurOpenKind		= QuestData.EKindType.MAX;
		
		HideNewGuideArrow();
		
		UIMgr.HideUI( UIID );
	}
	
	//  本地
	// 刷新大类数据
	public void Refresh_KindList()
	{
		List<QuestData.EKindType>	listKindTypes	= new List<QuestData.EKindType>();
		List<string>				listKindNames	= new List<string>();

		QuestData.EKindType eKindType    = QuestData.EKindType.MAX;
		// One type and one display name are added for each enum value below MAX, keeping both
		// lists in the same order for CreateKinds.
		for ( int idx = 0; idx < (int)QuestData.EKindType.MAX; ++idx)
		{
			eKindType		= (QuestData.EKindType)idx;

			listKindTypes.Add( eKindType );
			listKindNames.Add(QuestData.SwitchKindName( eKindType ));
		}

		m_KindGroup.CreateKinds(listKindTypes, listKindNames);
	}
	// 刷新奖励数据
	IEnumerator Refresh_RewardPart( ushort nMissionID )
	{
		// Example: a run for quest A takes serial 3, and a click on quest B starts a run with
		// serial 4; at its next check run A sees 3 != 4 and stops, leaving the panel to B.
		int nSerial = ++m_nRewardRefreshSerial;

		m_RewardPart.gameObject.SetActive( true );

		// A needed count of 0 is passed before AndRewardBegin, so the rebuild for this quest does
		// not ask to keep any spare reward item nodes.
		SaveNecessaryRewardNodeAndDeleteOther( 0 );

		m_RewardPart.AndRewardBegin();

		List< Quest_Reward_Type >	listRewardNormalTypes	= null;
		List< int >					listRewardNormalValues	= null;

		// Numerical rewards (false selects the normal, non-VIP list) are created at once. Item
		// rewards come from the Create_Item enumerator, advanced one step per frame.
		if ( QuestData.GetMissionRewardList_Numerical( nMissionID, false, out listRewardNormalTypes, out listRewardNormalValues ) )
		{
			m_RewardPart.Create_Value( listRewardNormalValues, listRewardNormalTypes );
		}

		List< CQuestItem >			listRewardNormalItems	= null;

		if ( QuestData.GetMissionRewardList_Item( nMissionID, false, NewPlayer.MainPlayer.RoleAttr.IsBoy, out listRewardNormalItems ) && listRewardNormalItems != null && listRewardNormalItems.Count != 0 )
		{
			IEnumerator itor = m_RewardPart.Create_Item( listRewardNormalItems , false);
			// Each MoveNext does one step of item creation, then the loop waits a frame and checks
			// whether a newer rebuild has started.
			while( itor.MoveNext() )
			{
				yield return null;
				if ( nSerial != m_nRewardRefreshSerial )
					yield break;
			}
		}

		List< Quest_Reward_Type >	listRewardVipTypes	= null;
		List< int >					listRewardVipValues = null;

		// The VIP part repeats the normal part with true, and it is reached only if the normal
		// item loop was not cancelled.
		if ( QuestData.GetMissionRewardList_Numerical( nMissionID, true, out listRewardVipTypes, out listRewardVipValues ) )
		{
			m_RewardPart.Create_Value( listRewardVipValues, listRewardVipTypes );
		}

		List< CQuestItem >			listRewardVipItems	= null;

		if ( QuestData.GetMissionRewardList_Item( nMissionID, true, NewPlayer.MainPlayer.RoleAttr.IsBoy, out listRewardVipItems ) && listRewardVipItems != null && listRewardVipItems.Count != 0 )
		{
			IEnumerator itor = m_RewardPart.Create_Item( listRewardVipItems, true );
			while( itor.MoveNext() )
			{
				yield return null;
				if ( nSerial != m_nRewardRefreshSerial )
					yield break;
			}
		}

	}


	//	删除currentshow的多余子节点
	public void SaveNecessaryRewardNodeAndDeleteOther( int nNeedCount )
	{
		m_RewardPart.FreeEmptyItemNode( nNeedCount );
	}

	//	删除currentshow的多余子节点
	public void SaveNecessaryItemNodeAndDeleteOther( int nNeedCount )
	{
		m_ItemList.FreeEmptyItemNode( nNeedCount );
	}

	// 刷新任务数据
	void Set_DataPart(QuestItem questItem, CQuestDocNew questDocNew)
	{
		float nRate		= 0.0f;
		float nCur		= 0.0f;
		float nRequire	= 0.0f;

		// Completed and required counts are summed over all targets. For example, targets at 2/5
		// and 1/5 give 3/10, a rate of 0.3. With no targets the rate stays 0.
		if ( questItem.m_listTarget.Count != 0 )
		{
			for ( int idx = 0; idx < questItem.m_listTarget.Count; ++ idx )
			{
				nCur		+= questItem.m_listTarget[ idx ].m_nCompleteCount;
				nRequire	+= questItem.m_listTarget[ idx ].m_nRequireCount;
			}

			nRate = nCur / nRequire;
		}
		
		// A quest whose reward is waiting to be claimed always shows a full bar, whatever its
		// counts say.
		if ( questItem.m_nState == (byte)QuestState.UnAward )
		{
			nRate = 1.0f;
		}
		
		
		// The condition text comes from GetQuestConditionString, and the state byte is passed as a
		// QuestState so the reward button can match it.
		m_DataPart.Set_DataPart( questDocNew.BaseInfo.Name, questDocNew.BaseInfo.Description, GetQuestConditionString( questDocNew, questItem ), nRate, (QuestState)questItem.m_nState );
		m_DataPart.gameObject.SetActive( true );
	}

	// 刷新左边列表状态 关闭打开高亮
	public void Set_ListNodeLight(ushort nMissionID, bool isLight)
	{
		m_ItemList.TurnLight( nMissionID, isLight);
	}

	//  服务端交互
	// 刷新左侧列表内部item的状态
	public void ResetItemState( ushort id, QuestState qState )
	{
		if ( m_ItemList == null )
		{
			Debug.LogError( "ResetItemState Item List == null" );
			return;
		}
		m_ItemList.ResetItemState( id, qState );
	}

	// 打开关闭界面所有子组件
	public void EnableAll(bool isEnable)
	{
		m_DataPart.gameObject.SetActive( isEnable );
		m_RewardPart.gameObject.SetActive( isEnable );
		m_ItemList.gameObject.SetActive( isEnable );
	}

	//	接受任务
	public void OnMsg_AcceptQuest( GameMsgBase msg )
	{
		// The handler is registered for accept results only, so the message is cast straight to
		// that type.
		GameMsg_S2C_AcceptQuestResult	cMsg_Recv	= (GameMsg_S2C_AcceptQuestResult)msg;
		if ( cMsg_Recv == null )
		{
			Debug.LogError( "[Error] OnMsg_AcceptQuest Msg == NULL" );
			return;
		}

		// The list is rebuilt only when the accepted quest belongs to the category on screen.
		QuestData.EKindType	eKindType	= QuestData.GetMissionKindTypeByID( cMsg_Recv.m_nQuestID );

		if( eKindType == m_eCurOpenKind )
			Refresh_ItemList( m_eCurOpenKind );

		ShowNewGuideArrow( cMsg_Recv.m_nQuestID, cMsg_Recv.m_nState, m_eCurOpenKind );
	}

	// Server Msg / 收到所有任务状态
	void OnMsg_StateChange(GameMsgBase msg)
	{
		// This is the reply to Send_GetMissionState; it drives the whole first display of the
		// window.
		GameMsg_S2C_GetQuestStateRes pMsg = msg as GameMsg_S2C_GetQuestStateRes;
		
		if( m_eCurOpenKind == QuestData.EKindType.MAX )
			m_eCurOpenKind	= QuestData.EKindType.MAIN;
		
		// Clearing the selection makes Click_KindNode below select the first quest again, even
		// when the same category stays open.
		m_nCurMissionID		= 0;

		QuestData.EKindType eFirstShowKindType		= QuestData.EKindType.MAX;

		// For each category, its button shows whether it has quests and whether any are finished.
		// The first category with quests is recorded for the fallback below.
		for ( int idx = 0; idx < (int)QuestData.EKindType.MAX; ++ idx )
		{
			QuestData.EKindType eKindType	= (QuestData.EKindType)idx;

			int	nMissionCountInKind = QuestData.Get_KindList( eKindType ).Count;
			m_KindGroup.RefreshKindState( eKindType, nMissionCountInKind != 0, QuestData.HasMissionFinishInKind( eKindType ) );

			if ( nMissionCountInKind != 0 && eFirstShowKindType == QuestData.EKindType.MAX )
				eFirstShowKindType	= eKindType;
		}
		
		// 如果当前关闭位置手头没有任务 打开第一个有任务的页面
		if ( QuestData.Get_KindList( m_eCurOpenKind ).Count == 0 )
		{
			// If every category is empty, eFirstShowKindType is still MAX here.
			Click_KindNode( eFirstShowKindType );
		}
		else
		{
			Click_KindNode( m_eCurOpenKind );
		}

		//	将第一个有任务的大页签置入列表可见范围
		int eKindNodePosChecker	= m_KindGroup.CheckKindNodeInView( eFirstShowKindType );
		switch( eKindNodePosChecker )
		{
		case 0:
			// 内部 do nothing
			break;
		case 1:
			// 外部 reset position
			m_KindGroup.ResetPosition();
			break;
		case 2:
			// head down do nothing
			break;
		}

		// Server states are applied only to quests in the list now shown; entries for other
		// categories are skipped.
		foreach( var v in pMsg.m_QuestState )
		{
			if ( m_ItemList.CheckMissionInList( v.Key ) )
			{
				ResetItemState( v.Key, (QuestState)v.Value );
			}
		}
		
		// The panels become visible only after the list and the selection are rebuilt.
		EnableAll( true );
		m_bReadyShow	= true;
	}

	// Server Msg / Server发来领取奖励结果
	public void OnMsg_GetReward(GameMsgBase msg)
	{
		GameMsg_S2C_GetQuestRewardResult pMsg = msg as GameMsg_S2C_GetQuestRewardResult;
		
		// A non-zero result shows an error tip and keeps the current selection and list.
		if ( pMsg.m_nResult != 0 )
		{
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Quest_HaveRewardError") , null );
			return;
		}
		
		// The selection is cleared so the state refresh that follows the quest list reply
		// re-selects the first quest of the open category.
		m_nCurMissionID = 0;
		Send_GetMissionList();

		// 点击领取任务奖励，跳转关闭按钮
		ShowNewGuideArrow( pMsg.m_nQuestID, (byte)QuestState.HaveAward, m_eCurOpenKind );
		
		PopWnd_RewardWithVip( pMsg.m_nQuestID );
	}

	// Server Msg / Server更新任务完成度状态
	public void OnMsg_GetQuestList(GameMsgBase msg)
	{
		// Any quest list reply triggers a new state request for every known quest.
		Send_GetMissionState();
	}

	//  C2S
	// 获取服务端任务数据
	public void Send_GetMissionList()
	{
		GameMsg_C2S_GetQuestList pMsg = new GameMsg_C2S_GetQuestList();
		
		MainLogic.SendMsg( pMsg );
	}
	// 获取服务端任务状态
	private void Send_GetMissionState()
	{
		Send_GetMissionState( null );
	}
	/// <summary>
	/// A null list means every quest ID from QuestData.GetQuests. The wait started after sending
	/// lasts until MSG_S2C_GetQuestStateRes arrives in OnMsg_StateChange.
	/// </summary>
	private void Send_GetMissionState( List<ushort> listIDs )
	{
		if( listIDs == null )
		{
			listIDs = new List<ushort>();
			QuestData.GetQuests( ref listIDs );
		}

		GameMsg_C2S_GetQuestState pMsg = new GameMsg_C2S_GetQuestState();
		pMsg.m_QuestIDList.AddRange( listIDs );
		
		MainLogic.SendMsg( pMsg );
		
		MsgWaitControl.StartWaiting( GameMsgType.MSG_S2C_GetQuestStateRes );
	}

	// 领取奖励
	public void Send_GetReward()
	{
		GameMsg_C2S_GetReward msg	= new GameMsg_C2S_GetReward();
		msg.m_nQuestID				= m_nCurMissionID;
		
		MainLogic.SendMsg( msg );
	}

	/// 其他处理
	/// 
	/// 刷新左边列表
	private void Refresh_ItemList( QuestData.EKindType eKindType )
	{
		// The list is told its category before its nodes are resized and filled.
		m_ItemList.m_eKindType	= eKindType;

		List<ushort> missionList = QuestData.Get_KindList( eKindType );
		if( missionList == null )
		{
			Debug.LogWarning( "[Warning]Mission ID List == NULL " + eKindType );
			return;
		}

		// The node count is matched to the category's quest count before Create fills them.
		SaveNecessaryItemNodeAndDeleteOther( missionList.Count );

		List<ushort>					listIDs		= new List<ushort>();
		List<string>					listNames	= new List<string>();
		List<QuestState>				listStates	= new List<QuestState>();

		// 循环大类中所有任务ID
		for ( int idx = 0; idx < missionList.Count; ++ idx)
		{
			// If any quest lacks local or server data, the rebuild stops at that quest and
			// m_ItemList.Create is not called.
			CQuestDocNew missionDoc = QuestData.GetLocalDataByID( missionList[ idx ] );
			if ( missionDoc == null )
			{
				Debug.LogError( "[Error] No Mission LocalData " + missionList[ idx ] );
				return;
			}

			QuestItem missionItem = QuestData.GetQuestByID( missionList[ idx ] );
			if ( missionItem == null )
			{
				Debug.LogError( "[Error] No Mission ServerData " + missionList[ idx ] );
				return;
			}

			// Three parallel lists hold one entry per quest, in the order of the category's list.
			listIDs.Add( missionList[ idx ] );
			listNames.Add( missionDoc.BaseInfo.Name );
			listStates.Add( (QuestState)(int)missionItem.m_nState );
		}		

		m_ItemList.Create( listIDs, listNames,listStates );
	}

	/// <summary>
	/// Gets the quest condition string.
	/// </summary>
	/// <returns>The quest condition string.</returns>
	/// <param name="qDoc">Q document.</param>
	/// <param name="qItem">Q item.</param>
	public  string GetQuestConditionString(CQuestDocNew qDoc, QuestItem qItem)
	{
		string strConditions = string.Empty;
		string strEnd = CompleteString.Instance.cs_End;
		string strEndAll = CompleteString.Instance.cs_EndAll;
		
		// Loops over every completion type from Quest_Complete_None up to, but not including,
		// Music_Complete_MusicMax. Each condition the quest defines is added, followed by cs_End.
		for (Quest_Complete_Type c = Quest_Complete_Type.Quest_Complete_None; (int)c < (int)Quest_Complete_Type.Music_Complete_MusicMax; ++c)
		{
			IQuestComplete localComplete = qDoc.GetComplete(c);
			if (localComplete != null)
			{
				strConditions += QuestData.GetCompleteString(localComplete, qItem) + strEnd;
			}
		}
		
		if (!string.IsNullOrEmpty(strConditions))
		{
			// Trim trailing separators and append EndAll
			strConditions = strConditions.TrimEnd(strEnd.ToCharArray());
			strConditions += strEndAll;
		}
		
		return strConditions;
	}

	private void PopWnd_RewardWithVip( ushort nMissionID )
	{
		string						strTitle	= SystemTips.GetTipsContent("RewardWithVip_Title");
		string						strContent	= SystemTips.GetTipsContent("RewardWithVip_Content");
		byte						reserveNum	= 6;

		List< int >					rewardNormalValues	= null;
		List< Quest_Reward_Type >	rewardNormalTypes	= null;
		// The success results are ignored; the null checks further down handle lists that were not
		// filled.
		QuestData.GetMissionRewardList_Numerical( nMissionID, false, out rewardNormalTypes, out rewardNormalValues );
		List< CQuestItem >			rewardNormalItems	= null;
		QuestData.GetMissionRewardList_Item( nMissionID, false, NewPlayer.MainPlayer.RoleAttr.IsBoy, out rewardNormalItems );

		List< int >					rewardVipValues		= null;
		List< Quest_Reward_Type >	rewardVipTypes		= null;
		QuestData.GetMissionRewardList_Numerical( nMissionID, true, out rewardVipTypes, out rewardVipValues );
		List< CQuestItem >			rewardVipItems		= null;
		QuestData.GetMissionRewardList_Item( nMissionID, true, NewPlayer.MainPlayer.RoleAttr.IsBoy, out rewardVipItems );

		RewardWithVipWndParam		wndParam	= new RewardWithVipWndParam( strTitle, strContent, reserveNum );

		List< RewardItemAndMoney >	listParam	= new List<RewardItemAndMoney>();

		// Normal numerical and item rewards share one entry of type 0, and VIP rewards share one
		// of type 1. Empty entries are left out, so the popup gets zero, one or two entries.
		RewardItemAndMoney			cReward		= new RewardItemAndMoney();
		
		// normal numerical
		if( rewardNormalTypes != null && rewardNormalValues != null )
		{
			// Types and values are read as parallel lists, matched by index.
			for ( int idx = 0; idx < rewardNormalTypes.Count; ++ idx )
			{
				cReward.AddNumericalReward( QuestData.GetItemTypeFromRewardType( rewardNormalTypes[ idx ] ), rewardNormalValues[ idx ] );
			}
		}

		// normal item
		if( rewardNormalItems != null )
		{
			cReward.m_ListRewardItems	= QuestData.TurnMissionRewardToCommonItem( rewardNormalItems );
		}

		if( !cReward.IsEmpty() )
		{
			cReward.m_nRewardType		= 0;
			listParam.Add( cReward );
		}

		RewardItemAndMoney			cReward1	= new RewardItemAndMoney();

		// vip numerical
		if( rewardVipTypes != null && rewardVipValues != null )
		{
			for ( int idx = 0; idx < rewardVipTypes.Count; ++idx )
			{
				cReward1.AddNumericalReward( QuestData.GetItemTypeFromRewardType( rewardVipTypes[ idx ] ), rewardVipValues[ idx ] );
			}
		}

		// vip item
		if( rewardVipItems != null )
		{
			cReward1.m_ListRewardItems	= QuestData.TurnMissionRewardToCommonItem( rewardVipItems );
		}

		if( !cReward1.IsEmpty() )
		{
			cReward1.m_nRewardType	= 1;
			listParam.Add( cReward1 );
		}
		
		wndParam.SetReward( listParam );

		
		UIMgr.ShowUISync( UIFlag.UI_RewardWithVip, wndParam );
	}

	public void ScrollKind()
	{
		// Scrolling the kind list can change which kind button is in view, so the arrow for the
		// current quest is recalculated.
		QuestItem missionItem	= QuestData.GetQuestByID( m_nCurMissionID );
		if ( missionItem == null )
		{
			Debug.LogError( "[Error] No Mission ServerData in Kind Scroll " + m_nCurMissionID );
			return;
		}

		ShowNewGuideArrow( m_nCurMissionID, missionItem.m_nState, m_eCurOpenKind );
	}

	QuestData.EKindType CheckOtherKindHasNewGuide( QuestData.EKindType eCurKind )
	{
		// Returns the first category other than eCurKind that holds the guide quest while that
		// quest is unclaimed or claimed; returns MAX if there is none.
		for ( int idx = 0; idx < (int)QuestData.EKindType.MAX; ++ idx )
		{
			if( idx == (int)eCurKind )
				continue;

			List<ushort>	missionList = QuestData.Get_KindList( (QuestData.EKindType)idx );
			if ( missionList.Contains( NewGuideData.m_GuideQuestID ) )
			{
				QuestItem missionItem	= QuestData.GetQuestByID( NewGuideData.m_GuideQuestID );

				if ( missionItem.m_nState == (byte)QuestState.UnAward || missionItem.m_nState == (byte)QuestState.HaveAward )
				{
					return (QuestData.EKindType)idx;
				}
			}
		}

		return QuestData.EKindType.MAX;
	}

	void ShowNewGuideArrow( ushort questid, byte state, QuestData.EKindType curType )
	{
		// If the guide quest sits in another category, the arrow points at that category's button
		// when it is in view, or at the up scroll arrow (code 1) or the down scroll arrow (code
		// 2). Otherwise the arrow points at this quest's own buttons.
		QuestData.EKindType eHasNewGuideType = CheckOtherKindHasNewGuide(		curType );
		if( eHasNewGuideType == QuestData.EKindType.MAX )
		{
			ShowNewGuideArrow_Mission(	questid, state );
		}
		else
		{
			int	eKindNodePosChecker	= m_KindGroup.CheckKindNodeInView( eHasNewGuideType );
			switch( eKindNodePosChecker )
			{
			case 0:
				// 内部
				ShowNewGuideArrow_Kind(	eHasNewGuideType );
				break;
			case 1:
				// 外部
				ShowNewGuideArrow_Scroll( true );
				break;
			case 2:
				// 下面
				ShowNewGuideArrow_Scroll( false );
				break;
			}
		}
	}

	void ShowNewGuideArrow_Scroll( bool isUp )
	{
		// Both corners are turned into screen points with the main camera to mark the target area
		// of the arrow.
		Transform	cDocker		= null;
		Vector3		cTLPos;
		Vector3		cBRPos;
		if( isUp )
		{
			cDocker			= m_NewGuideScrollUpDock;
			cTLPos			= m_MainCamera.WorldToScreenPoint( m_NewGuideScrollUpTL.position );
			cBRPos			= m_MainCamera.WorldToScreenPoint( m_NewGuideScrollUpBR.position );
		}
		else
		{
			cDocker			= m_NewGuideScrollDownDock;
			cTLPos			= m_MainCamera.WorldToScreenPoint( m_NewGuideScrollDownTL.position );
			cBRPos			= m_MainCamera.WorldToScreenPoint( m_NewGuideScrollDownBR.position );
		}
		
		GuideArrowControl.AttachGuideArrow( cDocker, GuideArrowDir.R2L, cTLPos, cBRPos );
	}

	void ShowNewGuideArrow_Kind( QuestData.EKindType curType )
	{
		// No arrow is shown if the category has no button.
		Mission_KindNode	cKindButton		= m_KindGroup.GetKindNode( curType );
		if ( cKindButton == null )
		{
			return;
		}
		
		Vector3				vTL				= m_MainCamera.WorldToScreenPoint( cKindButton.NewGuideTL.position );
		Vector3				vBR				= m_MainCamera.WorldToScreenPoint( cKindButton.NewGuideBR.position );
		
		GuideArrowControl.AttachGuideArrow( cKindButton.NewGuideDock, GuideArrowDir.R2L, vTL, vBR );
	}

	void ShowNewGuideArrow_Mission( ushort questid, byte state )
	{
		// Only the guide quest gets an arrow: at the reward button while unclaimed, at the close
		// button once claimed. In blocking guide mode the screen rectangle of the target is passed
		// too.
		if ( questid == NewGuideData.m_GuideQuestID )
		{
			if ( state == (byte)QuestState.UnAward )
			{
				if ( NewGuideData.m_GuideBlocking )
				{
					Vector3 vTL			= m_MainCamera.WorldToScreenPoint( m_NewGuideRewardTL.position );
					Vector3 vBR			= m_MainCamera.WorldToScreenPoint( m_NewGuideRewardBR.position );
					
					GuideArrowControl.AttachGuideArrow( m_NewGuideRewardDock, GuideArrowDir.T2B, vTL, vBR );
				}
				else
				{
					GuideArrowControl.AttachGuideArrow( m_NewGuideRewardDock, GuideArrowDir.T2B );
				}
			}
			else if ( state == (byte)QuestState.HaveAward )
			{
				if ( NewGuideData.m_GuideBlocking )
				{
					Vector3 vTL			= m_MainCamera.WorldToScreenPoint( m_NewGuideCloseTL.position );
					Vector3 vBR			= m_MainCamera.WorldToScreenPoint( m_NewGuideCloseBR.position );
					
					GuideArrowControl.AttachGuideArrow( m_NewGuideCloseDock, GuideArrowDir.L2R, vTL, vBR);
				}
				else
				{
					GuideArrowControl.AttachGuideArrow( m_NewGuideCloseDock, GuideArrowDir.L2R );
				}
			}
		}
	}

	void HideNewGuideArrow()
	{
		// After the guide has begun, the arrow is detached and the guide is told to show its next
		// arrow. This happens when the guide quest is unclaimed or claimed, or when a step
		// finished; a finished step also clears the flag and clears the step if the temporary step
		// matches the current one.
		if ( NewGuideData.m_CurrentGuideStep != NewGuideStep.Begin )
		{
			if ( NewGuideData.m_GuideQuestState == (byte)QuestState.UnAward || NewGuideData.m_GuideQuestState == (byte)QuestState.HaveAward )
			{
				GuideArrowControl.DettachGuideArrow();
				Messenger.Broadcast( "NewGuide_ShowGuideArrow" );
			}
			else if ( NewGuideData.m_GuideStepComplete )
			{
				NewGuideData.m_GuideStepComplete	= false;
				
				if ( NewGuideData.m_TempGuideStep == NewGuideData.m_CurrentGuideStep )
				{
					NewGuideData.ClearNewGuideStep();
				}
				
				GuideArrowControl.DettachGuideArrow();
				Messenger.Broadcast( "NewGuide_ShowGuideArrow" );
			}
		}
	}


}

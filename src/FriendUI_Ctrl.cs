/*
 * Runs a friends window with tabs for friends, blacklist, play mates, chat mates, player search
 * and nearby players. Start builds a pool of hidden nearby-player items and registers the server
 * message handlers once, and OnShowWnd resets the window to the friend list tab. Each tab checkbox
 * handler stores the tab in m_curFriendType and then either rebuilds the list from FriendData at
 * once or sends a request, whose reply handler rebuilds it only if that tab is still current.
 * Nearby players are filtered by four toggle sprites whose active state mirrors flags in
 * PlayerSetting. Search requests carry either a numeric role ID or a name plus criteria held in
 * FriendData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.SystemSetting;
using PrideLor.Client.Data.Setting;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Common;

public class FriendUI_Ctrl : UIWnd
{
	[SerializeField]
	private UICheckboxExtern myFriendCheckBox = null;
	[SerializeField]
	private UICheckboxExtern blackFriendCheckBox = null;
	[SerializeField]
	private UICheckboxExtern playMateCheckBox = null;
	[SerializeField]
	private UICheckboxExtern chatFriendCheckBox = null;
	[SerializeField]
	private FriendUI_OptionList friendUI_OptionList = null;
	[SerializeField]
	private GameObject m_FriendListDragPanel = null;
	[SerializeField]
	private GameObject m_FindPlayerControl = null;
	[SerializeField]
	private UIInput m_FindPlayerText = null;
	[SerializeField]
	private UILabel m_MyRoleID = null;
	[SerializeField]
	private GameObject m_OtherTitle = null;
	[SerializeField]
	private FriendUI_Notes ReworkNotes = null;
	[SerializeField]
	private PlayerUI_Ctrl resultUI_Ctrl = null;
	[SerializeField]
	private GameObject m_1_4chooseItems = null;
	[SerializeField]
	private GameObject nearbyPlayerPrefab = null;
	[SerializeField]
	private GameObject m_NearbyPlayers = null;
	[SerializeField]
	private UISimpleGrid recordNearPlayerGrid = null;
	[SerializeField]
	private UIDraggablePanel m_NearPlayerListDragPanel = null;
	[SerializeField]
	private UICheckboxExtern nearbyPlayerCheckBox = null;
	[SerializeField]
	private UISprite showFriendBG = null;
	[SerializeField]
	private UISprite showStrangerBG = null;
	[SerializeField]
	private UISprite showMenBG = null;
	[SerializeField]
	private UISprite showWomenBG = null;
	[SerializeField]
	private FriendUI_ItemList m_FriendList = null;
	/// <summary>
	/// Pool of nearby-player rows; only the first m_NearbyPlayerOccupyCount entries are shown and
	/// bound to data.
	/// </summary>
	private List<NearbyPlayerUI_Item> m_nearbyPlayerItems = new List<NearbyPlayerUI_Item>();
	/// <summary>
	/// Number of pool entries handed out since the last HideAllNearbyPlayers; OccupyNearbyPlayer
	/// returns the entry at this index next.
	/// </summary>
	private int m_NearbyPlayerOccupyCount = 0;
	/// <summary>
	/// Tab currently shown; InitList, RefreshList and InitNearbyPlayerList compare against it so a
	/// reply for a tab the user already left is dropped.
	/// </summary>
	private FriendType m_curFriendType;
	/// <summary>
	/// Set the first time the search tab opens; only after that does leaving the tab reset the
	/// FSMs.
	/// </summary>
	private bool isInitFindPlayer = false;
	/// <summary>
	/// Number of nearby-player rows created up front in Start; more are instantiated on demand when
	/// a reply has more players.
	/// </summary>
	private int nearbyPlayer_m_InitCount = 20;
	/// <summary>
	/// True while a nearby-players request may be sent; cleared on send, set back by CoolDown after
	/// 4 seconds and on every OnShowWnd.
	/// </summary>
	private bool isCoolDown = true;
	/// <summary>
	/// State machines that OnFindPlayer sends "OnClick" to when the search tab closes.
	/// </summary>
	public List<PlayMakerFSM> m_FSMs = new List<PlayMakerFSM>();
	private void Start()
	{
		m_FindPlayerText.text = string.Empty;
		// Pre-creates 20 hidden rows so the first nearby list needs no instantiation; handlers are
		// registered here, once per instance, not on each show.
		for(int i = 0; i < nearbyPlayer_m_InitCount; i++){
			GameObject playerItem = Instantiate(nearbyPlayerPrefab) as GameObject;
			recordNearPlayerGrid.AddItemToGrid(playerItem);
			playerItem.SetActive(false);
			NearbyPlayerUI_Item player = playerItem.GetComponent<NearbyPlayerUI_Item>();
			m_nearbyPlayerItems.Add(player);
		}
		RegisterNetMsg();
	}
	public override void OnShowWnd(WndData wndData)
	{
		HideFunction();
	    isCoolDown = true;
		friendUI_OptionList.HideObject();
		resultUI_Ctrl.gameObject.SetActive(false);
		// Must run before InitList, which returns without doing anything unless its type equals
		// m_curFriendType.
		SetCurFriendTypeState(FriendType.FriendList);
		InitList(FriendType.FriendList);
		InitNearbyPlayerCheckBox();
		base.OnShowWnd(wndData);
	}
	private void RegisterNetMsg(){
		// All these replies go to one handler that rebuilds the current tab from FriendData,
		// whatever list the reply changed.
		NetObserver.AddNetMsgProcessor(NetMsgType.MSG_S2C_RequestAsFriendOK, OnUpdateCurFriendResult); // 加好友OK
		NetObserver.AddNetMsgProcessor(NetMsgType.MSG_S2C_DelFriendSucc, OnUpdateCurFriendResult); // 删除好友
		NetObserver.AddNetMsgProcessor(NetMsgType.MSG_S2C_PulledintoBlackSucc, OnUpdateCurFriendResult); // 移到黑名单
		NetObserver.AddNetMsgProcessor(NetMsgType.MSG_S2C_RemoveFromBlackSucc, OnUpdateCurFriendResult); // 移除黑名单
		NetObserver.AddNetMsgProcessor(NetMsgType.MSG_S2C_ChangeFriendRelationSuc, OnUpdateCurFriendResult); // 修改好友备注成功
		NetObserver.AddNetMsgProcessor(NetMsgType.MSG_S2C_GetListPlayerInfoSuc, OnUpdateCurFriendResult); // 获取在线状态成功
		NetObserver.AddNetMsgProcessor(NetMsgType.MSG_S2C_AddTempListPlayerSuc, OnUpdateCurFriendResult);  // 加入人到临时列表
		NetObserver.AddNetMsgProcessor(NetMsgType.MSG_S2C_DeleteTempListPlayerSuc, OnUpdateCurFriendResult); // 从临时列表中删除人
		NetObserver.AddNetMsgProcessor(NetMsgType.MSG_S2C_DeleteAllTempListPlayerSuc, OnUpdateCurFriendResult); // 删除所有
		NetObserver.AddNetMsgProcessor(NetMsgType.MSG_S2C_GetBlackListOnlineInfoSuc, OnUpdateCurFriendResult); // 黑名单在线状态
		// Temp-list replies carry their own list type, so they are routed to handlers that map
		// that type to a tab.
		NetObserver.AddNetMsgProcessor(NetMsgType.MSG_S2C_GetTempListPlayerInfoSuc, OnTempPlayerSuc); // 临时好友
		NetObserver.AddNetMsgProcessor(NetMsgType.MSG_S2C_GetTempListPlayerInfoFail, OnTempPlayerFail); // 临时好友 失败
		NetObserver.AddNetMsgProcessor(NetMsgType.MSG_S2C_FindPlayerResult, OnFindPlayerResult);
		NetObserver.AddNetMsgProcessor(NetMsgType.MSG_S2C_FindPlayerFail, OnFindPlayerFail);
		NetObserver.AddNetMsgProcessor(NetMsgType.MSG_S2C_NearbyPlayers, OnGetNearbyPlayers);
		
	}
    private void HideFunction()
    {
        //LBS
        nearbyPlayerCheckBox.gameObject.SetActive(SystemManager.SysMgr.GetFunctionState(FunctionSwitch.LBS));
    }
	private void OnFindPlayerFail(GameMsgBase pMsg)
	{
		GameMsg_S2C_FindPlayerFail ret = pMsg as GameMsg_S2C_FindPlayerFail;

        string tips = string.Empty;
        // The cooldown error shows the remaining time as two-digit minutes and seconds, e.g.
        // m_coolTime 125 gives "02" and "05".
        if (ret.m_strError == "FindPlayer_CoolDown")
        {
            int minute = ret.m_coolTime/60;
            int second = ret.m_coolTime%60 ;
            tips = SystemTips.GetTipsContent(ret.m_strError, string.Empty, minute.ToString("D2"), second.ToString("D2"));
        }
        else
        {
            tips = SystemTips.GetTipsContent(ret.m_strError);
        }
        TipsBoxControl.ShowOKTipsBox(tips);
		
	}
	private void OnFindPlayerResult(GameMsgBase pMsg)
	{
		GameMsg_S2C_FindPlayerResult ret = (GameMsg_S2C_FindPlayerResult)pMsg;
		resultUI_Ctrl.gameObject.SetActive(true);
		// The search text is passed along with the result list.
		resultUI_Ctrl.InitPlayerList(ret.list,m_FindPlayerText.text);
	}
	void OnUpdateCurFriendResult(GameMsgBase pMsg)
	{
		// Search results are shown in a separate panel, so friend-list updates are ignored while
		// the search tab is open.
		if (FriendType.FindPlayer == m_curFriendType)
		{
			return ;
		}
		RefreshList(m_curFriendType);	
	}
	void OnTempPlayerSuc(GameMsgBase pMsg)
	{
		GameMsg_S2C_GetTempListPlayerOnlineInfoSuc ret = (GameMsg_S2C_GetTempListPlayerOnlineInfoSuc)pMsg;
		// The reply's list byte picks the tab; RefreshList then drops it if the user has moved to
		// another tab.
		FriendType nType = GetRefreshType((FriendTempType)ret.m_nListType);
		RefreshList(nType);
	}
	void OnTempPlayerFail(GameMsgBase pMsg)
	{
		GameMsg_S2C_GetTempListPlayerOnlineInfoFail ret= (GameMsg_S2C_GetTempListPlayerOnlineInfoFail)pMsg;
		// A failed fetch still refreshes the tab, showing whatever FriendData already holds.
		FriendType nType = GetRefreshType((FriendTempType)ret.m_nListType);
		RefreshList(nType);
		
	}
	private FriendType GetRefreshType(FriendTempType fType)
	{
		switch(fType)
		{
		case FriendTempType.ChatMate:
				return FriendType.ChatFriend;
		case FriendTempType.PlayMate:
				return FriendType.PlayerMate;
		// Any list type other than chat or play mate maps to the friend list.
		default:
				return FriendType.FriendList;
		}
	}
	private void InitList(FriendType nType)
	{
		// InitList and RefreshList differ only in calling InitFriendList or RefreshFriendList;
		// both do nothing for a tab that is not current.
		if (nType != m_curFriendType)
		{
			return;
		}
		List<FriendInfo> infoList = GetList(nType);
		if(infoList == null){
			Debug.LogError("Can not get friend list.");
			return;
		}
		m_FriendList.InitFriendList(nType,infoList);
	}

	void RefreshList(FriendType nType)
	{
		if (nType != m_curFriendType)
		{
			return;
		}
		List<FriendInfo> infoList = GetList(nType);
		if(infoList == null){
			Debug.LogError("Can not get friend list.");
			return;
		}
		m_FriendList.RefreshFriendList(nType,infoList);
	}
	//刷新好友列表
	private List<FriendInfo> GetList(FriendType nType)
	{
		// Friend and black lists come back as new lists with online entries first and offline ones
		// after, each group keeping its order, e.g. [A offline, B online, C offline] gives [B, A,
		// C]; null entries are logged and skipped. Play and chat mates return the FriendData lists
		// themselves, and any other type returns null, which callers log as an error.
		switch(nType)
		{
		case FriendType.FriendList:
			{
				List<FriendInfo> list = new List<FriendInfo>();
				List<FriendInfo> ListExit = new List<FriendInfo>();
				List<FriendInfo> FriendList = FriendData.m_FriendList;
				int maxCount = FriendList.Count;
				for(int i=0;i<maxCount;i++)
				{
					FriendInfo info =FriendList[i];
					if (null != info)
					{
						if (info.IsOnLine)
						{
							list.Add(info);
						}
						else
						{
							ListExit.Add(info);
						}
					}
					else
					{
						Debug.LogError("FriendUI_Ctrl GetList FriendList failed.FriendInfo can not be null.");
					}
				}
				// Offline friends go after all online ones.
				int count=ListExit.Count;
				for (int k=0;k<count;k++)
				{
					list.Add(ListExit[k]);
				}
				return list;
			}
		case FriendType.BlackList:
			{
				List<FriendInfo> blist = new List<FriendInfo>();
				List<FriendInfo> ExitList = new List<FriendInfo>();
				List<FriendInfo> BlackList = FriendData.m_BlackList;
				int maxCount = BlackList.Count;
				for(int i=0;i<maxCount;i++)
				{
					FriendInfo info =BlackList[i];
					if (null != info)
					{
						if (info.IsOnLine)
						{
							blist.Add(info);
						}
						else
						{
							ExitList.Add(info);
						}
					}
					else
					{
						Debug.LogError(" FriendUI_Ctrl GetList BlackList failed.FriendInfo can not be null.");
					}
				}
				blist.AddRange(ExitList);
				return blist;
			}
		case FriendType.PlayerMate:
			// The FriendData list itself is returned, not a new list as for the two cases above.
			return FriendData.m_PlayMateList;
		case FriendType.ChatFriend:
			return FriendData.m_ChatMateList;
		default:
			return null;
		}
		
	}
	void OnSubmitBackBtn()
	{
		// 清除搜索条件
		m_FindPlayerText.text = string.Empty;
		// Clears the search text before hiding so the next opening starts with an empty box.
		UIMgr.HideUI(UIID);
	}
	private void SetCurFriendTypeState(FriendType fType)
	{
		// FindPlayer has no case here, so for it only m_curFriendType is set and no checkbox
		// changes.
		switch(fType)
		{
		case FriendType.FriendList:
				myFriendCheckBox.CheckedInstantly = true;
			break;
		case FriendType.BlackList:
				blackFriendCheckBox.CheckedInstantly = true;
			break;
		case FriendType.PlayerMate:
				playMateCheckBox.CheckedInstantly = true;
			break;
		case FriendType.ChatFriend:
				chatFriendCheckBox.CheckedInstantly = true;
			break;
		case FriendType.NearPlayerList:
				nearbyPlayerCheckBox.CheckedInstantly =true;
			break;
		}
		m_curFriendType = fType;
	}
	
	void OnMyFriendClickEvent(bool isChecked){
		// The title and list panel follow the checkbox, so unchecking hides them.
		m_OtherTitle.SetActive(isChecked);
		m_FriendListDragPanel.SetActive(isChecked);
		if(isChecked){
			m_curFriendType = FriendType.FriendList;
			// The friend list is rebuilt from local data at once; the other list tabs first ask
			// the server and rebuild when the reply arrives.
			RefreshList(FriendType.FriendList);
		}
	}
	void OnBlackFriendClickEvent(bool isChecked)
	{
		m_OtherTitle.SetActive(isChecked);
		m_FriendListDragPanel.SetActive(isChecked);
		if(isChecked){
			m_curFriendType = FriendType.BlackList;
		     // The reply, MSG_S2C_GetBlackListOnlineInfoSuc, goes to OnUpdateCurFriendResult,
		     // which rebuilds the blacklist tab if still current.
		     GameMsg_C2S_GetBlackListOnlineInfo msg = new GameMsg_C2S_GetBlackListOnlineInfo();
			 MainLogic.SendMsg(msg);
		    MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_GetBlackListOnlineInfoSuc, GameMsgType.MSG_S2C_GetBlackListOnlineInfoFail);
		}
	}
	void OnChatFriendClickEvent(bool isChecked)
	{
		m_OtherTitle.SetActive(isChecked);
		m_FriendListDragPanel.SetActive(isChecked);
		if(isChecked){
			m_curFriendType = FriendType.ChatFriend;
			GameMsg_C2S_GetTempListPlayerOnlineInfo msg = new GameMsg_C2S_GetTempListPlayerOnlineInfo();
			// Chat and play mates use the same request and differ only in this list byte, which
			// the reply echoes back for GetRefreshType.
			msg.m_nListType = (byte)FriendTempType.ChatMate;
			MainLogic.SendMsg(msg);
		    MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_GetTempListPlayerInfoSuc, GameMsgType.MSG_S2C_GetTempListPlayerInfoFail);
			
		}
	}
	void OnPlayMateClickEvent(bool isChecked)
	{
		m_OtherTitle.SetActive(isChecked);
		m_FriendListDragPanel.SetActive(isChecked);
		if(isChecked){
			m_curFriendType = FriendType.PlayerMate;
			GameMsg_C2S_GetTempListPlayerOnlineInfo msg = new GameMsg_C2S_GetTempListPlayerOnlineInfo();
			msg.m_nListType =(byte)FriendTempType.PlayMate;
			MainLogic.SendMsg(msg);
		    MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_GetTempListPlayerInfoSuc, GameMsgType.MSG_S2C_GetTempListPlayerInfoFail);
			
		}
	}

	/// <summary>
	/// 手动关闭透明面板
	/// </summary>
	/// <param name="isChecked"></param>
	void OnFindPlayer(bool isChecked)
	{
		// On leaving the search tab after it has been opened once, each state machine whose "bool"
		// variable is false gets an "OnClick" event.
		if (!isChecked && isInitFindPlayer)
		{
			for(int i=0,max=m_FSMs.Count;i<max;i++){
				PlayMakerFSM fsm = m_FSMs[i];
				if(fsm != null){
					if (!fsm.FsmVariables.FindFsmBool("bool").Value)
					{
						fsm.SendEvent("OnClick");
					}
				}
				else{
					Debug.LogError("FriendUI_Ctrl OnFindPlayer failed.PlayMakerFSM can not be null.");
				}
			}
			
		}
		m_FindPlayerControl.SetActive(isChecked);
		if(isChecked){
			if (!isInitFindPlayer)
			{
				isInitFindPlayer = true;
			}
			m_curFriendType = FriendType.FindPlayer;
			// Shows the player's own role ID on the search panel.
			m_MyRoleID.text = NewPlayer.MainPlayer.RoleAttr.RoleID.ToString();
			
			Messenger.Broadcast("Show_FriendSearchUI");
		}
		
	}
	
	void OnClickFindPlayer()
	{
		// An empty search box shows a tip and sends nothing.
		if (string.IsNullOrEmpty(m_FindPlayerText.text))
		{
		    string  tips = SystemTips.GetTipsContent("Fri_FindTextEmpty");
			TipsBoxControl.ShowOKTipsBox(tips);
			return;
		}
		
		GameMsg_C2S_FindPlayer msg = new GameMsg_C2S_FindPlayer();
		if(FriendData.m_searchCurrentType == FindFriendType.ID)
	    {
            uint id = 0;
		    // ID search needs text that parses as an unsigned integer; "abc" fails, shows an input
		    // error and clears the box.
		    if (uint.TryParse(m_FindPlayerText.text, out id))
            {
				// Searching for one's own role ID is rejected with a tip and the box is cleared,
				// with no request sent.
				if(id == NewPlayer.MainPlayer.RoleAttr.RoleID)
                {
					TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Fri_FindNotOneSelf"));
					m_FindPlayerText.text = string.Empty;
				}
				else
                {
	                msg.m_nFindFriendTypeIndex = (byte)FriendData.m_searchCurrentType;
		            msg.m_nFindRoleID = id;
		            MainLogic.SendMsg(msg);
		            MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_FindPlayerFail, GameMsgType.MSG_S2C_FindPlayerResult);
				}
            }
            else
            {
                TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Fri_FindInputErr"));
                m_FindPlayerText.text = string.Empty;
            }
			
	    }
		else
		{
			msg.m_nFindFriendTypeIndex = (byte)FriendData.m_searchCurrentType;
			msg.m_strFindRoleName = m_FindPlayerText.text;
			// Name search sends the level index from slot 0 and the sex, age and constellation
			// indices from their FindFriendNameType slots, all set through SetSearchItem.
			msg.m_nFindLevelIndex = FriendData.m_searchCurrentItems[0];
		    msg.m_nFindSexIndex = FriendData.m_searchCurrentItems[(int) FindFriendNameType.Sex];
		    msg.m_nFindAgeIndex = FriendData.m_searchCurrentItems[(int) FindFriendNameType.Age];
		    msg.m_nFindConstellationIndex = FriendData.m_searchCurrentItems[(int) FindFriendNameType.Constellation];
			MainLogic.SendMsg(msg);
		    MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_FindPlayerFail, GameMsgType.MSG_S2C_FindPlayerResult);
		}
	}
	
	public void SetSearchItem(FindFriendNameType nameType, byte index)
	{
		// Writes into the shared FriendData criteria array that OnClickFindPlayer reads when
		// building a name search.
		FriendData.m_searchCurrentItems[(int)nameType] = index;
	}
	
	
	public void SetSearchType(FindFriendType type)
	{
		// Choosing the mode already in use does nothing; a new mode clears the box and shows the
		// criteria group only for name search.
		if(FriendData.m_searchCurrentType != type)
		{
			m_FindPlayerText.text = string.Empty;
			FriendData.m_searchCurrentType = type;
			m_1_4chooseItems.SetActive(type == FindFriendType.Name);
		}
	}
	
	// 附近的人
	//=========================================================================
	//创建附近的人的头像
	private void InitNearbyPlayerList() {
		// Rebuilds only while the nearby tab is current: all rows are hidden, then rows are taken
		// from the pool in order for the players that pass the filters.
		if(m_curFriendType == FriendType.NearPlayerList){
			HideAllNearbyPlayers();
			if(nearbyPlayerPrefab != null){
	            // 筛选
				List<NearbyPlayer> playerList = GetNearbyPlayerList();
				if(playerList != null){
					for(int i=0;i<playerList.Count;i++){
						NearbyPlayer player = playerList[i];
						if(player == null){
							Debug.LogError("FriendUI_Ctrl FriendItem friendInfo can not be null.");
							continue;
						}
						
						NearbyPlayerUI_Item item = OccupyNearbyPlayer();
						if(item != null){
							item.Init(player,friendUI_OptionList,FriendType.NearPlayerList);
						}
					}
					// Scrolls the list back to its start after the rebuild.
					m_NearPlayerListDragPanel.ResetPosition();
				}
			}else{
				Debug.LogError("FriendUI_Ctrl nearbyPlayer can not be null.");
			}
		}
	}
	private void HideAllNearbyPlayers()
	{
		int maxCount = m_nearbyPlayerItems.Count;
		for(int i=0;i<maxCount;i++){
			NearbyPlayerUI_Item item = m_nearbyPlayerItems[i];
			if(item != null){
				item.gameObject.SetActive(false);
			}
		}
		// Resetting the count makes the next OccupyNearbyPlayer start again from the first pooled
		// row.
		m_NearbyPlayerOccupyCount = 0;
	}
	
	private NearbyPlayerUI_Item OccupyNearbyPlayer()
	{
		NearbyPlayerUI_Item item = null;
		// Reuses the next pooled row while any are free; otherwise it instantiates a new one and
		// adds it to the grid and the pool, so the pool grows to the largest list shown, e.g. 25
		// players with 20 pooled rows adds 5.
		if(m_nearbyPlayerItems.Count > 0 && m_NearbyPlayerOccupyCount < m_nearbyPlayerItems.Count){
			item = m_nearbyPlayerItems[m_NearbyPlayerOccupyCount];
			item.gameObject.SetActive(true);
			m_NearbyPlayerOccupyCount++;
		}else{
			GameObject friendObj = Instantiate(nearbyPlayerPrefab) as GameObject;
			if(friendObj != null){
				item = friendObj.GetComponent<NearbyPlayerUI_Item>();
				if(item != null){
					recordNearPlayerGrid.AddItemToGrid(friendObj);

					GlobalFunc.SetFont(friendObj);

					m_nearbyPlayerItems.Add(item);
					m_NearbyPlayerOccupyCount++;
					
				}else{
					Debug.LogWarning("FriendUI_Ctrl NearbyPlayerUI_Item can not be null.");
					Destroy(friendObj);
				}
			}
		}
		return item;
	}
	
	private List<NearbyPlayer> GetNearbyPlayerList()
	{
		//筛选
		List<NearbyPlayer> players = new List<NearbyPlayer>(FriendData.m_nearbyPlayerList);
		List<NearbyPlayer> tmpList = FriendData.m_nearbyPlayerList;
		for(int i = 0,max = tmpList.Count;i<max;i++)
		{
			NearbyPlayer player = tmpList[i];
			if(player != null)
			{
				// A player is removed if any shown filter is off: friend toggle for non-strangers,
				// stranger toggle for strangers, men for sex 1, women for sex 2; other sex values
				// are filtered only by the friend and stranger toggles.
				if(!showFriendBG.gameObject.activeSelf && player.isStranger == false || (!showStrangerBG.gameObject.activeSelf && player.isStranger) || (!showMenBG.gameObject.activeSelf && player.m_nSex == 1) || (!showWomenBG.gameObject.activeSelf && player.m_nSex == 2))
				{
					players.Remove(player);
				}
			}
		}
        return players;
	}
	void OnNearPlayerClickEvent(bool isChecked){
		m_NearbyPlayers.SetActive(isChecked);
		if(isChecked){
			friendUI_OptionList.HideObject();
			m_curFriendType = FriendType.NearPlayerList;
			// Nothing happens when the location setting is missing; when it is 0 a tip is shown
			// instead of the list.
			if (PlayerSetting.m_SomePlayerSetting.ContainsKey(SomePlayerSettingType.位置开关))
			{
				if (PlayerSetting.m_SomePlayerSetting[SomePlayerSettingType.位置开关] != 0)
				{
					// The first open sends a request and starts a 4-second cooldown; opening again
					// inside it rebuilds from the cached FriendData list with no request.
					if (isCoolDown)
	                {
	                    isCoolDown = false;
						StartCoroutine(CoolDown(4f));
						MainLogic.SendMsg(new GameMsg_C2S_GetNearbyPlayers(){  m_LBSGetInfoType = 1 });
			            MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_NearbyPlayers);
	                }
					else
					{
						InitNearbyPlayerList();
					}
				}
				else
				{
					string contents = SystemTips.GetTipsContent("LBS_Disabled");
					TipsBoxControl.ShowOKTipsBox(contents);
				}
			}
		}
	}

    private IEnumerator CoolDown(float time)
    {
        yield return new WaitForSeconds(time);
        // Allows the next nearby-players request once the wait ends.
        isCoolDown = true;
    }
	
	
	private void InitNearbyPlayerCheckBox()
	{
		// Turns both flags of a pair back on when both are off, since two off filters in one pair
		// would hide every player.
		if (!PlayerSetting.ShowFriends && !PlayerSetting.ShowStrangers)
		{
			PlayerSetting.ShowFriends = true;
			PlayerSetting.ShowStrangers = true;
		}
	    if (!PlayerSetting.ShowMen && !PlayerSetting.ShowWomen)
		{
			PlayerSetting.ShowMen = true;
			PlayerSetting.ShowWomen = true;
		}

		showFriendBG.gameObject.SetActive (PlayerSetting.ShowFriends);
		showStrangerBG.gameObject.SetActive (PlayerSetting.ShowStrangers);
		showMenBG.gameObject.SetActive (PlayerSetting.ShowMen);
		showWomenBG.gameObject.SetActive (PlayerSetting.ShowWomen);

	}
	
	private void OnGetNearbyPlayers(GameMsgBase pMsg){
		GameMsg_S2C_NearbyPlayers msg = pMsg as GameMsg_S2C_NearbyPlayers;
		// Only replies of info type 1, the type OnNearPlayerClickEvent requests, rebuild the list.
		if(msg.m_LBSGetInfoType == 1)
		{
			InitNearbyPlayerList();
		}
	}
	
	void OnShowFriends()
	{
		// The toggle changes only while the stranger filter is on, so friends and strangers are
		// never both off; with strangers off a click here does nothing. The new state is saved to
		// PlayerSetting and the list rebuilt.
		if (showStrangerBG.gameObject.activeSelf)
		{
			bool isActive = !showFriendBG.gameObject.activeSelf;
			PlayerSetting.ShowFriends = isActive;
			showFriendBG.gameObject.SetActive(isActive);
			InitNearbyPlayerList();
		}
	}
	
	void OnShowStrangers()
	{
		// Changes only while friends are shown, keeping at least one of the pair on.
		if (showFriendBG.gameObject.activeSelf)
		{
			bool isActive = !showStrangerBG.gameObject.activeSelf;
			PlayerSetting.ShowStrangers = isActive;
			showStrangerBG.gameObject.SetActive(isActive);
			InitNearbyPlayerList();
		}
	}
	void OnShowWomen()
	{
		// Changes only while men are shown, so both sexes are never hidden together.
		if (showMenBG.gameObject.activeSelf)
		{
			bool isActive = !showWomenBG.gameObject.activeSelf;
			PlayerSetting.ShowWomen = isActive;
			showWomenBG.gameObject.SetActive(isActive);
			InitNearbyPlayerList();
		}
		
	}
	void OnShowMen()
	{
		// Changes only while women are shown, keeping at least one of the pair on.
		if (showWomenBG.gameObject.activeSelf)
		{
			bool isActive = !showMenBG.gameObject.activeSelf;
			PlayerSetting.ShowMen = isActive;
			showMenBG.gameObject.SetActive(isActive);
			InitNearbyPlayerList();
		}
	}
	// 附近的人
	//=========================================================================   
}

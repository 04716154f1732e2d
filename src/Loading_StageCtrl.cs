/*
 * Loading panel that lists up to four room dancers with their load progress. ShowStageLoading
 * counts its callers, like a plain loading overlay. Only the first show fills the items from
 * RoomData and a random tip, and only the last hide clears the role-to-item map. Progress messages
 * from the network update the item found for their role ID in that map.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network.Room;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;

public class Loading_StageCtrl : NetMonoBehaviour
{
	[SerializeField] private UILabel m_TipLabel;
	[SerializeField] private Loading_StageItem m_StageItem1;
	[SerializeField] private Loading_StageItem m_StageItem2;
	[SerializeField] private Loading_StageItem m_StageItem3;
	[SerializeField] private Loading_StageItem m_StageItem4;
	[SerializeField] private Transform m_ItemParentTran;
	
	private static Loading_StageCtrl s_LoadingCtrl = null;
	private int m_nInUsing=0;
	private Dictionary<uint,Loading_StageItem> m_ProgressDic=new Dictionary<uint,Loading_StageItem>();
	private List<Loading_StageItem> m_stageItemList = new List<Loading_StageItem>();
	
	private int m_OccupyCount = 0;
	
	private void Awake()
	{
		s_LoadingCtrl = this;
		
		DontDestroyOnLoad(gameObject);
	}
	public override void OnDestroyEx()
	{
		s_LoadingCtrl = null;
		base.OnDestroyEx();		
	}
	
	private void Start()
	{
        GlobalFunc.SetFont(this.gameObject);

		m_stageItemList.Add(m_StageItem1);
		m_stageItemList.Add(m_StageItem2);
		m_stageItemList.Add(m_StageItem3);
		m_stageItemList.Add(m_StageItem4);

		// Registered in Start, after which the object deactivates itself; every message for this
		// ID is cast to GameMsg_S2C_LoadingStartRoomProgress.
		NetObserver.AddNetMsgProcessor(5185, OnGetProcessorResult);
		
		gameObject.SetActive(false);
	}
	
	private void OnGetProcessorResult(GameMsgBase bMsg)
	{
		GameMsg_S2C_LoadingStartRoomProgress nMsg = (GameMsg_S2C_LoadingStartRoomProgress)bMsg;
		// Progress for a role that Refresh did not place, or that arrives after the map was
		// cleared, is ignored.
		if(m_ProgressDic.ContainsKey(nMsg.m_nRoleID))
		{
			Loading_StageItem loadItem = m_ProgressDic[nMsg.m_nRoleID];
			loadItem.RefreshProgress(nMsg.m_nRate);
		}
	}
	
	public static void ShowStageLoading(bool bShow)
	{
		if(bShow)
		{
			 s_LoadingCtrl.ShowOne();
		}else
		{
			s_LoadingCtrl.HideOne();
		}
	}
	
	private void Refresh()
	{
		int count = 0;
		
		List<RoomPlayer> listPlayer = RoomData.GetRoomDancers();
		int nCount=listPlayer.Count;
		for(int i=0; i < nCount; i++)
		{
			RoomPlayer player=listPlayer[i];
			if(null==player)
			{
				continue;
			}
            // In lantern rooms the boss gets no slot.
            if (RoomData.RoomType == CreateRoomType.Lantern && player.IsBoss)
            {
                continue;
            }
			// Slots are handed out in list order. Each role ID must be new to the map, since
			// Dictionary.Add throws on a duplicate key.
			Loading_StageItem item  = m_stageItemList[m_OccupyCount++];
			item.ResetData();
			item.RefreshName(player.RoleName);
			
			m_ProgressDic.Add(player.RoleID,item);
			count++;
		}

		// Any slot left unused is hidden.
		for(int i=m_OccupyCount; i<m_stageItemList.Count;i++)
		{
			Loading_StageItem item  = m_stageItemList[i];
			item.Hide();
		}

		Vector3 p = m_ItemParentTran.localPosition;
		// The row shifts 75 units right for each empty slot: two dancers give x = (4 - 2) * 75 =
		// 150.
		p.x = (4-count) * 75;
		
		m_ItemParentTran.localPosition = p;
		
		string content = LoadingTipsMgr.GetTipRandom();
		if(!string.IsNullOrEmpty(content))
		{
			m_TipLabel.text = SystemTips.GetTipsContent("Loading_Tip") + SystemTips.GetTipsContent("All_Colon") + content;
		}
		else
		{
			m_TipLabel.text = string.Empty;
		}
	}
	
	private void ResetItems()
	{
		m_OccupyCount = 0;
		m_ProgressDic.Clear();
	}
	
	private void ShowOne()
	{
		if(m_nInUsing>0)
		{
			m_nInUsing++;
		}else
		{
			gameObject.SetActive(true);
			m_nInUsing=1;
			
			Refresh();
		}
	}
	
	private void HideOne()
	{
		if(m_nInUsing>0)
		{
			m_nInUsing--;
		}
		
		if(m_nInUsing <= 0)
		{
			gameObject.SetActive(false);
			
			ResetItems();
		}
	}
}

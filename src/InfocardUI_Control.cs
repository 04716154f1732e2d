using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.DanceGroup;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Network.Room;
using UnityEngine;

/// <summary>
/// Another player's info card (ExData: the PlayerCardInfo the server sent): name, details, the
/// clothes worn and the wish list. From it the player buys, gives or wishes for an item shown,
/// goes to the player's room, views the player's dance group, adds the player as a friend or
/// starts a private chat.
/// </summary>
public class InfocardUI_Control : UIWnd
{
	[SerializeField]
	private UILabel m_PlayerName;
	[SerializeField]
	private InfocardUI_Infomation m_Infomation;
	[SerializeField]
	private InfocardUI_EquiptList m_EquiptList;
	[SerializeField]
	private InfocardUI_WishList m_WishList;
	[SerializeField]
	private InfocardUI_SendWish m_SendWish;

	private PlayerCardInfo m_CardInfo;

	public override void OnShowWnd(WndData wndData)
	{
		if (wndData != null && wndData.ExData != null)
		{
			m_CardInfo = (PlayerCardInfo)wndData.ExData;
			m_PlayerName.text = m_CardInfo.m_strName;
			m_SendWish.gameObject.SetActive(false);
			StartCoroutine(m_Infomation.InitInfo(m_CardInfo));
			StartCoroutine(m_EquiptList.InitEquiptItemList(m_CardInfo.m_ListEquip));
			StartCoroutine(m_WishList.InitWishItemList(m_CardInfo.m_ListDesire));
		}
		base.OnShowWnd(wndData);
	}

	public override void OnHideWnd()
	{
		if (m_CardInfo != null)
		{
			m_Infomation.ReleaseImage(m_CardInfo.m_nRoleID);
		}
		base.OnHideWnd();
	}

	void Start()
	{
		NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_MallSomeGoodsResult, OnGetSomeGoodsResult);
	}

	/// <summary>
	/// Buys an item the player wears: to the mall cart with it.
	/// </summary>
	public void RequestBuyItem(uint itemID)
	{
		List<uint> idList = new List<uint>();
		idList.Add(itemID);
		CartControl.CallMallCart(CartControl.CartType.InfoCard, idList);
	}

	/// <summary>
	/// Gives the player an item of the wish list: its goods are fetched, then the give panel
	/// opens.
	/// </summary>
	public void RequestSendItem(uint itemID)
	{
		GameMsg_C2S_MallSomeGoods msg = new GameMsg_C2S_MallSomeGoods();
		msg.aListType = new List<uint>();
		msg.aListType.Add(itemID);
		MainLogic.SendMsg(msg);
	}

	/// <summary>
	/// Adds an item the player wears to the own wish list.
	/// </summary>
	public void RequestWishItem(uint itemID)
	{
		GameMsg_C2S_MallDesire msg = new GameMsg_C2S_MallDesire();
		msg.nTypeID = itemID;
		MainLogic.SendMsg(msg);
	}

	/// <summary>
	/// Goes to the player: into the room the player is in.
	/// </summary>
	public void RequestFindPlayer(uint roleID)
	{
		if (m_CardInfo == null || m_CardInfo.m_nRoleID != roleID || m_CardInfo.m_nRoomId == 0)
		{
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Infocard_NotInRoom"), null);
			return;
		}
		GameMsg_C2S_TryEnterRoom msg = new GameMsg_C2S_TryEnterRoom();
		msg.m_nRoomID = m_CardInfo.m_nRoomId;
		msg.m_bAudience = false;
		msg.m_nPhoneOS = (byte)GlobalFunc.GetPhoneOS();
		MainLogic.SendMsg(msg);
	}

	/// <summary>
	/// Shows the player's dance group: its card is the group hall's, which opens over this card
	/// and shows it as the answer comes.
	/// </summary>
	public void RequestShowDanceGroup(uint groupID)
	{
		UIMgr.ShowUISync(UIFlag.UI_DanceGroupHall, UIID);
		GameMsg_C2S_GetDanceGroupInfo msg = new GameMsg_C2S_GetDanceGroupInfo();
		msg.m_nGroupID = groupID;
		MainLogic.SendMsg(msg);
	}

	/// <summary>
	/// The goods of the item to give came back: the give panel opens with the first good and
	/// the goods of its type.
	/// </summary>
	void OnGetSomeGoodsResult(GameMsgBase msg)
	{
		if (!gameObject.activeInHierarchy || m_CardInfo == null)
		{
			return;
		}
		GameMsg_S2C_MallSomeGoodsResult res = msg as GameMsg_S2C_MallSomeGoodsResult;
		MallGood good = null;
		foreach (uint key in res.aGoodMap.Keys)
		{
			good = (MallGood)res.aGoodMap[key];
			break;
		}
		uint oreID = 0;
		XQHashtable goodsTypeMap = MallUtil.CreateTypeGoodMap(res.aGoodMap, ref oreID);
		XQHashtable goodList = null;
		if (goodsTypeMap != null)
		{
			foreach (uint key in goodsTypeMap.Keys)
			{
				goodList = (XQHashtable)goodsTypeMap[key];
				break;
			}
		}
		if (good != null && goodList != null)
		{
			m_SendWish.gameObject.SetActive(true);
			m_SendWish.InitInfo(m_CardInfo, good, goodList);
		}
	}

	void OnClickAddFriendBtn()
	{
		if (m_CardInfo != null)
		{
			MainLogic.RequestAddFriend(CardToFriend());
		}
	}

	void OnClickChatBtn()
	{
		if (m_CardInfo != null)
		{
			ChatWndParam chatParam = new ChatWndParam();
			chatParam.m_RoleId = m_CardInfo.m_nRoleID;
			chatParam.m_Name = m_CardInfo.m_strName;
			chatParam.m_Channel = ChatChannel.Private;
			UIMgr.ShowUISync(UIFlag.UI_Chat, chatParam);
		}
	}

	private FriendInfo CardToFriend()
	{
		FriendInfo info = new FriendInfo();
		info.m_nRoleID = m_CardInfo.m_nRoleID;
		info.m_strRoleName = m_CardInfo.m_strName;
		info.m_nSex = m_CardInfo.m_nSex;
		info.m_nLev = m_CardInfo.m_nLev;
		info.m_bIsVIP = m_CardInfo.m_bVip != 0;
		info.m_nVIPLevel = m_CardInfo.m_nVipLev;
		return info;
	}

	void OnClickCloseBtn()
	{
		UIMgr.HideUI(UIID);
	}
}

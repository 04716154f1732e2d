/*
 * Fills one row of the friend list from a FriendInfo and turns a click on the row into the action
 * menu. OnCellCreate receives the owning FriendUI_ItemList, the drag panel and the option list, in
 * the order FriendUI_ItemList.Awake attaches them. OnCellShow then takes a FriendInfo, reads the
 * current list type from the item list, and pushes name, sex, level, location, state and online
 * look through the Set methods. The friend and type it stores are what OnClickEvent later hands to
 * the option list.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Data;
using PrideLor.Client.Network;

/// <summary>
/// FriendUI_item 好友界面的每个好友都是一个Item;
/// FriendUI_item代表一个好友;
/// </summary>
public class FriendUI_Item : MonoBehaviour
{
	[SerializeField]
	private UILabel relationshipLabel;	// "F"列
	[SerializeField]
	private UILabel nameUILabel;	// 昵称
	[SerializeField]
	private UISprite sexSprite;	// 性别
	[SerializeField]
	private UILabel levelLabel;	// 等级
	[SerializeField]
	private UILabel locationLabel;	// 玩家位置
	[SerializeField]
	private UIImageButton onLineButton;	// 玩家在线状态贴图
	[SerializeField]
	private UISprite onLineBackground;	// 玩家在线状态贴图背景
	[SerializeField]
	private UILabel stateLabel;	// 玩家状态
	[SerializeField]
	private UIButtonColor imageColor;
	[SerializeField]
	private Color32 onlineColor;
	[SerializeField]
	private Color32 offlineColor;
	[SerializeField]
	private UIDragPanelContents m_DragPanelContent;

	private FriendInfo m_FriendInfo;
	private FriendUI_OptionList m_OptionList;
	private FriendType m_curType;
	private FriendUI_ItemList m_ItemList;
	/// <summary>
	/// Placeholder written into a label whenever its value must be hidden, such as for offline
	/// players or anyone shown in the black list.
	/// </summary>
	private string mDefaultTxt = "**";

	void Start ()
	{
		GlobalFunc.SetFont(gameObject);
	}

	public void SetLocation(string val, bool isShow)
	{
		if (isShow)
		{
			locationLabel.text = val;
		}
		else
		{
			locationLabel.text = mDefaultTxt;
		}
	}

	public void SetRelationship(string val, bool isShow)
	{
		if (isShow)
		{
			relationshipLabel.text = val;
		}
		else
		{
			relationshipLabel.text = mDefaultTxt;
		}
	}

	/// <summary>
	/// The colour rule reads m_curType, which OnCellShow sets before calling this; a stale type
	/// would apply the rule of the previous list.
	/// </summary>
	public void SetName(FriendInfo pFriendInfo)
	{
		nameUILabel.text = FriendData.GetFriendDisplayName(pFriendInfo);
		
		ushort nVipLevel = 0; //非VIP给0级对应颜色
		
		//如果该玩家在MateList或者是FriendList里,且他是VIP，并且他在线，名字颜色传给他真实的VIP等级
		if (m_curType == FriendType.FriendList  || m_curType == FriendType.PlayerMate ||  m_curType == FriendType.ChatFriend)
		{
			if( pFriendInfo.m_bIsVIP &&  pFriendInfo.IsOnLine )
			{
				nVipLevel = pFriendInfo.m_nVIPLevel ;
			}
		}

		// Only FriendList, PlayerMate and ChatFriend can pass a real VIP level here; every other
		// case passes 0, with black as the second argument.
		nameUILabel.color = VIPData.GetVIPNameColor( nVipLevel , new Color(0f, 0f, 0f, 1f ) );
	}
	
	/// <summary>
	/// Same colour rule as the FriendInfo overload, for callers that hold the fields separately;
	/// m_curType must already be set.
	/// </summary>
	public void SetName(string name, bool isVip, bool isOnline, ushort VipLvl)
	{
		nameUILabel.text = name;
		
		ushort nVipLevel = 0; //非VIP给0级对应颜色
		
		//如果该玩家在MateList或者是FriendList里,且他是VIP，并且他在线，名字颜色传给他真实的VIP等级
		if (m_curType == FriendType.FriendList  || m_curType == FriendType.PlayerMate ||  m_curType == FriendType.ChatFriend)
		{
			if( isVip  &&  isOnline  )
			{
				nVipLevel = VipLvl ;
			}
		}

		nameUILabel.color = VIPData.GetVIPNameColor( nVipLevel , new Color(0f, 0f, 0f, 1f ) );
	}

	public void SetLevel(string val, bool isShow)
	{
		if (isShow)
		{
			levelLabel.text = val;
		}
		else
		{
			levelLabel.text = mDefaultTxt;
		}
	}

	/// <summary>
	/// When isShow is false the neutral sprite is used, the same one the default case gives for
	/// values other than Male and Female.
	/// </summary>
	public void SetSex(Sex_Type sType, bool isShow)
	{
		if (isShow)
		{
			switch (sType)
			{
				case Sex_Type.Male:
					sexSprite.spriteName = "dating_nan";
					break;
				case Sex_Type.Female:
					sexSprite.spriteName = "dating_nv";
					break;
				default:
					sexSprite.spriteName = "dating_huiren";
					break;
			}
		}
		else
		{
			sexSprite.spriteName = "dating_huiren";
		}
	}

	/// <summary>
	/// 设置玩家状态。在线/离线
	/// </summary>
	public void SetOnlineState(bool isOnline)
	{
		// The three button sprites and the background all get the same name, so hovering or
		// pressing doesn't change the icon; the two states differ only in that sprite and in the
		// pressed tint.
		if (isOnline)
		{
			onLineButton.hoverSprite = "shejiao_xuanzhong";
			onLineButton.normalSprite = "shejiao_xuanzhong";
			onLineButton.pressedSprite = "shejiao_xuanzhong";
			onLineBackground.spriteName = "shejiao_xuanzhong";
			imageColor.pressed = onlineColor;
		}
		else
		{
			onLineButton.hoverSprite = "shejiao_xuanzhong_hui";
			onLineButton.normalSprite = "shejiao_xuanzhong_hui";
			onLineButton.pressedSprite = "shejiao_xuanzhong_hui";
			onLineBackground.spriteName = "shejiao_xuanzhong_hui";
			imageColor.pressed = offlineColor;
		}
	}

	public void SetState(string val, bool isShow)
	{
		if (isShow)
		{
			stateLabel.text = val;
		}
		else
		{
			stateLabel.text = mDefaultTxt;
		}
	}

	/// <summary>
	/// Copies this row's friend and list type into the shared option list before SetOptions,
	/// because the option handlers act on those fields and not on the row itself.
	/// </summary>
	void OnClickEvent()
	{
		if (m_OptionList != null)
		{
			m_OptionList.m_CurSelFriend = m_FriendInfo;
			m_OptionList.m_CurSelFriendType = m_curType;
			m_OptionList.SetOptions(transform);
		}
		
	}

	void OnCellCreate(List<object> attachData)
	{
		m_ItemList = (FriendUI_ItemList)attachData[0];
		UIDraggablePanel dragPanel = (UIDraggablePanel)attachData[1];
		// The row's UIDragPanelContents is pointed at the list's panel so that dragging on a row
		// scrolls the whole list.
		m_DragPanelContent.draggablePanel = dragPanel;
		m_OptionList = (FriendUI_OptionList) attachData[2];	
	}

	void OnCellAdd()
	{
		GlobalFunc.SetFont(gameObject);
	}

	void OnCellShow(object refreshData)
	{
		// A null refreshData still clears m_FriendInfo and updates the type, but the labels keep
		// whatever the previous data set.
		FriendInfo rank = (FriendInfo)refreshData;

		m_FriendInfo = rank;
		m_curType = m_ItemList.CurFriendType;

		if (rank != null)
		{
			bool isOnline = rank.IsOnLine;

			SetName(rank);

			// Only 1 maps to Male; every other value, 0 included, is shown as Female. Passing
			// isOnline as isShow gives offline players the neutral sprite.
			if (rank.m_nSex == 1)
			{
				SetSex(Sex_Type.Male, isOnline);
			}
			else
			{
				SetSex(Sex_Type.Female, isOnline);
			}

			string strLocation = string.Empty;
			string strState = string.Empty;
			// Location and state stay empty for offline players, which doesn't show because isShow
			// is then false and every label gets the placeholder.
			if (isOnline)
			{
				string strLineName = string.Empty;
				string strRoom = string.Empty;
				strLineName = rank.m_strLineName;
				strRoom = SystemTips.GetTipsContent("All_Room");
				if (rank.m_State == 3)	// 举办舞会中。
				{
					// Joined with no separators as line name, room number, then the room tip text;
					// for line name L and room 12 the result starts with L12.
					strLocation = strLineName + rank.m_nRoomID + strRoom;
					strState = SystemTips.GetTipsContent("All_Gaming");
				}
				else
				{
					if (rank.m_nRoomID != 0)	// 没有开舞会
					{
						strLocation = strLineName + rank.m_nRoomID + strRoom;
					}
					else
					{
						strLocation = strLineName;
					}
					strState = SystemTips.GetTipsContent("All_Waiting");
				}
			}

			SetOnlineState(isOnline);

			bool isShow = isOnline;
			if (m_curType == FriendType.BlackList)
			{
				isShow = false;	// 黑名单界面不允许让使用者知道其他玩家的情况。
			}

			//如果没喊过对方
			if( rank.m_bSenderCallTo ==  0 )
			{
				// A zero value shows the placeholder even when the other fields are visible; any
				// other value is cast to FriendRelationName to look up its text.
				SetRelationship( mDefaultTxt , false );
			}
			else
			{
				SetRelationship(FriendData.GetRelNameTipString((FriendRelationName)rank.m_bSenderCallTo), isShow);
			}

			// For level 25 this gives Lv25; it is still replaced by the placeholder when isShow is
			// false.
			string strLevel = "Lv" + rank.m_nLev.ToString();

			SetLevel(strLevel, isShow);

			SetLocation(strLocation, isShow);

			SetState(strState, isShow);
		}
	}
}

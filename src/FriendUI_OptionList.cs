/*
 * Action menu for the friend picked in a row. A row sets m_CurSelFriend and m_CurSelFriendType and
 * calls SetOptions, which picks the buttons for that list type. Show turns on only those buttons,
 * re-lays the grid and moves the menu vertically next to the row, within the marked screen bounds.
 * Each button handler checks the selected friend, hides the menu, then sends a request or opens a
 * popup or chat. The selection fields stay set after the menu closes, and FriendUI_Notes reads
 * them when its OK is pressed.
 */
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Common;

public class FriendUI_OptionList : MonoBehaviour
{
	[SerializeField]
	private UIGrid grid = null;
	[SerializeField]
	public GameObject OptionScan;
	[SerializeField]
	public GameObject OptionAdd;
	[SerializeField]
	public GameObject OptionForbid;
	[SerializeField]
	public GameObject OptionPrivate;
	[SerializeField]
	public GameObject OptionDelete;
	[SerializeField]
	public GameObject OptionReworkNotes;
	[SerializeField]
	private UIFlag whereComeFrom;
	[SerializeField]
	private GameObject friendItemListObj;
	[SerializeField]
	private GameObject rootGameObject;
	[SerializeField]
	private Transform m_TopLeftTran;
	[SerializeField]
	private Transform m_BottonRightTran;
	[SerializeField]
	private Transform m_BackgroundTran;
	[SerializeField]
	private Transform m_OptionParentTran;
	[SerializeField]
	private Camera m_FriendListCamera;
	[SerializeField]
	private FriendUI_Notes friendUI_reworkNotes;

	/// <summary>
	/// Public so that rows and FriendUI_Notes can read and write it; when it is null every handler
	/// logs and returns without acting.
	/// </summary>
	[HideInInspector]
	public FriendInfo m_CurSelFriend;
	[HideInInspector]
	public FriendType m_CurSelFriendType;
	public void Show(OptionType[] optionTypes, Transform targetTran)
	{
		// The plain overload runs first, so the buttons are active and the menu is shown before it
		// is resized and placed.
		Show(optionTypes);
		Vector3 tmpV3 = m_BackgroundTran.localScale;
		// The height grows by 52 per option on a base of 32: five options give 292, three give
		// 188.
		tmpV3.y = 32 + optionTypes.Length * 52;
		m_BackgroundTran.localScale = tmpV3;
		Vector3 topleft = m_FriendListCamera.WorldToScreenPoint(m_TopLeftTran.position);
		Vector3 bottomright = m_FriendListCamera.WorldToScreenPoint(m_BottonRightTran.position);

		Vector3 vTrans = targetTran.localPosition;
		vTrans.y += tmpV3.y;
		// The row's local position, shifted up by the menu height and taken into world space; its
		// screen distance from the row gives the menu's height in pixels.
		Vector3 vToParamMoveWatch = targetTran.parent.TransformPoint(vTrans);
		vToParamMoveWatch.z = 0f;

		Vector3 vTarget = targetTran.position;
		vTarget.z = 0f;
		Vector3 vScreenMoveWatch = m_FriendListCamera.WorldToScreenPoint(vTarget);
		Vector3 vScreenSize = m_FriendListCamera.WorldToScreenPoint(vToParamMoveWatch) - vScreenMoveWatch;

		// Clamps the menu centre. If its top would pass the top-left marker, it moves down so the
		// top sits on it; otherwise, if its bottom would fall below the bottom-right marker, it
		// moves up so the bottom sits on it.
		if (vScreenMoveWatch.y + vScreenSize.y / 2 > topleft.y)
		{
			vScreenMoveWatch.y = topleft.y - vScreenSize.y / 2;
		}
		else if (vScreenMoveWatch.y - vScreenSize.y / 2 < bottomright.y)
		{
			vScreenMoveWatch.y = bottomright.y + vScreenSize.y / 2;
		}
		Vector3 vDrawPos = m_FriendListCamera.ScreenToWorldPoint(vScreenMoveWatch);
		// Only y of the option parent follows the row; x and z stay where they were.
		Vector3 relativePos = m_OptionParentTran.position;
		relativePos.y = vDrawPos.y;
		m_OptionParentTran.position = relativePos;
	}


    public void Show(OptionType[] optionTypes)
    {
        // Hiding first keeps buttons from a previous list type from staying visible; a type that
        // maps to no button comes back null and is skipped.
        HideAll(); // 先隐藏所有的功能菜单。
        int count = optionTypes.Length;
		
		for (int i = 0; i < count; ++i)
		{
			GameObject optionObj = GetObject(optionTypes[i]); // 得到该按钮对象。
            if (optionObj != null)
            {
                optionObj.SetActive(true);
            }
		}

        grid.repositionNow = true;	// 即使重新布局。

        gameObject.SetActive(true); // 激活整个列表
	}

	public void HideObject()
	{
		gameObject.SetActive(false);
	}

    /// <summary>
    /// 获取功能按钮对象。
    /// </summary>
	private GameObject GetObject(OptionType optionType)
	{
		// Types not listed in the switch return null, which Show skips.
		GameObject tempObj = null;
		switch (optionType)
		{
			case OptionType.Add:
				tempObj = OptionAdd;
				break;
			case OptionType.Scan:
				tempObj = OptionScan;
				break;
			case OptionType.Forbid:
				tempObj = OptionForbid;
				break;
			case OptionType.Private:
				tempObj = OptionPrivate;
				break;
			case OptionType.Delete:
				tempObj = OptionDelete;
				break;
			case OptionType.ReworkNotes:
				tempObj = OptionReworkNotes;
				break;
		}

		return tempObj;
	}

    /// <summary>
    /// 隐藏所有的按钮对象。
    /// </summary>
	private void HideAll()
	{
		// Each button is checked for null, so one left unassigned is skipped instead of throwing.
		if (OptionAdd != null)
		{
			OptionAdd.SetActive(false);
		}
		if (OptionForbid != null)
		{
			OptionForbid.SetActive(false);
		}
		if (OptionPrivate != null)
		{
			OptionPrivate.SetActive(false);
		}
		if (OptionScan != null)
		{
			OptionScan.SetActive(false);
		}
		if (OptionDelete != null)
		{
			OptionDelete.SetActive(false);
		}
		if (OptionReworkNotes != null)
		{
			OptionReworkNotes.SetActive(false);
		}
	}

    /// <summary>
    /// 查看玩家的名片。
    /// </summary>
	private void OnScanClickEvent()
	{
		// The same guard opens every handler: with no selected friend it logs and returns before
		// hiding the menu.
		if (m_CurSelFriend == null)
		{
			Debug.LogError("Current selected SelectedItem is null.");
			return;
		}
		HideObject();
		//send msg to show info
		MainLogic.RequestViewInfocard(m_CurSelFriend.m_nRoleID);
	}

    /// <summary>
    /// 玩家与其他玩家交友。
    /// </summary>
	private void OnAddClickEvent()
	{
		if (m_CurSelFriend == null)
		{
			Debug.LogError("Current selected SelectedItem is null.");
			return;
		}
		HideObject();

		//send msg to Add
		MainLogic.RequestAddFriend(m_CurSelFriend);
	}

    /// <summary>
    /// 玩家在好友列表中删除该好友。
    /// </summary>
	private void OnDeleteClickEvent()
	{
		if (m_CurSelFriend == null)
		{
			Debug.LogError("Current selected SelectedItem is null.");
			return;
		}
		HideObject();
		// Friends need a yes/no box, and the remove message is sent only from DelFriendCallback on
		// confirmation. Black list entries are removed at once, and other types send nothing but
		// still trigger the refresh below.
		switch (m_CurSelFriendType)
		{
			case FriendType.FriendList:
				GameMsg_C2S_RemoveFriend mr = new GameMsg_C2S_RemoveFriend();
				mr.m_nRoleId = m_CurSelFriend.m_nRoleID;
                TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Fri_DelFriend1"), DelFriendCallback, mr, null, null);
				break;
			case FriendType.BlackList:
				GameMsg_C2S_RemoveBlackList mr2 = new GameMsg_C2S_RemoveBlackList();
				mr2.m_nRoleId = m_CurSelFriend.m_nRoleID;
				MainLogic.SendMsg(mr2);
				break;
		}
		// 刷新当前好友信息列表。
		friendItemListObj.SendMessage("InitList", m_CurSelFriendType ,SendMessageOptions.DontRequireReceiver);
	}

    /// <summary>
    /// 删除好友的回调函数。
    /// </summary>
    private void DelFriendCallback(object obj)
    {
        // obj is the message passed to ShowYesNoTipsBox in OnDeleteClickEvent, so the cast holds
        // for that caller.
        GameMsg_C2S_RemoveFriend mr = (GameMsg_C2S_RemoveFriend)obj;
        MainLogic.SendMsg(mr);
    }

    /// <summary>
    /// 取消与其他玩家的交友。
    /// </summary>
	private void OnForbidClickEvent()
	{
		if (m_CurSelFriend == null)
		{
			Debug.LogError("Current selected SelectedItem is null.");
			return;
		}
		HideObject();
		MainLogic.RequestForbidFriend(m_CurSelFriend);
	}

    /// <summary>
    /// 设置主界面上与玩家聊天的窗口。
    /// </summary>
	private void OnPrivateClickEvent()
	{
		if (m_CurSelFriend == null)
		{
			Debug.LogError("Current selected SelectedItem is null.");
			return;
		}
		HideObject();
		// Inside the chat window, the private target goes to the root object's SetInputText;
		// anywhere else the chat window is opened with the same parameters.
		switch (whereComeFrom)
		{
			case UIFlag.UI_Chat:
				{
					ChatWndParam chatParam = new ChatWndParam();
					chatParam.m_Name = FriendData.GetFriendDisplayName(m_CurSelFriend);
					chatParam.m_RoleId = m_CurSelFriend.m_nRoleID;
					chatParam.m_Channel = ChatChannel.Private;
				
					rootGameObject.SendMessage("SetInputText", chatParam , SendMessageOptions.DontRequireReceiver);
				}
				break;
			default:
				{
					ChatWndParam chatParam = new ChatWndParam();
					chatParam.m_RoleId = m_CurSelFriend.m_nRoleID;
					chatParam.m_Name = FriendData.GetFriendDisplayName(m_CurSelFriend);
					chatParam.m_Channel = ChatChannel.Private;
				
					UIMgr.ShowUISync(UIFlag.UI_Chat, chatParam);
				}
				break;
		}
	}

	/// <summary>
	/// 重新编辑备注。
	/// </summary>
	private void OnReworkNotesClickEvent()
	{
		if (m_CurSelFriend == null)
		{
			Debug.LogError("Current selected SelectedItem is null.");
			return;
		}
		HideObject();
		// The popup starts from the friend's current note. Its OK handler reads the same
		// m_CurSelFriend, so the selection must not change while it is open.
		friendUI_reworkNotes.setInputDefaltText(m_CurSelFriend.m_strNotes);
		friendUI_reworkNotes.setActiveTrue();
	}

    /// <summary>
    /// 根据当前列表类型，显示不同的功能按钮。
    /// </summary>
	public void SetOptions(Transform targetTran)
	{
		// Only FriendList offers note editing, and BlackList offers just Add and Delete. A type
		// not listed here shows nothing and leaves the menu as it was.
		switch(m_CurSelFriendType)
		{
			case FriendType.FriendList:
				Show(new OptionType[] { 
								OptionType.Scan, 
								OptionType.Private, 
								OptionType.Forbid,
								OptionType.Delete, 
								OptionType.ReworkNotes, 
								},
					targetTran);
				break;
			case FriendType.PlayerMate:
                Show(new OptionType[] { 
								OptionType.Scan, 
								OptionType.Private, 
								OptionType.Add,
								},
					targetTran);
                break;
			case FriendType.ChatFriend:
                Show(new OptionType[] { 
								OptionType.Scan, 
								OptionType.Private, 
								OptionType.Add,
								},
					targetTran);
                break;
			case FriendType.BlackList:
				Show(new OptionType[] { 
								OptionType.Add,
								OptionType.Delete,},
					targetTran);
				break;
			case FriendType.FindPlayer:
				Show(new OptionType[] { 
								OptionType.Scan,
								OptionType.Add,
								OptionType.Forbid},
					targetTran);
				break;
			case FriendType.NearPlayerList:
                Show(new OptionType[] { 
								OptionType.Scan, 
								OptionType.Private,
								OptionType.Add, 
								},
					targetTran);
                break;
		}
	}

	private void OnBlockClickEvent()
	{
		// A click on the blocker outside the buttons only closes the menu.
		HideObject();
	}
}

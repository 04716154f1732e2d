/*
 * Popup for editing a friend's note. The option list fills the input with the current note and
 * shows the popup, and OK writes the text back for the friend selected in FriendUI_OptionList,
 * then asks the friend window to rebuild its friend list. Close and Cancel only hide it.
 */
using UnityEngine;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network;
using System;

public class FriendUI_Notes : MonoBehaviour {

	[SerializeField]
	private UIInput FriendNotes;
	[SerializeField]
	private FriendUI_OptionList friendUI_OptionList;
	[SerializeField]
	private GameObject friendUI_Ctrl;
	
	public void setActiveTrue()
	{
		gameObject.SetActive(true);
	}

	public void setActiveFalse()
	{
		gameObject.SetActive(false);
	}

	public void setInputDefaltText(string text)
	{
		FriendNotes.text = text;
	}
	
	private void OnBtnCloseClickEvent()
	{
		gameObject.SetActive(false) ;
	}

	private void OnOKClickEvent()
	{
		GameMsg_C2S_ReworkFriendNotes mrfn = new GameMsg_C2S_ReworkFriendNotes();
		try
		{
			// The server message goes out only when the text changed, but the local note is set
			// and the list rebuilt either way. Any exception in the block, such as a missing
			// selected friend, shows an error tip and leaves the popup open.
			if ( FriendNotes.text != friendUI_OptionList.m_CurSelFriend.m_strNotes)
			{
				mrfn.m_strNotes = FriendNotes.text;
				mrfn.m_nSelectRoleID = friendUI_OptionList.m_CurSelFriend.m_nRoleID;
				MainLogic.SendMsg(mrfn);
			}
			friendUI_OptionList.m_CurSelFriend.m_strNotes = FriendNotes.text ;
			friendUI_Ctrl.SendMessage("InitList", FriendType.FriendList, SendMessageOptions.DontRequireReceiver);
			setActiveFalse();
		}
		catch ( Exception exp )
		{
			TipsBoxControl.ShowOKTipsBox( SystemTips.GetTipsContent("Input Error") , null )	;
			Debug.LogError("Find player ID is Error! Becaus: " + exp.ToString());
		}
	}
	
	private void OnBtnCancelClickEvent()
	{		
		gameObject.SetActive(false) ;
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The small chat panel on the lobby and scene screens: the latest lines (smallChatRecord) and
/// the latest horn lines (hornChatRecord), drawn again when a line comes (said, heard or a hint of the game's,
/// while the chat window is up or not). A tap opens the chat window.
/// </summary>
public class ChatUI_HSCtrl : MonoBehaviour
{
	public static ChatUI_HSCtrl m_Singletion = null;

	public ChatUI_ScreenList smallChatRecord;
	public ChatUI_ScreenList hornChatRecord;

	// The last line of each list as the panel drew it.
	ChatInfo m_LastSmall;
	ChatInfo m_LastHorn;

	void Awake()
	{
		m_Singletion = this;
	}

	void OnEnable()
	{
		m_Singletion = this;
		Refresh();
	}

	void Update()
	{
		if (Last(ChatData.GetSmallWindChats()) != m_LastSmall || Last(ChatData.GetSmallWindChatsHorn()) != m_LastHorn)
		{
			Refresh();
		}
	}

	void Refresh()
	{
		smallChatRecord.RefreshSmallWindowList();
		hornChatRecord.RefreshHornWindowList();
		m_LastSmall = Last(ChatData.GetSmallWindChats());
		m_LastHorn = Last(ChatData.GetSmallWindChatsHorn());
	}

	static ChatInfo Last(List<ChatInfo> list)
	{
		return list.Count > 0 ? list[list.Count - 1] : null;
	}

	void OnDestroy()
	{
		if (m_Singletion == this)
		{
			m_Singletion = null;
		}
	}

	// The chat window goes on in the channel of the last line sent, else in the current scene's.
	void OnClick()
	{
		UIMgr.ShowUISync(UIFlag.UI_Chat, ChatData.m_CurrentChatParam ?? new ChatWndParam { m_Channel = ChatChannel.Current });
	}
}

using UnityEngine;

/// <summary>
/// The small chat panel on the lobby and scene screens: the latest lines (smallChatRecord) and
/// the latest horn lines (hornChatRecord). A tap opens the chat window.
/// </summary>
public class ChatUI_HSCtrl : MonoBehaviour
{
	public static ChatUI_HSCtrl m_Singletion = null;

	public ChatUI_ScreenList smallChatRecord;
	public ChatUI_ScreenList hornChatRecord;

	void Awake()
	{
		m_Singletion = this;
	}

	void OnEnable()
	{
		m_Singletion = this;
		smallChatRecord.RefreshSmallWindowList();
		hornChatRecord.RefreshHornWindowList();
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

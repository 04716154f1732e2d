/*
 * Drives the auto-speech panel: the player enters a message and a repeat count, confirms, and
 * ChatData runs the repeated sending while this panel mirrors its state. The count is checked
 * against the player's total of item 32002, read by GetHornCount. That check happens when the
 * count is typed and again when the confirmation dialog is accepted. SetAutoUIState is the main
 * redraw routine, called after start, pause, cancel, server auto-speech responses and the
 * messenger event. Update keeps the word counter, horn total and remaining count live while
 * speeching.
 */
using UnityEngine;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Mall;

public class ChatUI_BrushCtrl : NetMonoBehaviour
{
    [SerializeField]
	private UIInput m_InputChatContent;
	[SerializeField]
	private UIInput m_InputChatCount;
	[SerializeField]
	private UILabel m_LabelWordCount;
	[SerializeField]
	private UIImageButton m_BtnPlay;
	[SerializeField]
	private UIImageButton m_BtnPause;
	[SerializeField]
	private GameObject m_Blocking;
	[SerializeField]
	private UILabel m_HornNumber;
	[SerializeField]
	private UIImageButton m_CancelBtn;

	/// <summary>
	/// Set by OnStartInput and cleared by OnFinishInput; Update uses it to run the count check once
	/// when the count field loses focus.
	/// </summary>
	private bool m_IsInputChat = false;
	/// <summary>
	/// Number of characters of the message quoted in the Play confirmation before it is cut and
	/// followed by "...".
	/// </summary>
	private int m_MaxTipsLength = 10;

	public override void OnEnableEx()
	{
		// The listener is added on enable and removed on disable, so the event only refreshes the
		// panel while it is active.
		Messenger.AddListener("Chat_AutoSpeech_Accumlate", RefreshAuto);
        base.OnEnableEx();
	}

	public override void OnDisableEx()
	{
		Messenger.RemoveListener("Chat_AutoSpeech_Accumlate", RefreshAuto);
        base.OnDisableEx();
	}

	void Start()
	{
		// Server auto-speech responses and mall purchase results both feed back into the horn
		// count shown here.
		NetObserver.AddNetMsgProcessor((int)CMD.CMD_AUTO_SPEECH_RESPONSE, OnRecvAutoChat);
		NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_MALL_BUYRESULT, RefreshAfterBuy);
	}

	public void SetAutoUIState()
	{
		// An empty box is refilled from the stored auto-speech text, so callers that clear it
		// first (RefreshAuto, ComfirmCancel) end up showing whatever ChatData.AutoSpeechContent
		// holds.
		if (string.IsNullOrEmpty(m_InputChatContent.text))
		{
			m_InputChatContent.text = ChatData.AutoSpeechContent;
		}
        uint hornNum = GetHornCount();
		// The shown count is capped at the horns owned: with 5 horns, a stored count of 8 shows 5
		// and a count of 3 shows 3; with no horns or a zero count the field is empty.
		if (ChatData.AutoSpeechCount >= hornNum)
		{
			if (hornNum != 0)
			{
                m_InputChatCount.text = hornNum.ToString();
			}
			else
			{
				m_InputChatCount.text = string.Empty;
			}
		}
		else if (ChatData.AutoSpeechCount != 0)
		{
			m_InputChatCount.text = ChatData.AutoSpeechCount.ToString();
		}
		else
		{
			m_InputChatCount.text = string.Empty;
		}

		// While speeching, both inputs are greyed and covered by m_Blocking, and Pause replaces
		// Play; any other state re-enables editing.
		if (ChatData.CurrentState == AutoSpeechState.Speeching)
		{
			m_InputChatContent.label.color = Color.grey;
			m_InputChatCount.label.color = Color.grey;	
			m_Blocking.SetActive(true);			
			m_BtnPlay.gameObject.SetActive(false);
			m_BtnPause.gameObject.SetActive(true);
		}
		else
		{
			m_InputChatContent.label.color = Color.white;
			m_InputChatCount.label.color = Color.white;
			
			m_Blocking.SetActive(false);
			m_BtnPlay.gameObject.SetActive(true);
			m_BtnPause.gameObject.SetActive(false);		
		}

        // curCharCount is halved with integer division, so 15 counted characters show as 7/35.
        m_LabelWordCount.text = m_InputChatContent.curCharCount / 2 + "/" + 35.ToString();
		RefreshHornHint();
		// Cancel is enabled only in the Pause state; OnClickCancel itself also ignores the Stop
		// state.
		if (ChatData.CurrentState == AutoSpeechState.Pause)
		{
			m_CancelBtn.isEnabled = true;
		}
		else
		{
			m_CancelBtn.isEnabled = false;
		}
	}

	public void RefreshHornHint()
	{
		uint hornNum = GetHornCount();
		m_HornNumber.text = hornNum.ToString();
	}
	private void OnRecvAutoChat(GameMsgBase pMsgBase)
	{
		// When a send is acknowledged but no horns remain, the run is saved and paused and the
		// player is told; a count that has reached zero just redraws the panel.
		if (ChatData.AutoSpeechCount != 0)
		{
			uint hornNum = GetHornCount();
			if (hornNum == 0)
			{
                string msg = SystemTips.GetTipsContent("AutoChat_HornIsOver");
				TipsBoxControl.ShowOKTipsBox(msg, null);
				
				ChatData.WriteAutoSpeech2File();
				ChatData.PauseAutoSpeech();
			
				SetAutoUIState();
			}
		}

	    if (ChatData.AutoSpeechCount == 0)
	    {
            SetAutoUIState();
	    }
	}

	void Update()
	{
		if (m_InputChatContent.selected)
		{
            m_LabelWordCount.text = m_InputChatContent.curCharCount / 2 + "/" + 35.ToString();
		}

		// Runs OnFinishInput on the frame the count field loses focus, and only once, because
		// OnFinishInput clears the flag.
		if (m_IsInputChat && !m_InputChatCount.selected)
		{
			OnFinishInput();
		}

		// During speeching the count field shows ChatData's remaining count every frame instead of
		// the typed value.
		if (ChatData.CurrentState == AutoSpeechState.Speeching)
		{
			RefreshHornHint();
			m_InputChatCount.text = ChatData.AutoSpeechCount.ToString();
			m_InputChatCount.label.color = Color.grey;
		}
	}

	private void RefreshAuto()
	{
		m_InputChatContent.text = string.Empty;
	    SetAutoUIState();
	}

	private void RefreshAfterBuy(GameMsgBase msg)
	{
		GameMsg_S2C_MallMallBuyResult result = (GameMsg_S2C_MallMallBuyResult)msg;
		// Only a result of zero refreshes the horn total.
		if (result.nResult == 0)
		{
			RefreshHornHint();
		}
	}

	private uint GetHornCount()
	{
		// Stays 0 when there is no main player or item store yet, which callers treat the same as
		// owning no horns.
		uint hornNum = 0;
		NewPlayer player = NewPlayer.MainPlayer;
        if (player != null && player.RoleItem != null)
        {
			hornNum = player.RoleItem.GetItemTotalCount(32002u);
		}
		return hornNum;
	}

	private void OnStartInput()
    {
		m_IsInputChat = true;
	}

	private void OnFinishInput()
	{
		m_IsInputChat = false;
		string valueText = m_InputChatCount.text;
		int value = 0;
		
		// Non-numbers clear the field; a number above the horns owned is lowered to that total,
		// e.g. 12 typed with 5 horns becomes 5, while with no horns the typed number is left as
		// is.
		bool rslt = int.TryParse(valueText, out value);
		if (rslt)
		{
			uint hornNum = GetHornCount();
			if (hornNum != 0)
			{
				if (value > hornNum)
				{
					m_InputChatCount.text = hornNum.ToString();
				}	
			}
		}
		else
		{	
			m_InputChatCount.text = string.Empty;
		}
	}

	private void OnClickPlayBtn()
	{
		string contentTips = string.Empty;
		string msg = string.Empty;

		string content = m_InputChatContent.text;
        string num = m_InputChatCount.text;

        // Both horn branches reject a missing or zero count first; with horns the player confirms
        // the send, without horns they are offered to buy item 32002.
        if (!string.IsNullOrEmpty(content))
        {
			uint hornNum = GetHornCount();
			if (hornNum != 0)
			{
				int gateNum = 0;
                bool rslt = int.TryParse(num, out gateNum);

				if (!rslt || gateNum == 0)
				{
					msg = SystemTips.GetTipsContent("AutoChat_EffectDigit");
					TipsBoxControl.ShowOKTipsBox(msg, null);
				}
				else
				{	
					// Messages longer than m_MaxTipsLength halved characters are quoted as their
					// first 10 characters plus "...".
					if (m_InputChatContent.curCharCount / 2 > m_MaxTipsLength)
					{
						contentTips = m_InputChatContent.text.Substring(0, m_MaxTipsLength) + "...";
					}
					else
					{
						contentTips = m_InputChatContent.text;
					}
					
					msg = SystemTips.GetTipsContent("AutoChat_ConfirmTips", string.Empty, contentTips, gateNum.ToString());
					// gateNum is handed to AutoSendContent as the dialog's argument.
					TipsBoxControl.ShowYesNoTipsBox(msg, AutoSendContent, gateNum);
				}
				
			}
			else // 喇叭不足
			{			
				int gateNum = 0;
				bool rslt = int.TryParse(num, out gateNum);
				if (!rslt || gateNum == 0)
				{
                    msg = SystemTips.GetTipsContent("AutoChat_EffectDigit");
					TipsBoxControl.ShowOKTipsBox(msg, null);
				}
				else
				{
                    msg = SystemTips.GetTipsContent("Chat_HasNoBigSpeaker");
					TipsBoxControl.ShowYesNoTipsBox(msg, SystemTips.GetTipsContent("All_Buy"),
						OnGotoMallCart, 32002u);
				}
			}
        }
        else
        {
            msg = SystemTips.GetTipsContent("AutoChat_EmptyContent");
			TipsBoxControl.ShowOKTipsBox(msg, null);
        }
	}

	private void AutoSendContent(object obj)
	{
		int gateNum = (int)obj;
		
		uint hornNum = GetHornCount();
		// Horns are counted again because they may have been used between the prompt and the
		// confirmation; if short, closing the tip resets the count field to the horns owned.
		if (gateNum <= hornNum)
		{
			string content = m_InputChatContent.text;
			ChatData.StartAutoSpeech(content, gateNum);

		    SetAutoUIState();
		}
		else
		{
            string msg = SystemTips.GetTipsContent("AutoChat_HornNotEnough", string.Empty, gateNum.ToString());			
			TipsBoxControl.ShowOKTipsBox(msg, RefreshHornCount);
		}
	}

	private void RefreshHornCount()
	{
		uint hornNum = GetHornCount();
		m_InputChatCount.text = hornNum.ToString();
	}

	private void OnClickPauseBtn()
	{
		// The run is written out before pausing, the same order OnRecvAutoChat uses when horns run
		// out.
		ChatData.WriteAutoSpeech2File();
		ChatData.PauseAutoSpeech();
		
		SetAutoUIState();
	}

	public void OnClickCancel()
	{
		if (ChatData.CurrentState != AutoSpeechState.Stop)
		{
            string msg = SystemTips.GetTipsContent("AutoChat_ConfirmCancel");
			TipsBoxControl.ShowYesNoTipsBox(msg, ComfirmCancel, null);
		}
	}

	public void ComfirmCancel()
	{
		ChatData.StopAutoSpeech();
		// Cancelling writes through WriteOriAutoSpeech2File, whereas pausing uses
		// WriteAutoSpeech2File.
		ChatData.WriteOriAutoSpeech2File();

		m_InputChatContent.text = string.Empty;
		SetAutoUIState();
	}

    private void OnGotoMallCart(object idObj)
    {
		uint goodsID = (uint)idObj;
        // The single goods id is sent to the mall cart with cart type 4.
        int cartType = 4;
		System.Collections.Generic.List<uint> list = new System.Collections.Generic.List<uint>();
		list.Add(goodsID);
		CartControl.CallMallCart((CartControl.CartType)cartType, list);
    }
}

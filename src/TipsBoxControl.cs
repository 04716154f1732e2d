/*
 * Shows modal message boxes through static calls that forward to a single instance, registered in
 * Awake, which starts hidden and persists across scenes. Each request is wrapped as an element
 * holding its text, mode and callbacks, and is pushed onto a stack. HandleTips displays the top
 * element, so the newest request is shown first and older ones come back as each is answered. The
 * OnClick handlers pop the top element, run the matching callback, then call HandleTips again,
 * which hides the box once the stack is empty. OK mode shows one button and yes/no mode shows two.
 */
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Data.Tips;
using UnityEngine;

public class TipsBoxControl : MonoBehaviour
{
	static TipsBoxControl s_TipsBoxControl = null;
	/// <summary>
	/// Base for stacked entries. m_bOkMode picks which buttons SetTipsBox shows and which callbacks
	/// the handlers allow to run.
	/// </summary>
	private abstract class TipsBoxElem 
	{
		internal bool m_bOkMode = false;
		internal string m_strTips = string.Empty;
		/// <summary>
		/// m_strOK is only read in OK mode and m_strYes only in yes/no mode; the other stays empty.
		/// </summary>
		internal string m_strOK = string.Empty;
		internal string m_strYes = string.Empty;
		
		public abstract void TipsBoxOnOK();
		public abstract void TipsBoxOnYes();
		public abstract void TipsBoxOnNO();
		public abstract void TipsBoxOnCancel();
	}
	
	private class TipsBoxNoData : TipsBoxElem 
	{
		public TipsBoxNoData(string strTips, string strOK, CallBKNoData okCallback)
		{
			m_bOkMode = true;
			m_strTips= strTips;
			m_strOK = strOK;
			m_OkCallback = okCallback;
		}
		
		public TipsBoxNoData(string strTips, string strYes, CallBKNoData yesCallback, CallBKNoData noCallback)
		{
			m_bOkMode = false;
			m_strTips= strTips;
			m_strYes = strYes;
			m_YesCallback = yesCallback;
			m_NoCallback = noCallback;
		}
		
		public CallBKNoData m_OkCallback;
		public CallBKNoData m_YesCallback;
		public CallBKNoData m_NoCallback;
		
		/// <summary>
		/// Each handler runs its callback only in the mode it belongs to, so a Yes reaching an
		/// OK-mode element does nothing. A null callback is skipped.
		/// </summary>
		public override void TipsBoxOnOK()
		{
			if (m_bOkMode
			    && null != m_OkCallback)
			{
				m_OkCallback();
			}
		}
		
		public override void TipsBoxOnYes()
		{
			if (!m_bOkMode
			    && null != m_YesCallback)
			{
				m_YesCallback();
			}
		}	
		
		public override void TipsBoxOnNO()
		{
			if (!m_bOkMode
			    && null != m_NoCallback)
			{
				m_NoCallback();
			}
		}
		
		/// <summary>
		/// Cancel never runs the Yes callback. OK mode treats it as OK and yes/no mode treats it as
		/// No, so closing without a choice counts as declining.
		/// </summary>
		public override void TipsBoxOnCancel()
		{
			if (m_bOkMode)
			{
				if (null!=m_OkCallback)
				{
					m_OkCallback();
				}
			}
			else
			{
				if (null!=m_NoCallback)
				{
					m_NoCallback();
				}
			}
		}
	}
	
	/// <summary>
	/// Works like TipsBoxNoData, except each callback receives the object stored with it at
	/// construction; yes and no carry separate data.
	/// </summary>
	private class TipsBoxWithData : TipsBoxElem
	{
		public TipsBoxWithData(string strTips, string strOK, CallBKWithData okCallback, object okData)
		{
			m_bOkMode = true;
			m_strTips= strTips;
			m_strOK = strOK;
			m_OkCallback = okCallback;
			m_OkData = okData;
		}
		
		public TipsBoxWithData(string strTips, string strYes, CallBKWithData yesCallback, object yesData, CallBKWithData noCallback, object noData)
		{
			m_bOkMode = false;
			m_strTips= strTips;
			m_strYes = strYes;
			m_YesCallback = yesCallback;
			m_NoCallback = noCallback;
			m_YesData = yesData;
			m_NoData = noData;
		}
		
		public CallBKWithData m_OkCallback;
		public CallBKWithData m_YesCallback;
		public CallBKWithData m_NoCallback;
		public object m_OkData;
		public object m_YesData;
		public object m_NoData;
		
		public override void TipsBoxOnOK()
		{
			if (m_bOkMode
			    && null != m_OkCallback)
			{
				m_OkCallback(m_OkData);
			}
		}
		
		public override void TipsBoxOnYes()
		{
			if (!m_bOkMode
			    && null != m_YesCallback)
			{
				m_YesCallback(m_YesData);
			}
		}	
		
		public override void TipsBoxOnNO()
		{
			if (!m_bOkMode
			    && null != m_NoCallback)
			{
				m_NoCallback(m_NoData);
			}
		}
		
		public override void TipsBoxOnCancel()
		{
			if (m_bOkMode)
			{
				if (null!=m_OkCallback)
				{
					m_OkCallback(m_OkData);
				}
			}
			else
			{
				if (null!=m_NoCallback)
				{
					m_NoCallback(m_NoData);
				}
			}
		}
	}
	[SerializeField]
	UILabel m_TipsLabel;
	[SerializeField]
	UILabel m_OKLabel;
	[SerializeField]
	UILabel m_YesLabel;
	[SerializeField]
	UIButtonMessage m_OkButton;
	[SerializeField]
	UIButtonMessage m_YesButton;
	[SerializeField]
	UIButtonMessage m_NoButton;
	[SerializeField]
	UISprite m_OkBtnBack;
	[SerializeField]
	UISprite m_YesBtnBack;
	[SerializeField]
	UISprite m_NoBtnBack;
	[SerializeField]
	UIDraggablePanel m_TipsPanel;
	/// <summary>
	/// The newest request is on top. An element is popped before its callback runs, so a callback
	/// that opens another box pushes it above any remaining ones, and the following HandleTips
	/// displays it.
	/// </summary>
	Stack<TipsBoxElem> m_TipsBoxStack = new Stack<TipsBoxElem>();
	
	void Awake()
	{
		// Assigned before the object is deactivated, so static calls still reach it while it is
		// hidden; HandleTips reactivates it when a request arrives.
		s_TipsBoxControl = this;
		DontDestroyOnLoad(gameObject);
		GlobalFunc.SetFont(gameObject);

		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		// Once the instance is destroyed, every static entry point becomes a silent no-op, and
		// requests are dropped rather than queued.
		s_TipsBoxControl = null;
	}
	
	public static void ShowOKTipsBox(string strTips)
	{
		ShowOKTipsBox(strTips, null);
	}

	public static void ShowOKTipsBox(string strTips, CallBKNoData okCallback)
	{
		if (null != s_TipsBoxControl)
		{
			// Overloads without a caption fetch it with the All_OkYes key, which serves as both
			// the OK and the Yes caption.
			string strOK = SystemTips.GetTipsContent("All_OkYes");
			s_TipsBoxControl.ShowOKBoxNoData(strTips, strOK, okCallback);
		}
	}

	public static void ShowOKTipsBox(string strTips, string strOK, CallBKNoData okCallback)
	{
		if (null != s_TipsBoxControl)
		{
			s_TipsBoxControl.ShowOKBoxNoData(strTips, strOK, okCallback);
		}
	}	

	public static void ShowOKTipsBox(string strTips, CallBKWithData okCallback, object okData)
	{
		if (null != s_TipsBoxControl)
		{
			string strOK = SystemTips.GetTipsContent("All_OkYes");
			s_TipsBoxControl.ShowOKBoxWithData(strTips, strOK, okCallback, okData);
		}
	}	

	public static void ShowOKTipsBox(string strTips, string strOK, CallBKWithData okCallback, object okData)
	{
		if (null != s_TipsBoxControl)
		{
			s_TipsBoxControl.ShowOKBoxWithData(strTips, strOK, okCallback, okData);
		}
	}	
	
	/// <summary>
	/// The shorter yes/no overloads forward a null No callback (and null No data), so pressing No
	/// or cancelling only closes that box.
	/// </summary>
	public static void ShowYesNoTipsBox(string strTips, CallBKNoData yesCallback)
	{
		ShowYesNoTipsBox(strTips, yesCallback, null);
	}

	public static void ShowYesNoTipsBox(string strTips, string strYes, CallBKNoData yesCallback)
	{
		ShowYesNoTipsBox(strTips, strYes, yesCallback, null);
	}

	public static void ShowYesNoTipsBox(string strTips, CallBKWithData yesCallback, object yesData)
	{
		ShowYesNoTipsBox(strTips, yesCallback, yesData, null, null);
	}

	public static void ShowYesNoTipsBox(string strTips, CallBKWithData yesCallback, object yesData, CallBKWithData noCallback)
	{
		ShowYesNoTipsBox(strTips, yesCallback, yesData, noCallback, null);
	}

	public static void ShowYesNoTipsBox(string strTips, string strYes, CallBKWithData yesCallback, object yesData)
	{
		ShowYesNoTipsBox(strTips, strYes, yesCallback, yesData, null, null);
	}

	public static void ShowYesNoTipsBox(string strTips, string strYes, CallBKWithData yesCallback, object yesData, CallBKWithData noCallback)
	{
		ShowYesNoTipsBox(strTips, strYes, yesCallback, yesData, noCallback, null);
	}

	public static void ShowYesNoTipsBox(string strTips, CallBKNoData yesCallback, CallBKNoData noCallback)
	{
		if (null != s_TipsBoxControl)
		{
			string strYes = SystemTips.GetTipsContent("All_OkYes");
			s_TipsBoxControl.ShowYesNoBox(strTips, strYes, yesCallback, noCallback);
		}
	}

	public static void ShowYesNoTipsBox(string strTips, string strYes, CallBKNoData yesCallback, CallBKNoData noCallback)
	{
		if (null != s_TipsBoxControl)
		{
			s_TipsBoxControl.ShowYesNoBox(strTips, strYes, yesCallback, noCallback);
		}
	}

	/// <summary>
	/// Overload resolution matters here: with CallBKWithData callbacks the data arguments select
	/// the TipsBoxWithData path, and with CallBKNoData the TipsBoxNoData path.
	/// </summary>
	public static void ShowYesNoTipsBox(string strTips, CallBKWithData yesCallback, object yesData, CallBKWithData noCallback, object noData)
	{
		if (null != s_TipsBoxControl)
		{
			string strYes = SystemTips.GetTipsContent("All_OkYes");
			s_TipsBoxControl.ShowYesNoBox(strTips, strYes, yesCallback, yesData, noCallback, noData);
		}
	}

	public static void ShowYesNoTipsBox(string strTips, string strYes, CallBKWithData yesCallback, object yesData, CallBKWithData noCallback, object noData)
	{
		if (null != s_TipsBoxControl)
		{
			s_TipsBoxControl.ShowYesNoBox(strTips, strYes, yesCallback, yesData, noCallback, noData);
		}
	}

	public static void HideAllTipsBox()
	{
		if (null != s_TipsBoxControl)
		{
			s_TipsBoxControl.HideAllBox();
		}
	}

	
	private void ShowOKBoxNoData(string strTips, string strOK, CallBKNoData okCallback)
	{
		TipsBoxNoData tipsBox = new TipsBoxNoData(strTips, strOK, okCallback);
		m_TipsBoxStack.Push(tipsBox);
		HandleTips();
	}
	
	private void ShowOKBoxWithData(string strTips, string strOK, CallBKWithData okCallback, object okData)
	{
		TipsBoxWithData tipsBox = new TipsBoxWithData(strTips, strOK, okCallback, okData);
		m_TipsBoxStack.Push(tipsBox);
		HandleTips();
	}	
	
	private void ShowYesNoBox(string strTips, string strYes, CallBKNoData yesCallback, CallBKNoData noCallback)
	{
		TipsBoxNoData tipsBox = new TipsBoxNoData(strTips, strYes, yesCallback, noCallback);
		m_TipsBoxStack.Push(tipsBox);
		HandleTips();
	}

	private void ShowYesNoBox(string strTips, string strYes, CallBKWithData yesCallback, object yesData, CallBKWithData noCallback, object noData)
	{
		TipsBoxWithData tipsBox = new TipsBoxWithData(strTips, strYes, yesCallback, yesData, noCallback, noData);
		m_TipsBoxStack.Push(tipsBox);
		HandleTips();
	}	

	/// <summary>
	/// Cancels every pending box from newest to oldest, so each one's OK or No callback runs before
	/// the box is hidden.
	/// </summary>
	private void HideAllBox()
	{
		while(m_TipsBoxStack.Count > 0)
		{
			TipsBoxElem tipsBox = m_TipsBoxStack.Pop();
			tipsBox.TipsBoxOnCancel();
		}
		this.gameObject.SetActive(false);
	}
	private void SetTipsBox(TipsBoxElem tipsBox)
	{
		m_TipsLabel.text = tipsBox.m_strTips;
		// The scroll position is reset for each displayed element, so a long earlier message
		// doesn't leave the next one scrolled.
		m_TipsPanel.ResetPosition();

		// Buttons and their backgrounds are toggled together. Only the active mode's caption is
		// set; the No button gets no text from the element.
		if (tipsBox.m_bOkMode)
		{
			m_OkButton.gameObject.SetActive(true);
			m_YesButton.gameObject.SetActive(false);
			m_NoButton.gameObject.SetActive(false);
			m_OkBtnBack.gameObject.SetActive(true);
			m_YesBtnBack.gameObject.SetActive(false);
			m_NoBtnBack.gameObject.SetActive(false);
			m_OKLabel.text = tipsBox.m_strOK;
		}
		else
		{
			m_OkButton.gameObject.SetActive(false);
			m_YesButton.gameObject.SetActive(true);
			m_NoButton.gameObject.SetActive(true);
			m_OkBtnBack.gameObject.SetActive(false);
			m_YesBtnBack.gameObject.SetActive(true);
			m_NoBtnBack.gameObject.SetActive(true);
			m_YesLabel.text = tipsBox.m_strYes;
		}
	}

	private void HandleTips()
	{
		// Called after every push and every click. It only redraws the top element and never pops,
		// so the same element stays shown until a click removes it.
		if (m_TipsBoxStack.Count > 0)
		{
			gameObject.SetActive(true);
			TipsBoxElem tipsBox = m_TipsBoxStack.Peek();
			SetTipsBox(tipsBox);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	
	
	private void OnClickOK()
	{
		// The Count check makes a click on an empty stack harmless; it then only re-evaluates
		// visibility.
		if (m_TipsBoxStack.Count > 0)
		{
			TipsBoxElem tipsBox = m_TipsBoxStack.Pop();
			tipsBox.TipsBoxOnOK();
		}
		
		HandleTips();
		
	}
	
	private void OnClickYes()
	{
		if (m_TipsBoxStack.Count > 0)
		{
			TipsBoxElem tipsBox = m_TipsBoxStack.Pop();
			tipsBox.TipsBoxOnYes();
		}
		
		HandleTips();
	}
	
	private void OnClickNo()
	{
		if (m_TipsBoxStack.Count > 0)
		{
			TipsBoxElem tipsBox = m_TipsBoxStack.Pop();
			tipsBox.TipsBoxOnNO();
		}
		HandleTips();
	}
	
	/// <summary>
	/// Pops the top element and routes it to OK or No by its mode, matching what HideAllBox does
	/// for every element.
	/// </summary>
	private void OnClickCancel()
	{
		if (m_TipsBoxStack.Count > 0)
		{
			TipsBoxElem tipsBox = m_TipsBoxStack.Pop();
			tipsBox.TipsBoxOnCancel();
		}
		
		HandleTips();
	}	
	
	public delegate void CallBKNoData();
	
	/// <summary>
	/// The object given back is whatever was passed with the callback when the box was requested,
	/// and it may be null.
	/// </summary>
	public delegate void CallBKWithData(object data);
}

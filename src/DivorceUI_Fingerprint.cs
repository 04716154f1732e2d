/*
 * Implements a press-to-sign fingerprint pad. InitFingerprint resets the pad to unsigned and
 * attaches a hint bubble. Pressing starts the alpha tween, and releasing before success resets the
 * pad. OnPressedFingerprint locks the pad and asks for confirmation. Yes forwards to
 * DivorceUI_Control as a request or an agree, depending on the inspector-set m_Type, and No calls
 * InitFingerprint again.
 */
using UnityEngine;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;

public class DivorceUI_Fingerprint : MonoBehaviour
{
	[SerializeField] private DivorceUI_Control m_Control;
	[SerializeField] private BoxCollider m_PressCollider;
	[SerializeField] private UISprite m_Fingerprint;
	[SerializeField] private TweenAlpha m_FingerprintAlpha;
	[SerializeField] private Transform m_FingerprintDock;
	[SerializeField] private FingerprintType m_Type;
	
	/// <summary>
	/// Guards OnPress, so releasing after a completed press doesn't reset the pad.
	/// </summary>
	private bool m_FingerprintSuc = false;
	
	private enum FingerprintType
	{
		RequestDivorce = 0,//请求离婚
		AgreeDivorce = 1,//同意离婚
	}
	
	public void InitFingerprint()
	{
		// Turns the collider on, hides the print, and rewinds and stops the tween. It also serves
		// as the No callback of both confirmation boxes.
		m_FingerprintSuc = false;
		
		m_PressCollider.enabled = true;
		m_Fingerprint.alpha = 0;
		
		m_FingerprintAlpha.Reset();
		m_FingerprintAlpha.enabled = false;
		
		//提示按压
		string strTips = SystemTips.GetTipsContent("Divorce_Fingerprint");
		BubbleTipsControl.AttachBubble(m_FingerprintDock, Vector3.zero, BubblePos.TL, strTips);
	}
	
	/// <summary>
	/// A press hides the hint and starts the fade-in. A release before m_FingerprintSuc is set
	/// calls InitFingerprint, which rewinds the fade.
	/// </summary>
	void OnPress(bool pressed)
	{
		if(pressed)
		{
		    BubbleTipsControl.DettachBubble();	
			
			if(!m_FingerprintSuc)
			    m_FingerprintAlpha.enabled = true;
		}
		else
		{
			if(!m_FingerprintSuc)
			    InitFingerprint();
		}
	}
	
	/// <summary>
	/// Turns the collider off, so further presses are ignored, and makes the print fully opaque
	/// before the confirmation box opens.
	/// </summary>
	void OnPressedFingerprint()
	{
		m_FingerprintSuc = true;
		
		m_PressCollider.enabled = false;
		m_Fingerprint.alpha = 1;
		
		m_FingerprintAlpha.enabled = false;
		
		BubbleTipsControl.DettachBubble();	
		
		if(m_Type == FingerprintType.RequestDivorce)
		{
			string strTips = string.Empty;
			CItemInfo oItemInfo = ItemDataMgr.GetByID(DivorceData.m_DivorceItemID);
			if(oItemInfo != null)
				strTips = SystemTips.GetTipsContent("Divorce_RequestDivorce_1", string.Empty, oItemInfo.m_strName);//"你的道具：发起离婚协议必要条件道具不得少于{0}张时，才可以签下离婚协议书,道具名称：{1}";
			else
				strTips = SystemTips.GetTipsContent("Divorce_RequestDivorce_2");//"你的道具：发起离婚协议必要条件道具不得少于1张时，才可以签下离婚协议书";
		    TipsBoxControl.ShowYesNoTipsBox(strTips, DoRequestDivorce, InitFingerprint);
		}
		else
		{
			string strTips = SystemTips.GetTipsContent("Divorce_AgreeDivorce");//"是否同意离婚?";
	        TipsBoxControl.ShowYesNoTipsBox(strTips, DoAgreeDivorce, InitFingerprint);
		}
	}
	
	void DoRequestDivorce()
	{
		m_Control.RequestDivorce();
	}
	
	void DoAgreeDivorce()
	{
		m_Control.AgreeDivorce();
	}
	
	/// <summary>
	/// Removes the hint bubble whenever the pad is hidden, for example when the control swaps it
	/// for the action panel.
	/// </summary>
	void OnDisable()
	{
		BubbleTipsControl.DettachBubble();	
	}
}

/*
 * Shows the player's relationship details from CoupleData.m_MyCoupleInfo and keeps them current
 * while open. OnShowWnd fills the labels each time the window opens, and the handlers registered
 * in Start refresh intimacy or the couple name, or close the window when a separation or divorce
 * succeeds. Editing the love declaration is tracked by m_IsInput. Update redraws the word count
 * each frame while editing, and OnFinishInput passes the text to RequestChangeLoveDeclaration only
 * if it differs from the stored one.
 */
using System;
using UnityEngine;

using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Couple;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Data.StaticData;

public class CoupleUI_InfoControl : UIWnd
{
	[SerializeField]
	private UILabel m_RoleName;
	[SerializeField]
	private UILabel m_CoupleName;
	[SerializeField]
	private UILabel m_CoupleDate;
	[SerializeField]
	private UILabel m_WeddingDate;
	[SerializeField]
	private UIInput m_LoveDeclaration;
	[SerializeField]
	private UILabel m_WordCount;
	[SerializeField]
	private UILabel m_CopleTitle;
	[SerializeField]
	private UILabel m_CoupleIntimacy;
	[SerializeField]
	private UISprite m_IntimacyExp;
	[SerializeField]
	private UILabel m_CoupleWord;

	/// <summary>
	/// True between OnStartInput and OnFinishInput; it gates both the per-frame word count and the
	/// change request.
	/// </summary>
	private bool m_IsInput = false;

	public override void OnShowWnd(WndData wndData)
	{
		SetCoupleShowInfo();
		base.OnShowWnd(wndData);
	}

	private void RequestChangeLoveDeclaration(string newDeclaration)
	{
	}

	void Start()
	{
		NetObserver.AddNetMsgProcessor((uint)GameMsgType.MSG_S2C_RequestSeparateSuc, NotifyBeSeparated);
		NetObserver.AddNetMsgProcessor((uint)GameMsgType.MSG_S2C_RequestDivorceSuc, NotifyBeSeparated);
		NetObserver.AddNetMsgProcessor((uint)GameMsgType.MSG_S2C_AddCoupleIntimacySuc, RefreshCoupleIntimacy);
		NetObserver.AddNetMsgProcessor((uint)GameMsgType.MSG_S2C_AddSpouseIntimacySuc, RefreshCoupleIntimacy);
		NetObserver.AddNetMsgProcessor((uint)GameMsgType.MSG_S2C_ChangeCoupleNameSuc, RefreshCoupleName);
	}

	void Update()
	{
		if (m_IsInput && null != m_LoveDeclaration.text)
		{
			// Shows half of curCharCount against 50; for example, 20 characters give 10/50.
			m_WordCount.text = (m_LoveDeclaration.curCharCount / 2).ToString() + "/" + 50;			
		}
	}

	private void SetCoupleShowInfo()
	{
		m_RoleName.text = NewPlayer.MainPlayer.RoleAttr.RoleName;
		m_CoupleName.text = CoupleData.m_MyCoupleInfo.m_CoupleName;
		// The same conversion and yyyy-MM-dd format are used for the wedding date below.
		m_CoupleDate.text = CommonFunc.GetDateTimeByInt32From1970((int)CoupleData.m_MyCoupleInfo.m_CoupleDate).ToString("yyyy-MM-dd");
		if (CoupleData.m_MyCoupleInfo.m_HasMarried)  //已经领证结婚了            
		{
			m_CoupleWord.text =  SystemTips.GetTipsContent("Couple_WordHasMarried");
			m_WeddingDate.text = CommonFunc.GetDateTimeByInt32From1970((int)CoupleData.m_MyCoupleInfo.m_WeddingDate).ToString("yyyy-MM-dd");
		}
		else
		{
			m_CoupleWord.text = SystemTips.GetTipsContent("Couple_WordNotMarry");
			m_WeddingDate.text = "-----";
		}
		m_LoveDeclaration.text = CoupleData.m_MyCoupleInfo.m_LoveDeclaration;
		m_WordCount.text = (m_LoveDeclaration.curCharCount / 2).ToString() + "/" + 50;

		// Shows the plain intimacy value; RefreshCoupleIntimacy later replaces it with value/total
		// and sizes the bar.
		m_CoupleIntimacy.text = CoupleData.m_MyCoupleInfo.m_Intimacy.ToString();
	}

	private void SetIntimacyBarLength(uint intimacy, uint totalInti)
	{
		float len = 0;
		if (0 == intimacy)
		{
			// A tiny nonzero width and a hidden sprite stand for an empty bar.
			len = 0.01f;
			m_IntimacyExp.gameObject.SetActive(false);
		}
		else
		{
			// The float cast avoids integer division; 30 of 100 gives 0.3 * 136 = 40.8 as the x
			// scale.
			len = (float)intimacy / totalInti * 136;
			m_IntimacyExp.gameObject.SetActive(true);
		}
		m_IntimacyExp.transform.localScale = new Vector3(len, 4, 1);
	}

	private void OnStartInput()
	{
		m_IsInput = true;
	}

	private void OnFinishInput()
	{
		if (m_IsInput)
		{
			m_IsInput = false;
			// Only changed text triggers the request, so finishing without edits sends nothing.
			if (!m_LoveDeclaration.text.Equals(CoupleData.m_MyCoupleInfo.m_LoveDeclaration))
			{
				RequestChangeLoveDeclaration(m_LoveDeclaration.text);
			}
			
		}
	}

	private void OnClickCloseBtn()
	{
		UIMgr.HideUI(UIID);
	}

	//被分手
	private void NotifyBeSeparated(GameMsgBase msg)
	{
		// Success for both separation and divorce closes this window.
		UIMgr.HideUI(UIID);
	}

	//来自情侣或伴侣的亲密值更新
	private void RefreshCoupleIntimacy(GameMsgBase msg)
	{
		uint totleInti = 0;
		if (0 == CoupleData.m_MyCoupleInfo.m_Intimacy)
		{
			// With zero intimacy the total is fixed at 100, giving 0/100 and a hidden bar.
			totleInti = 100;
		}
		else
		{
			// Otherwise the total comes from CoupleIntiMgr for the current couple title.
			totleInti = CoupleIntiMgr.GetTotleIntimacyByLev(CoupleData.m_MyCoupleInfo.m_CoupleTitle);
		}
		m_CoupleIntimacy.text = CoupleData.m_MyCoupleInfo.m_Intimacy.ToString() + "/" + totleInti.ToString();
		SetIntimacyBarLength(CoupleData.m_MyCoupleInfo.m_Intimacy, totleInti);
	}

	private void RefreshCoupleName(GameMsgBase msg)
	{
		m_CoupleName.text = CoupleData.m_MyCoupleInfo.m_CoupleName;
	}

	private void ChangeDeclarationSuc(GameMsgBase msg)
	{
		string strContent = SystemTips.GetTipsContent("Couple_ChangeDeclarationSuc");
		TipsBoxControl.ShowOKTipsBox(strContent);
	}

	private void ChangeDeclarationFail(GameMsgBase msg)
	{
		GameMsg_S2C_ChangeLoveDeclarationFail smsg = (GameMsg_S2C_ChangeLoveDeclarationFail)msg;
		string strContent = SystemTips.GetTipsContent(smsg.m_Error);
		TipsBoxControl.ShowOKTipsBox(strContent);
	}
}

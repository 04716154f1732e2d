/*
 * Registration panel shown over the login window: it checks the typed account and password, sends
 * a create-account request with the XQMD5 hash of the password, or else shows one tip for the
 * first check that failed.
 */
using UnityEngine;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Login;

public class OwnLogin_Reg : MonoBehaviour
{
	[SerializeField]
	OwnLoginControl m_MainControl;

	[SerializeField]
	UIInput m_InputAccount;
	[SerializeField]
	UIInput m_InputPwd;
	[SerializeField]
	UIInput m_InputConfirm;

	public void PrepareReg()
	{
		gameObject.SetActive(true);
		this.m_InputAccount.text = string.Empty;
		this.m_InputPwd.text = string.Empty;
		this.m_InputConfirm.text = string.Empty;
	}

	void OnBackBtnClick()
	{
		gameObject.SetActive(false);
	}

	void OnNextBtnClick()
	{
		// Each failed check overwrites the key and success returns early, so the tip always names
		// the first rule broken and the initial key is never shown.
		string tipsKey = "Login_Begin";
		if (m_InputAccount.text.Length > 0)
		{
			if (m_InputPwd.text.Length > 0)
			{
				if (m_InputConfirm.text.Length > 0)
				{
					if (m_InputPwd.text == m_InputConfirm.text)
					{
                        if (!GlobalFunc.HasChinese(m_InputAccount.text))
						{
							if (GlobalFunc.IsAlphabetOrNumStr(m_InputPwd.text))
							{
								// Password rules, in order: letters or digits only, then at least
								// six characters, e.g. "abc12" fails on length.
								if (m_InputPwd.text.Length >= 6)
								{
									m_MainControl.RemeberTempAcc(m_InputAccount.text, m_InputPwd.text);
									MainLogic.SendMsg(new GameMsg_C2S_CreateAccount()
									{
									  m_PackageType = (byte)GlobalValue.s_PackageType, 
									  m_nVID = (byte)GlobalValue.s_Version,
									  m_strAccount = m_InputAccount.text,
									  m_arPwd = PrideLor.Client.Common.XQMD5.getMd5Hash(m_InputPwd.text),
									});
									// The wait covers either a create-account result or a
									// create-role request.
									MsgWaitControl.StartWaiting(GameMsgType.MSG_ACCOUNT_CreateAccountResult, GameMsgType.MSG_S2C_RequireCreateRole);
									return ;
								}
								else
								{
									tipsKey = "Login_RegLessPwd";
								}
							}
							else
							{
								tipsKey = "Login_RegChinesePwd";
							}
						}
						else
						{
							tipsKey = "Login_RegChineseAcc";
						}
					}
					else
					{
						tipsKey = "Login_RegDiffPwd";
					}
				}
				else
				{
					tipsKey = "Login_RegEmptyConfirm";
				}
			}
			else
			{
				tipsKey = "Login_RegEmptyPwd";
			}
		}
		else
		{
			tipsKey = "Login_RegEmptyAcc";
		}
		string box = SystemTips.GetTipsContent(tipsKey);
		TipsBoxControl.ShowOKTipsBox(box);
    }
}

/*
 * Login window for the game's own accounts. On awake it loads a remembered account and password
 * from a file, fills the inputs when shown, and on login sends the account with the XQMD5 hash of
 * the password, then waits for the result. Start registers handlers for connect, create-account,
 * login and create-role messages. A successful create or login result saves or deletes the
 * credentials according to the remember flag, and a create-role request swaps to the role-creation
 * UI behind the switching screen.
 */
using System.IO;
using System.Collections;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Login;

public class OwnLoginControl : UIWnd
{
	[SerializeField]
	OwnLogin_Reg m_RegisterUI;

	[SerializeField]
	UIInput m_InputAccount;
	[SerializeField]
	UIInput m_InputPwd;

	[SerializeField]
	UICheckboxExtern m_RadioRemember;

	[SerializeField]
	GameObject m_ForgetPwd;
	[SerializeField]
	GameObject m_SinaLoginBtn;

	bool m_bRememberPwd = false;

	string m_strAccount = string.Empty;
	string m_strPwd = string.Empty;
	/// <summary>
	/// Two-line file in the config directory: the XQConvert-encoded account, then the encoded
	/// password.
	/// </summary>
	string m_strAccFilePath = GlobalValue.s_ConfDir + "AccountSetting";

	void Start()
	{
        NetObserver.AddNetMsgProcessor((int)GameMsgType.GameMsg_System_ConnectResult, OnConnectRes);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_ACCOUNT_CreateAccountResult, OnCreateAccountRes);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_ACCOUNT_LoginResult, OnRoleLoginRes);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_RequireCreateRole, OnRequireRole);
	}

    public override void OnAwake()
    {
        _InitAcc();
    }

	public override void OnShowWnd (WndData wndData)
	{
		m_ForgetPwd.SetActive(false);
		m_SinaLoginBtn.SetActive(false);
		m_RegisterUI.gameObject.SetActive(false);
		m_InputAccount.text = m_strAccount;
		m_InputPwd.text = m_strPwd;
		// The checkbox is set from the loaded flag, and OnRemeberClick flips the flag without
		// reading the box, so the two must start in step.
		m_RadioRemember.CheckedInstantly = m_bRememberPwd;
		MainLogic.FirstEnterWorld = true;
        MainLogic.FirstEnterMall = true;
        MainLogic.FirstOpenPersonalBoard = true;

		base.OnShowWnd (wndData);
	}

	/// <summary>
	/// Holds the credentials of the last attempt, from login or registration; they reach disk only
	/// after the server reports success.
	/// </summary>
	public void RemeberTempAcc(string strAccount, string strPwd)
	{
		m_strAccount = strAccount;
		m_strPwd = strPwd;
	}

	#region Action
	void OnRegBtnClick()
	{
		m_RegisterUI.PrepareReg();
	}

	void OnLoginBtnClick()
	{
		if (m_InputAccount.text.Length > 0)
		{
			if (m_InputPwd.text.Length > 0)
			{
                // Passwords with Chinese characters are refused before sending; the credentials
                // are kept in memory first so that a successful result can save them.
                if (!GlobalFunc.HasChinese(m_InputPwd.text))
                {
                    RemeberTempAcc(m_InputAccount.text, m_InputPwd.text);
                    MainLogic.SendMsg(new GameMsg_C2S_Login()
                    {
                        m_PackageType = (byte)GlobalValue.s_PackageType,
                        m_nVID = (byte)GlobalValue.s_Version,
                        m_strAccountName = m_InputAccount.text,
                        m_nPID = (int)ThirdPlatformType.ThirdPlatform_Own,
                        m_nPUID = string.Empty,
                        m_strToken = string.Empty,
                        m_arPwd = XQMD5.getMd5Hash(m_InputPwd.text),
                    });
                    // Waits on the login result; OnConnectRes stops the wait if the connection
                    // fails.
                    MsgWaitControl.StartWaiting(GameMsgType.MSG_ACCOUNT_LoginResult);
                }
                else
                {
                    string box = SystemTips.GetTipsContent("Login_RegChinesePwd");
                    TipsBoxControl.ShowOKTipsBox(box);
                }
			}
			else
			{
				TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Login_MainEmptyPwd"));
			}
		}
		else
		{
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Login_MainEmptyAcc"));
		}
	}

	void OnRemeberClick()
	{
		m_bRememberPwd = !m_bRememberPwd;
	}
	#endregion

	#region NetMsg
	void OnConnectRes(GameMsgBase msg)
	{
        GAMEMSG_SYSTEM_connect ret = (GAMEMSG_SYSTEM_connect)msg;
		if (!ret.m_bSucceed)
		{
			MsgWaitControl.StopWaiting();
		}
	}

	void OnCreateAccountRes(GameMsgBase msg)
	{
		GameMsg_S2C_CreateAccountRes ret = (GameMsg_S2C_CreateAccountRes)msg;
        // Create-account success is 1 while login success is 0; any other code shows the server's
        // error key as a tip and leaves the saved file unchanged.
        if (ret.m_nRes != 1)
		{
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(ret.m_strError));
            return;
		}
        _RemeberRealAcc();
	}

	void OnRoleLoginRes(GameMsgBase msg)
	{
		GameMsg_LoginResult ret = (GameMsg_LoginResult)msg;
        if (ret.nResult != 0)
		{
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(ret.m_strError));
            return;
		}
		_RemeberRealAcc();
	}

	/// <summary>
	/// The sequence runs on the MainGame coroutine host, so it keeps going after DestoryAllUI tears
	/// down this window.
	/// </summary>
	void OnRequireRole(GameMsgBase msg)
	{
		//创建角色
		MainGame.maingame.StartCoroutine(OnShowCreateRoleUI());
	}
	#endregion

	#region ShowCreateRole
	IEnumerator OnShowCreateRoleUI()
	{
		IEnumerator itor = SwitchingControl.ShowSwitching();
		while (itor.MoveNext())
		{
			yield return null;
		}
		
		itor = MainGame.LoadClientResource();
		while (itor.MoveNext())
		{
			yield return null;
		}
		
		// All UI is torn down only after client resources load, then the role-creation UI opens
		// with this window's UIID passed along.
		UIMgr.DestoryAllUI();
		itor = UIMgr.ShowUIAsync(UIFlag.UI_CreateRole, null, this.UIID);
		while (itor.MoveNext())
		{
			yield return null;
		}
		PrideLor.Client.Data.Setting.PlayerSetting.LastServerID = ThirdData.m_LastServerId;
		SwitchingControl.HideSwitching();
		yield break;
	}
	#endregion

	void _InitAcc()
	{
		if (PrideLor.Client.Data.Setting.PlayerSetting.RemeberPwd)
		{
			m_bRememberPwd = true;
			// A missing file or fewer than two lines leaves the fields empty while the remember
			// flag stays on.
			if (File.Exists(m_strAccFilePath))
			{
				using (StreamReader sr = new StreamReader(m_strAccFilePath, CommonFunc.GetCharsetEncoding()))
				{
					string valAcc = sr.ReadLine();
					string valPwd = sr.ReadLine();
					if (valAcc != null && valPwd != null)
					{
						m_strAccount = XQConvert.Decrypt(valAcc);
						m_strPwd = XQConvert.Decrypt(valPwd);
					}

					sr.Close();
				}
			}
		}
		else
		{
			m_bRememberPwd = false;
			m_strAccount = string.Empty;
			m_strPwd = string.Empty;
		}
	}

	void _RemeberRealAcc()
	{
		PrideLor.Client.Data.Setting.PlayerSetting.RemeberPwd = this.m_bRememberPwd;
		if (PrideLor.Client.Data.Setting.PlayerSetting.RemeberPwd)
		{
			// Nothing is written when either value is empty, so any existing file is kept as it
			// is.
			if (m_strAccount.Length > 0 && m_strPwd.Length > 0)
			{
				string encodeAcc = XQConvert.Encrypt(m_strAccount);
				string encodePwd = XQConvert.Encrypt(m_strPwd);
				using (StreamWriter sw = new StreamWriter(m_strAccFilePath, false, CommonFunc.GetCharsetEncoding()))
				{
					sw.WriteLine(encodeAcc);
					sw.WriteLine(encodePwd);
					sw.Close();
				}
			}
		}
		else
		{
			// Turning remember off clears memory and deletes the file, so the next awake starts
			// blank.
			m_strAccount = string.Empty;
			m_strPwd = string.Empty;
			if (File.Exists(m_strAccFilePath))
			{
				File.Delete(m_strAccFilePath);
			}
		}
	}

	void OnSinaBtnClick()
	{

	}

	void OnForgetPwdBtnClick()
	{

	}
}

/*
 * Drives the login screen. Start runs a chain, one frame per step: it loads the poster asset
 * bundle, loads the required resources, enables the start prompt, and parses the server list JSON
 * to pick and save a current server. A start click goes through StartLogin. StartLogin chooses
 * between a first-time PrepareLogin coroutine, a message asking for third-party login, and
 * entering the game, based on m_ThirdLoginSuc and m_FirstShowThird. The Messenger events
 * "Game_LoadResEnd" and "Third_LoginSuc" toggle the prompt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using PrideLor.Client.Common.Json;
using PrideLor.Client.Data.Setting;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Loader;

public class LoginUI_Control : MonoBehaviour {

    [SerializeField] private UITexture m_Poster;
	[SerializeField] private GameObject m_ClickTips;
	[SerializeField] private BoxCollider m_Collider;
	[SerializeField] private GameObject m_HelpButton;
	[SerializeField] private Camera m_LoginCamera;
	[SerializeField] private UILabel m_LabelServerName;
	[SerializeField] private UILabel m_LabelVersion;
	[SerializeField] private ServerInfoCtrl m_ServerInfoCtrl;
	[SerializeField] private UIImageButton m_BtnChooseServer;
    [SerializeField] private GameObject m_TencentBtns;
    [SerializeField] private BoxCollider[] m_TencentCollider;
    [SerializeField] private GameObject m_Loading;

    private string m_strPoster = "splash";
    /// <summary>
    /// Cleared after the first start click, so later clicks broadcast third-party login requests
    /// instead of running PrepareLogin again.
    /// </summary>
    private bool m_FirstShowThird = true;

    /// <summary>
    /// Set by the "Third_LoginSuc" message and cleared when the player switches login platform;
    /// while it is set, StartLogin enters the game.
    /// </summary>
    private bool m_ThirdLoginSuc;
    private CParserServerInfo m_ServerInfo;
	private CParserServerInfo.ServerInfo m_CurServer;

    /// <summary>
    /// Blocks repeat clicks for m_ForbidTime seconds on the throttled path of StartLogin.
    /// </summary>
    private float m_NextClickTime;
    private float m_ForbidTime = 1;

	void Awake () 
	{
		Destroy (m_HelpButton);

        if(GlobalValue.s_Platform == Platform_Type.Internal)
        {
            DontDestroyOnLoad(gameObject);
        }

        m_Loading.SetActive(false);
   	}

	private IEnumerator Start()
	{
        if (GlobalValue.s_Platform == Platform_Type.Internal)
        {
            // The Internal platform gets camera depth 99 and the others get 80, so this camera
            // draws over any camera with a lower depth.
            m_LoginCamera.depth = 99;
        }
        else
        {
            m_LoginCamera.depth = 80;
        }

        GlobalFunc.SetFont(this.gameObject);

		Messenger<bool>.AddListener("Game_LoadResEnd", OnShowLoginBtn);
        Messenger.AddListener("Third_LoginSuc", OnLoginEnd);

		m_BtnChooseServer.gameObject.SetActive(false);

		// The inner iterator is stepped by hand, one MoveNext per frame; whatever it yields is
		// discarded, and each step just waits a frame.
		IEnumerator itor = StartReady ();
		while(itor.MoveNext ())
		{	
			yield return null;
		}
	}

    private void OnLoginEnd()
    {
		m_ThirdLoginSuc = true;
		OnShowLoginBtn(false);
	}

    private void OnShowLoginBtn(bool show)
    {
		// The platform buttons are always hidden, and once server info exists the choose-server
		// button stays hidden whatever show is.
		m_ClickTips.SetActive (show);
        m_TencentBtns.SetActive(false);
		SetBtnCollider(show);

		if(m_ServerInfo != null)
		{
			m_BtnChooseServer.gameObject.SetActive (false);
		}
	}

	private void OnHelpClickEvent()
	{
		using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				obj_Activity.Call ("getShowChooseOptions");
			}
		}
	}

	private IEnumerator StartReady()
	{
        // The prompt stays off until resources finish loading, and server info is read only after
        // that.
        OnShowLoginBtn(false);
		
		IEnumerator itor = PreparePoster ();
		while(itor.MoveNext ())
		{	
			yield return null;
		}

		itor = MainGame.LoadRequiredResource ();
		while(itor.MoveNext ())
		{
			yield return null;
		}
        OnShowLoginBtn(true);

        InitServerInfo();
	}

    private IEnumerator PreparePoster()
    {
        m_Poster.gameObject.SetActive(false);

        string texPath = GlobalValue.s_UITextureWWWDir +
            m_strPoster + "." + AssetBundleType.Texture.ToString().ToLower();
        string assetPath = GlobalValue.s_UITextureDir +
            m_strPoster + "." + AssetBundleType.Texture.ToString().ToLower();
        // Falls back to the built-in directory when the file is missing from the texture folder;
        // either way the file name is "splash.texture".
        if(!File.Exists(assetPath))
        {
            texPath = GlobalValue.s_InUITextureWWWDir +
                m_strPoster + "." + AssetBundleType.Texture.ToString().ToLower();
        }

        WWW www = new WWW(texPath);
        using(www)
        {
            if(www != null)
            {
                while(!www.isDone)
                {
                    yield return null;
                }

                if(www.error == null)
                {
                    AssetBundle ab = www.assetBundle;
                    Texture tex = ab.mainAsset as Texture;
                    if(tex != null)
                    {
                        m_Poster.mainTexture = tex;
                    }

                    // Unload(false) frees the bundle but keeps the loaded texture that m_Poster
                    // uses.
                    ab.Unload(false);
                    ab = null;
                }
                else
                {
                    Debug.LogError("asset load error: " + texPath + " -- " + www.error);
                }

                www.Dispose();
                www = null;
            }
        }

        // The poster is shown again even if loading failed, keeping whatever texture it had.
        m_Poster.gameObject.SetActive(true);
    }

	private void OnClickStart()
	{
        StartLogin();
    }

    private void StartLogin()
    {
		// Server state 1 shows the server's description in a message box and stops the login.
		if (m_CurServer != null && m_CurServer.m_ServerState == 1) 
		{
			GameExitControl.ShowYesBox (m_CurServer.m_ServerDes);
		} 
		else 
		{
            MainLogic.ReConnectNet();
            if (!m_ThirdLoginSuc)
            {
                // The first click starts LoginUI. Later clicks without third-party success
                // broadcast "Show_ThirdLogin"; on the else-if platform this happens only once
                // m_NextClickTime has passed.
                if (m_FirstShowThird)
                {
                    if (GlobalValue.s_Platform == Platform_Type.Internal)
                    {
                        OnShowLoginBtn(false);
                    }
                    StartCoroutine(LoginUI());
                    m_FirstShowThird = false;
                    m_NextClickTime = Time.time + m_ForbidTime;
                }
                else if (GlobalValue.s_Platform == Platform_Type.YOUKU)
                {
                    if (m_NextClickTime < Time.time)
                    {
                        Messenger.Broadcast("Show_ThirdLogin");
                        m_NextClickTime = Time.time + m_ForbidTime;
                    }
                }
                else
                {
                    Messenger.Broadcast("Show_ThirdLogin");
                }
            }
            else
            {
                Messenger.Broadcast("Third_LoginGame");
                OnShowLoginBtn(false);
            }
		}
	}
	
	private IEnumerator LoginUI()
	{
		SetBtnCollider(false);

        if (GlobalValue.s_Platform == Platform_Type.Internal)
        {
            m_Loading.SetActive(true);
        }
		
		// One frame passes after the collider and loading indicator change, before PrepareLogin
		// starts.
		yield return null;
		
		IEnumerator itor = MainLogic.PrepareLogin ();
		while(itor.MoveNext ())
		{
			yield return null;
		}
		
		SetBtnCollider(true);

        if (GlobalValue.s_Platform == Platform_Type.Internal)
        {
            // On Internal the screen removes itself once PrepareLogin finishes, which also runs
            // OnDestroy.
            Destroy(gameObject);
        }
	}

	private void SetBtnCollider(bool active)
    {		
		// m_Collider follows active, while every platform button collider is disabled in both
		// cases.
		m_Collider.enabled = active;

        for (int i = 0; i < m_TencentCollider.Length; i++)
        {
            m_TencentCollider[i].enabled = false;
        }
	}
	
	void OnDestroy()
	{
		if(m_Poster != null)
		{
			m_Poster.mainTexture = null;
		}

		Messenger<bool>.RemoveListener ("Game_LoadResEnd", OnShowLoginBtn);
        Messenger.RemoveListener("Third_LoginSuc", OnLoginEnd);
	}

	#region server info
	private void InitServerInfo()
	{
		GetJson ();
		
		// Without parsed server info, the version, server name and settings are all left unset.
		if(m_ServerInfo != null)
		{
			CheckServerIni();

            SetVersion(m_ServerInfo.Version);

			m_CurServer = GetDefaultServer();
			if(m_CurServer != null)
			{
				SetCurServer(m_CurServer.m_ServerId);
			}
		}
	}
	
	private void SetVersion(string version)
	{
        m_LabelVersion.text = SystemTips.GetTipsContent("GameVersion", new string[] { "", version });
    }
	
	private void ShowCurrentServerName(string serverName)
	{
		m_LabelServerName.text = serverName;
	}

	public void SetCurServer(int id)
	{
		if(m_ServerInfo != null)
		{
			m_BtnChooseServer.gameObject.SetActive(false);

			// The chosen server's name is shown and its address saved into ServerSetting and
			// ThirdData.
			m_CurServer = m_ServerInfo.GetServerInfoById(id);
			ShowCurrentServerName(m_CurServer.m_ServerName);
			
			SaveServer();
		}
	}

	private void SaveServer()
	{
		if(m_ServerInfo != null)
		{
			if(m_CurServer != null)
			{
				ServerSetting.ServerIP = m_CurServer.m_ServerIp;
				ServerSetting.ServerPort = m_CurServer.m_ServerPort;
			}

            // The upload and download endpoints come from the server list as a whole, not from the
            // chosen server.
            ServerSetting.UploadIP = m_ServerInfo.UploadIPInfo.m_IP;
            ServerSetting.UploadPort = m_ServerInfo.UploadIPInfo.m_Port;

            ServerSetting.DownloadIP = m_ServerInfo.DownloadIPInfo.m_IP;
            ServerSetting.DownloadPort = m_ServerInfo.DownloadIPInfo.m_Port;
			
            ThirdData.m_LastServerId = m_CurServer.m_ServerId;
            ThirdData.m_ServerName = m_CurServer.m_ServerName;
		}
	}
	
	private void CheckServerIni()
	{
		// The file is deleted and rewritten each time with the same fixed sections, separated by
		// blank lines.
		string path = GlobalValue.s_ConfDir + "Servers.ini";
		if(File.Exists(path))
		{
			File.Delete(path);
		}
		
		using(StreamWriter sw = new StreamWriter(path, false, CommonFunc.GetCharsetEncoding()))
		{
			sw.WriteLine("[Server]");
			sw.WriteLine("ServerIp=203.0.113.10");
			sw.WriteLine("ServerPort=7750");
			sw.WriteLine(sw.NewLine);
			
			sw.WriteLine("[Upload]");
			sw.WriteLine("UploadIp=upload.game.example");
			sw.WriteLine("UploadPort=8887");
			sw.WriteLine(sw.NewLine);
			
			sw.WriteLine("[Download]");
			sw.WriteLine("DownloadIp=download.game.example");
			sw.WriteLine("DownloadPort=8887");
			
			sw.Close();
		}
	}

	private CParserServerInfo.ServerInfo GetDefaultServer()
	{
		CParserServerInfo.ServerInfo info = null;
		
		int serverId = PlayerSetting.LastServerID;
		if(m_ServerInfo != null)
		{
            
			// Falls back to the first listed server when no last server was saved (ID 0) or it is
			// no longer listed; for example, a last ID of 0 with a list starting at ID 3 returns
			// server 3. An empty list leaves the saved ID for the lookup.
			if(serverId == 0 || m_ServerInfo.GetServerInfoById(serverId) == null)
			{
                
				List<CParserServerInfo.ServerInfo> list = m_ServerInfo.GetServerList();
				if(list.Count > 0)
				{
					serverId = list[0].m_ServerId;
				}
			}
		}

		info = m_ServerInfo.GetServerInfoById(serverId);
		
		return info;
	}
	
	private void GetJson()
	{
        string jsonStr = GlobalFunc.GetServers();
        // An empty string, or JSON that is not an object, leaves m_ServerInfo as it was.
        if (!string.IsNullOrEmpty(jsonStr))
        {
            JsonNode_Object json = Json.Parse(jsonStr) as JsonNode_Object;
            if (json != null)
            {
                m_ServerInfo = new CParserServerInfo();
                m_ServerInfo.Parse(json);
            }
        }
    }

	private string GetLastServerName()
	{
		int serverId = PlayerSetting.LastServerID;
		string stringResult = string.Empty;
		// Returns an empty string when no server was saved, no list was parsed or the ID is
		// unknown.
		if(serverId != 0)
		{
			if (m_ServerInfo != null)
			{
				CParserServerInfo.ServerInfo info = m_ServerInfo.GetServerInfoById(serverId);
				if(info != null)
				{
					stringResult = info.m_ServerName;
				}
            }
		}
		return stringResult;
	}

	private void OnClickChooseServer()
	{
		// Needs both the selector and a current server; the selector receives the list, the last
		// server's name and the current ID.
		if(m_ServerInfoCtrl != null && m_CurServer != null)
		{
			m_ServerInfoCtrl.Show(true,m_ServerInfo.GetServerList(),GetLastServerName(),m_CurServer.m_ServerId);
			m_BtnChooseServer.gameObject.SetActive(false);
		}
	}
	#endregion

    private void OnClickLoginQQ()
    {
        // Switching platform clears the success flag, so StartLogin asks for a new third-party
        // login instead of entering the game.
        if (ThirdData.m_SelectedTencentPlatform != ThirdData.TencentPlatform.QQ)
        {
            m_ThirdLoginSuc = false;
        }
        ThirdData.m_SelectedTencentPlatform = ThirdData.TencentPlatform.QQ;
        StartLogin();
    }
    private void OnClickLoginWeChat()
    {
        if (ThirdData.m_SelectedTencentPlatform != ThirdData.TencentPlatform.WeChat)
        {
            m_ThirdLoginSuc = false;
        }
        ThirdData.m_SelectedTencentPlatform = ThirdData.TencentPlatform.WeChat;
        StartLogin();
    }
}

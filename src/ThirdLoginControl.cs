/*
 * Turns login results that arrive as single delimited strings into GameMsg_C2S_Login requests to
 * the game server, and reacts to the server's login, create-role and connection replies. Most
 * OnMessage handlers split their string on a handler-specific delimiter, map the pieces by
 * position onto the PUID, token, account name and phone fields, set a numeric platform id, and
 * pass the message to _SendLoginMsg. _SendLoginMsg finishes the header, keeps the message in
 * m_LoginMsg, sends it and starts waiting for MSG_ACCOUNT_LoginResult. Every handler also copies
 * the id, PUID and account name into the static ThirdData fields. Start registers the network
 * processors and the Third_LoginGame and Show_ThirdLogin listeners, and Third_LoginGame resends
 * the kept message, so it only acts after some handler has run. A failed login result or a failed
 * connection broadcasts Game_LoadResEnd, while a create-role request loads resources and replaces
 * the login UI with the create-role UI.
 */
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Data.Setting;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using System;
using UnityEngine;
using PrideLor.Client.Network.Login;
using PrideLor.Client.Common;
using System.Text.RegularExpressions;
using System.Collections;

/// <summary>
/// The only instance state is m_LoginMsg, the last request built by any handler. Every other value
/// this class writes, such as ThirdPlatformFlag, ThirdData, MainLogic and GlobalValue, is reached
/// through type names and so is shared beyond this component.
/// </summary>
public class ThirdLoginControl : NetMonoBehaviour
{
    /// 收到的登录协议
    private GameMsg_C2S_Login m_LoginMsg = null;

	/// <summary>
	/// Use this for initialization
	/// </summary>
	new void Start ()
    {
        // Server replies are routed here: MSG_ACCOUNT_LoginResult goes to OnRoleLoginRes and
        // MSG_S2C_RequireCreateRole goes to OnRequireRole. Each processor casts the incoming
        // message to the type it expects, so the id and the handler must stay paired.
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_ACCOUNT_LoginResult, OnRoleLoginRes);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_RequireCreateRole, OnRequireRole);
        // This id is passed as a raw number. OnConnected casts whatever arrives under it to
        // GAMEMSG_SYSTEM_connect, and a different message type here would throw
        // InvalidCastException.
        NetObserver.AddNetMsgProcessor(1, OnConnected);

        // Runs once at start, before any platform string can be handled, so the login request is
        // issued and the three first-time flags are set.
        GetThirdLoginUI();

        // Third_LoginGame resends m_LoginMsg through OnLoginGame. Show_ThirdLogin repeats the same
        // setup as the call above.
        Messenger.AddListener("Third_LoginGame",OnLoginGame);
        Messenger.AddListener("Show_ThirdLogin",GetThirdLoginUI);
    }
    /// <summary>
    /// Only the two Messenger listeners from Start are removed, before the base teardown. Removal
    /// matches by the same method groups that were passed to AddListener, so renaming one side
    /// without the other leaves a listener behind.
    /// </summary>
    public override void OnDestroyEx()
    {
        Messenger.RemoveListener("Third_LoginGame", OnLoginGame);
        Messenger.RemoveListener("Show_ThirdLogin", GetThirdLoginUI);
        base.OnDestroyEx();
    }

    /// <summary>
    /// Same effect as a Show_ThirdLogin broadcast: the login message is requested again and the
    /// first-time flags are reset.
    /// </summary>
    void Reconnect()
    {
        GetThirdLoginUI();
    }

    /// <summary>
    /// Only the QQ and WeChat values change the payment string, and any other platform value leaves
    /// it as it was. The three MainLogic first-time flags are set to true in every case, as
    /// GetThirdLoginUI also does.
    /// </summary>
    void GetTencentLogin(ThirdData.TencentPlatform platform)
    {
        if (ThirdData.TencentPlatform.QQ == platform)
        {
            GlobalFunc.SetPlatformPaymentStringTencent("qqLogin");
        }
        else if (ThirdData.TencentPlatform.WeChat == platform)
        {
            GlobalFunc.SetPlatformPaymentStringTencent("wxLogin");
        }

        MainLogic.FirstEnterWorld = true;
        MainLogic.FirstEnterMall = true;
        MainLogic.FirstOpenPersonalBoard = true;
    }
    /// <summary>
    /// 唤醒登录界面
    /// </summary>
    void GetThirdLoginUI()
    {
        // PCommonLogic.SendLoginMessage is the one step this method adds. The three assignments
        // below set the same MainLogic first-time flags back to true on every call, including each
        // Show_ThirdLogin broadcast.
        PCommonLogic.SendLoginMessage();

        MainLogic.FirstEnterWorld = true;	
		MainLogic.FirstEnterMall = true;
        MainLogic.FirstOpenPersonalBoard = true;
    }

    /// <summary>
    /// Expects four parts split on a single ampersand, because the verbatim pattern \&amp; is an
    /// escaped literal &amp;. The parts are uid, session id, user name and phone. For
    /// "u1&amp;s9&amp;nm&amp;139" the request gets PUID u1, token s9, account nm, phone 139 and
    /// platform id 2. Fewer than four parts makes the indexing throw IndexOutOfRangeException
    /// before anything is sent. An &amp; inside a value shifts every later part.
    /// </summary>
    void OnMessageDownjoy(string strParam)
    {
        // The switch-player flag is cleared before the empty check, so even an empty or null
        // string resets it.
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, @"\&");
        string strUID = strParams[0];
        string strSessionID = strParams[1];
        string strUserName = strParams[2];
        string strPhoneNumber = strParams[3];

        // Here the session field is checked as well as the whole parameter, and the flag above is
        // cleared even when nothing is sent.
        if (string.IsNullOrEmpty(strSessionID))
        {
            return;
        }
        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        // _SendLoginMsg writes package type and version again from the same GlobalValue fields.
        // These two assignments only matter if that method stops doing so.
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 2;  // 手机平台
        msg.m_nPUID = strUID;
        msg.m_strToken = strSessionID;
        msg.m_strAccountName = strUserName;
        // The password field gets the getMd5Hash result of a fixed literal. It is the same in
        // every handler and never comes from strParam.
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        // The ThirdData copies below run after the send, so they hold the values the request went
        // out with. If the send throws, they keep the previous attempt's values.
        _SendLoginMsg(msg);

        // The platform id is stored as text, so 2 becomes "2".
        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Precondition: msg must be a GameMsg_C2S_Login. The as cast yields null for any other type,
    /// and the next assignment then throws NullReferenceException. Every caller in this class
    /// passes one.
    /// </summary>
    void _SendLoginMsg(GameMsgBase msg)
    {
        GameMsg_C2S_Login login = msg as GameMsg_C2S_Login;
        // Package type and version are written here for every request. This is why the Vietnam and
        // KY7659 handlers, which never set them, still send both.
        login.m_PackageType = (byte)GlobalValue.s_PackageType;
        login.m_nVID = (byte)GlobalValue.s_Version;

        // s_PUID and m_LoginMsg are set before sending, so OnLoginGame can later resend exactly
        // this request. Each call replaces whatever the previous handler stored.
        ThirdPlatformFlag.s_PUID = login.m_nPUID;
        m_LoginMsg = login;

        MainLogic.SendMsg(login);
        // OnConnected stops this wait when the connection fails. OnRoleLoginRes does not touch it.
        MsgWaitControl.StartWaiting(GameMsgType.MSG_ACCOUNT_LoginResult);

        // Broadcast right after the send and before any server answer, so listeners learn only
        // that a request went out, not that it was accepted.
        Messenger.Broadcast("Third_LoginSuc");
    }
    /// <summary>
    /// Two parts on the exact sequence &amp;@&amp;, which contains no regex metacharacters: token,
    /// then phone. Platform id 3, with PUID and account name sent empty. For "t7&amp;@&amp;139",
    /// the token is t7 and the phone is 139. A string without the delimiter yields one part, and
    /// reading index 1 throws.
    /// </summary>
    void OnMessageUCWeb(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }

        string[] strParams = Regex.Split(strParam, "&@&");
        string strToken = strParams[0];
        string strPhoneNumber = strParams[1];
        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 3;  // 手机平台
        msg.m_nPUID = string.Empty;
        msg.m_strToken = strToken;
        msg.m_strAccountName = string.Empty;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Four parts: session id, puid, user name, phone. Platform id 5. Here the session comes first,
    /// whereas Downjoy puts the uid first.
    /// </summary>
    void OnMessageWL91(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }

        string[] strParams = Regex.Split(strParam, "&@&");
        string strSessionId = strParams[0];
        string strPuid = strParams[1];
        string strUserName = strParams[2];
        string strPhoneNumber = strParams[3];
        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 5;
        msg.m_nPUID = strPuid;
        msg.m_strToken = strSessionId;
        msg.m_strAccountName = strUserName;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Same part order as WL91 (session, uin, name, phone), with platform id 6.
    /// </summary>
    void OnMessageMIUI(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }

        string[] strParams = Regex.Split(strParam, "&@&");
        string strSessionId = strParams[0];
        string strUin = strParams[1];
        string strUserName = strParams[2];
        string strPhoneNumber = strParams[3];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 6;
        msg.m_nPUID = strUin;
        msg.m_strToken = strSessionId;
        msg.m_strAccountName = strUserName;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Four parts: puid, session, phone, open id. The fourth part, not a name, is sent as the
    /// account name. Platform id 4. Unlike GetTencentLogin, this does not touch the payment string
    /// or the first-time flags.
    /// </summary>
    void OnMessageTencent(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strPuid = strParams[0];
        string strSessionId = strParams[1];
        string strPhoneNumber = strParams[2];
        string strOpenId = strParams[3];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 4;
        msg.m_nPUID = strPuid;
        msg.m_strToken = strSessionId;
        msg.m_strAccountName = strOpenId;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Two parts, session then phone. Platform id 8, with PUID and account name sent empty.
    /// </summary>
    void OnMessageQh360(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strSessionID = strParams[0];
        string strPhoneNumber = strParams[1];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 8;
        msg.m_nPUID = string.Empty;
        msg.m_strToken = strSessionID;
        msg.m_strAccountName = string.Empty;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);


        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Three parts: uid, session, phone. Platform id 9. The account name is never assigned, so it
    /// keeps the message's initial value, and that value is also what ThirdData.m_AccountName
    /// receives.
    /// </summary>
    void OnMessageBaiDu(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strUid = strParams[0];
        string strSessionID = strParams[1];
        string strPhoneNumber = strParams[2];
        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 9;
        msg.m_nPUID = strUid;
        msg.m_strToken = strSessionID;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Four parts: session, uin, user name, phone. Platform id 10.
    /// </summary>
    void OnMessageKuWo(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strSessionId = strParams[0];
        string strUin = strParams[1];
        string strUserName = strParams[2];
        string strPhoneNumber = strParams[3];


        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version; ;
        msg.m_nPID = 10;
        msg.m_nPUID = strUin;
        msg.m_strToken = strSessionId;
        msg.m_strAccountName = strUserName;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Platform id 11. The part order follows the comment below and must match whatever builds the
    /// string.
    /// </summary>
    void OnMessage4399(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;

        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        //sessionID & @ & uin & @ &name & @ &tel

        string[] strParams = Regex.Split(strParam, "&@&");
        string strSessionId = strParams[0];
        string strUin = strParams[1];
        string strUserName = strParams[2];
        string strPhoneNumber = strParams[3];


        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version; ;
        msg.m_nPID = 11;
        msg.m_nPUID = strUin;
        msg.m_strToken = strSessionId;
        msg.m_strAccountName = strUserName;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Needs at least five parts but never reads index 2, the timeout in the comment below. Index
    /// 3, the username, goes into the phone field, and index 4, the nickname, becomes the account
    /// name. Platform id 14.
    /// </summary>
    void OnMessageKingsoft(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        //sessionid&uid&sessiontimeout&username&nickname
        string[] strParams = Regex.Split(strParam, "&@&");
        string sessionid = strParams[0];
        string uid = strParams[1];
        string username = strParams[3];
        string nickname = strParams[4];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version; ;
        msg.m_nPID = 14;
        msg.m_nPUID = uid;
        msg.m_strToken = sessionid;
        msg.m_strAccountName = nickname;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = username;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Reads parts 0 and 2 and skips part 1, so at least three parts are required. Platform id 53.
    /// PUID and account name are left unassigned.
    /// </summary>
    void OnMessageYouKu(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strSessionId = strParams[0];
        string strPhoneNumber = strParams[2];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 53;  // 优酷
        msg.m_strToken = strSessionId;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }
    /// <summary>
    /// Two parts, session then phone. Platform id 54. PUID and account name are left unassigned.
    /// </summary>
    void OnMessageKuPai(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strSessionId = strParams[0];
        string strPhoneNumber = strParams[1];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 54;  // 酷派
        msg.m_strToken = strSessionId;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }
    /// <summary>
    /// Splits on the literal &amp;&amp;: name, uid, session. Platform id 12, with no phone set. For
    /// "n&amp;&amp;u&amp;&amp;s" the account is n, the PUID is u and the token is s. A single &amp;
    /// inside a value stays within its part.
    /// </summary>
    void OnMessagePPHelp(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }

        string[] strParams = Regex.Split(strParam, "&&");
        string strUserName = strParams[0];
        string strUid = strParams[1];
        string strSessionID = strParams[2];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 12;
        msg.m_nPUID = strUid;
        msg.m_strToken = strSessionID;
        msg.m_strAccountName = strUserName;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Four parts: token, account name, puid, phone. DDL and WDJ use the same layout. Platform id
    /// 13.
    /// </summary>
    void OnMessageTTDT(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strToken = strParams[0];
        string strAccountName = strParams[1];
        string strPuid = strParams[2];
        string strPhoneNumber = strParams[3];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 13;
        msg.m_nPUID = strPuid;
        msg.m_strToken = strToken;
        msg.m_strAccountName = strAccountName;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }
    /// <summary>
    /// The switch-player flags are cleared only after the empty check and the split, so an empty
    /// string leaves them untouched. This handler also clears s_bSwitchPlayer_VN. Parts are puid,
    /// user name, token, phone, with platform id 17. Package type and version are left to
    /// _SendLoginMsg.
    /// </summary>
    void OnMessageVietnam(string strParam)
    {
        Debug.Log("C# :OnMessageVietnam");
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strPuid = strParams[0];
        string strUsername = strParams[1];
        string strToken = strParams[2];
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        ThirdPlatformFlag.s_bSwitchPlayer_VN = false;

        string strPhoneNumber = strParams[3];
        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_nPID = 17;  // 越南
        msg.m_nPUID = strPuid;
        msg.m_strToken = strToken;
        msg.m_strAccountName = strUsername;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }
    /// <summary>
    /// Three parts: session, uin, user name. Platform id 15, with no phone. The switch-player flag
    /// is cleared only for non-empty input.
    /// </summary>
    void OnMessageEfunfun(string strParam)
    {
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strSessionId = strParams[0];
        string strUin = strParams[1];
        string strUserName = strParams[2];
        ThirdPlatformFlag.s_bSwitchPlayer = false;

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 15;  //eFun 台湾高雄
        msg.m_nPUID = strUin;
        msg.m_strToken = strSessionId;
        msg.m_strAccountName = strUserName;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Same layout as TTDT (token, account, puid, phone), with platform id 18.
    /// </summary>
    void OnMessageDDL(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strToken = strParams[0];
        string strAccountName = strParams[1];
        string strPuid = strParams[2];
        string strPhoneNumber = strParams[3];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 18;
        msg.m_nPUID = strPuid;
        msg.m_strToken = strToken;
        msg.m_strAccountName = strAccountName;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Three parts: session, user name, puid. Platform id 7, with no phone.
    /// </summary>
    void OnMessageIOS(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strSessionId = strParams[0];
        string strUserName = strParams[1];
        string strPuid = strParams[2];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 7;
        msg.m_nPUID = strPuid;
        msg.m_strToken = strSessionId;
        msg.m_strAccountName = strUserName;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Four parts: game user id, puid, token, phone. The first part becomes the account name.
    /// Platform id 19.
    /// </summary>
    void OnMessageOPPO(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strGameUserId = strParams[0];
        string strPuid = strParams[1];
        string strToken = strParams[2];
        string strPhoneNumber = strParams[3];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 19;
        msg.m_nPUID = strPuid;
        msg.m_strToken = strToken;       //存储SESSION ID
        msg.m_strAccountName = strGameUserId;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Splits on a double underscore: user name, uid, session. Platform id 45. A name containing __
    /// shifts the uid and session into the wrong fields.
    /// </summary>
    void OnMessageItools(string strParam)
    {
        Debug.Log("C#-OnMessageItools");
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "__");
        string strUsername = strParams[0];
        string strUid = strParams[1];
        string strSession = strParams[2];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 45;  // 苹果
        msg.m_nPUID = strUid;
        msg.m_strToken = strSession;       //存储SESSION ID
        msg.m_strAccountName = strUsername;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Same layout as TTDT and DDL, with platform id 20.
    /// </summary>
    void OnMessageWDJ(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strToken = strParams[0];
        string strAccountName = strParams[1];
        string strPuid = strParams[2];
        string strPhoneNumber = strParams[3];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 20;
        msg.m_nPUID = strPuid;
        msg.m_strToken = strToken;
        msg.m_strAccountName = strAccountName;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// No split: the whole string becomes the token, and PUID and account name are sent empty.
    /// Platform id 21.
    /// </summary>
    void OnMessageKuaiyong(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 21;
        msg.m_nPUID = string.Empty;
        msg.m_strToken = strParam;
        msg.m_strAccountName = string.Empty;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }
    /// <summary>
    /// Handled like Kuaiyong, with the whole string as the token, but with platform id 58. Package
    /// type and version are left to _SendLoginMsg.
    /// </summary>
    void OnMessageKY7659(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_nPID = 58;
        msg.m_nPUID = string.Empty;
        msg.m_strToken = strParam;
        msg.m_strAccountName = string.Empty;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
        Debug.Log("strParam received");
    }

    /// <summary>
    /// Same double-underscore layout as Itools (name, uid, session), with platform id 22.
    /// </summary>
    void OnMessageTongBuTui(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "__");

        string strUserName = strParams[0];
        string strUid = strParams[1];
        string strSession = strParams[2];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 22;
        msg.m_nPUID = strUid;
        msg.m_strToken = strSession;       //存储SESSION ID
        msg.m_strAccountName = strUserName;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Four parts: id, nickname, sid, phone. The nickname becomes the account name. Platform id 23.
    /// </summary>
    void OnMessageAnZhi(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strId = strParams[0];
        string strNickName = strParams[1];
        string strSid = strParams[2];
        string strPhone = strParams[3];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 23;  // 安智
        msg.m_nPUID = strId;
        msg.m_strToken = strSid;       //存储SESSION ID
        msg.m_strAccountName = strNickName;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhone;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Platform id 24, with parts as in the comment below. PUID and account name are left
    /// unassigned.
    /// </summary>
    void OnMessageLenovo(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        //SessionId+”&@&”+Mobile
        string[] strParams = Regex.Split(strParam, "&@&");
        string strSessionId = strParams[0];
        string strPhoneNumber = strParams[1];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 24;
        msg.m_strToken = strSessionId;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Four parts: uid, user name, session, phone. Platform id 25.
    /// </summary>
    void OnMessageAliBaBa(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strUid = strParams[0];
        string strUsername = strParams[1];
        string strSessionId = strParams[2];
        string strPhoneNumber = strParams[3];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 25;
        msg.m_nPUID = strUid;
        msg.m_strToken = strSessionId;
        msg.m_strAccountName = strUsername;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Platform id 26, with the layout in the comment below. The sid becomes the token.
    /// </summary>
    void OnMessageYingYongHui(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        //uid+"&@&"+name+"&@&"+sid+"&@&"+telephone

        string[] strParams = Regex.Split(strParam, "&@&");
        string strUid = strParams[0];
        string strUsername = strParams[1];
        string strSid = strParams[2];
        string strPhoneNumber = strParams[3];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 26;
        msg.m_nPUID = strUid;
        msg.m_strToken = strSid;
        msg.m_strAccountName = strUsername;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Index 0 becomes the account name, index 1 the uid, index 2 the token and index 3 the phone.
    /// The reads are written out of order, but each maps only by its index. Platform id 28.
    /// </summary>
    void OnMessageVivo(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }

        string[] strParams = Regex.Split(strParam, "&@&");
        string strToken = strParams[2];
        string strAccountName = strParams[0];
        string strUid = strParams[1];
        string strPhoneNumber = strParams[3];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 28;
        msg.m_nPUID = strUid;
        msg.m_strToken = strToken;
        msg.m_strAccountName = strAccountName;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }
    /// <summary>
    /// Token at 0, account at 1, puid at 2, phone at 3. Sy37 and HuaWei use the same layout.
    /// Platform id 29.
    /// </summary>
    void OnMessageXunLei(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strAccountName = strParams[1];
        string strPuid = strParams[2];
        string strToken = strParams[0];
        string strPhoneNumber = strParams[3];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 29;
        msg.m_nPUID = strPuid;
        msg.m_strToken = strToken;
        msg.m_strAccountName = strAccountName;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Same layout as XunLei, with platform id 30.
    /// </summary>
    void OnMessageSy37(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;

        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strAccountName = strParams[1];
        string strPuid = strParams[2];
        string strToken = strParams[0];
        string strPhoneNumber = strParams[3];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 30;
        msg.m_nPUID = strPuid;
        msg.m_strToken = strToken;
        msg.m_strAccountName = strAccountName;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Same layout as XunLei, with platform id 32.
    /// </summary>
    void OnMessageHuaWei(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strAccountName = strParams[1];
        string strPuid = strParams[2];
        string strToken = strParams[0];
        string strPhoneNumber = strParams[3];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 32;
        msg.m_nPUID = strPuid;
        msg.m_strToken = strToken;
        msg.m_strAccountName = strAccountName;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Four parts: access token, open id, pay token, phone. The pay token is sent as the PUID and
    /// the open id as the account name. Platform id 36.
    /// </summary>
    void OnMessageMMY(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strAccessToken = strParams[0];
        string strOpenId = strParams[1];
        string strPayToken = strParams[2];
        string strPhoneNumber = strParams[3];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 36;
        msg.m_nPUID = strPayToken;
        msg.m_strToken = strAccessToken;
        msg.m_strAccountName = strOpenId;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }
    /// <summary>
    /// Token at 0, user name at 1, uid at 2, phone at 3. Platform id 39.
    /// </summary>
    void OnMessageKuGou(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strToken = strParams[0];
        string strUid = strParams[2];
        string strUsername = strParams[1];
        string strPhoneNumber = strParams[3];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 39;
        msg.m_nPUID = strUid;
        msg.m_strToken = strToken;
        msg.m_strAccountName = strUsername;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }
    /// <summary>
    /// Index 0 becomes the account name, index 1 the PUID, index 2 the token and index 3 the phone.
    /// Platform id 40.
    /// </summary>
    void OnMessageAmigo(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strToken = strParams[2];
        string strUsername = strParams[1];
        string strAccountName = strParams[0];
        string strPhoneNumber = strParams[3];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 40;
        msg.m_nPUID = strUsername;
        msg.m_strToken = strToken;
        msg.m_strAccountName = strAccountName;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }
    /// <summary>
    /// Three parts: user name, session, phone. Platform id 41. The PUID is left unassigned.
    /// </summary>
    void OnMessagePPW(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strSessionId = strParams[1];
        string strUserName = strParams[0];
        string strPhoneNumber = strParams[2];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 41;
        msg.m_strToken = strSessionId;
        msg.m_strAccountName = strUserName;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }
    /// <summary>
    /// No split: the whole string, held in strPuid, is sent as the token, and the PUID is sent
    /// empty. Platform id 42.
    /// </summary>
    void OnMessageAisi(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string strPuid = strParam;

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 42;
        msg.m_nPUID = string.Empty;
        msg.m_strToken = strPuid;
        msg.m_strAccountName = string.Empty;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Three parts: uid, user name, phone. Platform id 43. No token is assigned, so nothing from
    /// strParam is sent in that field.
    /// </summary>
    void OnMessageYYGame(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strYYUid = strParams[0];
        string strUserName = strParams[1];
        string strPhoneNumber = strParams[2];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 43;
        msg.m_nPUID = strYYUid;
        msg.m_strAccountName = strUserName;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Same three-part layout as YYGame (puid, name, phone), with platform id 49 and no token.
    /// </summary>
    void OnMessageYOUYOU(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }

        string[] strParams = Regex.Split(strParam, "&@&");
        string strYouyouPuid = strParams[0];
        string strName = strParams[1];
        string strPhoneNumber = strParams[2];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 49;
        msg.m_nPUID = strYouyouPuid;
        msg.m_strAccountName = strName;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }
    /// <summary>
    /// Four parts: sub channel, user name, sid, id. The sub channel goes into the PUID and the
    /// fourth part goes into the phone field. Platform id 47.
    /// </summary>
    void OnMessagePPS(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strSubChannel = strParams[0];
        string strUsername = strParams[1];
        string strSid = strParams[2];
        string strId = strParams[3];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 47;
        msg.m_nPUID = strSubChannel;       //存储SubChannel
        msg.m_strAccountName = strUsername;
        msg.m_strToken = strSid;       //存储SESSION ID
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strId;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Three parts: uid, token, phone. Platform id 48. The account name is left unassigned.
    /// </summary>
    void OnMessageDOUDOU(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strUid = strParams[0];
        string strToken = strParams[1];
        string strPhoneNumber = strParams[2];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 48;
        msg.m_nPUID = strUid;
        msg.m_strToken = strToken;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Splits on the literal &amp;&amp;: puid, token. Platform id 57, with no account name or
    /// phone.
    /// </summary>
    void OnMessageXY(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&&");
        string strPuid = strParams[0];
        string strToken = strParams[1];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 57;
        msg.m_nPUID = strPuid;
        msg.m_strToken = strToken;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        _SendLoginMsg(msg);

        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
    }

    /// <summary>
    /// Two parts, token then phone. Platform id 52. Here ThirdData is filled before _SendLoginMsg,
    /// so it is updated even if the send throws.
    /// </summary>
    void OnMessageDIANXIN(string strParam)
    {
        ThirdPlatformFlag.s_bSwitchPlayer = false;
        if (string.IsNullOrEmpty(strParam))
        {
            return;
        }
        string[] strParams = Regex.Split(strParam, "&@&");
        string strToken = strParams[0];
        string strPhoneNumber = strParams[1];

        GameMsg_C2S_Login msg = new GameMsg_C2S_Login();
        msg.m_PackageType = (byte)GlobalValue.s_PackageType;
        msg.m_nVID = (byte)GlobalValue.s_Version;
        msg.m_nPID = 52;
        msg.m_strToken = strToken;
        msg.m_arPwd = XQMD5.getMd5Hash("ABC1234567890!@#");
        msg.m_phoneNumber = strPhoneNumber;
        ThirdData.m_Pid = msg.m_nPID.ToString();
        ThirdData.m_Puid = msg.m_nPUID;
        ThirdData.m_AccountName = msg.m_strAccountName;
        _SendLoginMsg(msg);
    }
    /// <summary>
    /// 角色登录结果
    /// </summary>
    void OnRoleLoginRes(GameMsgBase msg)
    {
        // Any nonzero nResult counts as failure. The tip text for m_strError is shown in a yes box
        // with a null callback, and Game_LoadResEnd is broadcast with true. A zero result does
        // nothing in this method. A message of any other type makes the cast throw.
        GameMsg_LoginResult result = (GameMsg_LoginResult)msg;

        if (result.nResult != 0)
        {
            GameExitControl.ShowYesBox(SystemTips.GetTipsContent(result.m_strError), null);
            Messenger<bool>.Broadcast("Game_LoadResEnd",true);
        }
    }
    /// <summary>
    /// 显示创建角色UI
    /// </summary>
    void OnRequireRole(GameMsgBase msg)
    {
        // The message content is ignored. The coroutine runs on MainGame.maingame, so its lifetime
        // follows that object rather than this component.
        MainGame.maingame.StartCoroutine(OnShowCreateRoleUI());
    }

    /// <summary>
    /// Nested routines are driven by hand. Each MoveNext step is followed by yield return null, so
    /// every inner step takes one frame, and whatever the inner routine yields is discarded rather
    /// than waited on. The switching screen is shown first so it covers the loads and the UI swap.
    /// </summary>
    IEnumerator OnShowCreateRoleUI()
    {
        //加载资源
        IEnumerator itor = SwitchingControl.ShowSwitching();
        while (itor.MoveNext())
            yield return null;
        itor = MainGame.LoadClientResource();
        while (itor.MoveNext())
            yield return null;
        
            
        // Runs only after both loads have been fully drained, so existing UI stays up until the
        // new resources are in place.
        UIMgr.DestoryAllUI();

        //销毁登陆界面
        GameObject preObject = GameObject.Find("LoginUI"); 
        // Find returns null when no object named LoginUI exists, and then nothing is destroyed.
        if (preObject != null)
            GameObject.Destroy(preObject);

        itor = UIMgr.ShowUIAsync(UIFlag.UI_CreateRole, null);
        while (itor.MoveNext())
            yield return null;

        // The last server id is copied only after the create-role UI has finished showing.
        PlayerSetting.LastServerID = ThirdData.m_LastServerId;
        
        // Hidden last, so the whole swap stays covered by the switching screen.
        SwitchingControl.HideSwitching();
    }

    /// <summary>
    /// Resends the request kept by _SendLoginMsg, restoring s_PUID from it first in case it
    /// changed. Before any handler has sent, m_LoginMsg is null and this does nothing. Unlike
    /// _SendLoginMsg, it neither rewrites the header fields nor broadcasts Third_LoginSuc.
    /// </summary>
    void OnLoginGame()
    {
        if (m_LoginMsg != null)
        {
            ThirdPlatformFlag.s_PUID = m_LoginMsg.m_nPUID;
            MainLogic.SendMsg(m_LoginMsg);
            MsgWaitControl.StartWaiting(GameMsgType.MSG_ACCOUNT_LoginResult);
        }
    }

    /// <summary>
    /// Only a failed connection is acted on. The login wait is stopped and Game_LoadResEnd is
    /// broadcast with true, the same signal a failed login result sends. A successful connection
    /// does nothing here.
    /// </summary>
    void OnConnected(GameMsgBase msg)
    {
        GAMEMSG_SYSTEM_connect cmd = (GAMEMSG_SYSTEM_connect)msg;
        if (!cmd.m_bSucceed)
        {
            MsgWaitControl.StopWaiting();
            Messenger<bool>.Broadcast("Game_LoadResEnd",true);
        }
    }
}

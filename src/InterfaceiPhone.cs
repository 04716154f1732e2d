/*
 * Gives the rest of the game static entry points for native iOS functions. The private extern
 * declarations bind to symbols linked into the iOS player itself ("__Internal"), grouped by
 * region, and the public wrappers below are what callers use. Only IOSThirdSharedView and
 * IOSThirdExitGame reach native code, and only when running as an iPhone player. Every other
 * wrapper has an empty body or returns a fixed default (string.Empty, false or 0). No member uses
 * instance state.
 */
using System.Runtime.InteropServices;
using UnityEngine;


public class InterfaceiPhone : MonoBehaviour
{
    #region IOS
    /// <summary>
    /// These externs can only be called where the symbol is linked into the player; elsewhere the
    /// call fails at run time. A wrapper should forward only under a platform check like the one in
    /// IOSThirdSharedView.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "_IOSOffcialAcount")]
    private static extern void _IOSOffcialAcount(string str);

    [DllImport("__Internal", EntryPoint = "_IOSThirdUserDatePicker")]
    private static extern void _IOSThirdUserDatePicker(string date);

    [DllImport("__Internal", EntryPoint = "_IOSThirdManagerClass")]
    private static extern void _IOSThirdManagerClass(int what, string PlatformName);

    [DllImport("__Internal", EntryPoint = "_IOSThirdSharedView")]
    private static extern void _IOSThirdSharedView(string strurl);

    [DllImport("__Internal", EntryPoint = "_IOSThirdExitGame")]
    private static extern void _IOSThirdExitGame(string exit_flog);

    [DllImport("__Internal", EntryPoint = "_IOSThirdImagePicker")]
    private static extern void _IOSThirdImagePicker(string flog, string picker);  

    [DllImport("__Internal", EntryPoint = "_IOSThirdShareInfomation")]
    private static extern void _IOSThirdShareInfomation(string path, string shareContent);

    [DllImport("__Internal", EntryPoint = "_IOSThirdWechatShareInfomation")]
    private static extern void _IOSThirdWechatShareInfomation(string share_filepath, string share_filecontent, string share_platformType, string share_SenceType);

    [DllImport("__Internal", EntryPoint = "_IOSThirdSavePhotos")]
    private static extern void _IOSThirdSavePhotos(string path, string filename);

    [DllImport("__Internal", EntryPoint = "_IOSThirdGetServerName")]
    private static extern string _IOSThirdGetServerName();

    [DllImport("__Internal", EntryPoint = "_IOSThirdShowFeedback")]
    private static extern void _IOSThirdShowFeedback(string accoutId, string serverId);

    [DllImport("__Internal", EntryPoint = "_IOSThirdRatingNotification")]
    private static extern void _IOSThirdRatingNotification();

    [DllImport("__Internal", EntryPoint = "_IOSForgetPassword")]
    private static extern void _IOSForgetPassword(string accountName);

    [DllImport("__Internal", EntryPoint = "_IOSAccountMgr")]
    private static extern void _IOSAccountMgr(int roleID);

    [DllImport("__Internal", EntryPoint = "_IOSDataStatistics")]
    private static extern void _IOSDataStatistics(int type, string userName);

    [DllImport("__Internal", EntryPoint = "_IOSThirdUploadSrcoeGameCenter")]
    private static extern void _IOSThirdUploadSrcoeGameCenter(int param1, string param2, string param3, string param4);
    #endregion

    #region Analysis
    [DllImport("__Internal", EntryPoint = "_AnalysisCreateRoleSuccess")]
    private static extern void _AnalysisCreateRoleSuccess(string msg, string roleName);

    [DllImport("__Internal", EntryPoint = "_AnalysisLevelUp")]
    private static extern void _AnalysisLevelUp(int lvl, string roleName);
    #endregion

    #region gotye

    [DllImport("__Internal", EntryPoint = "_GotyeaLogin")]
    private static extern void _GotyeaLogin(string username, string ip, string port);

    [DllImport("__Internal", EntryPoint = "_StartPlay")]
    private static extern void _StartPlay(string url);

    [DllImport("__Internal", EntryPoint = "_StopPlay")]
    private static extern void _StopPlay();

    [DllImport("__Internal", EntryPoint = "_StartTalkTo")]
    private static extern void _StartTalkTo();

    [DllImport("__Internal", EntryPoint = "_StopTalkTo")]
    private static extern void _StopTalkTo();

    [DllImport("__Internal", EntryPoint = "_GetQuxiaoluyin")]
    private static extern void _GetQuxiaoluyin();
    #endregion

    #region others
    [DllImport("__Internal", EntryPoint = "_IOSThridVoiceShowToast")]
    private static extern void _IOSThridVoiceShowToast(string msg);

    [DllImport("__Internal", EntryPoint = "_IOSOnLevelUp")]
    private static extern void _IOSOnLevelUp(string level);

    [DllImport("__Internal", EntryPoint = "_IOSSetAudioSpeakerCategory")]
    private static extern void _IOSSetAudioSpeakerCategory();

    [DllImport("__Internal", EntryPoint = "_IOSDidLogin")]
         private static extern void _IOSDidLogin(int roleId);

    [DllImport("__Internal", EntryPoint = "_IOSSetCurrencys")]
    private static extern void _IOSSetCurrencys(string currency);

    /// <summary>
    /// The string, bool and int results of externs like these come back through default
    /// marshalling; the matching wrappers below return fixed values instead.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "_IOSGetServers")]
    private static extern string _IOSGetServers();

    [DllImport("__Internal", EntryPoint = "_setUserInfo")]
    private static extern void _setUserInfo(string tempinfo);

    [DllImport("__Internal", EntryPoint = "_setUserAccountInfo")]
    private static extern void _setUserAccountInfo(string account, string pwd);

    [DllImport("__Internal", EntryPoint = "_isBasePackage")]
    private static extern bool _isBasePackage();

    [DllImport("__Internal", EntryPoint = "_getExtraPackageSize")]
    private static extern string _getExtraPackageSize();

    [DllImport("__Internal", EntryPoint = "_showDownloadExtraPackage")]
    private static extern void _showDownloadExtraPackage();

    [DllImport("__Internal", EntryPoint = "_UseInternalLogin")]
    private static extern int _UseInternalLogin();

    [DllImport("__Internal", EntryPoint = "_IOSThirdLBS")]
    private static extern string _IOSThirdLBS();

    #endregion

    /// <summary>
    /// Does nothing on any platform; the matching extern is not called anywhere in this class.
    /// </summary>
    public static void IOSOffcialAcount(string str)
    {
    }

    public static void IOSThirdUserDatePicker(string date)
    {
    }

    public static void IOSThirdManagerClass(int what, string PlatformName)
    {
    }

    /// <summary>
    /// Forwards the string unchanged, and only when Application.platform is IPhonePlayer; on any
    /// other platform the call does nothing.
    /// </summary>
    public static void IOSThirdSharedView(string strurl)
    {
        if (RuntimePlatform.IPhonePlayer == Application.platform)
        {
            InterfaceiPhone._IOSThirdSharedView(strurl);
        }
    }

    /// <summary>
    /// Uses the same platform check as IOSThirdSharedView before passing exit_flog to the native
    /// side.
    /// </summary>
    public static void IOSThirdExitGame(string exit_flog)
    {
        if (RuntimePlatform.IPhonePlayer == Application.platform)
        {
            InterfaceiPhone._IOSThirdExitGame(exit_flog);
        }
    }

    public static void IOSThirdImagePicker(string flog, string picker)
    {
    }

    public static void IOSThirdShareInfomation(string path, string shareContent)
    {
    }

    /// <summary>
    /// Has an empty body, so all four share arguments are ignored.
    /// </summary>
    public static void IOSThirdWechatShareInfomation(string share_filepath, string share_filecontent, string share_platformType, string share_SenceType)
    {
    }

    public static void IOSThirdSavePhotos(string path, string filename)
    {
    }

    /// <summary>
    /// Returns string.Empty on every platform without asking the native side.
    /// </summary>
    public static string IOSThirdGetServerName()
    {
        return string.Empty;
    }

    public static void IOSThirdShowFeedback(string accoutId, string serverId)
    {
    }

    public static void IOSThirdRatingNotification()
    {
    }

    public static void IOSForgetPassword(string accountName)
    {
    }

    /// <summary>
    /// Takes a uint while the extern takes an int; the body is empty, so no conversion happens.
    /// </summary>
    public static void IOSAccountMgr(uint roleID)
    {
    }

    public static void IOSDataStatistics(int type, string userName)
    {
    }

    public static void IOSThirdUploadSrcoeGameCenter(int param1, string param2, string param3, string param4)
    {
    }

    /// <summary>
    /// Both report wrappers here have empty bodies.
    /// </summary>
    public static void AnalysisCreateRoleSuccess(string msg, string roleName)
    {
    }

    public static void AnalysisLevelUp(int lvl, string roleName)
    {
    }

    /// <summary>
    /// Empty, like every wrapper in this group down to GetQuxiaoluyin.
    /// </summary>
    public static void GotyeaLogin(string username, string ip, string port)
    {
    }

    public static void StartPlay(string url)
    {
    }

    public static void StopPlay()
    {
    }

    public static void StartTalkTo()
    {
    }

    public static void StopTalkTo()
    {
    }

    public static void GetQuxiaoluyin()
    {
    }

    public static void IOSThridVoiceShowToast(string msg)
    {
    }

    public static void IOSOnLevelUp(string level)
    {
    }

    public static void IOSSetAudioSpeakerCategory()
    {
    }

    /// <summary>
    /// Empty, so the role id is not passed to the native side.
    /// </summary>
    public static void IOSDidLogin(int roleId)
    {
    }

    public static void IOSSetCurrencys(string currency)
    {
    }

    /// <summary>
    /// Always returns string.Empty, so callers get an empty server string.
    /// </summary>
    public static string IOSGetServers()
    {
        return string.Empty;
    }

    public static void setUserInfo(string tempinfo)
    {
    }

    /// <summary>
    /// The account and password passed in are dropped.
    /// </summary>
    public static void setUserAccountInfo(string account, string pwd)
    {
    }

    /// <summary>
    /// Always returns false, whatever the native side would report.
    /// </summary>
    public static bool isBasePackage()
    {
        return false;
    }

    public static string getExtraPackageSize()
    {
        return string.Empty;
    }

    public static void showDownloadExtraPackage()
    {
    }

    /// <summary>
    /// Returns 0 on every platform.
    /// </summary>
    public static int UseInternalLogin()
    {
        return 0;
    }

    /// <summary>
    /// Returns string.Empty on every platform.
    /// </summary>
    public static string IOSThirdLBS()
    {
        return string.Empty;
    }
}

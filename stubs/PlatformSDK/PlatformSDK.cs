// Stand-in for the phone platform SDK (sign-in, billing, speech, feedback, package update) whose
// Unity side the game calls as PCommonLogic, PLoginLogic, PSpeechLogic, PFeedbackLogic and
// PAutoUpdateLogic. No platform service is here: nobody is ever signed in through it (its login
// screen never answers), nothing is paid, no speech is recorded or played; the game's own account
// login is the way in. Its server list is the data folder's config/ServerList.json.
using System;
using System.IO;
using UnityEngine;

/// <summary>What the game tells the platform about the player after entering the world.</summary>
public class PUserInfo
{
    public string AccountID;
    public string PID;
    public string PUID;
    public string ServerID;
    public string ServerName;
    public string UserName;
    public string RoleId;
    public string RoleName;
    public string RoleLevel;
    public string PaymentString;
    public string VipLevel;
}

public static class PCommonLogic
{
    /// <summary>Opens the platform's sign-in screen; here no one signs in, so no answer comes.</summary>
    public static void SendLoginMessage()
    {
        Debug.Log("PlatformSDK: no sign-in service");
    }

    /// <summary>The platform signs the player out, then calls back; no one is signed in here.</summary>
    public static void SendLoginOutMessage(Action callback)
    {
        if (callback != null)
        {
            callback();
        }
    }

    public static void SendUserInfoMessage(PUserInfo userInfo)
    {
    }

    public static void SendEnterWorldMessage()
    {
    }

    public static void SendExitWorldMessage()
    {
    }

    public static void ShowToast(string tips)
    {
        Debug.Log(tips);
    }

    /// <summary>Payment and the other platform methods: no service, nothing happens (unpaid).</summary>
    public static void CallPlatformMethod(string methodName, params string[] args)
    {
        Debug.Log("PlatformSDK: " + methodName + " not available");
    }

    public static string GetStorageDir()
    {
        return Application.persistentDataPath;
    }

    public static string GetAndroidSDCardDir()
    {
        return Application.persistentDataPath;
    }
}

public static class PLoginLogic
{
    /// <summary>The server list, as JSON.</summary>
    public static string GetServerInfo()
    {
        string path = Application.dataPath + "/../config/ServerList.json";
        return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
    }
}

public static class PSpeechLogic
{
    public static void BeginRecord(string roleName, string arg1, string arg2)
    {
    }

    public static void PlaySpeech(string url)
    {
    }

    public static void StopSpeech()
    {
    }
}

public static class PFeedbackLogic
{
    public static void ShowFeedback(string accountId, string serverId)
    {
    }
}

public static class PAutoUpdateLogic
{
    /// <summary>The whole game is here: the package is the full one, with nothing to download.</summary>
    public static bool IsBasicPackage()
    {
        return false;
    }

    public static string GetExtraPackageSize()
    {
        return "0";
    }

    public static void DownloadPackage()
    {
    }
}

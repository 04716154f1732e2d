// Stand-in for the phone platform SDK (sign-in, billing, speech, feedback, package update) whose
// Unity side the game calls as PCommonLogic, PLoginLogic, PSpeechLogic, PFeedbackLogic and
// PAutoUpdateLogic. No platform service is here: nobody is ever signed in through it (its login
// screen never answers), nothing is paid; the game's own account login is the way in. Its server
// list is the data folder's config/ServerList.json. Its speech part is the phone's recorder and
// player: it answers the chat window by SendMessage, as the phone's callbacks did.
using System;
using System.Collections;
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

/// <summary>
/// The phone's recorder and player. A clip holds no sound here, only its length: its address (the
/// speech user's name, the clip's number and its whole seconds) is all another phone needs to play
/// it. The answers go to the chat window (the object UI_Chat, whose ChatUI_Ctrl takes them) at the
/// next frame or later, as the phone's messages came.
/// </summary>
public static class PSpeechLogic
{
    // The longest clip, in seconds: a recording held that long ends by itself.
    const int MaxRecordSeconds = 60;
    const string Receiver = "UI_Chat";

    static string s_strUser = string.Empty;
    static int s_nClips;
    static int s_nPlays;
    static float s_fRecordStart = -1f;
    static string s_strPlaying;

    /// <summary>The speech service's sign-in at the world's entry (GlobalFunc.VoiceLogin): its user names the clips.</summary>
    public static void BeginRecord(string roleName, string arg1, string arg2)
    {
        s_strUser = roleName;
    }

    /// <summary>The record button pressed: the recorder starts, timed by the engine's clock.</summary>
    public static void StartRecord()
    {
        float fStart = s_fRecordStart = Time.time;
        Answer(MaxRecordSeconds, delegate
        {
            if (s_fRecordStart == fStart)
            {
                Send("OnRecordEnd", MaxRecordSeconds.ToString());
                StopRecord();
            }
        });
    }

    /// <summary>The button let go: the clip's whole seconds held (0 for a press under one), then its address.</summary>
    public static void StopRecord()
    {
        if (s_fRecordStart < 0f)
        {
            return;
        }
        int nSeconds = Mathf.Min((int)(Time.time - s_fRecordStart), MaxRecordSeconds);
        s_fRecordStart = -1f;
        string url = "speech://" + s_strUser + "/" + (++s_nClips) + "/" + nSeconds;
        Answer(0f, delegate
        {
            Send("OnCaptureSec", nSeconds.ToString());
            Send("OnCaptureUrl", url);
        });
    }

    /// <summary>Plays the clip at the address for its seconds, then tells its end; the clip playing, asked again, stops and tells it.</summary>
    public static void PlaySpeech(string url)
    {
        int nPlay = ++s_nPlays;
        if (url == s_strPlaying)
        {
            StopSpeech();
            Answer(0f, delegate { Send("OnPlayVoiceEnd", null); });
            return;
        }
        s_strPlaying = url;
        int nSeconds;
        int.TryParse(url.Substring(url.LastIndexOf('/') + 1), out nSeconds);
        Answer(nSeconds, delegate
        {
            if (nPlay == s_nPlays)
            {
                s_strPlaying = null;
                Send("OnPlayVoiceEnd", null);
            }
        });
    }

    public static void StopSpeech()
    {
        s_strPlaying = null;
    }

    // The answer, after that many seconds, through the chat window's own frames.
    static void Answer(float fSeconds, Action answer)
    {
        GameObject window = GameObject.Find(Receiver);
        if (window != null)
        {
            window.GetComponent<MonoBehaviour>().StartCoroutine(After(fSeconds, answer));
        }
    }

    static IEnumerator After(float fSeconds, Action answer)
    {
        yield return fSeconds > 0f ? new WaitForSeconds(fSeconds) : null;
        answer();
    }

    static void Send(string method, string arg)
    {
        GameObject window = GameObject.Find(Receiver);
        if (window != null)
        {
            window.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
        }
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

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using PrideLor.Client.Loader;

/// <summary>
/// Shows, hides and destroys the windows. Each UIFlag's window comes from its prefab, named with its
/// script in the screen config (config/uiwnd.txt: flag, prefab, script). A window is created once,
/// kept while hidden, and destroyed by DestoryAllUI.
/// </summary>
public partial class UIMgr
{
    private class WndConfig
    {
        public string m_strPrefab;
        public string m_strScript;
    }

    private static Dictionary<UIFlag, WndConfig> s_WndConfig = null;
    private static Dictionary<UIFlag, UIWnd> s_Wnds = new Dictionary<UIFlag, UIWnd>();
    private static List<UIFlag> s_ShowingWnds = new List<UIFlag>();

    private static string ConfigFile
    {
        get { return GlobalValue.s_ConfDir + "uiwnd.txt"; }
    }

    public static void ShowUISync(UIFlag uiFlag)
    {
        ShowUISync(uiFlag, null, UIFlag.None);
    }

    public static void ShowUISync(UIFlag uiFlag, object exData)
    {
        ShowUISync(uiFlag, exData, UIFlag.None);
    }

    /// <summary>
    /// Hides hideFlag's window (the one the new window replaces), then loads and shows uiFlag's
    /// window at once.
    /// </summary>
    public static void ShowUISync(UIFlag uiFlag, object exData, UIFlag hideFlag)
    {
        if (hideFlag != UIFlag.None && hideFlag != uiFlag)
        {
            HideUI(hideFlag);
        }

        IEnumerator itor = PrepareUIAsync(uiFlag);
        while (itor.MoveNext())
        {
        }

        ShowWnd(uiFlag, exData);
    }

    public static IEnumerator ShowUIAsync(UIFlag uiFlag, object exData)
    {
        return ShowUIAsync(uiFlag, exData, UIFlag.None);
    }

    public static IEnumerator ShowUIAsync(UIFlag uiFlag, object exData, UIFlag hideFlag)
    {
        if (hideFlag != UIFlag.None && hideFlag != uiFlag)
        {
            HideUI(hideFlag);
        }

        bool bNew = GetWnd(uiFlag) == null;
        IEnumerator itor = PrepareUIAsync(uiFlag);
        while (itor.MoveNext())
        {
            yield return null;
        }

        // A new window starts (its Start runs) a frame before its first show.
        UIWnd wnd = GetWnd(uiFlag);
        if (bNew && wnd != null)
        {
            wnd.gameObject.SetActive(true);
            yield return null;
        }

        // A window that loads its parts as it shows sets ReadyShow when they are in: the show ends then.
        wnd = ShowWnd(uiFlag, exData);
        while (wnd != null && !wnd.ReadyShow)
        {
            yield return null;
            if (!IsUIShowing(uiFlag) || !ReferenceEquals(GetWnd(uiFlag), wnd))
            {
                yield break;
            }
        }
    }

    /// <summary>
    /// Shows the created window (active before OnShowWnd, which may start its loads on it).
    /// </summary>
    private static UIWnd ShowWnd(UIFlag uiFlag, object exData)
    {
        UIWnd wnd = GetWnd(uiFlag);
        if (wnd != null)
        {
            if (!s_ShowingWnds.Contains(uiFlag))
            {
                s_ShowingWnds.Add(uiFlag);
            }
            wnd.ReadyShow = false;
            wnd.gameObject.SetActive(true);
            wnd.OnShowWnd(new WndData(exData));
            // A window that loads its parts first does not call the base; it shows while they load.
            if (s_ShowingWnds.Contains(uiFlag)) wnd.gameObject.SetActive(true);
        }
        return wnd;
    }

    /// <summary>
    /// Hides every showing window, then shows uiFlag's.
    /// </summary>
    public static IEnumerator SwitchUIAsync(UIFlag uiFlag, object exData)
    {
        foreach (UIFlag flag in s_ShowingWnds.ToArray())
        {
            if (flag != uiFlag)
            {
                HideUI(flag);
            }
        }

        IEnumerator itor = ShowUIAsync(uiFlag, exData, UIFlag.None);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    /// <summary>
    /// Loads the window's prefab and creates the window hidden, without showing it.
    /// </summary>
    public static IEnumerator PrepareUIAsync(UIFlag uiFlag)
    {
        if (GetWnd(uiFlag) != null)
        {
            yield break;
        }

        WndConfig config = GetConfig(uiFlag);
        if (config == null)
        {
            Debug.LogError("UIMgr: no window configured for " + uiFlag);
            yield break;
        }

        IEnumerator itor = UIPrefabLoader.LoadPrefabAsync(config.m_strPrefab);
        while (itor.MoveNext())
        {
            yield return null;
        }

        if (GetWnd(uiFlag) == null)
        {
            CreateWnd(uiFlag, config);
        }
    }

    public static void HideUI(UIFlag uiFlag)
    {
        if (s_ShowingWnds.Remove(uiFlag))
        {
            UIWnd wnd = GetWnd(uiFlag);
            if (wnd != null)
            {
                wnd.OnHideWnd();
            }
        }
    }

    public static void HideUI(UIFlag[] uiFlags)
    {
        foreach (UIFlag uiFlag in uiFlags)
        {
            HideUI(uiFlag);
        }
    }

    public static bool IsUIShowing(UIFlag uiFlag)
    {
        return s_ShowingWnds.Contains(uiFlag) && GetWnd(uiFlag) != null;
    }

    /// <summary>
    /// Hides the showing windows, then destroys every window and releases its prefab.
    /// </summary>
    public static void DestoryAllUI()
    {
        foreach (UIFlag flag in s_ShowingWnds.ToArray())
        {
            HideUI(flag);
        }
        s_ShowingWnds.Clear();

        List<KeyValuePair<UIFlag, UIWnd>> wnds = new List<KeyValuePair<UIFlag, UIWnd>>(s_Wnds);
        s_Wnds.Clear();
        foreach (KeyValuePair<UIFlag, UIWnd> kvp in wnds)
        {
            if (kvp.Value != null)
            {
                UnityEngine.Object.Destroy(kvp.Value.gameObject);
            }
            WndConfig config = GetConfig(kvp.Key);
            if (config != null)
            {
                UIPrefabLoader.ReleasePrefab(config.m_strPrefab);
            }
        }
    }

    /// <summary>
    /// Called by a window as it is destroyed, by DestoryAllUI or with its scene.
    /// </summary>
    public static void OnWndDestroyed(UIWnd wnd)
    {
        UIWnd cur;
        if (s_Wnds.TryGetValue(wnd.UIID, out cur) && ReferenceEquals(cur, wnd))
        {
            s_Wnds.Remove(wnd.UIID);
            s_ShowingWnds.Remove(wnd.UIID);
        }
    }

    private static UIWnd GetWnd(UIFlag uiFlag)
    {
        UIWnd wnd;
        if (s_Wnds.TryGetValue(uiFlag, out wnd))
        {
            if (wnd != null)
            {
                return wnd;
            }
            s_Wnds.Remove(uiFlag);
            s_ShowingWnds.Remove(uiFlag);
        }
        return null;
    }

    private static void CreateWnd(UIFlag uiFlag, WndConfig config)
    {
        UnityEngine.Object prefab = UIPrefabLoader.GetPrefab(config.m_strPrefab);
        GameObject go = prefab != null ? UnityEngine.Object.Instantiate(prefab) as GameObject : null;
        if (go == null)
        {
            Debug.LogError("UIMgr: prefab " + config.m_strPrefab + " of " + uiFlag + " is not loaded");
            return;
        }
        go.name = config.m_strPrefab;

        UIWnd wnd = go.GetComponent(config.m_strScript) as UIWnd;
        if (wnd == null)
        {
            wnd = go.AddComponent(config.m_strScript) as UIWnd;
        }
        if (wnd == null)
        {
            Debug.LogError("UIMgr: " + config.m_strScript + " of " + uiFlag + " is no window");
            UnityEngine.Object.Destroy(go);
            return;
        }
        wnd.UIID = uiFlag;
        s_Wnds[uiFlag] = wnd;
        go.SetActive(false);
    }

    private static WndConfig GetConfig(UIFlag uiFlag)
    {
        if (s_WndConfig == null)
        {
            LoadConfig();
        }
        WndConfig config;
        s_WndConfig.TryGetValue(uiFlag, out config);
        return config;
    }

    /// <summary>
    /// One window a line: flag, prefab, script, separated by tabs; '#' starts a comment line.
    /// </summary>
    private static void LoadConfig()
    {
        s_WndConfig = new Dictionary<UIFlag, WndConfig>();
        if (!File.Exists(ConfigFile))
        {
            Debug.LogError("UIMgr: screen config missing, " + ConfigFile);
            return;
        }
        foreach (string line in File.ReadAllLines(ConfigFile))
        {
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            string[] fields = line.Split('\t');
            UIFlag flag;
            if (fields.Length < 3 || !Enum.TryParse(fields[0].Trim(), out flag))
            {
                Debug.LogError("UIMgr: bad screen config line, " + line);
                continue;
            }
            WndConfig config = new WndConfig();
            config.m_strPrefab = fields[1].Trim();
            config.m_strScript = fields[2].Trim();
            s_WndConfig[flag] = config;
        }
    }
}

using System;
using System.Collections;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Loader;

/// <summary>
/// The game's root object, kept across scenes. It points the loaders at the resource folders,
/// carries MainLogic (the connection and every message handler), shows the title screen, loads the
/// resources that login and the world need, and runs the coroutines that must outlive a window.
/// </summary>
public class MainGame : MonoBehaviour
{
    public static MainGame maingame = null;

    // The guide match's teacher; made by MainLogic.SwitchToGuide, ended by the guide's window.
    public static NewPlayer NpcPlayer = null;

    // Scripts of the title screen and of the screens that live for the whole run; each prefab
    // bears its script's name.
    private const string c_LoginUI = "LoginUI";
    private static readonly string[] s_RequiredUI = new string[] {
        "CommonUI", "TipsBoxControl", "GameExitControl", "BubbleTipsControl", "MsgWaitControl",
        "LoadingControl", "Loading_StageCtrl", "SwitchingControl", "MediaPlayerControl",
        "ProcGuideControl", "GuideBlockControl", "GuideArrowControl", "PhotoCaptureControl",
        "DivorceUI_Notice", "CameraClearExtend", "MsgBoxUI_BoxCtrl" };

    private static bool s_bRequiredResLoaded = false;
    private static bool s_bClientResLoaded = false;

    private bool m_bApplicationPause = false;
    private bool m_bInitRemainRes = false;
    private int m_nVSyncCount = 0;

    public bool ApplicationPause
    {
        get { return m_bApplicationPause; }
        set { m_bApplicationPause = value; }
    }

    public bool IsInitRemainRes
    {
        get { return m_bInitRemainRes; }
    }

    public int VSyncCount
    {
        get { return m_nVSyncCount; }
        set
        {
            m_nVSyncCount = value;
            QualitySettings.vSyncCount = value;
        }
    }

    void Awake()
    {
        maingame = this;

        ServerSetting.InitServerSetting(GlobalValue.s_ConfDir);
        UIPrefabLoader.InitUIPrefabLoader(GlobalValue.s_UIDir, GlobalValue.s_UIWWWDir, GlobalValue.s_InUIDir, GlobalValue.s_InUIWWWDir);
        EffectLoader.InitEffectLoader(GlobalValue.s_EffectDir, GlobalValue.s_EffectWWWDir, GlobalValue.s_InEffectDir, GlobalValue.s_InEffectWWWDir);
        EnchantLoader.InitEnchantLoader(GlobalValue.s_EffectDir, GlobalValue.s_EffectWWWDir, GlobalValue.s_InEffectDir, GlobalValue.s_InEffectWWWDir, GlobalValue.s_EnchantEffectDir);
        ExtraLoader.InitExtraLoader(GlobalValue.s_UITextureDir, GlobalValue.s_UITextureWWWDir, GlobalValue.s_InUITextureDir, GlobalValue.s_InUITextureWWWDir);
        PetLoader.InitPetLoader(GlobalValue.s_ResDir, "file://" + GlobalValue.s_ResDir, GlobalValue.s_InResDir, "file://" + GlobalValue.s_InResDir, GlobalValue.s_PetChildDir);
        PetEggLoader.InitPetEggLoader(GlobalValue.s_ResDir, "file://" + GlobalValue.s_ResDir, GlobalValue.s_InResDir, "file://" + GlobalValue.s_InResDir);
        PhotoLoader.InitPhotoLoader(GlobalValue.s_ImageDir, GlobalValue.s_ImageWWWDir);
        ShaderExtendLoader.InitShaderExtendLoader(GlobalValue.s_ShaderExtendDir, GlobalValue.s_ShaderExtendWWWDir, GlobalValue.s_InShaderExtendDir, GlobalValue.s_InShaderExtendWWWDir);

        // MainLogic builds on nearly every part of the game; it is found by name, as the scene
        // held it, so that this object stands even before it does.
        AddScript(gameObject, "MainLogic");
        // Opens the guide's dialogs that NewGuideData asks for, for as long as the game runs.
        gameObject.AddComponent<GuideDialogListener>();
        VSyncCount = GlobalValue.s_IdleVSync;
    }

    IEnumerator Start()
    {
        IEnumerator itor = UIPrefabLoader.LoadPrefabAsync(c_LoginUI);
        while (itor.MoveNext())
        {
            yield return null;
        }
        GameObject loginUI = CreateFromPrefab(c_LoginUI);
        AddScript(loginUI, "LoginUI_Control");
    }

    // The phone's back key (Escape) asks to quit, wherever the game is.
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MainLogic.OnPressEsc();
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            m_bApplicationPause = true;
        }
    }

    /// <summary>
    /// The tables login needs, and the screens that live for the whole run (tips, waiting,
    /// loading, switching, music, guide), made once before the first login.
    /// </summary>
    public static IEnumerator LoadRequiredResource()
    {
        if (s_bRequiredResLoaded)
        {
            yield break;
        }
        StaticDataLoader.LoadRequiredData(GlobalValue.s_StaDataDir);
        for (int i = 0; i < s_RequiredUI.Length; i++)
        {
            IEnumerator itor = UIPrefabLoader.LoadPrefabAsync(s_RequiredUI[i]);
            while (itor.MoveNext())
            {
                yield return null;
            }
            GameObject obj = CreateFromPrefab(s_RequiredUI[i]);
            AddScript(obj, s_RequiredUI[i]);
        }
        s_bRequiredResLoaded = true;
        // The rest loads behind the login screen, so that a role's login answer finds the tables.
        if (maingame != null)
        {
            maingame.StartCoroutine(LoadClientResource());
        }
    }

    /// <summary>
    /// What a role's world needs before its first scene: the game's tables and the default
    /// effects. Done once; later calls end at once.
    /// </summary>
    public static IEnumerator LoadClientResource()
    {
        if (s_bClientResLoaded)
        {
            yield break;
        }
        StaticDataLoader.LoadClientData(GlobalValue.s_StaDataDir);
        IEnumerator itor = EffectLoader.LoadDefaultEffectAsysnc();
        while (itor.MoveNext())
        {
            yield return null;
        }
        s_bClientResLoaded = true;
        if (maingame != null)
        {
            maingame.m_bInitRemainRes = true;
        }
    }

    private static GameObject CreateFromPrefab(string prefabName)
    {
        UnityEngine.Object prefab = UIPrefabLoader.GetPrefab(prefabName);
        GameObject obj = prefab != null ? (GameObject)Instantiate(prefab) : new GameObject();
        obj.name = prefabName;
        return obj;
    }

    private static void AddScript(GameObject obj, string scriptName)
    {
        Type type = Type.GetType(scriptName);
        if (type != null)
        {
            obj.AddComponent(type);
        }
        else
        {
            Debug.LogError("MainGame: no script " + scriptName);
        }
    }
}

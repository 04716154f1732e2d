/*
 * Runs the cloth effect hub window: a main view, sub-panels for replacing, levelling up, picking,
 * a library, detail and preview, a help page and a poster background. Showing starts the _InitWnd
 * coroutine, which hides every sub-panel, loads the background and then marks the window ready;
 * hiding stops that coroutine, hides the sub-panels and releases the texture. Public methods let
 * other code return to the main view or open the detail and preview panels.
 */
using System.Collections;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Pet;
using PrideLor.Client.Logic.ClothEffect;
using PrideLor.Client.Loader;
using PrideLor.Client.Data.ClothEffect;

public class UIClothEffect_Ctrl : UIWnd
{
    [SerializeField]
    private GameObject m_MainUI = null;
    [SerializeField]
    private ClothEffect_ReplaceCtrl m_ReplaceCtrl = null;
    [SerializeField]
    private ClothEffect_LevelUpCtrl m_LevelUpCtrl = null;
    [SerializeField]
    private ClothEffect_PickCtrl m_PickUpUI = null;
    [SerializeField]
    private ClothEffect_LibraryCtrl m_LibraryCtrl = null;
    [SerializeField]
    private ClothEffect_LibraryDetailCtrl m_DetailCtrl = null;
    [SerializeField]
    private ClothEffect_DetailPreview m_DetailPreview = null;
    [SerializeField]
    private GameObject m_HelpUI = null;
    [SerializeField]
    private UITexture m_TextureBg = null;
    [SerializeField]
    private GameObject[] m_ScalePS = null;

    //海报资源=================================================================
    private string m_BgTextureName = "mfgf_bg";

    //==============================
    public override void OnShowWnd(WndData wndData)
    {
        // Started by name so OnHideWnd can stop it with StopCoroutine(string), which only stops
        // coroutines started by name.
        StartCoroutine("_InitWnd");
    }

    public override void OnHideWnd()
    {
        //停止初始化记录
        StopCoroutine("_InitWnd");

        //隐藏子UI
        HideChildUI();

        //释放资源
        ReleaseBgTexture();

        //最后调用
        base.OnHideWnd();
    }

    public void BackToMainUI()
    {
        m_MainUI.SetActive(true);
    }

    public void ShowSuitEffectDetail(ClothEffectSuitData suitData)
    {
        m_DetailCtrl.Show(suitData);
    }

    public void ShowDetailPreview(uint suitId, ClothEffectSevenColorType colorType)
    {
        m_DetailPreview.Show(suitId, colorType, NewPlayer.MainPlayer.RoleAttr.IsBoy);
    }

    public void ShowHelpUI(bool show)
    {
        m_HelpUI.SetActive(show);
    }

    private void Start()
    {
        for (int i = 0; i < m_ScalePS.Length; ++i)
        {
            // Divides each local scale by the root scale component-wise so the root's scaling
            // cancels out, e.g. local (1,1,1) under root (0.5,0.5,1) becomes (2,2,1).
            Vector3 scale = m_ScalePS[i].transform.localScale;
            Vector3 rootScale = GlobalFunc.GetRootScale(m_ScalePS[i]);
            m_ScalePS[i].transform.localScale = new Vector3(scale.x / rootScale.x, scale.y / rootScale.y, scale.z / rootScale.z);
        }
    }

    private void OnClickReplace()
    {
        // Replace and level-up hide the main view while they are open, and the library opens on
        // top of it; BackToMainUI shows it again.
        m_MainUI.SetActive(false);
        m_ReplaceCtrl.Show();
    }

    private void OnClickLevelUp()
    {
        m_MainUI.SetActive(false);
        m_LevelUpCtrl.Show();
    }

    private void OnClickLibrary()
    {
        m_LibraryCtrl.Show();
    }

    private void OnClickClose()
    {
        //触发退出建筑
        if (CSceneBehaviour.Current != null)
        {
            // Leaving goes through the current scene's WorldScene with this window's id; without a
            // current scene or WorldScene the click does nothing.
            WorldScene scene = CSceneBehaviour.Current.gameObject.GetComponent<WorldScene>();
            if (scene != null)
            {
                scene.LeaveBuilding(UIID);
            }
        }
    }

    private void OnClickHelpBtn()
    {
        ShowHelpUI(true);
    }

    private void OnClickCloseHelp()
    {
        ShowHelpUI(false);
    }

    /// <summary>
    /// 初始化窗口信息
    /// </summary>
    /// <returns></returns>
    private IEnumerator _InitWnd()
    {
        HideChildUI();

        //初始化背景图片
        IEnumerator itor = LoadBgTexture();
        // Steps the loader by hand, one frame per step; anything the loader yields is discarded,
        // so it advances every frame rather than waiting on those values.
        while (itor.MoveNext())
        {
            yield return null;
        }

        // Set only after the background has loaded, so the window is not reported ready while the
        // poster is still loading.
        m_bReadyShow = true;
    }

    private void HideChildUI()
    {
        m_ReplaceCtrl.Hide();
        m_LevelUpCtrl.Hide();
        m_PickUpUI.Hide();
        m_LibraryCtrl.Hide();
        m_DetailCtrl.Hide();
        m_DetailPreview.Hide();
        ShowHelpUI(false);
    }

    //============================背景图片========================================
    private IEnumerator LoadBgTexture()
    {
        //显示等待框，隐藏图片
        m_TextureBg.gameObject.SetActive(false);

        //加载
        IEnumerator itor = ExtraLoader.LoadPosterTexture(m_BgTextureName);
        while (itor.MoveNext())
        {
            yield return null;
        }

        Texture tex = ExtraLoader.GetPosterTexture(m_BgTextureName);
        // If no texture came back the previous one stays, and the image is shown either way.
        if (tex != null)
        {
            m_TextureBg.mainTexture = tex;
        }

        //去掉等待框，开启图片显示
        m_TextureBg.gameObject.SetActive(true);
    }

    private void ReleaseBgTexture()
    {
        // The widget's reference is cleared before the release call, so it holds nothing once the
        // poster is released.
        m_TextureBg.mainTexture = null;
        ExtraLoader.ReleasePosterTexture(m_BgTextureName);
    }
}

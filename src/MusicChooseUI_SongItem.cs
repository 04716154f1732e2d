using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.Music;
using UnityEngine;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Logic.NewGuide;

/// <summary>
/// Row data for one song cell, built by MusicChooseUI_SongGrid and handed to cells through
/// OnCellShow.
/// </summary>
public class MusicShowInfo
{
    public int musicID;                             // 歌曲ID
    public string musicName = string.Empty;         // 歌曲名称
    public string musicSinger = string.Empty;       // 歌手名称
    /// <summary>
    /// Length in seconds. UpdateSongItem formats it as mm:ss.
    /// </summary>
    public int musicDuration;                       // 音乐时间（用于格式化text + :）
    public int musicBpm;                     // BPM音乐速度（数值）
    public SongLevel musicLevel;                    // 音乐难度
    public SongStar musicStar;                      // 音乐星星
    public string musicIcon = string.Empty;         // 歌曲图标
    /// <summary>
    /// Name of the atlas holding musicIcon. UIAtlasLoader loads it by this name.
    /// </summary>
    public string musicAtlas = string.Empty;
}

/// <summary>
/// A pooled song cell. OnCellCreate binds it to the control, the draggable panel and the
/// radio-group root. OnCellShow restarts UpdateSongItem whenever a different row object arrives and
/// syncs the checked state with the control's mTempSong. UpdateSongItem fills the labels and
/// difficulty markers and loads the icon atlas asynchronously. It keeps the row in m_musicInfo so
/// ReleaseAtlas can free that atlas on the next update or on disable. While enabled, the cell
/// listens for a Messenger event and attaches a guide arrow when its ID is the current guide song.
/// </summary>
public class MusicChooseUI_SongItem : MonoBehaviour
{
    #region 公开变量

    [SerializeField]
    private UISprite m_MusicIcon;                   // 歌曲图标
    [SerializeField]
    private UISprite m_MusicState;                  // 歌曲类型
    [SerializeField]
    private UILabel m_MusicName;                    // 歌曲名称

    [SerializeField]
    private GameObject m_LevelEasy;                 // 简单级别 - 绿色
    [SerializeField]
    private GameObject m_LevelNormal;               // 中等级别 - 蓝色
    [SerializeField]
    private GameObject m_LevelHard;                 // 困难级别 - 粉色

    [SerializeField]
    private UILabel m_MusicBPM;                     // 显示BPM - 使用Label
    [SerializeField]
    private UILabel m_MusicStarEasy;                // 星星级别 - 简单
    [SerializeField]
    private UILabel m_MusicStarNormal;              // 星星级别 - 中等
    [SerializeField]
    private UILabel m_MusicStarHard;                // 星星级别 - 困难

    [SerializeField]
    private UICheckboxExtern m_MusicCheck;          // 歌曲是否选中
    [SerializeField]
    private UIButtonMessage m_MusicButton;          // 选中歌曲消息展示

    [SerializeField]
    private UIDragPanelContents m_DragContent;      // 子物体点击
    [SerializeField]
    private UIAtlas m_DefaultAtlas;                 // 查询不到歌曲使用的默认Atlas

    [SerializeField]
    private GameObject m_NoneRes;                   // 缺少歌曲资源的状态

    [SerializeField]
    private Transform m_NewGuideShowDock;           // 新手引导 歌曲item特效挂点
    [SerializeField]
    private Transform m_NewGuideShowTL;             // 新手引导 歌曲item特效屏幕左上点
    [SerializeField]
    private Transform m_NewGuideShowBR;             // 新手引导 歌曲item特效屏幕右下点
    [SerializeField]
    private ControlParticleShow m_ItemShow;         // 特效

    #endregion

    #region 私有变量

    private MusicChooseUI_Control m_Control = null; // 选择按钮控制脚本
    private int mID;                                // 歌曲ID
    private int mBPM;                               // BPM音乐速度（数值）
    private string mSong;                           // 歌曲名称
    private string mSinger;                         // 歌手名称
    private string mDuration;                       // 歌曲时间
    private SongLevel mLevel;                       // 歌曲难度
    private SongStar mStar;                         // 歌曲星星

    /// <summary>
    /// The row whose atlas was requested. Non-null means there is an atlas reference for
    /// ReleaseAtlas to free.
    /// </summary>
    private MusicShowInfo m_musicInfo;
    /// <summary>
    /// Radio-group root taken from attachData[2] and reapplied to the checkbox on each update.
    /// </summary>
    private Transform m_SongItemRoot;

    #endregion

    #region 公共属性

    public int ID
    {
        get
        {
            return mID;
        }
    }
    public string Song
    {
        get
        {
            return mSong;
        }
    }
    public string Singer
    {
        get
        {
            return mSinger;
        }
    }
    public string Duration
    {
        get
        {
            return mDuration;
        }
    }
    public int BPM
    {
        get
        {
            return mBPM;
        }
    }
    public SongLevel Level
    {
        get 
        {
            return mLevel;
        }
    }
    public SongStar Star
    {
        get 
        {
            return mStar;
        }
    }

    #endregion

    #region 公共函数

    /// <summary>
    /// Started and stopped by name in OnCellShow, so a newer row can cancel a load still in
    /// progress.
    /// </summary>
    public IEnumerator UpdateSongItem(MusicShowInfo info)
    {
        mSong = info.musicName;
        mID = info.musicID;
        mBPM = info.musicBpm;
        mSinger = info.musicSinger;
        mLevel = info.musicLevel;
        mStar = info.musicStar;

        // Frees the previous row's atlas and shows the default icon until the new atlas arrives.
        // It reads m_musicInfo, not the fields just assigned.
        ReleaseAtlas();

        // For example, 215 seconds gives 3 and 35, formatted as "03:35".
        int min = info.musicDuration / 60;
        int sec = info.musicDuration % 60;
        mDuration = string.Format("{0:D2}:{1:D2}", min, sec);

        // 更新歌曲名称
        m_MusicName.text = info.musicName;

        // 更新歌曲难度细节
        if (info.musicLevel == SongLevel.Easy)
        {
            m_LevelEasy.SetActive(true);
            m_LevelNormal.SetActive(false);
            m_LevelHard.SetActive(false);
            m_MusicStarEasy.text = ((byte)info.musicStar).ToString();

            // 更新BPM - 对应渐变颜色
            m_MusicBPM.effectColor = new Color(0.7176471f, 0.9607843f, 0.4588235f, 1.0f);
            m_MusicBPM.color = new Color(0.1647059f, 0.2901961f, 0.0117647f, 1.0f);
        }
        else if (info.musicLevel == SongLevel.Normal)
        {
            m_LevelEasy.SetActive(false);
            m_LevelNormal.SetActive(true);
            m_LevelHard.SetActive(false);
            m_MusicStarNormal.text = ((byte)info.musicStar).ToString();

            // 更新BPM - 对应渐变颜色
            m_MusicBPM.effectColor = new Color(0.654902f, 0.7568628f, 1.0f, 1.0f);
            m_MusicBPM.color = new Color(0.0f, 0.1215686f, 0.2078431f, 1.0f);
        }
        else if (info.musicLevel == SongLevel.Hard)
        {
            m_LevelEasy.SetActive(false);
            m_LevelNormal.SetActive(false);
            m_LevelHard.SetActive(true);
            m_MusicStarHard.text = ((byte)info.musicStar).ToString();

            // 更新BPM - 对应渐变颜色
            m_MusicBPM.effectColor = new Color(1.0f, 0.7372549f, 0.8196079f, 1.0f);
            m_MusicBPM.color = new Color(0.2901961f, 0.0117647f, 0.0117647f, 1.0f);
        }

        // 有BPM数据时才更新显示
        if (info.musicBpm > 0)
        {
            m_MusicBPM.text = info.musicBpm.ToString();
        }

        // 异步获取Atlas
        IEnumerator itor = UIAtlasLoader.LoadUIAtlasAsync(info.musicAtlas);
        // Set before the wait, so stopping or disabling the cell mid-load still lets ReleaseAtlas
        // free this atlas.
        m_musicInfo = info;
        // Steps the loader's enumerator once per frame until it finishes.
        while (itor.MoveNext())
        {
            yield return null;
        }

        UIAtlas musicAtlas = UIAtlasLoader.GetUIAtlas(info.musicAtlas);
        // A missing atlas falls back to the default icon and writes a log line.
        if (musicAtlas != null)
        {
            m_MusicIcon.atlas = musicAtlas;
            m_MusicIcon.spriteName = info.musicIcon;
            Vector3 spriteScale = GlobalFunc.SpriteScale(m_MusicIcon.atlas, m_MusicIcon.spriteName);
            m_MusicIcon.gameObject.transform.localScale = spriteScale;
        }
        else
        {
            SetToDefaultSongIcon();
            Debug.Log("Atlas: " + info.musicAtlas + " not exist");
        }

        // 处理歌曲资源下载问题
        CMusicInfo musicInfo = CMusicInfoManager.MusicDataMgr.GetMusicByID((ushort)info.musicID);
        bool needDownRes = false;
        // 体验版中不是新歌的歌曲需要下载资源 正式版本都默认是已经下载过的
        if (musicInfo != null && info.musicID > 0 
            && GlobalValue.s_PackageType == Package_Type.New && !musicInfo.m_bIsNew)
        {
            needDownRes = true;
        }
        m_NoneRes.SetActive(needDownRes);

        // 处理新歌、热歌表现问题
        CMusicBoard boardInfo = CMusicInfoManager.MusicDataMgr.GetMusicBoard((ushort)info.musicID);
        // New and Hot show the matching badge. A song without a board hides the badge.
        if (boardInfo != null)
        {
            if (boardInfo.Board == SongBoard.New)
            {
                m_MusicState.gameObject.SetActive(true);
                m_MusicState.spriteName = "new";
            }
            else if (boardInfo.Board == SongBoard.Hot)
            {
                m_MusicState.gameObject.SetActive(true);
                m_MusicState.spriteName = "hot";
            }
        }
        else
        {
            m_MusicState.gameObject.SetActive(false);
        }

        // 重置单选根节点
        m_MusicCheck.radioButtonRoot = m_SongItemRoot;
    }

    /// <summary>
    /// Subscribed on enable and removed on disable, so hidden pooled cells do not react to the
    /// event.
    /// </summary>
    void OnEnable()
    {
        Messenger.AddListener("NewGuide_ShowGuideArrow_OnModeChange", ShowNewGuideArrow);
    }

    void OnDisable()
    {
        // Disabling frees the atlas reference, so a hidden cell holds none.
        ReleaseAtlas();

        Messenger.RemoveListener("NewGuide_ShowGuideArrow_OnModeChange", ShowNewGuideArrow);
    }

    // 绘制item显示时被调用 从PoolUsable中弹出的时候 调用
    private void OnCellCreate(List<object> attachData)
    {
        // Casts depend on the attach order set in MusicChooseUI_SongGrid.Start: control, panel,
        // then Transform.
        m_Control = (MusicChooseUI_Control)attachData[0];                   // 这个数据是Control
        m_MusicButton.target = m_Control.gameObject;

        UIDraggablePanel draggablePanel = (UIDraggablePanel)attachData[1];
        m_DragContent.draggablePanel = draggablePanel;

        m_SongItemRoot = (Transform)attachData[2];

        // The effect component is optional; when present it is pointed at the guide dock object.
        if (m_ItemShow != null)
        {
            // 记录新手引导控件特效
            m_ItemShow.SetVipParticle(m_NewGuideShowDock.gameObject);
        }
    }

    // 放入PoolUsable中时 调用
    private void OnCellAdd()
    {
        // Reapplies the font each time the cell is put into the pool.
        GlobalFunc.SetFont(gameObject);
    }

    private void OnCellShow(object refreshData)
    {
        MusicShowInfo info = (MusicShowInfo)refreshData;
        if (info != null)
        {
            // Compared by reference: passing the same row object again skips reloading, while a
            // different object with the same ID reloads.
            if (m_musicInfo != info)
            {
                StopCoroutine("UpdateSongItem");
                StartCoroutine("UpdateSongItem", info);
            }
            // 如果曲池选中项 就是该ID 则标记为选中
            if (m_Control.mTempSong == info.musicID)
            {
                m_MusicCheck.CheckedInstantly = true;
            }
            else
            {
                // The radio root is cleared only for this assignment, so unchecking acts on this
                // checkbox alone. The root is restored afterwards.
                Transform root = m_MusicCheck.radioButtonRoot;
                m_MusicCheck.radioButtonRoot = null;
                m_MusicCheck.CheckedInstantly = false;
                m_MusicCheck.radioButtonRoot = root;
            }
        }
    }

    private void ReleaseAtlas()
    {
        // Does nothing when no atlas is held, so repeated calls are harmless. The default icon is
        // shown before the release.
        if (m_musicInfo != null)
        {
            SetToDefaultSongIcon();
            UIAtlasLoader.ReleaseUIAtlas(m_musicInfo.musicAtlas);
            m_musicInfo = null;
        }
    }

    private void SetToDefaultSongIcon()
    {
        m_MusicIcon.atlas = m_DefaultAtlas;
        m_MusicIcon.spriteName = "wenhao";
        m_MusicIcon.transform.localScale = GlobalFunc.SpriteScale(m_DefaultAtlas, m_MusicIcon.spriteName);
    }

    // 刷新特效
    private void ShowNewGuideArrow()
    {
        // The arrow attaches only during the Audition or Dance guide steps, while the quest is not
        // Over, and only on the cell whose ID matches the guide parameter.
        if (NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideAudition || NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideDance)
        {
            // 刷新特效
            if (NewGuideData.m_GuideQuestState < NewGuideQuestState.Over && NewGuideData.m_GuideQuestParam == mID)
            {
                // When blocking, the TL and BR points are converted to screen coordinates with the
                // control's camera and passed along with the dock.
                if (NewGuideData.m_GuideBlocking)
                {
                    Vector3 TL = m_Control.MainCamera.WorldToScreenPoint(m_NewGuideShowTL.position);
                    Vector3 BR = m_Control.MainCamera.WorldToScreenPoint(m_NewGuideShowBR.position);
                    GuideArrowControl.AttachGuideArrow(m_NewGuideShowDock,
                        GuideArrowDir.T2B, TL, BR);
                }
                else
                {
                    GuideArrowControl.AttachGuideArrow(m_NewGuideShowDock,
                        GuideArrowDir.T2B);
                }
            }
        }
    }

    #endregion
}

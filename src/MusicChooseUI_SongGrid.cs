/*
 * Fills a UIDraggableGrid with MusicShowInfo rows for one mode and level, then scrolls so the
 * selected row is visible near the dock. BuildSongList puts a random-song entry first, then songs
 * grouped by board from index 2 down to 0, and leaves out guide songs. With the All package every
 * song follows in board-and-name order; otherwise new songs come in that order, then the rest by
 * ID. ResetSongList rebuilds only when its mode, level or song key changes, but always reloads the
 * grid and picks the selected row. Start must run first, since it attaches the cell data and sets
 * the scroll mask.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Music;
using PrideLor.Client.Logic.NewGuide;

public class MusicChooseUI_SongGrid : MonoBehaviour
{
    #region 公共变量

    /// <summary>
    /// Passed to the grid's InitOffset in Start.
    /// </summary>
    [SerializeField]
    private Vector3 m_Shifting = Vector3.zero;                  // 整体位移
    [SerializeField]
    private MusicChooseUI_Control m_Control = null;             // 按钮控制脚本
    [SerializeField]
    private UIDraggablePanel m_DragPanel = null;                // 歌曲池绑定的Panel脚本
    [SerializeField]
    private UIDraggableGrid m_SongGrid = null;                  // 歌曲池绑定的Grid脚本
    [SerializeField]
    private Transform m_Dock = null;                            // 屏幕停靠点

    #endregion

    #region 私有变量

    // 条件标识
    private SongMode mSongMode;                                 // 舞曲模式
    private SongLevel mSongLevel;                               // 舞曲难度
    /// <summary>
    /// Together with mSongMode and mSongLevel, this forms the key ResetSongList compares to decide
    /// whether to rebuild m_showList.
    /// </summary>
    private int mSongId = 0;                                    // 舞曲id：默认

    #endregion

    #region 数据声明

    private List<MusicShowInfo> m_showList = new List<MusicShowInfo>();
    /// <summary>
    /// Per-axis mask for scroll moves: 1 where the panel drags and 0 where it does not.
    /// </summary>
    private Vector3 mScale = Vector3.zero;

    #endregion

    #region 公共函数

    void Start()
    {
        // The attach order matters: MusicChooseUI_SongItem.OnCellCreate reads attachData[0], [1]
        // and [2] as the control, the draggable panel and a Transform. Reordering these calls
        // breaks those casts.
        m_SongGrid.InitOffset(m_Shifting);
        m_SongGrid.AttachData(m_Control);
        m_SongGrid.AttachData(m_DragPanel);
        m_SongGrid.AttachData(transform);
        // For example, a panel scale of (0, 1, 0) gives a mask of (0, 1, 0), so the scroll in
        // ResetSongList moves only vertically.
        mScale.x = Mathf.Approximately(m_DragPanel.scale.x, 0.0f) ? 0.0f : 1.0f;
        mScale.y = Mathf.Approximately(m_DragPanel.scale.y, 0.0f) ? 0.0f : 1.0f;
    }

    // 显示当前歌曲集
    private void BuildSongList(int song, SongMode mode, SongLevel level)
    {
        // The list is rebuilt from scratch each time, so index 0 is always the random entry added
        // next.
        m_showList.Clear();

        // 随机歌曲
        AddSongItem(0, SystemTipsMgr.GetSysTip("Room_Random"), string.Empty, 0, 0, level, SongStar.None, "song0002", "fristUI_choice_gequ");

        // 排序算法
        List<CMusicEX> MusicShowList = new List<CMusicEX>();
        // Fills MusicShowList through the ref parameter with the entries for this mode and level.
        CMusicInfoManager.MusicDataMgr.GetMusicExList((byte)mode, (byte)level, ref MusicShowList);

        // Three buckets indexed by the board value. Songs without a board go to bucket 0, so board
        // values must fall in 0 to 2.
        SortedDictionary<string, CMusicEX>[] boardSortedLists = new SortedDictionary<string, CMusicEX>[3];
        for (int sort = 0; sort < 3; sort++)
        {
            boardSortedLists[sort] = new SortedDictionary<string, CMusicEX>();
        }

        for (int i = 0; i < MusicShowList.Count; i++)
        {
            CMusicInfo musicInfo = CMusicInfoManager.MusicDataMgr.GetMusicByID(MusicShowList[i].m_nMusicID);
            if (musicInfo == null)
            {
                continue;
            }

            CMusicBoard board = CMusicInfoManager.MusicDataMgr.GetMusicBoard(MusicShowList[i].m_nMusicID);
            if (board != null)
            {
                // The buckets are keyed by song name, so songs come out in name order within a
                // board. SortedDictionary.Add throws if the same name appears twice in one bucket.
                boardSortedLists[(int)board.Board].Add(musicInfo.m_strMusicName, MusicShowList[i]);
            }
            else
            {
                boardSortedLists[0].Add(musicInfo.m_strMusicName, MusicShowList[i]);
            }
        }

        if (GlobalValue.s_PackageType == Package_Type.All)
        {
            // Buckets are visited from 2 down to 0, so higher board indexes are listed first.
            for (int sort = 2; sort >= 0; sort--)
            {
                foreach (var dic in boardSortedLists[sort])
                {
                    // Guide songs for this mode are never listed; every pass below skips them the
                    // same way.
                    if (CMusicInfoManager.MusicDataMgr.CheckIsGuideMusic((byte)mode, dic.Value.m_nMusicID))
                    {
                        continue;
                    }
                    CMusicInfo musicInfo = CMusicInfoManager.MusicDataMgr.GetMusicByID(dic.Value.m_nMusicID);
                    if (musicInfo != null)
                    {
                        AddSongItem(musicInfo.m_nMusicID, musicInfo.m_strMusicName, musicInfo.m_strSingerName, musicInfo.m_nTime, musicInfo.m_nBpm, level, (SongStar)dic.Value.m_nStar, musicInfo.m_strIcon, musicInfo.m_strAtlas);
                    }
                }
            }
        }
        else
        {
            // First pass: only songs flagged m_bIsNew, in board-then-name order.
            for (int sort = 2; sort >= 0; sort--)
            {
                foreach (var dic in boardSortedLists[sort])
                {
                    if (CMusicInfoManager.MusicDataMgr.CheckIsGuideMusic((byte)mode, dic.Value.m_nMusicID))
                    {
                        continue;
                    }
                    CMusicInfo musicInfo = CMusicInfoManager.MusicDataMgr.GetMusicByID(dic.Value.m_nMusicID);
                    if (musicInfo == null)
                    {
                        continue;
                    }
                    if (musicInfo.m_bIsNew)
                    {
                        AddSongItem(musicInfo.m_nMusicID, musicInfo.m_strMusicName, musicInfo.m_strSingerName, musicInfo.m_nTime, musicInfo.m_nBpm, level, (SongStar)dic.Value.m_nStar, musicInfo.m_strIcon, musicInfo.m_strAtlas);
                    }
                }
            }
            
            // Second pass: collects the remaining songs and re-sorts them by music ID, ignoring
            // board and name order. For example, IDs 12, 3 and 7 are listed as 3, 7, 12.
            List<CMusicEX> MusicMoreList = new List<CMusicEX>();
            for (int sort = 2; sort >= 0; sort--)
            {
                foreach (var dic in boardSortedLists[sort])
                {
                    if (CMusicInfoManager.MusicDataMgr.CheckIsGuideMusic((byte)mode, dic.Value.m_nMusicID))
                    {
                        continue;
                    }
                    CMusicInfo musicInfo = CMusicInfoManager.MusicDataMgr.GetMusicByID(dic.Value.m_nMusicID);
                    if(musicInfo == null)
                    {
                        continue;
                    }
                    if (!musicInfo.m_bIsNew)
                    {
                        MusicMoreList.Add(dic.Value);
                    }
                }
            }
            MusicMoreList.Sort((a, b) =>
            {
                return a.m_nMusicID.CompareTo(b.m_nMusicID);
            });
            for (int i = 0; i < MusicMoreList.Count; i++)
            {
                CMusicInfo musicInfo = CMusicInfoManager.MusicDataMgr.GetMusicByID(MusicMoreList[i].m_nMusicID);
                AddSongItem(musicInfo.m_nMusicID, musicInfo.m_strMusicName, musicInfo.m_strSingerName, musicInfo.m_nTime, musicInfo.m_nBpm, level, (SongStar)MusicMoreList[i].m_nStar, musicInfo.m_strIcon, musicInfo.m_strAtlas);
            }
        }
    }

    // 添加歌曲
    private void AddSongItem(int musicID, string musicName, string singer, int duration, int bpm, SongLevel level, SongStar star, string icon, string atlas)
    {
        MusicShowInfo info = new MusicShowInfo();
        info.musicID = musicID;
        info.musicName = musicName;
        info.musicSinger = singer;
        info.musicDuration = duration;
        info.musicBpm = bpm;
        info.musicLevel = level;
        info.musicStar = star;
        info.musicIcon = icon;
        info.musicAtlas = atlas;
        m_showList.Add(info);
    }

    // 计算歌曲位置
    private Vector3 CalcuSongPos(int index)
    {
        Vector3 songPos = Vector3.zero;

        // Turns a list index into a grid cell. With MaxPerLine 3, index 7 gives yCount 1 and
        // xCount 2. Horizontal mode places it at (2·CellWidth, −1·CellHeight); vertical mode
        // places it at (1·CellWidth, −2·CellHeight). CellOffset is then added.
        int yCount = index % m_SongGrid.MaxPerLine;
        int xCount = index / m_SongGrid.MaxPerLine;
        if (m_SongGrid.GridMode == UIDraggableGrid.DragMode.Horizontal)
        {
            songPos = new Vector3(xCount * m_SongGrid.CellWidth, -yCount * m_SongGrid.CellHeight, 0);
        }
        else
        {
            songPos = new Vector3(yCount * m_SongGrid.CellWidth, -xCount * m_SongGrid.CellHeight, 0);
        }

        songPos += m_SongGrid.CellOffset;

        return songPos;
    }

    // 列表重置
    public void ResetSongList(int song, SongMode mode, SongLevel level)
    {
        // The list is rebuilt only on a key change, but the grid data below is cleared and
        // re-added on every call.
        if (mSongMode != mode || mSongLevel != level || mSongId != song)
        {
            BuildSongList(song, mode, level);
        }

        m_SongGrid.ClearData();
        int selectIndex = -1;

        // 用来记录新手引导中需要默认情况下出歌曲
        ushort guideSong = 0;
        // 更新选中的歌曲 - 如果歌曲在新手引导需要的歌曲中，强制更新
        // 如果不是房主 或者 不是处于新手歌曲的选择阶段 就不需要处理
        if (NewGuideData.m_GuideQuestState < NewGuideQuestState.Over && RoomData.IsHost)
        {
            if (NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideAudition)
            {
                if (NewGuideData.m_GuideQuestParam != 0 && mode == SongMode.Audition)
                {
                    CMusicInfo tMusicInfo = CMusicInfoManager.MusicDataMgr.GetMusicByID(NewGuideData.m_GuideQuestParam);
                    if (tMusicInfo != null)
                    {
                        guideSong = NewGuideData.m_GuideQuestParam;
                    }
                }
            }
            else if (NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideDance)
            {
                if (NewGuideData.m_GuideQuestParam != 0)
                {
                    CMusicInfo tMusicInfo = CMusicInfoManager.MusicDataMgr.GetMusicByID(NewGuideData.m_GuideQuestParam);
                    if (tMusicInfo != null)
                    {
                        guideSong = NewGuideData.m_GuideQuestParam;
                    }
                }
            }
        }
        // Every row is added to the grid. If the chosen ID appears more than once, the last match
        // wins. A requested song of 0 matches the random entry at index 0.
        for (int i = 0; i < m_showList.Count; i++)
        {
            m_SongGrid.AddData(m_showList[i]);

            if (guideSong != 0)
            {
                if (m_showList[i].musicID == guideSong)
                {
                    selectIndex = i;
                }
            }
            else
            {
                if (m_showList[i].musicID == song)
                {
                    selectIndex = i;
                }
            }
        }

        // When nothing matches, the random entry is selected. The control's temporary selection
        // and the cached song ID are both set to 0.
        if(selectIndex == -1)
        {
            selectIndex = 0;
            m_Control.mTempSong = 0;
            song = m_Control.mTempSong;
        }

        mSongMode = mode;
        mSongLevel = level;
        mSongId = song;

        // After the fallback above, selectIndex is never -1, so this branch always runs.
        if (selectIndex >= 0)
        {
            // The cell's position goes from grid-local to world space to panel-local space,
            // matching the space of the dock point below.
            Vector3 songPos = CalcuSongPos(selectIndex);                                // 子对象局部坐标
            Vector3 songWPos = m_SongGrid.transform.TransformPoint(songPos);            // 世界坐标
            Vector3 songLPos = m_DragPanel.transform.InverseTransformPoint(songWPos);   // 曲池局部坐标
            Vector3 destLPos = m_DragPanel.transform.InverseTransformPoint(m_Dock.position);

            // Scrolls only when the song lies outside a band that starts at the dock's y minus
            // CellOffset.y and spans the clip height. For example, with dest y=100,
            // CellOffset.y=10 and clip height 400, the band runs from −310 to 90. A song at 120 or
            // −350 scrolls; a song at 0 does not.
            if (songLPos.y > (destLPos.y - m_SongGrid.CellOffset.y) || songLPos.y < (destLPos.y - m_SongGrid.CellOffset.y - m_DragPanel.panel.clipRange.w))
            {
                Vector3 dist = destLPos - songLPos;
                // The mask zeroes any move along an axis the panel does not drag on.
                dist.Scale(this.mScale);
                m_DragPanel.MoveRelative(dist, true);
            }

            m_SongGrid.RefreshGrid();
        }
    }

    #endregion
}

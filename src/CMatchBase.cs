using System.Collections;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Scene;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network.Music;
using PrideLor.Client.Network.Room;

/// <summary>
/// The window of one dance match. It loads the stage the server sent and the song, tells the mode
/// to prepare (OnMatchPrepare), starts with the room (OnMatchBegin), and runs the mode's timeline:
/// each event is sent by name to the match and its parts when the song's clock reaches it.
/// </summary>
public abstract class CMatchBase : UIWnd
{
    private static CMatchBase s_Current = null;

    [SerializeField]
    private AudioClip m_WinClip = null;
    [SerializeField]
    private AudioClip m_LoseClip = null;
    // "结算中": shown while the server settles the marks.
    [SerializeField]
    private GameObject m_SettleDown = null;

    private CTimeLineQueue m_TimeLine = new CTimeLineQueue();
    private AudioSource m_Audio = null;
    private MusicLoader m_MusicLoader = null;

    private bool m_bPrepared = false;
    private bool m_bStart = false;
    private bool m_bAdjustTime = false;
    private float m_fCurrentTime = 0f;
    private float m_fDeltaTime = 0f;

    /// <summary>
    /// The match being played; RoomData.RoomStart starts it.
    /// </summary>
    public static CMatchBase Current
    {
        get { return s_Current; }
    }

    public abstract CMatchStageInfo StageInfo { get; }

    public bool IsStart
    {
        get { return m_bStart; }
    }

    /// <summary>
    /// Seconds of the song since the match began.
    /// </summary>
    public float CurrentTime
    {
        get { return m_fCurrentTime; }
    }

    public float DeltaTime
    {
        get { return m_fDeltaTime; }
    }

    /// <summary>
    /// Easy songs show the tap hints.
    /// </summary>
    public bool HasGuide
    {
        get { return RoomData.ChoosedSongLevel == SongLevel.Easy; }
    }

    public AudioClip WinClip
    {
        get { return m_WinClip; }
    }

    public AudioClip LoseClip
    {
        get { return m_LoseClip; }
    }

    /// <summary>
    /// What UIMgr.LoadMatch does: the stage scene of the room's song, its dancers placed, then the
    /// match window of the song's mode with the stage file.
    /// </summary>
    public static IEnumerator LoadMatch(byte[] stageInfo)
    {
        string sceneName = "Stage";
        CSceneInfo sceneInfo = SceneDataMgr.GetSceneByID(RoomData.PlayScene);
        if (sceneInfo != null && !string.IsNullOrEmpty(sceneInfo.m_strSceneName))
        {
            sceneName = sceneInfo.m_strSceneName;
        }

        IEnumerator itor = SceneLoader.LoadStageScene(sceneName);
        while (itor.MoveNext())
        {
            yield return null;
        }

        if (CSceneBehaviour.Current != null)
        {
            StageScene stage = CSceneBehaviour.Current.gameObject.AddComponent<StageScene>();
            stage.gameObject.SendMessage("PlayerEnterScene", true);
        }

        itor = UIMgr.ShowUIAsync(GetMatchUIFlag(RoomData.PlaySongMode), stageInfo);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    public static UIFlag GetMatchUIFlag(SongMode mode)
    {
        switch (mode)
        {
            case SongMode.Taiko: return UIFlag.UI_TaiGu;
            case SongMode.Osu: return UIFlag.UI_Osu;
            case SongMode.Rhythm: return UIFlag.UI_Rhythm;
            case SongMode.HeartBeat: return UIFlag.UI_HeartBeat;
            case SongMode.Audition: return UIFlag.UI_Audition;
            case SongMode.Rainbow: return UIFlag.UI_Rainbow;
            case SongMode.SuperOsu: return UIFlag.UI_SuperOsu;
            default: return UIFlag.UI_Tranditional;
        }
    }

    public override void OnAwake()
    {
        base.OnAwake();

        m_Audio = gameObject.AddComponent<AudioSource>();
        m_Audio.hideFlags = HideFlags.HideAndDontSave;
        m_Audio.playOnAwake = false;
    }

    public override void OnShowWnd(WndData wndData)
    {
        base.OnShowWnd(wndData);

        byte[] stageInfo = (wndData != null) ? wndData.ExData as byte[] : null;
        if (stageInfo != null && !m_bPrepared)
        {
            PrepareMatch(stageInfo);
        }
    }

    public override void OnDestroyWnd()
    {
        ClearMusic();
        if (s_Current == this)
        {
            s_Current = null;
        }
        base.OnDestroyWnd();
    }

    /// <summary>
    /// Reads the stage, lets the mode lay out its timeline, and loads the song; the server starts
    /// the room once every dancer has loaded.
    /// </summary>
    public void PrepareMatch(byte[] stageInfo)
    {
        m_bPrepared = true;
        s_Current = this;

        StageInfo.LoadStageInfo(stageInfo);

        bool isDancer = (RoomData.SelfRoomType == RoleRoomType.Dancer);
        gameObject.BroadcastMessage("OnMatchPrepare", isDancer, SendMessageOptions.DontRequireReceiver);

        StartCoroutine(LoadMusic());
    }

    private IEnumerator LoadMusic()
    {
        CMusicInfo musicInfo = CMusicInfoManager.MusicDataMgr.GetMusicByID((ushort)RoomData.PlayMusic);
        if (musicInfo != null)
        {
            m_MusicLoader = new MusicLoader(musicInfo.m_strMusicSource);
            IEnumerator itor = m_MusicLoader.LoadMusic(false);
            while (itor.MoveNext())
            {
                yield return null;
            }
            if (m_MusicLoader != null && m_MusicLoader.audioClip != null)
            {
                m_Audio.clip = m_MusicLoader.audioClip;
            }
        }

        GameMsg_C2S_LoadingStartRoomProgress progress = new GameMsg_C2S_LoadingStartRoomProgress();
        progress.m_nRate = 100;
        MainLogic.SendMsg(progress);
    }

    /// <summary>
    /// The room has started: the song plays and the timeline runs from its start.
    /// </summary>
    public void StartMatch()
    {
        if (m_bStart)
        {
            return;
        }
        m_fCurrentTime = 0f;
        m_fDeltaTime = 0f;
        m_bStart = true;
        if (m_Audio != null && m_Audio.clip != null)
        {
            m_Audio.Play();
        }
        gameObject.BroadcastMessage("OnMatchBegin", SendMessageOptions.DontRequireReceiver);
    }

    void Update()
    {
        OnUpdate();
    }

    /// <summary>
    /// Advances the song's clock and sends every event that is due.
    /// </summary>
    public virtual void OnUpdate()
    {
        if (!m_bStart)
        {
            return;
        }

        m_fDeltaTime = Time.deltaTime;
        m_fCurrentTime += m_fDeltaTime;
        if (m_bAdjustTime)
        {
            m_bAdjustTime = false;
            if (m_Audio != null && m_Audio.isPlaying)
            {
                m_fCurrentTime = m_Audio.time;
            }
        }

        while (m_bStart && m_TimeLine.NextEventTime >= 0f && m_TimeLine.NextEventTime <= m_fCurrentTime)
        {
            TimeLineElement tle = m_TimeLine.Dequeue();
            gameObject.BroadcastMessage(tle.m_functionName, tle, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// The clock follows the song again on the next frame.
    /// </summary>
    public void AdjustTimeFromAudioSourceTimeNextFrame()
    {
        m_bAdjustTime = true;
    }

    public virtual void SetShowResultDelayTime(float delayTime)
    {
    }

    protected void AddEvent(TimeLineElement tle)
    {
        // The timeline cannot hold a time before the song's start; such an event is due at once.
        if (tle.m_Time < 0f)
        {
            tle.m_Time = 0f;
        }
        m_TimeLine.Enqueue(tle);
    }

    private void AddSimpleEvent(string functionName, float fTime)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = functionName;
        tle.m_Time = fTime;
        AddEvent(tle);
    }

    protected void AddCountDown(float fTime, MatchCountDown countDown)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnStartCountDown";
        tle.m_Time = fTime;
        tle.pushParam(countDown);
        AddEvent(tle);
    }

    protected void AddPrepareDance(float fTime)
    {
        AddSimpleEvent("OnPrepareDance", fTime);
    }

    protected void AddStartDance(float fTime)
    {
        AddSimpleEvent("OnStartDance", fTime);
    }

    protected void AddMatchEnd(float fTime)
    {
        AddSimpleEvent("OnMatchEnd", fTime);
    }

    protected void AddRoundOver(float fTime)
    {
        AddSimpleEvent("OnRoundOver", fTime);
    }

    protected void AddShowTimeBegin(float fTime)
    {
        AddSimpleEvent("OnShowTimeBegin", fTime);
    }

    protected void AddShowTimeEnd(float fTime)
    {
        AddSimpleEvent("OnShowTimeEnd", fTime);
    }

    protected void AddAdjustTime(float fTime)
    {
        AddSimpleEvent("OnAdjustTime", fTime);
    }

    private void OnAdjustTime(TimeLineElement tle)
    {
        AdjustTimeFromAudioSourceTimeNextFrame();
    }

    /// <summary>
    /// The dancers take up the dance at fDanceTime, at the song's speed.
    /// </summary>
    protected void OnQueueState(float fDanceTime, float fSpeed)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnPlayAnimation";
        tle.m_Time = fDanceTime;
        tle.pushParam(fSpeed);
        AddEvent(tle);
    }

    /// <summary>
    /// Stops the song and the timeline.
    /// </summary>
    protected void ClearMusic()
    {
        m_bStart = false;
        m_TimeLine.ClearAll();
        if (m_Audio != null)
        {
            m_Audio.Stop();
            m_Audio.clip = null;
        }
        if (m_MusicLoader != null)
        {
            m_MusicLoader.Realease();
            m_MusicLoader = null;
        }
    }

    protected void ShowSettleDown(bool bShow = true)
    {
        if (m_SettleDown != null)
        {
            m_SettleDown.SetActive(bShow);
        }
    }

    /// <summary>
    /// The room was left during the match: back to the lobby with the reason.
    /// </summary>
    protected void BackToLobby()
    {
        BackToWorldData backToWorldData = new BackToWorldData();
        backToWorldData.m_strTips = RoomData.QuitTips();
        RoomData.DestroyRoom();
        MainGame.maingame.StartCoroutine(MainLogic.BackToWorld(UIFlag.UI_Lobby, backToWorldData));
    }

    /// <summary>
    /// An audience member leaves the match's room: each mode's quit button (m_btnQuitRoom, shown to the audience
    /// only) calls OnQuitRoom from its OnClick_QuitRoom. The match plays on to its end, then sees RoomData.HasQuit
    /// and goes back to the lobby.
    /// </summary>
    protected void OnQuitRoom()
    {
        GameMsg_C2S_QuitRoom quit = new GameMsg_C2S_QuitRoom();
        quit.m_nQuitTo = (byte)RoomQuitTo.Lobby;
        MainLogic.SendMsg(quit);
    }
}

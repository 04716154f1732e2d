/*
 * Plays a playlist of streamed music tracks through one persistent AudioSource and drives a small
 * NGUI player panel. A single instance registers itself in Awake and survives scene loads. The
 * static entry points forward to it and do nothing when no instance exists. Track changes go
 * through StartPlayRoutine, which restarts the PlayMusic coroutine; that coroutine releases the
 * previous clip, loads the new one through a MusicLoader, and plays it when the shared
 * MediaPlayerData.PlayMusic flag allows. Update then advances the progress bar by the change in
 * playback fraction each frame, detects the end of a clip to move to the next track, and scrolls
 * the title label across its clipped panel.
 */
using System.Collections;
using PrideLor.Client.Network.Music;
using UnityEngine;


/// <summary>
/// 媒体播放器
/// </summary>
public class MediaPlayerControl : MonoBehaviour
{
    #region Panel
    [SerializeField] private Transform totalProgress;
    [SerializeField] private Transform currentProgress;
    [SerializeField] private Transform progressPoint;
    [SerializeField] private UILabel musicName;
    [SerializeField] private UIImageButton btnPlay;
    [SerializeField] private UIImageButton btnPause;
    [SerializeField] private UIImageButton btnPrevious;
    [SerializeField] private UIImageButton btnNext;
    [SerializeField] private Transform playerPanel;
    #endregion
    #region Data
    [SerializeField] private Transform m_MediaParentTran;
    [SerializeField] private PlayMakerFSM m_PlayMakerFSM;

    /// <summary>
    /// Playback fraction (0 to 1) seen in the previous frame. Zero means the next playing frame
    /// moves the bar from its start by the whole current fraction.
    /// </summary>
    private float m_fDeltaRate = 0;
    /// <summary>
    /// Scaled width of the title text, set by ResetMusicNamePos.
    /// </summary>
    private float m_fLineWidth = 0;
    /// <summary>
    /// Distance the title still has to scroll left before it wraps back to the right edge of its
    /// panel.
    /// </summary>
    private float m_fDeltaWidth = 0;

	private AudioSource m_Audio = null;
    private MusicLoader m_MusicLoader = null;
    private PrideLor.Client.Network.Music.CMusicInfo m_CurPlayMusic = null;
    /// <summary>
    /// True once PlayMusic has started a track. ReleaseMusic and the pause button clear it, but the
    /// static Pause leaves it set, and Resume relies on that.
    /// </summary>
    private bool m_bIsPlay = false;

    //外部暂停过
    private static bool m_bHasPauseExternal = false;
    #endregion

    /// <summary>
    /// Layout values cached in Start and restored by the reset methods.
    /// </summary>
    private Vector3 musicNameLocPos = Vector3.zero;
    private Vector3 progressPointLocPos = Vector3.zero;
    private Vector3 progressBarLocPos = Vector3.zero;
    private Vector3 progressBarLocScale = Vector3.zero;
    /// <summary>
    /// Title scroll speed in local units per second.
    /// </summary>
    private float m_fSpeed = 20f;

    /// <summary>
    /// World position of the media parent at Awake, restored when the player is detached.
    /// </summary>
    private Vector3 mOriPosition = Vector3.zero;

    #region Mono
    void Awake()
    {
        s_MediaPlayer = this;
        DontDestroyOnLoad(gameObject);

        // Looping is off so a finished clip stops. Update can then see isPlaying go false with
        // time back at zero, which is how it moves to the next track.
        m_Audio = this.gameObject.AddComponent<AudioSource>();
        m_Audio.loop = false;
        MediaPlayerData.PlayMusic = true;

        GlobalFunc.SetFont(this.gameObject);
        mOriPosition = m_MediaParentTran.position;
    }


    void OnDestroy()
    {
        s_MediaPlayer = null;
        m_bHasPauseExternal = false;
    }

    void Start()
    {
        // The reset methods put the bar, knob and title back to these values, so they give the
        // intended layout only after Start has run.
        musicNameLocPos = this.musicName.transform.localPosition;
        progressPointLocPos = progressPoint.localPosition;
        progressBarLocPos = currentProgress.localPosition;
        progressBarLocScale = currentProgress.localScale;
    }

    void Update()
    {
        if (m_Audio.clip != null)
        {
            if (MediaPlayerData.PlayMusic)
            {
                if (m_Audio.isPlaying)
                {
                    float tRate = m_Audio.time / m_Audio.clip.length;
                    // Example: a 200 s clip at 50 s gives tRate 0.25. If the last frame stored
                    // 0.24, the bar advances by 0.01 of its full length, and 0.25 is stored for
                    // the next frame.
                    if (m_fDeltaRate == 0)
                    {
                        m_fDeltaRate = tRate;
                    }
                    else
                    {
                        m_fDeltaRate = tRate - m_fDeltaRate;
                    }
                    RefreshProgress(m_fDeltaRate);
                    m_fDeltaRate = tRate;
                }
                else
                {
                    // The check relies on time being back at 0 once a non-looping clip has
                    // stopped. A paused clip keeps its position, and pausing also turns PlayMusic
                    // off, so this branch is meant for the end of a track.
                    if (m_Audio.time == 0)
                    {
                        m_Audio.Stop();
                        ResetProgress();
                        PlayNext();
                    }
                }
            }

            // Marquee: scroll left at m_fSpeed until the remaining distance is used up.
            if (m_fDeltaWidth > 0)
            {
                float delta = m_fSpeed * Time.deltaTime;
                musicName.transform.localPosition = new Vector3(musicName.transform.localPosition.x - delta, musicName.transform.localPosition.y, musicName.transform.localPosition.z);
                m_fDeltaWidth = m_fDeltaWidth - delta;
            }
            else if (m_fLineWidth > 0)
            {
                // Then restart just past the right edge of the clip area and scroll the text width
                // plus the clip width. For example, text 150 and clip 100 gives 250 units, which
                // takes 12.5 s at 20 units/s.
                musicName.transform.localPosition = new Vector3(musicNameLocPos.x + musicName.panel.clipRange.z, musicNameLocPos.y, musicNameLocPos.z);
                m_fDeltaWidth = m_fLineWidth + musicName.panel.clipRange.z;
            }
        }
    }


    #endregion

    #region public Method

    //External
    public static void AttachMedia(Transform parentNode)
    {
        // Unity's bool check on the instance also treats a destroyed object as absent.
        if (s_MediaPlayer)
        {
            // Sets the panel FSM's isHide flag before docking the player at the given node. A
            // track is started only if none is playing.
            s_MediaPlayer.ResetFSMState();
            s_MediaPlayer.AttachToPlay(parentNode);
        }
    }

    public static void DettachMedia()
    {
        if (s_MediaPlayer)
        {
            s_MediaPlayer.DettachToStop();
        }
    }

    public static void StopMusic()
    {
        if (s_MediaPlayer)
        {
            s_MediaPlayer.ReleaseMusic();
        }
    }

    public static void StartMusic()
    {
        if (s_MediaPlayer)
        {
            s_MediaPlayer.PlayNext();
        }
    }

    public static void Pause()
    {
        if (s_MediaPlayer)
        {
            // Only a playing track is paused. The flag records that the pause came from outside,
            // so Resume can undo it, while a pause the user chose (which cleared m_bIsPlay) is
            // left alone.
            if (s_MediaPlayer.m_bIsPlay)
            {
                MediaPlayerData.PlayMusic = false;
                m_bHasPauseExternal = true;
                s_MediaPlayer.PauseMusic();
            }
        }
    }

    public static void Resume()
    {
        if (s_MediaPlayer)
        {
            if (s_MediaPlayer.m_bIsPlay)
            {
                if (m_bHasPauseExternal)
                {
                    MediaPlayerData.PlayMusic = true;
                    s_MediaPlayer.ResumeMusic();
                }
            }

            // The flag and PlayMusic are restored even when no track was playing, so one Resume
            // consumes an external pause.
            if (m_bHasPauseExternal)
            {
                MediaPlayerData.PlayMusic = true;
                m_bHasPauseExternal = false;
            }
        }
    }

    #endregion

    #region public static

    /// <summary>
    /// Singleton set in Awake and cleared in OnDestroy.
    /// </summary>
    private static MediaPlayerControl s_MediaPlayer = null;

    #endregion

    #region private Method

    private void AttachToPlay(Transform trans)
    {
        // Moves the whole player to the node's world position, and the panel is re-centred under
        // its parent.
        m_MediaParentTran.position = trans.position;
        playerPanel.localPosition = UnityEngine.Vector3.zero;

        if (!m_Audio.isPlaying)
        {
            PlayNext();
        }
    }

    private void ResetFSMState()
    {
        // Logs and leaves the FSM unchanged when the isHide variable is missing.
        HutongGames.PlayMaker.FsmBool bValue = m_PlayMakerFSM.FsmVariables.FindFsmBool("isHide");
        if (bValue != null)
        {
            bValue.Value = true;
        }
        else
        {
            Debug.Log("MediaPlayerControl,ResetFSMState,FindFsmBool Fail,check isHide");
        }
    }

    private void DettachToStop()
    {
        // Returns the player to its Awake position; the audio keeps playing.
        m_MediaParentTran.position = mOriPosition;
        playerPanel.localPosition = Vector3.zero;
    }

    private void RefreshProgress(float delta)
    {
        // The knob moves by delta times the full bar length, taken from totalProgress's y scale.
        // The filled bar grows in y scale by the same amount and its centre shifts by half of it,
        // so its start edge stays put.
        progressPoint.localPosition = new UnityEngine.Vector3(
            progressPoint.localPosition.x + delta * totalProgress.localScale.y,
            progressPoint.localPosition.y,
            progressPoint.localPosition.z);
        currentProgress.localPosition = new UnityEngine.Vector3(
            currentProgress.localPosition.x + delta * totalProgress.localScale.y / 2f,
            currentProgress.localPosition.y,
            currentProgress.localPosition.z);
        currentProgress.localScale = new UnityEngine.Vector3(
            currentProgress.localScale.x,
            currentProgress.localScale.y + delta * totalProgress.localScale.y,
            currentProgress.localScale.z);
    }
    private void ResetProgress()
    {
        // Zeroing the stored fraction makes the next playing frame measure from the bar's start.
        m_fDeltaRate = 0;
        progressPoint.localPosition = progressPointLocPos;
        currentProgress.localPosition = progressBarLocPos;
        currentProgress.localScale = progressBarLocScale;
    }

    private void ResetMusicNamePos()
    {
        musicName.transform.localPosition = musicNameLocPos;
        Vector2 size = musicName.relativeSize;
        // The scroll distance starts at the text width, so a new title first scrolls from its home
        // position until it has moved its own width.
        m_fLineWidth = size.x * musicName.transform.localScale.x;
        m_fDeltaWidth = m_fLineWidth;
    }

    #region Click

    /// <summary>
    /// 播放
    /// </summary>
    void OnClickPlay()
    {
        MediaPlayerData.PlayMusic = true;
        if (m_CurPlayMusic != null)
        {
            // For the same track, PlayMusic skips loading and only plays. This coroutine is not
            // started by name, so StartPlayRoutine's StopCoroutine does not stop it.
            StartCoroutine(this.PlayMusic(m_CurPlayMusic));
        }
        else
        {
            PlayNext();
        }
    }
    /// <summary>
    /// 暂停
    /// </summary>
    void OnClickPause()
    {
        MediaPlayerData.PlayMusic = false;
        // Clearing m_bIsPlay here keeps a later static Resume from restarting a track the user
        // paused.
        m_bIsPlay = false;
        this.PauseMusic();
    }
    /// <summary>
    /// 上一个
    /// </summary>
    private void OnClickPrevious()
    {
        MediaPlayerData.PlayMusic = true;
        this.PlayPrevious();
    }
    /// <summary>
    /// 下一个
    /// </summary>
    private void OnClickNext()
    {
        MediaPlayerData.PlayMusic = true;
        this.PlayNext();
    }

    #endregion

    #region Music

    /// <summary>
    /// Only used to drive SetState's button changes.
    /// </summary>
    private enum MediaState
    {
        Playing,
        Pausing,
        LoadingBegin,
        LoadingEnd,
    }

    IEnumerator PlayMusic(PrideLor.Client.Network.Music.CMusicInfo musicInfo)
    {
        // A different track is reloaded; the same track skips straight to playing.
        if (m_CurPlayMusic != musicInfo)
        {
            this.ReleaseMusic();

            this.musicName.text = musicInfo.m_strMusicName + " - " + musicInfo.m_strSingerName;
            this.ResetMusicNamePos();
            this.ResetProgress();
            // Drives the loader step by step, waiting one frame per step. Values the nested
            // iterator yields are not passed on.
            IEnumerator itor = this.LoadMusicAsync(musicInfo);
            while (itor.MoveNext())
            {
                yield return null;
            }
            if (m_MusicLoader != null)
            {
                // Another routine may release the loader through ReleaseMusic while this one
                // waits. The clip is then abandoned and this routine ends.
                while (m_MusicLoader != null && !m_MusicLoader.audioClip.isReadyToPlay)
                {
                    yield return null;
                }
                if (m_MusicLoader == null)
                {
                    yield break;
                }
                m_Audio.clip = m_MusicLoader.audioClip;
                m_CurPlayMusic = musicInfo;
            }
            else
            {
                this.ReleaseMusic();
            }
        }

        // Only plays when the shared flag allows, so a routine that finishes while paused leaves
        // the clip loaded but silent.
        if (MediaPlayerData.PlayMusic)
        {
            //处理IOS按键静音开关影响声音的BUG
            InterfaceiPhone.IOSSetAudioSpeakerCategory();
            SetState(MediaState.Playing);
            m_Audio.Play();
            m_bIsPlay = true;
        }
    }
    private void PauseMusic()
    {
        // Does not clear m_bIsPlay; callers that need that clear it themselves.
        SetState(MediaState.Pausing);
        m_Audio.Pause();
    }
    private void PlayPrevious()
    {
        CMusicInfo musicInfo = MediaPlayerData.Previous();
        if (musicInfo != null)
        {
            StartPlayRoutine(musicInfo);
        }
    }
    private void StartPlayRoutine(CMusicInfo musicInfo)
    {
        // Stops any PlayMusic started by name, so only the latest requested track goes on loading.
        // The new PlayMusic releases the previous loader.
        StopCoroutine("PlayMusic");
        StartCoroutine("PlayMusic", musicInfo);
    }
    private void PlayNext()
    {
        // Which track comes next is decided by MediaPlayerData. A null result starts nothing.
        CMusicInfo musicInfo = MediaPlayerData.Next();
        if (musicInfo != null)
        {
            StartPlayRoutine(musicInfo);
        }
    }

    IEnumerator LoadMusicAsync(CMusicInfo musicInfo)
    {
        // All four buttons stay disabled until the loader's LoadMusic iterator finishes. The clip
        // readiness wait in PlayMusic comes after they are enabled again.
        SetState(MediaState.LoadingBegin);
        m_MusicLoader = new MusicLoader(musicInfo.m_strMusicSource);
        IEnumerator itor = this.m_MusicLoader.LoadMusic(false);
        while (itor.MoveNext())
        {
            yield return null;
        }
        SetState(MediaState.LoadingEnd);
    }

    private void ReleaseMusic()
    {
        m_bIsPlay = false;
        // The clip object is destroyed, not just detached, and the current track is forgotten with
        // it.
        this.m_Audio.Stop();

        if (m_MusicLoader != null)
        {
            m_MusicLoader.Realease();
            m_MusicLoader = null;
        }

        if (this.m_Audio.clip != null)
        {
            GameObject.Destroy(m_Audio.clip);
            this.m_Audio.clip = null;
            m_CurPlayMusic = null;
        }
    }

    private void ResumeMusic()
    {
        // Restarts the same track, so PlayMusic skips loading and only plays.
        if (m_CurPlayMusic != null)
        {
            StartCoroutine(this.PlayMusic(m_CurPlayMusic));
        }
    }

    private void SetState(MediaState state)
    {
        // Playing and Pausing swap which of the play and pause buttons is shown. The loading
        // states enable or disable all four buttons together.
        switch (state)
        {
            case MediaState.Playing:
                {
                    this.btnPlay.gameObject.SetActive(false);
                    this.btnPause.gameObject.SetActive(true);
                    break;
                }
            case MediaState.Pausing:
                {
                    this.btnPlay.gameObject.SetActive(true);
                    this.btnPause.gameObject.SetActive(false);
                    break;
                }
            case MediaState.LoadingBegin:
                {
                    this.btnPlay.isEnabled = false;
                    this.btnPause.isEnabled = false;
                    this.btnNext.isEnabled = false;
                    this.btnPrevious.isEnabled = false;
                    break;
                }
            case MediaState.LoadingEnd:
                {
                    this.btnPlay.isEnabled = true;
                    this.btnPause.isEnabled = true;
                    this.btnNext.isEnabled = true;
                    this.btnPrevious.isEnabled = true;
                    break;
                }
        }
    }

    #endregion

    #endregion
}

/*
 * Runs the tutorial stage for the dialog in GuideOsuUI_Control: it owns the guide music and moves
 * the camera and characters between dialog steps. StartMatch focuses the camera on the main player
 * and starts a bubble round. NpcShowDance and PlayerShowDance send OnShowDance to a character with
 * this object as the argument. The handlers that take an AnimationEvent reset the camera and tell
 * the UI which description comes next. Instance points at this object from Awake until OnDestroy.
 */
using System;
using System.Collections;
using PrideLor.Client.Network.SystemSetting;
using UnityEngine;

public class GuideOsuMatch : MonoBehaviour {

    [SerializeField]
    private GuideOsuUI_Control m_Control = null;
    [SerializeField]
    private GuideOsuAnimation m_GuideAni = null;

    #region music
    private AudioSource m_Audio;
    private MusicLoader m_MusicLoader = null;
    #endregion

    private static GuideOsuMatch m_GuideOsuMatch = null;
    public static GuideOsuMatch Instance
    {
        get { return m_GuideOsuMatch; }
    }

    void Awake()
    {
        m_GuideOsuMatch = this;
        InitGuideAudioSource();

        SetCamera(null);
    }

    void OnDestroy()
    {
        m_GuideOsuMatch = null;
    }

    void Update()
    {
        // Once playback passes 165 seconds, Play is called again so the guide track starts over.
        if (m_Audio.clip != null && m_Audio.isPlaying)
        {
            if (m_Audio.time > 165)
            {
                m_Audio.Play();
            }
        }
    }
    
    private void InitGuideAudioSource()
    {
        m_Audio = gameObject.AddComponent<AudioSource>();
        m_Audio.hideFlags = HideFlags.HideAndDontSave;
        m_Audio.volume = 1.0f;
        m_Audio.pitch = 1.0f;
    }

    /// <summary>
    /// A null transform clears the camera focus; with no current scene the call does nothing.
    /// </summary>
    private void SetCamera(Transform trans)
    {
        if (CSceneBehaviour.Current != null)
        {
            if (trans != null)
            {
                CSceneBehaviour.Current.CameraInFocus(trans);
            }
            else
            {
                CSceneBehaviour.Current.CameraNoFocus();
            }
        }
    }

    void NpcFinishShowDance(AnimationEvent aniEvent)
    {
        MainGame.NpcPlayer.SendMessage("OnBonusEffect", ContinuousBeatBonus.None, SendMessageOptions.DontRequireReceiver);

        SetCamera(null);
        // Moves the main player back to x = -1 after NpcShowDance pushed it aside to x = -3.
        NewPlayer.MainPlayer.transform.localPosition = new Vector3(-1.0f, 0.0f, -1.0f);

        m_Control.SetDescripIndex(2);
    }

    void PlayerFinishShowDance(AnimationEvent aniEvent)
    {
        NewPlayer.MainPlayer.SendMessage("OnBonusEffect", ContinuousBeatBonus.None, SendMessageOptions.DontRequireReceiver);
        SetCamera(null);

        // SetDescripIndex maps 0 to step 8 or step 11, depending on the round just played.
        m_Control.SetDescripIndex(0);
    }

    public IEnumerator PlayGuideMusic()
    {
        m_MusicLoader = new MusicLoader(SystemManager.SysMgr.m_GuideMusic);
        // The loader's enumerator is stepped here by hand, one MoveNext per frame, instead of
        // running as a separate coroutine.
        IEnumerator itor = m_MusicLoader.LoadMusic(false);

        while (itor.MoveNext())
        {
            yield return null;
        }

        // m_MusicLoader is null here only if ReleaseMusic ran while the load was in progress.
        if (m_MusicLoader != null)
        {
            // Waits until the clip exists and reports that it is ready before assigning it and
            // starting playback.
            while (m_MusicLoader.audioClip == null || !m_MusicLoader.audioClip.isReadyToPlay)
            {
                yield return null;
            }
            m_Audio.clip = m_MusicLoader.audioClip;
            m_Audio.Play();
        }
        else
        {
            ReleaseMusic();
        }
    }

    public void ReleaseMusic()
    {
        m_Audio.Stop();
        if (m_MusicLoader != null)
        {
            m_MusicLoader.Realease();
            m_MusicLoader = null;
        }
        if (m_Audio.clip != null)
        {
            // The clip is destroyed as well as unassigned, so the loaded audio does not outlive
            // the tutorial.
            UnityEngine.Object.Destroy(m_Audio.clip);
            m_Audio.clip = null;
        }
    }

    public void StartMatch(byte round)
    {
        SetCamera(NewPlayer.MainPlayer.transform);
        m_GuideAni.StartRound(round);
    }

    public void NpcShowDance()
    {
        SetCamera(MainGame.NpcPlayer.transform);
        NewPlayer.MainPlayer.transform.localPosition = new Vector3(-3.0f, 0.0f, -1.0f);
        MainGame.NpcPlayer.SendMessage("OnBonusEffect", ContinuousBeatBonus.Lv5, SendMessageOptions.DontRequireReceiver);
        MainGame.NpcPlayer.SendMessage("OnShowDance", gameObject, SendMessageOptions.DontRequireReceiver);
    }

    public void PlayerShowDance()
    {
        NewPlayer.MainPlayer.SendMessage("OnBonusEffect", ContinuousBeatBonus.Lv5, SendMessageOptions.DontRequireReceiver);
        NewPlayer.MainPlayer.SendMessage("OnShowDance", gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

/*
 * Runs the merry-go-round scene event. Awake finds the event object, stops its animation, adds a
 * hidden audio source, and records the object's buttons and the indexes of the SceneItems under
 * it. OnMerryGoRound starts the animation at a time offset, blocks invites and buttons, and loads
 * ride music if the local player is on a related item. Update polls m_IsRunning and, while the
 * ride plays, stops or restarts the music as the local player leaves or returns. When the
 * animation ends it restores invites, buttons and background music.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network.Amusement;

/// <summary>
/// 场景事件-旋转木马
/// </summary>
public class SceneEvent_MerryGoRound : MonoBehaviour
{
    // 动画控制
    private Animation m_CarrouselAni;
    // 音效声源
    private AudioSource m_CarrouselAudio;
    // 音效加载模块
    private MusicLoader m_MusicLoader;
    // 所有配置相关的邀请按钮
    private UIButtonMessage[] m_CarrouselBtn;
    // 关联的物件index
    private List<int> m_RelatedItemIndex = new List<int>();
    // 音效名
    private string m_MusicName = string.Empty;
    // 是否正在运行
    private bool m_IsRunning = false;
    // 是否有背景音乐
    private bool m_IsMusic = false;

    /// <summary>
    /// 旋转木马
    /// </summary>
    public void OnMerryGoRound(AmusementEventParam_MerryGoRound param)
    {
        // m_Duration is used as the start time in the clip: with a 30-second clip, 12 plays from
        // 12 seconds, and 30 or more is ignored.
        if (m_CarrouselAni != null && param.m_Duration < m_CarrouselAni[m_CarrouselAni.clip.name].length)
        {
            // 屏蔽邀请
            if (AmusementUI_Control.amusementcontrol != null)
            {
                // Passing true blocks invites for the related items; Update passes false to lift
                // the block.
                AmusementUI_Control.amusementcontrol.ChangeDeviceInviteBtn(m_RelatedItemIndex, true);
            }
            // 屏蔽按钮
            if (m_CarrouselBtn != null)
            {
                for (int i = 0; i < m_CarrouselBtn.Length; i++)
                {
                    m_CarrouselBtn[i].functionName = "OnForbiddenCarrousel";
                }
            }
            
            // 旋转木马
            m_IsRunning = true;
            m_CarrouselAni[m_CarrouselAni.clip.name].time = param.m_Duration;
            m_CarrouselAni.Play();

            // 音乐
            m_MusicName = param.m_MusicName;
            if (m_CarrouselAudio != null && NeedPlayMusic() && !string.IsNullOrEmpty(m_MusicName))
            {
                m_IsMusic = true;
                // Background music is stopped before the ride music loads, and StartMusic brings
                // it back later.
                MediaPlayerControl.StopMusic();
                StartCoroutine(PlayMusic(m_MusicName));
            }
            else
            {
                m_IsMusic = false;
            }
        }
    }

    private void Awake()
    {
        SceneEventItem eventItem = CSceneBehaviour.Current.GetSceneEventItemByID((byte)PrideLor.Client.Common.AmusementEvent.MerryGoRound);
        if (eventItem != null)
        {
            m_CarrouselAni = eventItem.gameObject.GetComponent<Animation>();
            if (m_CarrouselAni != null)
            {
                m_CarrouselAni.Stop();
            }

            // The audio source is added at runtime and flagged HideAndDontSave.
            m_CarrouselAudio = eventItem.gameObject.AddComponent<AudioSource>();
			m_CarrouselAudio.hideFlags = HideFlags.HideAndDontSave;
            m_CarrouselAudio.volume = 1.0f;
            m_CarrouselAudio.pitch = 1.0f;

            m_CarrouselBtn = eventItem.gameObject.GetComponentsInChildren<UIButtonMessage>();

            SceneItem[] items = eventItem.gameObject.GetComponentsInChildren<SceneItem>();
            foreach (SceneItem item in items)
            {
                // These indexes decide in NeedPlayMusic whether the local player is on the ride.
                m_RelatedItemIndex.Add(item.ItemIndex);
            }
        }
    }

    /// <summary>
    /// Update is called once per frame.
    /// </summary>
    void Update()
    {
        if (m_IsRunning)
        {
            // isPlaying turns false when the clip ends, and that is the point where invites,
            // buttons and music are restored.
            if (!m_CarrouselAni.isPlaying)
            {
                // 恢复邀请
                if (AmusementUI_Control.amusementcontrol != null)
                {
					AmusementUI_Control.amusementcontrol.ChangeDeviceInviteBtn(m_RelatedItemIndex, false);				
                }
                // 恢复按钮
                for (int i = 0; i < m_CarrouselBtn.Length; i++)
                {
                    m_CarrouselBtn[i].functionName = "OnClickItem";
                }

                m_IsRunning = false;

                if (m_IsMusic)
                {
                    m_IsMusic = false;
                    MediaPlayerControl.StartMusic();
                    ReleaseMusic();
                }
            }
            else if (m_IsMusic)
            {
                // 如果不在该场景了，强制要求停止
                if (!NeedPlayMusic())
                {
                    m_IsMusic = false;
                    MediaPlayerControl.StartMusic();
                    // The name is kept through ReleaseMusic so the else branch can restart the
                    // music if the player comes back.
                    string musicName = m_MusicName;
                    ReleaseMusic();
                    m_MusicName = musicName;
                }
            }
            else
            {
                if (m_CarrouselAudio != null && NeedPlayMusic() && !string.IsNullOrEmpty(m_MusicName))
                {
                    m_IsMusic = true;
                    MediaPlayerControl.StopMusic();
                    StartCoroutine(PlayMusic(m_MusicName));
                }
            }
        }
    }

    /// <summary>
    /// 是否需要播放声音
    /// </summary>
    private bool NeedPlayMusic()
    {
        // 当前场景玩家是否需要播放声音
        bool bNeedPlay = false;
        foreach (int itemIndex in m_RelatedItemIndex)
        {
            if (itemIndex == AmusementData.m_MeItemIndex)
            {
                bNeedPlay = true;
                break;
            }
        }

        return bNeedPlay;
    }

    /// <summary>
    /// 播放音乐
    /// </summary>
    private IEnumerator PlayMusic(string music)
    {
        m_MusicLoader = new MusicLoader(music);
        IEnumerator itor = m_MusicLoader.LoadMusic(false);
        while (itor.MoveNext()) { yield return null; }

        // ReleaseMusic may run while the clip is loading and null the loader, so the rest is
        // cleaned up instead of played.
        if (m_MusicLoader == null)	// 协同中释放
        {
            ReleaseMusic();
        }
        else
        {
            // The clip is played only once it reports it is ready.
            while (!m_MusicLoader.audioClip.isReadyToPlay) { yield return null; }
            m_CarrouselAudio.clip = m_MusicLoader.audioClip;
            m_CarrouselAudio.Play();
        }
    }

    /// <summary>
    /// 释放音乐
    /// </summary>
    private void ReleaseMusic()
    {
        if (m_CarrouselAudio != null)
        {
            m_CarrouselAudio.Stop();

            if (m_MusicLoader != null)
            {
                m_MusicLoader.Realease();
                m_MusicLoader = null;
            }
            if (m_CarrouselAudio.clip != null)
            {
                Object.Destroy(m_CarrouselAudio.clip);
                m_CarrouselAudio.clip = null;
            }
        }

        m_MusicName = string.Empty;
    }

    /// <summary>
    /// 销毁时释放音乐
    /// </summary>
    void OnDestroy()
    {
        ReleaseMusic();
    }
}

/*
 * Plays divorce songs one after another. Start creates a hidden, non-looping AudioSource. PlayNext
 * releases the current song, asks DivorceData for the next name and loads it in a coroutine, and
 * Update calls PlayNext again once a set clip has stopped playing. An empty name ends the
 * sequence, since no clip is then set for Update to watch.
 */
using System.Collections;
using UnityEngine;

public class DivorceUI_Music : MonoBehaviour
{
    private AudioSource m_DivorceAudio;
    private MusicLoader m_MusicLoader;

    private void Start()
    {
        m_DivorceAudio = gameObject.AddComponent<AudioSource>();
        m_DivorceAudio.hideFlags = HideFlags.HideAndDontSave;
        m_DivorceAudio.loop = false;
    }

    private void Update()
    {
        if (m_DivorceAudio.clip != null && !m_DivorceAudio.isPlaying)
        {
            m_DivorceAudio.Stop();
            PlayNext();
        }
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
        ReleaseMusic();
    }

    public void PlayDivorceMusic()
    {
        PlayNext();
    }

    public void StopDivorceMusic()
    {
        ReleaseMusic();
    }

    private void PlayNext()
    {
        ReleaseMusic();
        string name = DivorceData.GetNextMusicName(); //获取下一首歌名
        if (!string.IsNullOrEmpty(name))
        {
            StartCoroutine(PlayMusic(name));
        }
    }

    private IEnumerator PlayMusic(string music)
    {
        m_MusicLoader = new MusicLoader(music);
        // The loader is stepped one frame at a time; ReleaseMusic clears m_MusicLoader, so a stop
        // during loading reaches the else branch.
        IEnumerator itor = m_MusicLoader.LoadMusic(false);
        while (itor.MoveNext())
        {
            yield return null;
        }

        if (m_MusicLoader != null)
        {
            while (!m_MusicLoader.audioClip.isReadyToPlay)
            {
                yield return null;
            }
            m_DivorceAudio.clip = m_MusicLoader.audioClip;
            m_DivorceAudio.Play();
        }
        else
        {
            ReleaseMusic();
        }
    }

    private void ReleaseMusic()
    {
        // Guards calls made before Start has created the AudioSource.
        if (m_DivorceAudio != null)
        {
            m_DivorceAudio.Stop();
            if (m_MusicLoader != null)
            {
                m_MusicLoader.Realease();
                m_MusicLoader = null;
            }
            if (m_DivorceAudio.clip != null)
            {
                Destroy(m_DivorceAudio.clip);
                m_DivorceAudio.clip = null;
            }
        }
    }
}

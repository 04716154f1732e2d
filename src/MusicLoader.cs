using System.Collections;
using PrideLor.Client.Common;
using PrideLor.Client.Loader;
using UnityEngine;

/// <summary>
/// Loads one piece of music (a sound bundle in res/Music/) for its user; all music shares one
/// AssetLoader, so music loaded as resident stays after Realease.
/// </summary>
public class MusicLoader
{
    private static AssetLoader s_MusicAssetLoader = null;

    private string m_strMusicName;
    private AudioClip m_AudioClip = null;
    private bool m_bLoaded = false;

    private static AssetLoader musicAssetLoader
    {
        get
        {
            if (s_MusicAssetLoader == null)
            {
                s_MusicAssetLoader = new AssetLoader();
                s_MusicAssetLoader.InitLoader(GlobalValue.s_MusicWWWDir, GlobalValue.s_MusicDir, GlobalValue.s_InMusicWWWDir, GlobalValue.s_InMusicDir, "." + AssetBundleType.Sound.ToString().ToLower());
            }
            return s_MusicAssetLoader;
        }
    }

    public MusicLoader(string musicName)
    {
        m_strMusicName = musicName;
    }

    public AudioClip audioClip
    {
        get { return m_AudioClip; }
    }

    public IEnumerator LoadMusic(bool bResident)
    {
        m_bLoaded = true;
        IEnumerator itor = musicAssetLoader.LoadAsset(m_strMusicName, bResident);
        while (itor.MoveNext())
        {
            yield return null;
        }
        // Released while loading: nothing to keep.
        if (m_bLoaded)
        {
            m_AudioClip = musicAssetLoader.GetAsset(m_strMusicName, typeof(AudioClip)) as AudioClip;
        }
    }

    public void Realease()
    {
        if (m_bLoaded)
        {
            m_bLoaded = false;
            m_AudioClip = null;
            musicAssetLoader.ReleaseAsset(m_strMusicName);
        }
    }
}

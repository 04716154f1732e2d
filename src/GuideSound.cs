/*
 * Plays the guide's sounds through an AudioSource added in Start: m_HitClip for each ball hit, and
 * the m_BeatClip entry that a round's rank picks.
 */
using UnityEngine;

/// <summary>
/// The guide's sounds: a ball's hit and the round's rank.
/// </summary>
public class GuideSound : MonoBehaviour
{
    [SerializeField]
    private AudioClip m_HitClip = null;
    [SerializeField]
    private AudioClip[] m_BeatClip = null;

    private AudioSource mBeatAudio = null;

    void Start()
    {
        mBeatAudio = gameObject.AddComponent<AudioSource>();
        mBeatAudio.hideFlags = HideFlags.HideAndDontSave;
    }

    public void OnBallHit()
    {
        if (mBeatAudio != null)
        {
            mBeatAudio.PlayOneShot(m_HitClip);
        }
    }

    void OnBeatResult(BeatResultRank rank)
    {
        // Ranks count from 1, so rank 3 plays m_BeatClip[2]; rank 0 gives index -1 and plays
        // nothing.
        int index = (int)rank - 1;
        if (mBeatAudio != null && m_BeatClip != null && index >= 0 && index < m_BeatClip.Length)
        {
            mBeatAudio.PlayOneShot(m_BeatClip[index]);
        }
    }
}

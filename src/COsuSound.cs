/*
 * Plays round audio cues in response to timeline element callbacks, through an AudioSource it adds
 * at Start that is hidden and not saved with the scene.
 */
using UnityEngine;

public class COsuSound : MonoBehaviour
{
    [SerializeField]
    AudioClip m_ShowTime;

    [SerializeField]
    AudioClip m_ReadyClip;

    [SerializeField]
    AudioClip m_GoClip;

    AudioSource mRoundAudio;

    void Start()
    {
        mRoundAudio = gameObject.AddComponent<AudioSource>();
        mRoundAudio.hideFlags = HideFlags.HideAndDontSave;
    }

    void OnShowTimeBegin(TimeLineElement tle)
    {
        if (m_ShowTime != null)
        {
            mRoundAudio.PlayOneShot(m_ShowTime);
        }
    }

    void OnStartCountDown(TimeLineElement tle)
    {
        // The first parameter picks the clip; countdown values other than Ready and Go play
        // nothing.
        MatchCountDown countDownType=(MatchCountDown)tle.GetParamByIndex(0);
        if (countDownType == MatchCountDown.Ready)
        {
            mRoundAudio.PlayOneShot(m_ReadyClip);
        }
        else if (countDownType == MatchCountDown.Go)
        {
            mRoundAudio.PlayOneShot(m_GoClip);
        }
    }

}

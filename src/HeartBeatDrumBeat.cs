/*
 * Drum button that sends a press to the match object as OnDrumBeat. Clicks can be switched on and
 * off by enabling or disabling its collider.
 */
using UnityEngine;

public class HeartBeatDrumBeat : MonoBehaviour {

    [SerializeField]
    private CHeartBeatMatch m_Match;
    [SerializeField]
    private BoxCollider m_collider;
    [SerializeField]
    private PlayMakerFSM m_DrumClickEffect;
    
    public bool EnableClick
    {
        set
        {
            // With the collider disabled, presses no longer reach this object, which is how
            // CHeartBeatTraAni keeps taps outside a round from counting.
            m_collider.enabled = value;
        }
    }
    public void OnPress(bool bPress)
    {
        if (bPress == true)
        {
            m_Match.gameObject.SendMessage("OnDrumBeat", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void PlayDrumBeating()
    {
        if (m_DrumClickEffect)
            m_DrumClickEffect.SendEvent("clickeffect");
    }
}

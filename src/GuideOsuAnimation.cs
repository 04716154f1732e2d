/*
 * Runs one round of bubble prompts: StartRound activates and initialises the first click bubble
 * for round 1 or the first slide bubble for round 2. Each bubble reports a hit through
 * OnClickBubble or OnSlideBubble, which moves m_BubbleIndex on and activates the next bubble.
 * After the last bubble of the array, the match object plays the player's dance. Any other round
 * value, or an empty array, activates nothing.
 */
using UnityEngine;

public class GuideOsuAnimation : MonoBehaviour
{
    [SerializeField]
    private GuideOsuMatch m_MatchControl = null;
    [SerializeField]
    private GuideOsuClcikMono[] m_ClickBubble;
    [SerializeField]
    private GuideOsuSlideMono[] m_SlideBubble;
    /// <summary>
    /// Position in whichever bubble array the current round uses; StartRound resets it to 0, and
    /// both callbacks share it.
    /// </summary>
    private byte m_BubbleIndex = 0;

    public void StartRound(byte round)
    {
        m_BubbleIndex = 0;

        if (round == 1 && m_ClickBubble.Length > 0) 
        {
            m_ClickBubble[m_BubbleIndex].gameObject.SetActive(true);
            m_ClickBubble[m_BubbleIndex].InitClickBubble(this);
        }
        else if(round == 2 && m_SlideBubble.Length > 0)
        {
            m_SlideBubble[m_BubbleIndex].gameObject.SetActive(true);
            m_SlideBubble[m_BubbleIndex].InitSlideBubble(this);
        }
    }

    public void OnClickBubble()
    {
        ++m_BubbleIndex;

        if (m_BubbleIndex < m_ClickBubble.Length)
        {
            m_ClickBubble[m_BubbleIndex].gameObject.SetActive(true);
            m_ClickBubble[m_BubbleIndex].InitClickBubble(this);
        }
        else
        {
            m_MatchControl.PlayerShowDance();
        }
    }

    public void OnSlideBubble()
    {
        ++m_BubbleIndex;
        if (m_BubbleIndex < m_SlideBubble.Length)
        {
            m_SlideBubble[m_BubbleIndex].gameObject.SetActive(true);
            m_SlideBubble[m_BubbleIndex].InitSlideBubble(this);
        }
        else
        {
            m_MatchControl.PlayerShowDance();
        }
    }
}

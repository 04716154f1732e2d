/*
 * One reward box: InitRewardItem shows it as open or closed from the reward info, and clicking a
 * closed box sends a star reward request for its index.
 */
using UnityEngine;
using PrideLor.Client.Network.Lantern;

public class LanternStarRewardItem : MonoBehaviour
{

    [SerializeField]
    private UIButtonMessage m_BtnMessage;
    [SerializeField]
    private UIButtonScale m_BtnScale;
    [SerializeField]
    private UISprite m_SpriteOpenBox;
    [SerializeField]
    private UISprite m_SpriteCloseBox;
    [SerializeField]
    private GameObject m_GoEffect;

    /// <summary>
    /// Copied from the info in InitRewardItem; LanternStarReward reads it to move the list to this
    /// box.
    /// </summary>
    private byte m_nRewardIndex;

    public byte RewardIndex
    {
        get { return m_nRewardIndex; }
    }

    public void InitRewardItem(LanternStarRewardInfo info)
    {
        m_nRewardIndex = info.m_RewardIndex;

        if (info.m_HasGained)
        {
            m_SpriteCloseBox.gameObject.SetActive(false);
            m_SpriteOpenBox.gameObject.SetActive(true);
            // With an empty function name the click sends no message, and a pressed scale of one
            // removes the press shrink, so an opened box does nothing.
            m_BtnMessage.functionName = string.Empty;
            m_BtnScale.pressed = Vector3.one;
            m_GoEffect.SetActive(false);
        }
        else
        {
            m_SpriteCloseBox.gameObject.SetActive(true);
            m_SpriteOpenBox.gameObject.SetActive(false);
            m_BtnMessage.functionName = "OnClickOpenBox";
            m_BtnScale.pressed = new Vector3(0.75f, 0.75f, 1f);
            // The effect only marks that enough stars are held. Clicking works either way, since
            // OnClickOpenBox sends the request without checking stars.
            if (LanternData.m_StarCount >= info.m_StarDemanded)
            {
                m_GoEffect.SetActive(true);
            }
            else
            {
                m_GoEffect.SetActive(false);
            }
        }
    }

    private void OnClickOpenBox()
    {
        GameMsg_C2S_RequestStarReward tempMessage = new GameMsg_C2S_RequestStarReward();
        tempMessage.m_RewardIndex = m_nRewardIndex;
        MainLogic.SendMsg(tempMessage);
    }
}

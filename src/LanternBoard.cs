/*
 * Fills the board from LanternData, so that data must be in before InitLanternBoard runs. It shows
 * the rank, the best zone and stage names joined by a space, and one label per friend as "rank.
 * name stars".
 */
using UnityEngine;
using PrideLor.Client.Network.Lantern;

/// <summary>
/// The lantern ranking board: the player's rank and best stage, and the friends' ranks.
/// </summary>
public class LanternBoard : MonoBehaviour
{
    [SerializeField]
    private UILabel m_MyRank = null;
    [SerializeField]
    private UILabel m_MyBest = null;
    [SerializeField]
    private UILabel[] m_FriendRank = new UILabel[5];

    public void InitLanternBoard()
    {
        m_MyRank.text = LanternData.m_MyRank.ToString();
        m_MyBest.text = LanternData.m_MyBestZoneName + " " + LanternData.m_MyBestStageName;
        for (int i = 0; i < m_FriendRank.Length; ++i)
        {
            if (m_FriendRank[i] == null)
            {
                continue;
            }
            // Labels past the end of the friend list are hidden, and empty label slots are
            // skipped.
            bool bShow = i < LanternData.m_FriendRankList.Count;
            m_FriendRank[i].gameObject.SetActive(bShow);
            if (bShow)
            {
                LanternFriendRank rank = LanternData.m_FriendRankList[i];
                m_FriendRank[i].text = rank.m_FriendRank + ". " + rank.m_FriendName + " " + rank.m_FriendStar;
            }
        }
    }
}

/*
 * One ranking row of the audition score list, showing rank, role name, score and one of three
 * trend markers. UpdateData fills the row from a LiveRoomAuditionScoreInfo. ClearData blanks the
 * row and hides every marker.
 */
using PrideLor.Client.Network.Lantern;
using UnityEngine;

public class LiveRoomAuditionScoreItem : MonoBehaviour
{
    [SerializeField]
    private UILabel m_LabelRank;
    [SerializeField]
    private UILabel m_LabelRoleName;
    [SerializeField]
    private UILabel m_LabelAuditionScore;

    [SerializeField]
    private GameObject m_TideDown;
    [SerializeField]
    private GameObject m_TideUp;
    [SerializeField]
    private GameObject m_TideNoChange;

    void Start()
    {
        GlobalFunc.SetFont(this.gameObject);
    }

    /// <summary>
    /// Numbers are shown with plain ToString. SetTide then picks which trend marker is visible.
    /// </summary>
    public void UpdateData(LiveRoomAuditionScoreInfo info)
    {
        m_LabelRank.text = info.m_Place.ToString();
        m_LabelRoleName.text = info.m_RoleName;
        m_LabelAuditionScore.text = info.m_Score.ToString();
        SetTide(info.m_bTide);
    }

    /// <summary>
    /// Exactly one marker ends up active. Any value other than Down or Up, including one not named
    /// in the enum, falls through to the no-change marker.
    /// </summary>
    void SetTide(LiveRoomAuditionScoreTide tide)
    {
        if (tide == LiveRoomAuditionScoreTide.Down)
        {
            m_TideDown.SetActive(true);
            m_TideUp.SetActive(false);
            m_TideNoChange.SetActive(false);
        }
        else if (tide == LiveRoomAuditionScoreTide.Up)
        {
            m_TideUp.SetActive(true);
            m_TideDown.SetActive(false);
            m_TideNoChange.SetActive(false);
        }
        else
        {
            m_TideNoChange.SetActive(true);
            m_TideDown.SetActive(false);
            m_TideUp.SetActive(false);
        }
    }

    /// <summary>
    /// Unlike SetTide, this hides all three markers, so a cleared row shows no trend at all.
    /// </summary>
    public void ClearData()
    {
        m_LabelRank.text = string.Empty;
        m_LabelRoleName.text = string.Empty;
        m_LabelAuditionScore.text = string.Empty;
        m_TideNoChange.SetActive(false);
        m_TideDown.SetActive(false);
        m_TideUp.SetActive(false);
    }
}

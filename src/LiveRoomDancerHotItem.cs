/*
 * One row of the dancer popularity list, filled with place, role name and hot count from a
 * LiveRoomHotInfo.
 */
using PrideLor.Client.Network.Lantern;
using UnityEngine;

public class LiveRoomDancerHotItem : MonoBehaviour
{
    [SerializeField]
    private UILabel m_LabelPlace;
    [SerializeField]
    private UILabel m_LabelRoleName;
    [SerializeField]
    private UILabel m_LabelHotCount;

    void Start()
    {
        GlobalFunc.SetFont(this.gameObject);
    }

    public void UpdateData(LiveRoomHotInfo info)
    {
        m_LabelPlace.text = info.m_Place.ToString();
        m_LabelRoleName.text = info.m_RoleName;
        m_LabelHotCount.text = info.m_Hot.ToString();
    }

    /// <summary>
    /// Blanks all three labels, leaving the row empty but still active.
    /// </summary>
    public void ClearData()
    {
        m_LabelPlace.text = string.Empty;
        m_LabelRoleName.text = string.Empty;
        m_LabelHotCount.text = string.Empty;
    }
}

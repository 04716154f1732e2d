/*
 * Shows the room panel's egg state from a TimeEggInfo: no egg, counting down, or ready to open.
 * Init subscribes RefreshTime to the info's OnFinish; RefreshTime updates the countdown text and
 * re-runs Init once the time reaches zero. OnDisable drops the subscription.
 */
using UnityEngine;

using PrideLor.Client.Data;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.TimeEgg;

public class TimeEggStateRoom_Ctrl : MonoBehaviour
{
    [SerializeField]
    private GameObject m_NoneEgg;

    [SerializeField]
    private GameObject m_CreateingEgg;

    [SerializeField]
    private GameObject m_OpenEgg;
    
    [SerializeField]
    private UILabel m_LabelRefreshTime;

    private TimeEggInfo m_EggInfo;

    private string m_Relaction = string.Empty;

    public void Init(TimeEggInfo eggInfo)
    {
        // Unsubscribing from the previous info first keeps a repeated Init from adding RefreshTime
        // twice.
        RemoveEvent();
        m_EggInfo = eggInfo;

        if (m_EggInfo != null)
        {
            // The relation text depends on whether the egg's partner is this player's couple.
            if (CoupleData.m_MyCoupleInfo != null && CoupleData.m_MyCoupleInfo.m_CoupleRoleId == m_EggInfo.m_CoupleRoleID)
            {
                m_Relaction = SystemTips.GetTipsContent("TimeEgg_Love");
            }
            else
            {
                m_Relaction = SystemTips.GetTipsContent("TimeEgg_Friend");
            }

            // A positive end time shows the counting state; 0 or less shows the open state.
            if (m_EggInfo.m_EndTime > 0)
            {
                m_NoneEgg.SetActive(false);
                m_CreateingEgg.SetActive(true);
                m_OpenEgg.SetActive(false);
                RefreshTime(m_EggInfo.m_EndTime);
            }
            else
            {
                m_NoneEgg.SetActive(false);
                m_CreateingEgg.SetActive(false);
                m_OpenEgg.SetActive(true);
            }
        }
        else
        {
            m_NoneEgg.SetActive(true);
            m_CreateingEgg.SetActive(false);
            m_OpenEgg.SetActive(false);
        }

        AddEvent();
    }

    void OnDisable()
    {
        RemoveEvent();
        m_EggInfo = null;
    }

    private void AddEvent()
    {
        if (m_EggInfo != null)
        {
            m_EggInfo.OnFinish += RefreshTime;
        }
    }

    private void RemoveEvent()
    {
        if (m_EggInfo != null)
        {
            m_EggInfo.OnFinish -= RefreshTime;
        }
    }

    private void RefreshTime(float time)
    {
        // At zero or below, Init re-reads the same info, which can switch the panel to the open
        // state.
        if (time > 0)
        {
            m_LabelRefreshTime.text = SystemTips.GetTipsContent("TimeEgg_WaitOpenEggTips", new string[]{ string.Empty, GetCdTime(time), m_Relaction});
        }
        else
        {
            Init(m_EggInfo);
        }
    }

    private string GetCdTime(float times)
    {
        string cdTime = string.Empty;
        if (times > 0)
        {
            // Splits the time into whole hours, minutes and seconds. For example, 3725 gives
            // "01:02:05", and 125 gives "02:05" because the hours are dropped when they are 0. A
            // time of 0 or less gives an empty string.
            int houres = (int)(times/3600);
            int mins = (int)(times % 3600) / 60;
            int sec = (int)(times) % 60;
            if (houres > 0)
            {
                cdTime = houres.ToString("D2") + ":" + mins.ToString("D2") + ":" + sec.ToString("D2");
            }
            else
            {
                cdTime = mins.ToString("D2") + ":" + sec.ToString("D2");
            }
        }

        return cdTime;
    }
}

/*
 * Shows the world list of time eggs, or an empty-state panel when there are none.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network.TimeEgg;
using PrideLor.Client.Data;

public class TimeEggStateWorld_Ctrl : MonoBehaviour
{
    [SerializeField]
    private GameObject m_NoneEgg;

    [SerializeField]
    private TimeEggUI_EggList m_EggList;

    public void Init(List<TimeEggInfo> itemList)
    {
        // The empty check reads TimeEggData.GetTimeEggList(); itemList is only what gets passed to
        // the egg list.
        if (TimeEggData.GetTimeEggList().Count == 0)
        {
            m_NoneEgg.SetActive(true);
            m_EggList.gameObject.SetActive(false);
        }
        else
        {
            m_NoneEgg.SetActive(false);
            m_EggList.gameObject.SetActive(true);
            m_EggList.InitEggList(itemList);
        }
    }
}

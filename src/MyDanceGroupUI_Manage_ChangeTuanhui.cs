/*
 * Fills one draggable grid with either every badge entry or every effect entry from EffectInfoMgr.
 * Each init first calls InitGirdList on the list, then adds the entries in the order their Keys
 * enumerate. The grid is refreshed once after all entries are added.
 */
using UnityEngine;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.GeneEffect;

public class MyDanceGroupUI_Manage_ChangeTuanhui : MonoBehaviour
{
    [SerializeField]
    private MyDanceGroupUI_Control m_control;
    [SerializeField]
    private MyDanceGroupUI_ChangeTuanhui m_changeTuanhui;
    [SerializeField]
    private UIDraggableGrid m_badgeAndEffetGrid;
    [SerializeField]
    private UIDraggablePanel m_dragePanel;
    [SerializeField]
    private MyDanceGroupUI_ChangeTuanhuiList m_tuanhuiList;

    public void InitChangeBadgeInfo()
    {
        m_tuanhuiList.InitGirdList();
        foreach (ushort id in EffectInfoMgr.GetTuanhuiBadgeInfoList().Keys)
        {
            CTuanhuiBadgeInfo pInfo = EffectInfoMgr.GetTuanhuiBadgeInfoList()[id];
            m_badgeAndEffetGrid.AddData(pInfo);
        }
        m_badgeAndEffetGrid.RefreshGrid();
    }

    public void InitChangeEffectInfo()
    {
        m_tuanhuiList.InitGirdList();
        foreach (ushort id in EffectInfoMgr.GetTuanhuiEffectInfoList().Keys)
        {
            CTuanhuiEffectInfo pInfo = EffectInfoMgr.GetTuanhuiEffectInfoList()[id];
            m_badgeAndEffetGrid.AddData(pInfo);
        }
        m_badgeAndEffetGrid.RefreshGrid();
    }
}

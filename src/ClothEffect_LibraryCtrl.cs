/*
 * Builds the suit library screen. Show activates the object, merges every static suit entry with
 * the main player's handbook and seven-colour progress, and passes the list to the grid. Hide and
 * the close click only deactivate the object.
 */
using PrideLor.Client.Logic.ClothEffect;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主界面套装馆UI交互逻辑
/// </summary>
public class ClothEffect_LibraryCtrl : NetMonoBehaviour
{
    /// <summary>
    /// 展示套装网格
    /// </summary>
    [SerializeField]
    private ClothEffect_LibraryGrid m_LibraryGrid;

    /// <summary>
    /// 显示套装馆
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);

        List<ClothEffectSuitData> suitList = new List<ClothEffectSuitData>();

        // 获取静态数据
        var suitStaticMgr = PrideLor.Client.Data.StaticData.EffectInfoMgr.m_ClothEffectStaticDataMgr;
        // 获取该类型的所有静态数据
        List<PrideLor.Client.Data.ClothEffect.ClothEffectSuitInfo> suitStaticDataList = suitStaticMgr.ListSuitInfo();
        // The count is read once. suitList gets one entry per static suit, in table order, so an
        // empty table gives the grid an empty list.
        var count = suitStaticDataList.Count;
        for (int i = 0; i < count; ++i)
        {
            // 获取对应的装备静态数据
            PrideLor.Client.Data.ClothEffect.ClothEffectSuitInfo suitData = suitStaticMgr.GetSuitInfoBySuitId(suitStaticDataList[i].m_SuitID);
            // 获取构建UI需要的资料
            PrideLor.Client.Network.Player.ClothEffectHandbookProgress handBookProgress = NewPlayer.MainPlayer.RoleItem.GetClothEffectHandbookcProgress(suitStaticDataList[i].m_SuitID);
            // Both progress lookups use the same suit ID as the static lookup, so each entry pairs
            // one suit's static and player data.
            PrideLor.Client.Network.Player.ClothEffectSevenColorProgress sevenColorProgress = NewPlayer.MainPlayer.RoleItem.GetClothEffectSevenColorProgress(suitStaticDataList[i].m_SuitID);

            var suitItem = ClothEffectData.GetSuitData(suitData, handBookProgress, sevenColorProgress);

            suitList.Add(suitItem);
        }

        // 将所有数据装载至主界面套装馆里
        m_LibraryGrid.RefreshSuitGrid(suitList);
    }

    /// <summary>
    /// 隐藏套装馆
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 点击关闭
    /// </summary>
    private void OnClickClose()
    {
        // Closing clears no data; Show rebuilds the list each time.
        Hide();
    }

}

/*
 * Shows a single first recharge reward, driving its goods view's load from the item id, count and
 * m_nMatune value one frame per step until done.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Network;
using PrideLor.Client.Data.StaticData;


public class FirstReChargeUI_Item : MonoBehaviour
{
    #region Fields
    // 礼品物品
    [SerializeField]
    private GlobUI_GoodsItem m_RewardItem = null;
    #endregion

    #region public Function
    public IEnumerator InitRewardItem(RewardItemElem rewardInfo)
    {
        IEnumerator itor = m_RewardItem.InitGlobItem(rewardInfo.m_nItemID, rewardInfo.m_nCount, rewardInfo.m_nMatune);
        while (itor.MoveNext()) { yield return null; }

    }

    #endregion
}

/*
 * One entry in the activity center's left-hand list. SetActItem sets its picture, then checks the
 * shared AllActivityData for the matching activity type to decide whether to show a claim or
 * exchange marker, and finally stores the info. The activity center reads the stored m_ActInfo
 * when the entry is clicked, to choose which detail panel to show.
 */
using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;
using UnityEngine;

public class ActivityItem : MonoBehaviour
{
    [SerializeField]
    private UISprite m_PicIcon;

    [SerializeField]
    private UISprite m_GetIcon;

    [SerializeField]
    private UICheckboxExtern m_Checkbox;

    [SerializeField]
    private UIButtonMessage m_Button;

    [SerializeField]
    private UIDragPanelContents m_DragContent;

    /// <summary>New announcement button.新闻标题的按钮</summary>
    public UIButtonMessage AnnounceButton { get { return m_Button; } }

    /// <summary>New announcement radio.新闻标签</summary>
    public UICheckboxExtern AnnounceRadio { get { return m_Checkbox; } }

    /// <summary>
    /// Assigned at the end of SetActItem. ActivityCenterUI_Control.OnClickActItem reads it to open
    /// the matching detail panel.
    /// </summary>
    public AllActivityInfo m_ActInfo;

    /// <summary>
    /// 设置标题
    /// </summary>
    /// <param name="info"></param>
    public void SetActItem(AllActivityInfo info)
    {
        m_PicIcon.spriteName = info.m_PictureName;
        // The marker starts hidden on every call, so a reused item loses a stale marker, and only
        // a matching branch below can turn it back on.
        m_GetIcon.gameObject.SetActive(false);

        // The marker shows if any tier is reached and unclaimed. For example, with a spend total
        // of 500 and tiers of 300 (claimed) and 800, it stays hidden; if the 300 tier were
        // unclaimed, it would show. Null entries are logged and skipped.
        if (info.m_ActivityType == (byte)ActiveType.SpendReward)
        {
            m_GetIcon.spriteName = "huodong_lingqu";
            int curSpendTotal = AllActivityData.m_SpendRewardInfo.m_nSpendGrandTotal;
            List<SpendRewardInfo> tmpList = AllActivityData.m_SpendRewardInfo.m_ListSpendInfo;
            int tmpCnt = tmpList.Count;
            for (int i = 0; i < tmpCnt; i++)
            {
                SpendRewardInfo item = tmpList[i];
                if (item != null)
                {
                    if (curSpendTotal >= item.m_nTarget && !item.m_bAlreadyGet)
                    {
                        m_GetIcon.gameObject.SetActive(true);
                        break;
                    }
                }
                else
                {
                    Debug.LogError("Activity_SpendReward SetActItem failed.SpendRewardInfo can not be null.");
                }
            }
        }

        else if (info.m_ActivityType == (byte)ActiveType.ChargeReward)
        {
            m_GetIcon.spriteName = "huodong_lingqu";
            int curChargeTotal = AllActivityData.m_ChargeRewardInfo.m_nChargeGrandTotal;
            List<ChargeRewardInfo> tmpList = AllActivityData.m_ChargeRewardInfo.m_ListRewardInfo;
            int tmpCnt = tmpList.Count;
            for (int i = 0; i < tmpCnt; i++)
            {
                ChargeRewardInfo item = tmpList[i];
                if (item != null)
                {
                    if (curChargeTotal >= item.m_nTarget && !item.m_bAlreadyGet)
                    {
                        m_GetIcon.gameObject.SetActive(true);
                        break;
                    }
                }
                else
                {
                    Debug.LogError("Activity_ChargeReward SetActItem failed.ChargeRewardInfo can not be null.");
                }
            }
        }
        else if (info.m_ActivityType == (byte)ActiveType.OnLineTimeReward)
        {
            m_GetIcon.spriteName = "huodong_lingqu";
            // An m_CurIndex of 0 skips the check, leaving the marker hidden. Otherwise
            // CanGetReward decides.
            if (AllActivityData.m_OnLineTimeInfo.m_CurIndex != 0)
            {
                if (AllActivityData.m_OnLineTimeInfo.CanGetReward())
                {
                    m_GetIcon.gameObject.SetActive(true);
                }
            }
        }
        else if (info.m_ActivityType == (byte)ActiveType.ItemReward)
        {
            m_GetIcon.spriteName = "huodong_duihuan";
            // Only the first entry's target is compared. With 10 coins and a first target of 8,
            // the exchange marker shows whatever the other entries require.
            if (AllActivityData.m_ItemRewardInfo.m_CoinCount >= AllActivityData.m_ItemRewardInfo.m_ListRewardInfo[0].m_nTarget)
            {
                m_GetIcon.gameObject.SetActive(true);
            }
        }
        else if (info.m_ActivityType == (byte)ActiveType.MedalBuyPackage)
        {
            m_GetIcon.spriteName = "huodong_lingqu";
            List<BuyItemGotMedalRewardData> tmpList = AllActivityData.m_MedalBuyItemActivitiInfo.m_listReward;
            for (int i = 0; i < tmpList.Count; i++)
            {
                // Each package entry compares its own current count with its own required item
                // count, and the entry must also be unreceived.
                if (!tmpList[i].m_bHasReceived && tmpList[i].m_nCurrentCount >= tmpList[i].m_nItemCount)
                {
                    m_GetIcon.gameObject.SetActive(true);
                    break;
                }
            }
        }
        else if (info.m_ActivityType == (byte)ActiveType.MedalUseMoney)
        {
            m_GetIcon.spriteName = "huodong_lingqu";
            List<CumulativeSpendForMedalRewardData> tmpList = AllActivityData.m_MedalSpendActivitiInfo.m_listReward;
            for (int i = 0; i < tmpList.Count; i++)
            {
                // Every entry is compared against one shared cumulative amount, checked against
                // that entry's required number.
                if (!tmpList[i].m_bHasReceived && AllActivityData.m_MedalSpendActivitiInfo.m_nCumulativeAmount >= tmpList[i].m_nRequiredNum)
                {
                    m_GetIcon.gameObject.SetActive(true);
                    break;
                }
            }
        }

        // Other activity types keep the marker hidden, and the info is stored the same way for
        // every type.
        m_ActInfo = info;
    }
}

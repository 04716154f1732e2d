/*
 * Shows the rewards after an egg is opened. OnShowWnd takes a TimeEggRewardWndParam from ExData,
 * and InitInfo sets the header text by open type. Two coroutines fill the main list with items and
 * money and the extra list with items only. Each coroutine advances the list's own iterator one
 * step per frame. Either button closes the window and sends a StopUseItem amusement action to the
 * server.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Client = PrideLor.Client;
using Amusement = PrideLor.Client.Network.Amusement;

public class TimeEggRewardUI_Ctrl : UIWnd
{
    [SerializeField]
    RewardUI_RewardList m_RewardList;

    [SerializeField]
    RewardUI_RewardList m_ExtraRewardList;

    [SerializeField]
    UILabel m_Remind;

    [SerializeField]
    UILabel m_LabelContent;

    [SerializeField]
    UILabel m_LabelExtraContent;

    TimeEggRewardWndParam m_RewardParam;

    OpenEggType m_RewardType;

    public override void OnShowWnd(WndData wndData)
    {
        if (wndData != null)
        {
            if (wndData.ExData != null)
            {
                // The cast throws if ExData holds another type. With no wndData or ExData,
                // InitInfo is skipped and the earlier param stays in place.
                m_RewardParam = (TimeEggRewardWndParam)wndData.ExData;
                m_RewardType = m_RewardParam.m_type;
                InitInfo();
            }
        }

        base.OnShowWnd(wndData);
    }

    void InitInfo()
    {
        // Only index 1 is filled, and index 0 stays null. The same array is reused later for the
        // gift tips, with index 1 replaced by the relation text.
        string[] Params = new string[2];
        Params[1] = m_RewardParam.m_str;
        // Open types other than OpenAlone and Together leave both labels unchanged.
        if (m_RewardType == OpenEggType.OpenAlone)
        {
            m_LabelContent.text = Client.Data.Tips.SystemTips.GetTipsContent("TimeEgg_RewardTipsSelf");
            m_Remind.text = Client.Data.Tips.SystemTips.GetTipsContent("Reward_Remind");
        }
        else if (m_RewardType == OpenEggType.Together)
        {
            m_LabelContent.text = Client.Data.Tips.SystemTips.GetTipsContent("TimeEgg_RewardTipsTogether", Params);
            m_Remind.text = Client.Data.Tips.SystemTips.GetTipsContent("Reward_Remind");
        }
        StartCoroutine(InitRewardItemList(m_RewardParam.m_rewards, m_RewardParam.m_money));
        // m_extraRewards must not be null. An empty list leaves the extra text and list untouched.
        if (m_RewardParam.m_extraRewards.Count > 0)
        {
            string GiftLabel = "TimeEggRelation_Friend";
            // The label stays Friend unless the param's couple ID is nonzero and equals
            // m_MyCoupleInfo.m_CoupleRoleId.
            if (m_RewardParam.m_CoupleId != 0 && CoupleData.m_MyCoupleInfo != null)
            {
                if (m_RewardParam.m_CoupleId == CoupleData.m_MyCoupleInfo.m_CoupleRoleId)
                    GiftLabel = "TimeEggRelation_Couple";
            }
            Params[1] = Client.Data.Tips.SystemTips.GetTipsContent(GiftLabel);
            m_LabelExtraContent.text = Client.Data.Tips.SystemTips.GetTipsContent("TimeEgg_GiftTips", Params);
            StartCoroutine(InitExtraItemList(m_RewardParam.m_extraRewards));
        }
    }
    IEnumerator InitRewardItemList(List<Client.Network.RewardItemElem> rewardList, int money)
    {
        // Pumps the list's iterator with one yield per step, which spreads item creation over
        // frames.
        var itor = m_RewardList.InitItemList(rewardList, money);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    IEnumerator InitExtraItemList(List<Client.Network.RewardItemElem> rewardList)
    {
        // Extra rewards carry no money, so 0 is passed.
        var itor = m_ExtraRewardList.InitItemList(rewardList,0);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }
    #region ButtonCliked
    void OnClickConfirmBtn()
    {
        CloseEnd();
    }

    void OnClickCloseBtn()
    {
        CloseEnd();
    }
    #endregion

    /// <summary>
    /// The window is hidden before the stop-use-item action is sent.
    /// </summary>
    void CloseEnd()
    {
        UIMgr.HideUI(UIID);
        Amusement.AmusementActionParam_StopUseItem StopUseItem = new Amusement.AmusementActionParam_StopUseItem();
        MainLogic.SendMsg(new Amusement.GameMsg_C2S_DoAmusementAction()
        {
            m_ActionType = StopUseItem.ActionType,
            m_Param = StopUseItem
        });
    }
}

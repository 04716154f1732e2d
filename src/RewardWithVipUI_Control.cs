using System.Collections;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;

/// <summary>
/// The reward window with the VIP's extra (UI_RewardWithVip): the title and tip text it is given,
/// the reward everyone gets (reward type 0) and the one a VIP gets on top (any other type), each
/// with its items, gold and bound M-coins. The VIP's extra of this kind of reward may be asked for
/// again (GameMsg_C2S_RequestVipExtraReward; MainLogic shows the answer).
/// </summary>
public class RewardWithVipUI_Control : UIWnd
{
    [SerializeField]
    private UILabel m_Title;
    [SerializeField]
    private UILabel m_Content;
    [SerializeField]
    private RewardUI_RewardList m_RewardList;
    [SerializeField]
    private GameObject m_GoVipReward;
    [SerializeField]
    private RewardUI_RewardList m_VipRewardList;

    private byte m_nType = 0;

    public override void OnShowWnd(WndData wndData)
    {
        RewardWithVipWndParam param = (wndData != null) ? wndData.ExData as RewardWithVipWndParam : null;
        if (param != null)
        {
            m_Title.text = param.m_strTitle;
            m_Content.text = param.m_strTips;
            m_nType = param.m_nType;
            RewardItemAndMoney normal = param.m_ListReward.Find(r => r.m_nRewardType == 0) ?? new RewardItemAndMoney();
            RewardItemAndMoney vip = param.m_ListReward.Find(r => r.m_nRewardType != 0);
            m_GoVipReward.SetActive(vip != null);
            StartCoroutine(InitRewards(normal, vip));
        }
        base.OnShowWnd(wndData);
    }

    IEnumerator InitRewards(RewardItemAndMoney normal, RewardItemAndMoney vip)
    {
        IEnumerator itor = m_RewardList.InitItemList(normal.m_ListRewardItems, normal.m_nMoney, normal.m_nBindMoney);
        while (itor.MoveNext())
        {
            yield return null;
        }
        if (vip != null)
        {
            itor = m_VipRewardList.InitItemList(vip.m_ListRewardItems, vip.m_nMoney, vip.m_nBindMoney);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    void OnClickVipExtraBtn()
    {
        MainLogic.SendMsg(new GameMsg_C2S_RequestVipExtraReward { m_nVipRewardType = m_nType });
    }

    void OnClickConfirmBtn()
    {
        UIMgr.HideUI(UIID);
    }

    void OnClickCloseBtn()
    {
        UIMgr.HideUI(UIID);
    }
}

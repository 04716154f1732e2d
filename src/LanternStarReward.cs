/*
 * Panel for lantern star rewards. It forwards setup to LanternStarRewardList and shows, for the
 * currently selected box, either that its reward was taken or how many stars it needs. Clicking a
 * box moves the list to it and refreshes that text. The detail button opens the reward window with
 * the box's gold and items.
 */
using UnityEngine;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Common;


public class LanternStarReward : MonoBehaviour
{
    
    [SerializeField]
    private LanternStarRewardList m_RewardList;
    [SerializeField]
    private UIImageButton m_BtnRewardDetial;
    [SerializeField]
    private UILabel m_LabelRewardTips;

    public void InitRewardList(byte index)
    {
        m_RewardList.InitRewardList(index);
    }

    public void ResetRewardInfo(byte index)
    {
        // Refreshes the text for the list's current index, which may differ from index. The box
        // for index is refreshed only if LanternData has info for it.
        SetRewardDetial();
        LanternStarRewardInfo tempInfo = LanternData.GetStarRewardInfoByIndex(index);
        if (tempInfo != null)
        {
            m_RewardList.RefreshRewardList(index, tempInfo);
        }
    }


    private void SetRewardDetial()
    {
        LanternStarRewardInfo info = LanternData.GetStarRewardInfoByIndex(m_RewardList.CurRewardIndex);
        if(info != null)
        {
            if (info.m_HasGained)
            {
                m_BtnRewardDetial.gameObject.SetActive(false);
                m_LabelRewardTips.text = SystemTips.GetTipsContent("LanternStar_RewardGained");
            }
            else
            {
                m_BtnRewardDetial.gameObject.SetActive(true);
                m_LabelRewardTips.text = SystemTips.GetTipsContent("LanternStar_RewardNeed", new string[]{ string.Empty, info.m_StarDemanded.ToString() });
            }
        }
    }

    /// <summary>
    /// Receives the clicked box's GameObject; objects without a LanternStarRewardItem are ignored.
    /// </summary>
    private void OnClickRewardBox(GameObject go)
    {
        if (go != null)
        {
            LanternStarRewardItem itemInst = go.GetComponent<LanternStarRewardItem>();
            if(itemInst != null)
            {
                m_RewardList.MoveToScene(itemInst.RewardIndex);
                SetRewardDetial();
            }
        }
    }

    private void OnClickDetialBtn()
    {
        LanternStarRewardInfo info = LanternData.GetStarRewardInfoByIndex(m_RewardList.CurRewardIndex);
        if (info != null)
        {
            RewardWndParam param = new RewardWndParam();
            param.m_type = RewardWndType.LanternStarReward;
            // The reward money is added as gold coin.
            param.AddMoney(Money_Type.GoldCoin, (uint)info.m_Money);
            param.m_rewards = info.m_Reward;

            UIMgr.ShowUISync(UIFlag.UI_Reward, param);
        }
    }

    private void OnClickCloseBtn()
    {
        //memset to first box
        m_RewardList.DockRewardIndex = 0;
        this.gameObject.SetActive(false);
    }
}

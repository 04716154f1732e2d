/*
 * Shows one reward row for a single level: the title carries the level, and the status decides
 * whether the claim button or the already-claimed marker is visible. The view-details click opens
 * the reward window from cached data when that level's reward items are present, and otherwise
 * requests the details from the server. The claim click sends a claim request for this level. Both
 * requests block input until the matching success or fail reply arrives.
 */
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.VIP;
using PrideLor.Client.Network;
using UnityEngine;

public class UCVIPRewardItem : MonoBehaviour {
    [SerializeField] private UILabel UCVIPItem_Title;
    [SerializeField] private UIImageButton btn_getReward;
    [SerializeField] private GameObject mHaveReward;

    private int mLevel;
    private UCVIPRewardStatus mStatus;
    
    public int Level
    {
        get
        {
            return mLevel;
        }
    }

    public void InitUI(int level, UCVIPRewardStatus sta)
    {
        mLevel = level;
        UCVIPItem_Title.text = SystemTips.GetTipsContent("UcVIPPricilege_Item_Title", string.Empty, mLevel + string.Empty);
        SetStatus(sta);
    }

    public void RefreshItem(UCVIPRewardStatus sta)
    {
        SetStatus(sta);
    }

    private void SetStatus(UCVIPRewardStatus sta)
    {
        // Visuals change only when the status differs from the stored one. So if the first status
        // passed equals the enum's default value, the objects keep whatever state the prefab had.
        if (mStatus != sta)
        {
            switch (sta)
            {
                // CantReward and CanReward share the same layout, and both keep the claim button
                // visible.
                case UCVIPRewardStatus.CantReward:
                    mHaveReward.SetActive(false);
                    btn_getReward.gameObject.SetActive(true);
                    break;
                case UCVIPRewardStatus.CanReward:
                    mHaveReward.SetActive(false);
                    btn_getReward.gameObject.SetActive(true);
                    break;
                case UCVIPRewardStatus.HaveReward:
                    mHaveReward.SetActive(true);
                    btn_getReward.gameObject.SetActive(false);
                    break;
            }
            mStatus = sta;
        }
    }

    void OnClick_viewDetails() {
        UCVIPInfo mCVIPInfo = UCVIPData.getInstance().GetUCVIPInfo(this.mLevel);
        if (mCVIPInfo != null && mCVIPInfo.mRewardItems != null)
        {
            RewardWndParam rewardParams = new RewardWndParam();
            // The reward window receives the level and then the low level, both as strings.
            rewardParams.m_ReservedData = new string[2] { mCVIPInfo.mLevel + string.Empty, mCVIPInfo.mLowLevel + string.Empty };
            rewardParams.m_type = RewardWndType.UCVIPReward;
            rewardParams.m_rewards = mCVIPInfo.mRewardItems;
            UIMgr.ShowUISync(UIFlag.UI_Reward, rewardParams);
        }
        else
        {
            GameMsg_C2S_GetUCVIPRewardDetail msg = new GameMsg_C2S_GetUCVIPRewardDetail();
            msg.UCVIPlevel = mLevel;
            MainLogic.SendMsg(msg);
            MsgWaitControl.StartWaiting(new[] { GameMsgType.MSG_S2C_GetUCVIPRewardDetailSuc, GameMsgType.MSG_S2C_GetUCVIPRewardDetailFail });
        }
    }

    void OnClick_getReward()
    {
        GameMsg_C2S_GetUCVIPReward msg = new GameMsg_C2S_GetUCVIPReward();
        msg.UCVIPlevel = mLevel;
        MainLogic.SendMsg(msg);
        MsgWaitControl.StartWaiting(new[] { GameMsgType.MSG_S2C_GainUCVIPRewardSuc, GameMsgType.MSG_S2C_GainUCVIPRewardFail });
    }

}

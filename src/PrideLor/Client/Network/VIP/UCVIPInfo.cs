using System.Collections.Generic;

namespace PrideLor.Client.Network.VIP
{
    /// <summary>
    /// One level of the platform VIP: its reward state, the lowest level it stands for, and its
    /// rewards once asked for.
    /// </summary>
    public class UCVIPInfo
    {
        public int mLevel;
        public int mLowLevel;
        public UCVIPRewardStatus mStatus = UCVIPRewardStatus.CantReward;
        public List<RewardItemElem> mRewardItems = null;
    }
}

using PrideLor.Client.Network;

namespace PrideLor.Client.Network.Achieve
{
    /// <summary>
    /// 对应的成就状态
    /// </summary>
    enum AchieveStat
    {
        /// <summary>
        /// 未完成
        /// </summary>
        eNumUnComplete,
        /// <summary>
        /// 已完成，未领奖
        /// </summary>
        eNumComplete,
        /// <summary>
        /// 已领取奖励
        /// </summary>
        eNumGetReward
    }

    /// <summary>
    /// 成就类型
    /// </summary>
    enum AchieveType
    {
        /// <summary>
        /// 成长类
        /// </summary>
        eNumGrow,
        /// <summary>
        /// 才艺类
        /// </summary>
        eNumTech,
        /// <summary>
        /// 社交类
        /// </summary>
        eNumSocial,
        /// <summary>
        /// 其他
        /// </summary>
        eNumOther
    }
}

/*
 * Keeps one shared cache of the platform VIP levels, keyed and sorted by level. The server's state
 * list sets each level's reward status, a reward reply sets its low level and items, and taking a
 * reward marks it taken. Every setter goes through GetOrAdd, so whichever message names a level
 * first creates its entry and later messages only update fields. UCVIPLevel is worked out again
 * from the cache each time it is read.
 */
using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Network.VIP;

/// <summary>
/// The role's levels of the platform's VIP: each level's reward state and, once asked for, its
/// rewards.
/// </summary>
public class UCVIPData
{
    private static UCVIPData s_Instance = new UCVIPData();

    private SortedDictionary<int, UCVIPInfo> m_UCVIPCacheDic = new SortedDictionary<int, UCVIPInfo>();

    public static UCVIPData getInstance()
    {
        return s_Instance;
    }

    public SortedDictionary<int, UCVIPInfo> UCVIPCacheDic
    {
        get { return m_UCVIPCacheDic; }
    }

    /// <summary>
    /// The highest level reached (whose reward can be or was taken).
    /// </summary>
    public int UCVIPLevel
    {
        get
        {
            int level = 0;
            foreach (UCVIPInfo info in m_UCVIPCacheDic.Values)
            {
                // Example: level 1 taken, level 2 can be taken and level 3 not reached give 2. An
                // empty cache, or one where every level is CantReward, gives 0.
                if (info.mStatus != UCVIPRewardStatus.CantReward && info.mLevel > level)
                {
                    level = info.mLevel;
                }
            }
            return level;
        }
    }

    public UCVIPInfo GetUCVIPInfo(int level)
    {
        UCVIPInfo info;
        // A level that is not cached leaves info at null, so callers get null rather than an
        // exception.
        m_UCVIPCacheDic.TryGetValue(level, out info);
        return info;
    }

    /// <summary>
    /// The server's states: 1 can be taken, 2 not reached, 3 taken.
    /// </summary>
    public void SetUCVIPState(List<UCVIPInfoMsg> listState)
    {
        for (int i = 0; i < listState.Count; i++)
        {
            UCVIPInfo info = GetOrAdd(listState[i].mLevel);
            switch (listState[i].mStatus)
            {
                case 1: info.mStatus = UCVIPRewardStatus.CanReward; break;
                case 3: info.mStatus = UCVIPRewardStatus.HaveReward; break;
                // Any status other than 1 or 3, including the documented 2, counts as not reached.
                default: info.mStatus = UCVIPRewardStatus.CantReward; break;
            }
        }
    }

    public void SetUCVIPReward(int level, int lowLevel, List<RewardItemElem> rewardItems)
    {
        UCVIPInfo info = GetOrAdd(level);
        info.mLowLevel = lowLevel;
        info.mRewardItems = rewardItems;
    }

    public void SetRewardTaken(int level)
    {
        GetOrAdd(level).mStatus = UCVIPRewardStatus.HaveReward;
    }

    private UCVIPInfo GetOrAdd(int level)
    {
        UCVIPInfo info = GetUCVIPInfo(level);
        if (info == null)
        {
            info = new UCVIPInfo();
            info.mLevel = level;
            m_UCVIPCacheDic[level] = info;
        }
        return info;
    }
}

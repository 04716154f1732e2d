/// <summary>
/// The reward of the level just reached, kept for the reward window while the level-up effect plays.
/// </summary>
public class LevelUpRewardData
{
    public static LevUpRewardParam m_RewardData = null;
    public static bool m_IsLevUpEffectPlaying = false;
}

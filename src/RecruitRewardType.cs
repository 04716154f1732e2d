/// <summary>
/// Two recruit reward kinds: Acclumulate at zero and Cycle at 1.
/// </summary>
public enum RecruitRewardType
{
    Acclumulate = 0,
    Cycle = 1,
}

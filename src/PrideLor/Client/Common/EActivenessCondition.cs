/*
 * Activeness conditions numbered from zero; Max equals 8, the number of entries before it.
 */
namespace PrideLor.Client.Common
{
    public enum EActivenessCondition
    {
        None,
        CheckIn,
        Quest,
        Stage,
        DiffModeMusic,
        MatchMusic,
        RewardVip,
        Share,

        Max,
    };
}

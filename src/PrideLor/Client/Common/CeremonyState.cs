/*
 * Ceremony phases: None at zero, then Prepare at 1 and Start at 2.
 */
namespace PrideLor.Client.Common
{
    public enum CeremonyState
    {
        None = 0,
        Prepare = 1,  // 预备
        Start = 2, // 开始
    }
}

/*
 * Divorce progress: None at zero, then in progress 1 and completed 2.
 */
namespace PrideLor.Client.Common
{
    public enum DivorceState
    {
        None = 0,
        DS_InProgress = 1,  // 正在离婚
        DS_Completed = 2,  // 完成离婚
    }
}

/*
 * Studio states numbered 0 to 3, from None through End.
 */
namespace PrideLor.Client.Common
{
    public enum StudioState
    {
        None = 0,
        Free = 1,
        Ready = 2,
        End = 3, // 拍摄结束
    }
}

/*
 * Two studio player states: Free at zero as default, Ready 1.
 */
namespace PrideLor.Client.Common
{
    public enum StudioPlayerState
    {
        Free = 0, // 不可以摄影
        Ready = 1, // 可以摄影
    }
}

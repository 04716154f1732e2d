/*
 * Share targets explicitly numbered 0 to 2, Qzone being the zero default.
 */
namespace PrideLor.Client.Common
{
    public enum SharePlatform
    {
        Qzone = 0,
        SinaWeibo = 1,
        WeChat = 2,
    }
}

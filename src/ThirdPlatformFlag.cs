using PrideLor.Client.Common;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Tips;

/// <summary>
/// 平台标记
/// </summary>
public class ThirdPlatformFlag 
{
    /// <summary>
    /// 切换帐号标记
    /// </summary>
    public static bool s_bSwitchPlayer = false;

    /// <summary>
    /// 切换越南账号标记
    /// </summary>
    public static bool s_bSwitchPlayer_VN = false;

    /// <summary>
    /// 切换帐号标记 平台用户ID
    /// </summary>
    public static string s_PUID = string.Empty;
}

/*
 * Default share provider: it always allows sharing and returns the system-wide social share text
 * unchanged.
 */
using PrideLor.Client.Network.SystemSetting;

public class SocialShareContent : IShareContent
{
    public string GetContent()
    {
        return SystemManager.SysMgr.m_strSocialShareText;
    }

    public bool CanShare()
    {
        return true;
    }
}

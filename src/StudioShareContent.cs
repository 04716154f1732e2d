/*
 * Share text for the studio share screen: the system social share text, replaced by the studio
 * activity's own share text when the studio share state is on and studio activity data is loaded.
 * Unlike the mall provider, it applies no formatting.
 */
using PrideLor.Client.Common;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network.SystemSetting;


public class StudioShareContent : IShareContent
{
    public string GetContent()
    {
        string strShareText = SystemManager.SysMgr.m_strSocialShareText;
        if (CanShare())
        {
            CStudioShareActivityInfo StuShareActivitiInfo =  AllActivityData.m_StudioShareActivitiInfo;
            if (StuShareActivitiInfo != null)
            {
                strShareText = StuShareActivitiInfo.m_StudioShareInfo.m_strShareText;
            }
        }

        return strShareText;
    }

    public bool CanShare()
    {
        return ShareData.GetShareState(ShareUIFlag.Studio);
    }
}

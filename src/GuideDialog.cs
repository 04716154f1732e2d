/*
 * Shows a guide picture and text passed in as a GuideDialogInfo, and marks the guide dialog in
 * NewGuideData as shown and open while it is visible. On Next it hides itself and broadcasts a
 * request for the guide arrow.
 */
using UnityEngine;

public class GuideDialogInfo
{
    public string m_strNPCImage = string.Empty;
    public string m_strNPCContent = string.Empty;
}

public class GuideDialogControl : UIWnd
{
    [SerializeField] private GameObject m_DialogRoot;
    [SerializeField] private UILabel m_LabelContent;
    [SerializeField] private UISprite m_SpriteNPC;

    public override void OnShowWnd(WndData wndData)
    {
        // ExData must be a GuideDialogInfo, because ShowGuideDialog reads its fields directly.
        GuideDialogInfo i = wndData.ExData as GuideDialogInfo;
        ShowGuideDialog(i);

        base.OnShowWnd(wndData);
    }
    public override void OnHideWnd()
    {
        PrideLor.Client.Logic.NewGuide.NewGuideData.m_InShowDialog = false;
        base.OnHideWnd();
    }

    void OnClickNext()
    {
        UIMgr.HideUI(this.UIID);
        PrideLor.Client.Common.Messenger.Messenger.Broadcast("NewGuide_ShowGuideArrow", PrideLor.Client.Common.Messenger.MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void ShowGuideDialog(GuideDialogInfo info)
    {
        PrideLor.Client.Logic.NewGuide.NewGuideData.m_HasShowDialog = true;
        PrideLor.Client.Logic.NewGuide.NewGuideData.m_InShowDialog = true;

        UIAtlas al = m_SpriteNPC.atlas;
        // The sprite changes only if the atlas holds that name; otherwise the previous sprite
        // stays.
        if (al != null && al.GetSprite(info.m_strNPCImage) != null)
        {
            m_SpriteNPC.spriteName = info.m_strNPCImage;
        }

        m_LabelContent.text = info.m_strNPCContent;
    }
}

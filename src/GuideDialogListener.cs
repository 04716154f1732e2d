/*
 * Turns each "NewGuide_ShowGuideDialog" message, carrying an image name and text, into a
 * GuideDialogInfo and opens the guide dialog window synchronously with it; the subscription lasts
 * from Start to OnDestroy.
 */
using PrideLor.Client.Common.Messenger;
using UnityEngine;

public class GuideDialogListener : MonoBehaviour
{
	private void Start()
	{
        Messenger<string, string>.AddListener("NewGuide_ShowGuideDialog", ShowDialogHandler);
	}
    private void OnDestroy()
    {
        Messenger<string, string>.RemoveListener("NewGuide_ShowGuideDialog", ShowDialogHandler);
    }
    private void ShowDialogHandler(string image, string content)
    {
        GuideDialogInfo info = new GuideDialogInfo();
        info.m_strNPCImage = image;
        info.m_strNPCContent = content;
        UIMgr.ShowUISync(UIFlag.UI_GuideDialog, info);
    }
}

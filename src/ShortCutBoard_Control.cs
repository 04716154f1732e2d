/*
 * Shortcut bar shared by several screens. On Start it disables the button for the screen it
 * belongs to. World, lobby and mall clicks are forwarded by SendMessage to m_MsgTarget, which may
 * have no handler. The studio and magic lamp shortcuts act directly. The studio shortcut enters
 * the studio building in the current WorldScene. The magic lamp shortcut asks the server for
 * lantern info when the package type and the function switch allow it.
 */
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network.SystemSetting;

using UnityEngine;
public class ShortCutBoard_Control : MonoBehaviour
{
    [SerializeField]
    UIButton m_BtnWorld;

    [SerializeField]
    UIButton m_BtnLobby;

    [SerializeField]
    UIButton m_BtnMall;

    [SerializeField]
    UIFlag m_UiBelongTo;

    [SerializeField]
    GameObject m_MsgTarget;

    void Start()
    {
        // Any other UIFlag leaves all three buttons enabled.
        switch (m_UiBelongTo)
        {
            case UIFlag.UI_World:
       		m_BtnWorld.isEnabled = false;
		    break;
            case UIFlag.UI_Lobby:
		    m_BtnLobby.isEnabled = false;
            break;
            case UIFlag.UI_Mall:
            m_BtnMall.isEnabled = false;
		    break;

        }
    }

    void OnClickWorldBtn()
    {
        // DontRequireReceiver means no error is raised when the target has no ClickWorldBtn
        // method.
        m_MsgTarget.SendMessage("ClickWorldBtn",SendMessageOptions.DontRequireReceiver);
    }

    void OnClickLobbyBtn()
    {
        m_MsgTarget.SendMessage("ClickLobbyBtn", SendMessageOptions.DontRequireReceiver);
    }

    void OnClickMallBtn()
    {
        m_MsgTarget.SendMessage("ClickMallBtn", SendMessageOptions.DontRequireReceiver);
    }

	/// <summary>
	/// 快捷菜单打开录音棚
	/// </summary>
    void OnClickStudioCreate()
    {
        if (CSceneBehaviour.Current != null)
        {
            WorldScene scene = CSceneBehaviour.Current.gameObject.GetComponent<WorldScene>();
            // Outside a WorldScene the click does nothing.
            if (scene != null)
            {
                scene.EnterBuilding(UIFlag.UI_Studio_Create);
            }
        }
    }

	/// <summary>
	/// 打开热舞魔法灯
	/// </summary>
    void OnClickMagicBook()
    {
        // The New package type cannot open the lamp and is offered the full package download
        // instead.
        if (GlobalValue.s_PackageType == Package_Type.New)
        {
            ShowDownWholeTips();
        }
        else
        {
            if (SystemManager.SysMgr.GetFunctionState(FunctionSwitch.MagicLamp))
            {
                GameMsg_C2S_RequestLanternBaseInfo magicBookilpReq = new GameMsg_C2S_RequestLanternBaseInfo();
                magicBookilpReq.m_nPhoneOS = (byte)GlobalFunc.GetPhoneOS();
                MainLogic.SendMsg(magicBookilpReq);
                // The request carries the phone OS as a byte, and the wait lasts until the lantern
                // base info result message arrives.
                MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_GetLanternBaseInfoResult);
            }
            else
            {
                string strTips = SystemTips.GetTipsContent("LanternNotOpen");
                TipsBoxControl.ShowOKTipsBox(strTips);
            }
        }
    }

    void ShowDownWholeTips()
    {
        string tips = SystemTips.GetTipsContent("UpdateResource_DownTips", string.Empty, GlobalValue.PackageSize);
        TipsBoxControl.ShowYesNoTipsBox(tips, GlobalFunc.ShowDownloadPackage, null);
    }

}

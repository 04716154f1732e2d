/*
 * Room-creation panel of the lobby. It prefills a default name and an empty password, sends a
 * create-room request on confirm, and places a new-player guide arrow on the confirm button while
 * the guide is at the dance or audition step. The arrow is attached in OnEnable and detached in
 * OnDisable under the same condition. Cancelling hides the panel and broadcasts the event that
 * makes a shown LobbyUI_Ctrl redraw its own guide arrow.
 */
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Logic;
using PrideLor.Client.Logic.NewGuide;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Data.Tips;


public class LobbyUI_DCreateRoom : MonoBehaviour
{
    [SerializeField]
    private Camera m_MyCamera;
    [SerializeField]
    private UIInput m_RoomName;
    [SerializeField]
    private UIInput m_RoomPwd;
    [SerializeField]
    private Transform m_NewGuideConfirmDock;
    [SerializeField]
    private Transform m_NewGuideConfirmTL;
    [SerializeField]
    private Transform m_NewGuideConfirmBR;

    public string RoomName
    {
        get { return m_RoomName.text; }
    }
    public string RoomPwd
    {
        get { return m_RoomPwd.text; }
    }

    void OnEnable()
    {
        if (NewGuideData.m_GuideQuestState < 4 && NeedShowGuide())
        {
            if (NewGuideData.m_GuideBlocking)
            {
                // In blocking mode the arrow also receives the confirm button's screen rectangle,
                // projected from its two anchors.
                Vector3 TopLeftScreenPos = m_MyCamera.WorldToScreenPoint(m_NewGuideConfirmTL.position);
                Vector3 BottomRightScreenPos = m_MyCamera.WorldToScreenPoint(m_NewGuideConfirmBR.position);
                GuideArrowControl.AttachGuideArrow(m_NewGuideConfirmDock, GuideArrowDir.T2B, TopLeftScreenPos, BottomRightScreenPos);
            }
            else
            {
                GuideArrowControl.AttachGuideArrow(m_NewGuideConfirmDock, GuideArrowDir.T2B);
            }
        }
    }

    void OnDisable()
    {
        if (NewGuideData.m_GuideQuestState < 4 && NeedShowGuide())
        {
            GuideArrowControl.DettachGuideArrow();
        }
    } 

    bool NeedShowGuide()
    {
        return NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideDance ||
            NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideAudition;
    }

    void OnConfirmClick(GameObject obj)
    {
        // Always Normal here; it is sent as a byte with the name, password and phone OS code.
        CreateRoomType nRoomType = CreateRoomType.Normal;

        // A password containing Chinese characters is refused with a tips box, and no request is
        // sent.
        if (!GlobalFunc.HasChinese(m_RoomPwd.text))
        {
            GameMsg_C2S_CreateRoom CreateRoom = new GameMsg_C2S_CreateRoom();
            CreateRoom.m_strRoomName = m_RoomName.text;
            CreateRoom.m_strRoomPwd = m_RoomPwd.text;
            CreateRoom.m_nRoomType = (byte)nRoomType;
            CreateRoom.m_nPhoneOS = (byte)GlobalFunc.GetPhoneOS();
            MainLogic.SendMsg(CreateRoom);
        }
        else
        {
            string strTipContent = SystemTips.GetTipsContent("Login_RegChinesePwd");
            TipsBoxControl.ShowOKTipsBox(strTipContent, null);
        }

    }

    void OnCancelClick(GameObject obj)
    {
        gameObject.SetActive(false);
        // Broadcasting after hiding the panel lets the lobby put its create-room arrow back, since
        // OnDisable detached this panel's arrow.
        Messenger.Broadcast("NewGuide_ShowGuideArrow_LobbyCreate");
    }

    public void PrepareCreate()
    {
        m_RoomName.text = SystemTips.GetTipsContent("CreateRoom_DefaultName");
        m_RoomPwd.text = string.Empty;
    }


}

/*
 * One entry in the create-room mode list. LiveLobbyUI_Ctrl.Start gives it its mode, label and
 * controller, and a click passes the mode to ChooseMode. Before that assignment, clicks do
 * nothing.
 */
using UnityEngine;
using PrideLor.Client.Common;

public class LiveLobbyUI_DMatchModeItem : MonoBehaviour
{
	#region Field
    [SerializeField]
    UILabel m_ModeLabel = null;
    LiveLobbyUI_Ctrl m_LiveLobbyCtrl = null;
    CreateRoomType m_CurMode = CreateRoomType.Personal;
	#endregion

    public CreateRoomType Mode { get { return m_CurMode; } }

	void Start()
	{
		GlobalFunc.SetFont(this.gameObject);
	}

    public void SetMode(byte mode, string modeName)
    {
        m_CurMode = (CreateRoomType)mode;
        m_ModeLabel.text = modeName;
    }

    public void SetMatchApply(LiveLobbyUI_Ctrl lobbyCtrl)
    {
        m_LiveLobbyCtrl = lobbyCtrl;
    }

    void OnChangeClickEvent()
    {
        if (m_LiveLobbyCtrl != null)
        {
            m_LiveLobbyCtrl.ChooseMode(m_CurMode);
        }
    }
}

/*
 * Password prompt for entering a locked room: Prepare stores the room ID, and confirming sends an
 * enter-room request with the typed password and the lobby's spectator flag, then clears and hides
 * the prompt.
 */
using UnityEngine;

public class LobbyUI_DRoomPwd : MonoBehaviour
{
	[SerializeField]
	LobbyUI_Ctrl m_LobbyMgr;

    [SerializeField]
    UILabel m_RoomPwd;

    uint m_nRoomID = 0;

	void OnConfirmClick(GameObject obj)
	{
        // A password with Chinese characters is refused with a tip, and the prompt stays open with
        // its text and room ID kept.
        if (!GlobalFunc.HasChinese(m_RoomPwd.text))
        {
            MainLogic.SendMsg(new PrideLor.Client.Network.Lantern.GameMsg_C2S_EnterRoom()
            {
                m_bAudience = m_LobbyMgr.IsSpectator,
                m_nRoomID = m_nRoomID,
                m_strRoomPwd = m_RoomPwd.text,
            });
            m_nRoomID = 0;
            m_RoomPwd.text = string.Empty;
            gameObject.SetActive(false);
        }
        else
        {
            string box = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Login_RegChinesePwd");
            TipsBoxControl.ShowOKTipsBox(box);
        }
	}

	void OnCancelClick(GameObject obj)
	{
        m_nRoomID = 0;
		gameObject.SetActive(false);
	}

	public void Prepare(uint nRoomID)
	{
        m_nRoomID = nRoomID;
	}
}

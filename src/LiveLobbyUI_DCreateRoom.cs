/*
 * Create-room panel. On confirm it builds a GameMsg_C2S_CreateLiveRoom for the lobby's current
 * mode, sends it, and then hides and clears itself. Other mode sends the free text with every
 * player ID zeroed. The remaining modes parse one role ID per input field.
 */
using UnityEngine;

using PrideLor.Client.Network;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Data.Tips;

public class LiveLobbyUI_DCreateRoom : MonoBehaviour
{
    [SerializeField]
    LiveLobbyUI_Ctrl m_lobbyCtrl = null;
    [SerializeField]
    UIInput[] mPersonlInput = null;
    [SerializeField]
    UIInput mOtherInput = null;

    /// <summary>
    /// An invalid ID or an empty dance group returns early and leaves the panel open with its input
    /// kept. Every other path, including Other with null text where nothing is sent, ends in
    /// OnCancelClick.
    /// </summary>
    void OnConfirmClick()
    {
		GameMsg_C2S_CreateLiveRoom createRoom = new GameMsg_C2S_CreateLiveRoom();
        createRoom.mLiveMode = (byte)m_lobbyCtrl.Mode;
        createRoom.m_nPhoneOS = (byte)GlobalFunc.GetPhoneOS();
        if (m_lobbyCtrl.Mode == CreateRoomType.Other)
        {
            string text = mOtherInput.text;
            if (text != null)
            {
                createRoom.m_strOtherContent = mOtherInput.text;
                for (int i = 0; i < createRoom.mPlayerID.Length; i++)
                {
                    createRoom.mPlayerID[i] = 0;
                }
                MainLogic.SendMsg(createRoom);
            }
        }
        else
        {
            // Has one slot per input field, copied by index into mPlayerID, so mPlayerID must be
            // at least this long.
            uint[] roleIds = new uint[mPersonlInput.Length];
            if (CheckInput(ref roleIds))
            {
                uint sum = 0;
                for (int i = 0; i < roleIds.Length; i++)
                {
                    createRoom.mPlayerID[i] = roleIds[i];
                    // The sum serves only as an all-empty test: three blank fields give 0, which
                    // blocks DanceGroup mode.
                    sum += roleIds[i];
                }
                createRoom.m_strOtherContent = string.Empty;

                if (m_lobbyCtrl != null)
                {
                    if (m_lobbyCtrl.Mode == CreateRoomType.DanceGroup && sum == 0)
                    {
						TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("LiveMode_DanceGroupEmpty"), null);
                        return;
                    }

                    MainLogic.SendMsg(createRoom);
                }
            }
            else
            {
				TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("LiveRoom_InputInValidID"), null);
				return;
            }
        }
        OnCancelClick();
    }

    /// <summary>
    /// A blank field becomes 0 and an integer is stored as uint. Any other text, such as "12a",
    /// fails the whole check at once, and fields before it are already written.
    /// </summary>
    bool CheckInput(ref uint[] roleId)
    {
        for (int i = 0; i < mPersonlInput.Length; i++)
        {
            string strNum = mPersonlInput[i].text;
            int num = 0;
            if (strNum == string.Empty)
            {
                roleId[i] = 0;
            }
            else if (int.TryParse(strNum, out num))
            {
                roleId[i] = (uint)num;
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    public void ClearAll()
    {
        for (int i = 0; i < mPersonlInput.Length; i++)
        {
            mPersonlInput[i].text = string.Empty;
        }
        mOtherInput.text = string.Empty;
    }

    void OnCancelClick()
    {
        this.gameObject.SetActive(false);
        ClearAll();
    }
}

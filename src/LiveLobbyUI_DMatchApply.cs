/*
 * Shows the chosen create-room mode. The mode name and input hint come from tips keyed by the enum
 * name, for example LiveMode_InputTip_Other. It closes the mode list by sending the FSM an OnClick
 * event, then shows the free-text panel for Other or the player-ID panel otherwise.
 */
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;

public class LiveLobbyUI_DMatchApply : MonoBehaviour
{
    #region Field
    [SerializeField]
    UILabel m_ModeLabel = null;
    [SerializeField]
    PlayMakerFSM playerMakerFSM = null;
    [SerializeField]
    GameObject mPersonPanel = null;
    [SerializeField]
    GameObject mOtherPanel = null;
    [SerializeField]
    UILabel mInputTips = null;
    #endregion

    public void ChooseMode(CreateRoomType mode)
    {
        string modeName = SystemTips.GetTipsContent("LiveMode_Name_" + mode.ToString());
        m_ModeLabel.text = modeName;
        CloseModeList();
        if (mode == CreateRoomType.Other)
        {
            mOtherPanel.SetActive(true);
            mPersonPanel.SetActive(false);
        }
        else
        {
            mOtherPanel.SetActive(false);
            mPersonPanel.SetActive(true);
        }
        mInputTips.text = SystemTips.GetTipsContent("LiveMode_InputTip_" + mode.ToString());
    }

    void CloseModeList()
    {
        playerMakerFSM.Fsm.Event("OnClick");
    }
}

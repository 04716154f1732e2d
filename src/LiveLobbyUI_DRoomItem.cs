/*
 * Shows one live room in the lobby list. UpdateRoom copies a LiveRoomBriefInfo into labels, status
 * markers and player-name slots and marks the item valid. ClearRoom marks it invalid and blanks
 * the name. Clicking a valid item asks the controller set through SetControl to enter the room by
 * its ID. LiveLobbyUI_DRoomPlayerItem pairs a name label with the object toggled to show it.
 */
using UnityEngine;

using PrideLor.Client.Common;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Data.Tips;

[System.Serializable]
public class LiveLobbyUI_DRoomPlayerItem
{
    #region Field
    [SerializeField]
    GameObject mParent = null;
    [SerializeField]
    UILabel mRoleName;
    #endregion

    public void SetRoleName(string roleName)
    {
        mRoleName.text = roleName;
    }

    public void SetVisible(bool isActive)
    {
        mParent.SetActive(isActive);
    }
}

public class LiveLobbyUI_DRoomItem : MonoBehaviour
{
    #region Field
    [SerializeField]
    UILabel m_RoomName = null;
    [SerializeField]
    LiveLobbyUI_DRoomPlayerItem[] mPlayerItem = null;
    [SerializeField]
    GameObject mEndBtn = null;
    [SerializeField]
    UILabel mLabelAudienceCount = null;
    [SerializeField]
    UISprite m_RoomStatus = null;
    [SerializeField]
    UILabel mLabelOtherTips = null;

    /// <summary>
    /// Set by UpdateRoom and cleared by ClearRoom. It gates both ShowRoom and the click.
    /// </summary>
    bool m_bValid = false;
    uint m_nRoomID = 0;
    LiveRoomStatus mRoomStatus;
    LiveLobbyUI_Ctrl m_LobbyCtrl = null;
    #endregion
    void Start()
    {
        GlobalFunc.SetFont(this.gameObject);
    }

    /// <summary>
    /// Reapplies the stored status and shows every slot, including slots UpdateRoom hid for empty
    /// names or Other mode.
    /// </summary>
    public void ShowRoom()
    {
        if (m_bValid)
        {
            SetStatus(mRoomStatus);
            for (int i = 0; i < mPlayerItem.Length; i++)
            {
                mPlayerItem[i].SetVisible(true);
            }
        }
    }

    /// <summary>
    /// Depends on the enum order: Ending or any later value shows the end button, Playing shows the
    /// status sprite, and all other values hide both.
    /// </summary>
    void SetStatus(LiveRoomStatus status)
    {
        if (status >= LiveRoomStatus.Ending)
        {
            m_RoomStatus.gameObject.SetActive(false);
            mEndBtn.gameObject.SetActive(true);
        }
        else if(status == LiveRoomStatus.Playing)
        {
            m_RoomStatus.gameObject.SetActive(true);
            mEndBtn.gameObject.SetActive(false);
        }
        else
        {
            mEndBtn.gameObject.SetActive(false);
            m_RoomStatus.gameObject.SetActive(false);
        }
    }

    public void UpdateRoom(LiveRoomBriefInfo roomInfo)
    {
        if (roomInfo != null)
        {
            m_bValid = true;

            mRoomStatus = (LiveRoomStatus)roomInfo.m_RoomStatus;
            SetStatus(mRoomStatus);

            m_nRoomID = roomInfo.m_nRoomID;
            m_RoomName.text = roomInfo.m_nRoomName;
            mLabelAudienceCount.text = roomInfo.m_nAudienceCount.ToString();
            // Other mode shows the free text and hides every slot. Other modes clear that text and
            // fill slot i from name i. With two names and three slots, the third slot is hidden.
            if (roomInfo.m_nModeID == (byte)CreateRoomType.Other)
            {
                mLabelOtherTips.text = roomInfo.m_strOtherContent;
                for (int i = 0; i < mPlayerItem.Length; i++)
                {
                    mPlayerItem[i].SetVisible(false);
                }
            }
            else
            {
                for (int i = 0; i < mPlayerItem.Length; i++)
                {
                    mLabelOtherTips.text = string.Empty;
                    string roleName = string.Empty;
                    if (roomInfo.m_szPlayerName.Count > i)
                    {
                        roleName = roomInfo.m_szPlayerName[i];
                    }
                    if (roleName != string.Empty)
                    {
                        mPlayerItem[i].SetVisible(true);
                        mPlayerItem[i].SetRoleName(roleName);
                    }
                    else
                    {
                        mPlayerItem[i].SetVisible(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only the validity flag and the room name are reset; the other labels and slots keep their
    /// contents.
    /// </summary>
    public void ClearRoom()
    {
        m_bValid = false;
        m_RoomName.text = string.Empty;
    }

    public void SetControl(LiveLobbyUI_Ctrl control)
    {
        m_LobbyCtrl = control;
    }

    void OnRoomClick()
    {
        if (m_bValid && m_LobbyCtrl != null)
        {
            m_LobbyCtrl.RequestTryEnterRoom(m_nRoomID);
        }
    }
}

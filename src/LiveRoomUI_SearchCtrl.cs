/*
 * Looks up a room player by a typed role id. A valid number is searched in RoomData, which shows
 * either the found panel, with name and localised role type, or the not-found panel. Non-numeric
 * input shows a tip. The input is cleared after every attempt.
 */
using PrideLor.Client.Common;
using UnityEngine;
using PrideLor.Client.Data.Tips;

public class LiveRoomUI_SearchCtrl : MonoBehaviour
{
    [SerializeField]
    private UIInput m_InputRoleID;

    [SerializeField]
    private GameObject m_CannotFind;

    [SerializeField]
    private GameObject m_FindRes;

    [SerializeField]
    private UILabel m_LabelRoleName;

    [SerializeField]
    private UILabel m_LabelRoleType;

    void Start()
    {
        _Init();
    }
    void OnClickFind()
    {
        uint roleId = 0;
        if (CheckInput(ref roleId))
        {
            RoomPlayer player = RoomData.SearchLiveRoomPlayer(roleId);
            if (player != null)
            {
                m_FindRes.SetActive(true);
                m_CannotFind.SetActive(false);
                SetRoleInfo(player.RoleName, player.RoleType);
            }
            else
            {
                m_FindRes.SetActive(false);
                m_CannotFind.SetActive(true);
            }
        }
        else
        {
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("LiveMode_InputTip_Personal"), null);
        }
        ClearInput();
    }
    void SetRoleInfo(string roleName, RoleRoomType type)
    {
        m_LabelRoleName.text = roleName;
        // The tip key is "LiveRoom_" plus the enum name, for example "LiveRoom_Dancer".
        m_LabelRoleType.text = SystemTips.GetTipsContent(("LiveRoom_"+ type.ToString()));
    }

    /// <summary>
    /// Parses as int and casts to uint, so a negative value passes the check; for example, -1
    /// becomes 4294967295.
    /// </summary>
    bool CheckInput(ref uint roleID)
    {
        string roleIdStr = m_InputRoleID.text;
        int tryVal = 0;
        if (!int.TryParse(roleIdStr, out tryVal))
        {
            return false;
        }
        else
        {
            roleID = (uint)tryVal;
        }
        return true;
    }

    /// <summary>
    /// Resets the panels and input before hiding, so the next open starts blank.
    /// </summary>
    void OnClickClose()
    {
        _Init();
        this.gameObject.SetActive(false);
    }

    void ClearInput()
    {
        m_InputRoleID.text = string.Empty;
    }

    void _Init()
    {
        ClearInput();
        m_FindRes.SetActive(false);
        m_CannotFind.SetActive(false);
    }
}

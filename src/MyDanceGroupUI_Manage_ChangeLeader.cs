/*
 * Lets the user pick a member from MyDanceGroupUI_Manage_ChangeLeaderList and hand leadership over
 * to them. InitChangeLeader clears the selection and rebuilds the list. A list item click stores
 * its member, shows the name and fires the FSM "OnClick" event. The change button asks for
 * confirmation, and confirming sends the member's role ID through RequestChangeLeader.
 */
using UnityEngine;
using PrideLor.Client.Network.DanceGroup;
using PrideLor.Client.Data.Tips;

/// <summary>
/// 更换团长
/// </summary>
public class MyDanceGroupUI_Manage_ChangeLeader : MonoBehaviour
{
    [SerializeField]
    private MyDanceGroupUI_Control m_Control;

    [SerializeField]
    private MyDanceGroupUI_Manage_ChangeLeaderList m_ChangeLeaderList;

    [SerializeField]
    private UIImageButton m_ChangeBtn;
    [SerializeField]
    private UILabel m_Member;
    [SerializeField]
    private PlayMakerFSM m_FSM;

    private DanceGroupMember m_SelectMember;

    public void InitChangeLeader()
    {
        m_Member.text = SystemTips.GetTipsContent("DanceGroup_ChangeLeaderList");
        m_SelectMember = null;
        m_ChangeLeaderList.InitMemList();
    }

    private void OnClickChangeBtn()
    {
        // Without a selected member the click does nothing. Slot 0 of the tip parameters stays
        // null, slot 1 holds the leader title and slot 2 the member name.
        if (m_SelectMember != null)
        {
            string[] strParam = new string[3];
            strParam[1] = MyDanceGroupData.GetPositionTitle((int)PositionLev.Leader);
            strParam[2] = m_SelectMember.m_strRoleName;
            string tip = SystemTips.GetTipsContent("DanceGroup_ChangeLeaderConfirm", strParam);
            TipsBoxControl.ShowYesNoTipsBox(tip,
                DoChange, null);
        }
    }

    private void DoChange()
    {
        // This reads m_SelectMember when the dialog is confirmed, not when the dialog opened.
        m_Control.RequestChangeLeader(m_SelectMember.m_nRoleId);
    }

    private void OnClickMemberItem(GameObject go)
    {
        if (go != null)
        {
            MyDanceGroupUI_Manage_ChangeLeaderItem leaderItem = go.GetComponent<MyDanceGroupUI_Manage_ChangeLeaderItem>();
            if (leaderItem != null)
            {
                m_SelectMember = leaderItem.m_MemInfo;
                m_Member.text = m_SelectMember.m_strRoleName;
                m_FSM.Fsm.Event("OnClick");
            }
        }
    }
}

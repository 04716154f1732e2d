/*
 * Vote dialog for one player. ShowVote stores the target and puts the vote card's item name into
 * the tip. Confirming checks that the count is numeric, positive and no more than the cards owned,
 * then asks for confirmation. A yes sends the vote through OnVoteCallBack and closes the dialog.
 * Too few cards offers a purchase through the mall cart instead.
 */
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Room;
using PrideLor.Client.Network.SystemSetting;
using System.Collections.Generic;
using UnityEngine;

public class LiveRoomVoteUI_Ctrl : MonoBehaviour
{
    [SerializeField]
    private UILabel m_VoteCount;
    [SerializeField]
    private UILabel m_VoteRoleName;
    [SerializeField]
    private UILabel m_Tips;

    private RoomPlayer m_VotePlayer;
    /// <summary>
    /// Holds the count as it was when confirmation was asked, and that is the count OnVoteCallBack
    /// sends.
    /// </summary>
    private int m_VoteNum;

    void Start()
    {

    }

    public void ShowVote(RoomPlayer player)
    {
        m_VotePlayer = player;
        m_VoteRoleName.text = player.RoleName;

        string itemName = string.Empty;
        // If the item lookup fails, the tip uses an empty name.
        CItemInfo item = ItemDataMgr.GetByID(SystemManager.SysMgr.m_VoteCard);
        if (item != null)
        {
            itemName = item.m_strName;
        }

        m_Tips.text = SystemTips.GetTipsContent("LiveRoom_VoteInputTip", new string[] { string.Empty, itemName });
    }

    void OnClickBackBtn()
    {
        CloseVoteUI();
    }

    /// <summary>
    /// Hides the dialog and resets the target, input text and stored count.
    /// </summary>
    void CloseVoteUI()
    {
        this.gameObject.SetActive(false);
        m_VotePlayer = null;
        m_VoteCount.text = string.Empty;
        m_VoteNum = 0;
    }

    /// <summary>
    /// Does nothing without a target. Checks run in order: numeric, positive, enough cards.
    /// Example: "abc" gives the invalid-input tip, 0 gives the invalid-count tip, and 3 with 2
    /// cards owned gives the buy prompt.
    /// </summary>
    void OnClickSureBtn()
    {
        if (m_VotePlayer != null)
        {
            int num = 0;
            if (int.TryParse(m_VoteCount.text, out num))
            {
                uint cardNum = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(SystemManager.SysMgr.m_VoteCard);
                if (num > 0)
                {
                    if (cardNum >= num)
                    {
                        m_VoteNum = num;
                        TipsBoxControl.ShowYesNoTipsBox(
                            SystemTips.GetTipsContent("LiveRoom_InvoteTips", new string[] { string.Empty, num.ToString(), m_VotePlayer.RoleName }), 
                            OnVoteCallBack);
                    }
                    else
                    {
                        string strContent = SystemTips.GetTipsContent("LiveRoom_NoInvoteCard");
                        TipsBoxControl.ShowYesNoTipsBox(strContent, SystemTips.GetTipsContent("All_Buy"), OnGotoMallCart, SystemManager.SysMgr.m_VoteCard);
                    }
                }
                else
                {
                    TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("LiveRoom_VoteInputInValidID"), null);
                }
            }
            else
            {
                TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("LiveRoom_InputInValidID"), null);
            }
        }
    }

    /// <summary>
    /// The callback argument is the vote card id passed as a boxed uint. It is sent as a one-item
    /// list with the AccessLimitUseCoupon cart type.
    /// </summary>
    void OnGotoMallCart(object idObj)
    {
        uint uItemID = (uint)idObj;
        CartControl.CartType type = CartControl.CartType.AccessLimitUseCoupon;
        List<uint> uIDs = new List<uint>();
        uIDs.Add(uItemID);
        CartControl.CallMallCart(type, uIDs);
    }
    void OnVoteCallBack()
    {
        MainLogic.SendMsg(new GameMsg_C2S_Vote() { m_RoleID = m_VotePlayer.RoleID, m_VoteNum = (uint)m_VoteNum });
        CloseVoteUI();
    }

    /// <summary>
    /// Opens the info card only while a vote target is set.
    /// </summary>
    void OnClickScanRoleInfo()
    {
        if (m_VotePlayer != null)
        {
            MainLogic.RequestViewInfocard(m_VotePlayer.RoleID);
        }
    }
}

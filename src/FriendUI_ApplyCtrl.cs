/*
 * Lets the player propose a friendship with a chosen relationship to another role and send it as a
 * friend application. OnShowWnd takes FriendUIApplyData from ExData, colours the name by VIP level
 * and resets the choice to Friend. It then has FriendUI_ApplyRelList build the choices, and each
 * choice calls SetRelship back when clicked. SetRelship fills the two role labels and the relation
 * codes m_TargetId and m_MyselfId. OnChangeRelClickEvent may swap those codes, and OnClickSubmit
 * sends them. The gender properties compare the main player with the target's sex and decide how
 * pairs are oriented and whether they may be swapped.
 */
using UnityEngine;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Logic;
using PrideLor.Client.Logic.NewGuide;
using GameMsg_C2S_FriendApplication = PrideLor.Client.Network.Friend.GameMsg_C2S_FriendApplication;

public class FriendUI_ApplyCtrl : UIWnd
{
    [SerializeField]
    UILabel targetName;
    [SerializeField]
    UILabel relationship;
    [SerializeField]
    UILabel targetRel;
    [SerializeField]
    UILabel myRel;
    [SerializeField]
    FriendUI_ApplyRelList friendApplyRelList;

    [SerializeField]
    private Transform m_NewGuideAddFriendDock;

    /// <summary>
    /// The code the target would be called. It is set by SetRelship, exchanged with m_MyselfId by a
    /// swap, and sent as m_callTo.
    /// </summary>
    private byte m_TargetId;
    private byte m_MyselfId;
    private FriendUIApplyData m_ApplyData;
    /// <summary>
    /// The last mode given to SetRelship, used to block swapping in the mixed brother/sister modes.
    /// </summary>
    private FriendRelation m_Relationship;

    public override void OnShowWnd(WndData wndData)
    {
        if (null != wndData && null != wndData.ExData)
        {
            m_ApplyData = (FriendUIApplyData)wndData.ExData;
            targetName.text = m_ApplyData.m_strRoleName;
            ushort vipLevel = 0;
            if (m_ApplyData.m_bIsVIP && m_ApplyData.m_nVIPLevel > 0)
            {
                vipLevel = m_ApplyData.m_nVIPLevel;
            }
            targetName.color = VIPData.GetVIPNameColor(vipLevel);

            // Each showing starts from Friend, which falls into the default case with code 1 on
            // both sides, so an earlier choice never carries over.
            SetRelship(FriendRelation.Friend);

            // Must come after m_ApplyData is stored, because the list reads FriendIsBoy from this
            // control to filter the modes.
            friendApplyRelList.Init();
        }

        // Runs even when no data was passed, so the arrow depends only on the guide state.
        ShowNewGuideArrow();

        base.OnShowWnd(wndData);
    }

    public override void OnHideWnd()
    {
        HideNewGuideArrow();

        base.OnHideWnd();
    }

    private void OnClickCancel()
    {
        UIMgr.HideUI(UIID);
        // The relationship list's panel is switched off here as well, and the same pair of calls
        // follows a submit.
        friendApplyRelList.SetPanelState(false);

        BackToInfoCard();
    }

    private void OnClickSubmit()
    {
        GameMsg_C2S_FriendApplication msg = new GameMsg_C2S_FriendApplication();
        msg.m_nRoleID = m_ApplyData.m_nRoleId;
        // After a swap these codes have already been exchanged, so what is sent matches the labels
        // on screen.
        msg.m_callTo = m_TargetId;
        msg.m_callBy = m_MyselfId;
        msg.m_bInsertMsgBox = m_ApplyData.m_bInsertMsgBox;
        MainLogic.SendMsg(msg);

        UIMgr.HideUI(UIID);
        friendApplyRelList.SetPanelState(false);

        // 任务相关 任务ID 23
        Messenger<uint>.Broadcast("QuestFunction", 23, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void OnChangeRelClickEvent()
    {
        // When the pair is mixed, SetRelship has already oriented these two modes by gender, so a
        // swap is refused. Between players of the same sex the titles can still be swapped.
        if (m_Relationship == FriendRelation.BrotherAndSister)
        {
            if (IsGirl2Boy || IsBoy2Girl)
            {
                return;
            }
        }
        if (m_Relationship == FriendRelation.SisterAndBrother)
        {
            if (IsGirl2Boy || IsBoy2Girl)
            {
                return;
            }
        }

        // Label texts and codes are swapped together so that the sent codes always match what the
        // labels show.
        string tempName = targetRel.text;
        targetRel.text = myRel.text;
        myRel.text = tempName;

        byte tempID = m_TargetId;
        m_TargetId = m_MyselfId;
        m_MyselfId = tempID;
    }

    public void SetRelship(FriendRelation mode)
    {
        m_Relationship = mode;

        string curTbKey = "FriRelation_Default";

        string fTipTxt = string.Empty;
        string mTipTxt = string.Empty;

        byte friendRelname0 = 0;
        byte friendRelname1 = 0;

        // Each case picks two tip texts, a pair of relation codes and the heading key. Index 0
        // goes to the target and index 1 to the player.
        switch (mode)
        {
            case FriendRelation.BrotherAndBrother:
                {
                    fTipTxt = SystemTips.GetTipsContent("Fri_Brother1");
                    mTipTxt = SystemTips.GetTipsContent("Fri_Brother2");

                    friendRelname0 = 2;
                    friendRelname1 = 3;                    
                    curTbKey = "FriRelation_Brother";
                }
                break;
            case FriendRelation.BrotherAndSister:
                {
                    fTipTxt = SystemTips.GetTipsContent("Fri_Brother1");
                    mTipTxt = SystemTips.GetTipsContent("Fri_Sister2");

                    friendRelname0 = 2;
                    friendRelname1 = 5;
                    // For example, a boy proposing to a girl swaps texts and codes. The target
                    // gets the Fri_Sister2 text with code 5, and the player gets the Fri_Brother1
                    // text with code 2.
                    if (IsBoy2Girl)
                    {
                        string tempTxt = fTipTxt;
                        fTipTxt = mTipTxt;
                        mTipTxt = tempTxt;

                        byte tempName = friendRelname0;
                        friendRelname0 = friendRelname1;
                        friendRelname1 = tempName;
                    }
                    curTbKey = "FriRelation_BrotherAndSister";
                }
                break;
            case FriendRelation.SisterAndBrother:
                {
                    fTipTxt = SystemTips.GetTipsContent("Fri_Sister1");
                    mTipTxt = SystemTips.GetTipsContent("Fri_Brother2");

                    friendRelname0 = 4;
                    friendRelname1 = 3;
                    // This mirrors BrotherAndSister. A girl proposing to a boy gives the target
                    // code 3 and herself code 4, with the texts swapped to match.
                    if (IsGirl2Boy)
                    {
                        string tempTxt = fTipTxt;
                        fTipTxt = mTipTxt;
                        mTipTxt = tempTxt;

                        byte tempName = friendRelname0;
                        friendRelname0 = friendRelname1;
                        friendRelname1 = tempName;
                    }
                    curTbKey = "FriRelation_Siblings";
                }
                break;
            case FriendRelation.SisterAndSister:
                {
                    fTipTxt = SystemTips.GetTipsContent("Fri_Sister1");
                    mTipTxt = SystemTips.GetTipsContent("Fri_Sister2");

                    friendRelname0 = 4;
                    friendRelname1 = 5;
                    curTbKey = "FriRelation_Sister";
                }
                break;
            case FriendRelation.Faction:
                {
                    fTipTxt = SystemTips.GetTipsContent("Fri_Gang1");
                    mTipTxt = SystemTips.GetTipsContent("Fri_Gang2");

                    friendRelname0 = 6;
                    friendRelname1 = 7;
                    curTbKey = "FriRelation_Gang";
                }
                break;
            case FriendRelation.MasterAndApprentice:
                {
                    fTipTxt = SystemTips.GetTipsContent("Fri_Teacher1");
                    mTipTxt = SystemTips.GetTipsContent("Fri_Teacher2");

                    friendRelname0 = 8;
                    friendRelname1 = 9;
                    curTbKey = "FriRelation_Teacher";
                }
                break;
            case FriendRelation.HostAndServant:
                {
                    fTipTxt = SystemTips.GetTipsContent("Fri_Ds1");
                    mTipTxt = SystemTips.GetTipsContent("Fri_Ds2");

                    friendRelname0 = 10;
                    friendRelname1 = 11;
                    curTbKey = "FriRelation_Ds";
                }
                break;
            case FriendRelation.LdolAndFans:
                {
                    fTipTxt = SystemTips.GetTipsContent("Fri_Star1");
                    mTipTxt = SystemTips.GetTipsContent("Fri_Star2");

                    friendRelname0 = 12;
                    friendRelname1 = 13;
                    curTbKey = "FriRelation_Star";
                }
                break;
            // Friend and any unlisted mode show the same default text on both sides with code 1
            // each, so a swap changes nothing visible.
            default:
                {
                    string strDefTips = SystemTips.GetTipsContent("Fri_Default");
                    fTipTxt = strDefTips;
                    mTipTxt = strDefTips;

			        friendRelname0 = 1;
                    friendRelname1 = 1;
                    curTbKey = "FriRelation_Default";
                }
                break;
        }

        targetRel.text = fTipTxt;
        myRel.text = mTipTxt;
        // These are the values OnClickSubmit sends, so they must stay in step with the two labels
        // set just above.
        m_TargetId = friendRelname0;
        m_MyselfId = friendRelname1;

        relationship.text = SystemTips.GetTipsContent(curTbKey);
    }

    public bool FriendIsBoy
    {
        get
        {
            // Only a sex value of 1 counts as a boy, and any other value counts as a girl.
            // m_ApplyData must already be stored by OnShowWnd.
            return (m_ApplyData.m_bSex == 1) ? true : false;
        }
    }

    public bool IsBothBoy
    {
        get
        {
            return (NewPlayer.MainPlayer.RoleAttr.IsBoy && FriendIsBoy);
        }
    }

    public bool IsBothGirl
    {
        get
        {
            return (!NewPlayer.MainPlayer.RoleAttr.IsBoy && !FriendIsBoy);
        }
    }

    public bool IsBoy2Girl
    {
        get
        {
            return (NewPlayer.MainPlayer.RoleAttr.IsBoy && !FriendIsBoy);
        }
    }

    public bool IsGirl2Boy
    {
        get
        {
            return (!NewPlayer.MainPlayer.RoleAttr.IsBoy && FriendIsBoy);
        }
    }

    #region NewGuideArrow
    private void ShowNewGuideArrow()
    {
        // The arrow appears only in the add-friend step and only while the guide quest state is
        // below 4.
        if (NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideAddFriend && NewGuideData.m_GuideQuestState < 4)
        {
            //箭头指向新手引导 添加好友按钮
            GuideArrowControl.AttachGuideArrow(m_NewGuideAddFriendDock, GuideArrowDir.T2B);
        }
    }

    private void HideNewGuideArrow()
    {
        // Detaching ignores the quest state, so any arrow attached during this step is removed on
        // hide.
        if (NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideAddFriend)
        {
            GuideArrowControl.DettachGuideArrow();
        }
    }

    private void BackToInfoCard()
    {
        if (NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideAddFriend)
        {
            Messenger.Broadcast("NewGuide_ShowGuideArrow_BackToInfoCard", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
    #endregion//NewGuideArrow
}

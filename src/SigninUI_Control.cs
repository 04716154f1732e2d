/*
 * Runs the monthly check-in window through three server replies, whose handlers Start registers.
 * Showing the window sends a request for check-in info. Its reply sets the month label and starts
 * a coroutine that fills the day list from the lists held in SigninData, then sets m_bReadyShow. A
 * day cell's click comes back through RequestSign, which sends a check-in for a ToSign day or
 * shows item text for a NotYet day. The success reply refreshes that day's cell and shows a reward
 * message, and the failure reply turns its error id into a tip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Logic.NewGuide;
using PrideLor.Client.Network;
using PrideLor.Client.Network.SignIn;
using PrideLor.Client.Common;

public class SigninUI_Control : UIWnd
{
    [SerializeField]
    UILabel m_lblMonth;
    [SerializeField]
    UILabel m_lblHelpText;
    [SerializeField]
    GameObject m_HelpContent;
    [SerializeField]
    SigninUI_ItemList m_ItemList;
    [SerializeField]
    Transform m_NewGuideCloseDock;

    /// <summary>
    /// Registers handlers for the info reply and for both check-in outcomes; the request sent in
    /// OnShowWnd is answered through the first of these.
    /// </summary>
    void Start()
    {
        NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_GetCheckInInfoResult, OnGetSigninInfoRes);
        NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_CheckInSuc, OnGetSigninSuc);
        NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_CheckInFail, OnGetSigninFail);
    }

    public override void OnShowWnd(WndData wndData)
    {
        // Each show asks the server again instead of reusing what SigninData already holds, and
        // MsgWaitControl waits for the info-result message type.
        GameMsg_C2S_GetCheckInfo req = new GameMsg_C2S_GetCheckInfo();
        MainLogic.SendMsg(req);
        MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_GetCheckInInfoResult);
        
        // Paired with RemoveListener in OnHideWnd, so one show and hide cycle adds and removes one
        // subscription.
        Messenger.AddListener("NewGuide_ShowGuideArrow_SignedClose", ShowNewGuideArrow);
    }

    public override void OnHideWnd()
    {
        // Hands every day cell back to the pool and hides it, so InitItemList rebuilds from the
        // first cell on the next show.
        m_ItemList.DestroyAllItem();

        Messenger.RemoveListener("NewGuide_ShowGuideArrow_SignedClose", ShowNewGuideArrow);

        base.OnHideWnd();
    }

    /// <summary>
    /// itemId is the day's index into SigninData.m_DailyStates and m_DailyAwards, as passed by the
    /// day cell; type is the reward type that cell computed.
    /// </summary>
    public void RequestSign(int itemId, SigninRewardType type)
    {
        SigninState curState = SigninState.None;
        // An index past the end leaves curState as None, so neither branch below runs and only the
        // error is logged.
        if (itemId < SigninData.m_DailyStates.Count)
        {
            curState = SigninData.m_DailyStates[itemId];
        }
        else
        {
            Debug.LogError("Index of Signin States is out of range. Id:" + itemId + ", Count:" + SigninData.m_DailyStates.Count);
        }

        if (curState == SigninState.ToSign)
        {
            // is signining, request
            GameMsg_C2S_Check req = new GameMsg_C2S_Check();

            // The request carries the award's server day id, not the list index; a null award
            // sends day id 0.
            SigninParam param = SigninData.m_DailyAwards[itemId];
            uint dayId = 0;
            if (param != null)
            {
                dayId = param.m_nDayId;
            }
            else
            {
                Debug.LogError("Signin Param is null , please check");
            }
            req.m_nDayId = dayId;
            MainLogic.SendMsg(req);

            // The wait ends on whichever reply arrives, success or failure.
            MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_CheckInSuc, GameMsgType.MSG_S2C_CheckInFail);
        }
        else if (curState == SigninState.NotYet)
        {
            // show rewards information

            SigninParam curParam = SigninData.m_DailyAwards[itemId];
            if (curParam != null)
            {
                if (curParam.m_Item != null)
                {
                    CItemInfo itemInfo = ItemDataMgr.GetByID(curParam.m_Item.m_nItemID);
                    // Clothing and props both show the item's intro text in an OK box, currency
                    // rewards show nothing, and an item missing from ItemDataMgr is only logged.
                    if (type == SigninRewardType.Cloth)
                    {
                        if (itemInfo != null)
                        {
                            TipsBoxControl.ShowOKTipsBox(itemInfo.m_strIntro, null);
                        }
                        else
                        {
                            Debug.LogError(itemId + ":itemInfo didn't find please check ID: " + curParam.m_Item.m_nItemID);
                        }
                    }
                    else if (type == SigninRewardType.Prop)
                    {
                        if (itemInfo != null)
                        {
                            TipsBoxControl.ShowOKTipsBox(itemInfo.m_strIntro, null);
                        }
                        else
                        {
                            Debug.LogError(itemId + ":itemInfo didn't find please check ID: " + curParam.m_Item.m_nItemID);
                        }
                    }
                    else if (type == SigninRewardType.Money || type == SigninRewardType.BindCoin)
                    {
                        // no tips for currency rewards
                    }
                    else
                    {
                        Debug.LogError(itemId + ":Signin Reward Type error, Type: " + type);
                    }
                }
            }
            else
            {
                Debug.LogError("Signin Param is null , please check Item Id: " + itemId);
            }
        }
    }

    /// <summary>
    /// Steps the item list's enumerator by hand and yields one frame per step, so building the
    /// cells is spread over frames inside this window's own coroutine.
    /// </summary>
    IEnumerator InitSigninItemList()
    {
        if (SigninData.m_DailyAwards != null && SigninData.m_DailyStates != null)
        {
            IEnumerator itor = m_ItemList.InitItemList(SigninData.m_DailyAwards, SigninData.m_DailyStates);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
        else
        {
            Debug.LogError("DailyAwards or DailyStates in SigninData is empty, when InitSigninItemList, please check.");
        }

        // Reached both after a full build and after the missing-data error, so m_bReadyShow ends
        // up true either way.
        m_bReadyShow = true;
    }

    void OnGetSigninSuc(GameMsgBase msg)
    {
        GameMsg_S2C_CheckInSuc sucRes = (GameMsg_S2C_CheckInSuc)msg;
        if (sucRes != null)
        {
            uint DayId = sucRes.m_nDayId;
            // Maps the server's day id back to a list index, which picks both the state entry and
            // the cell to refresh.
            int id = SigninData.GetIdByDayIdInAwards(DayId);
            SigninState curState = SigninState.None;
            if (id < SigninData.m_DailyStates.Count)
            {
                curState = SigninData.m_DailyStates[id];
            }
            else
            {
                Debug.LogError("Index of Signin States is out of range. Id:" + id + ", Count:" + SigninData.m_DailyStates.Count);
            }

            // The state passed is whatever SigninData holds at that index when the reply is
            // handled, not a value read from the reply.
            m_ItemList.UpdateItemById(id, curState);

            // A temporary SigninParam holds only the reply's reward fields so GetRewardType
            // classifies it the same way it classifies the day cells.
            SigninParam param = new SigninParam();
            param.m_Item = sucRes.m_Item;
            param.m_nMoney = sucRes.m_nMoney;
            param.m_nBindCoin = sucRes.m_nBindCoin;

            CItemInfo itemInfo;
            string content = null;
            SigninRewardType type = SigninUI_DayItem.GetRewardType(param);
            if (type == SigninRewardType.Cloth)
            {
                itemInfo = ItemDataMgr.GetByID(param.m_Item.m_nItemID);
                // Clothing uses the first template with the item name and a validity text, and
                // props use the second with name and count; Money and BindCoin reuse the first
                // with the amount and the currency's display name.
                content = SystemTips.GetTipsContent("Signin_GetDailyGiftSuc", string.Empty, itemInfo.m_strName,
                                                            GetValidStringByReward(param.m_Item));
            }
            else if (type == SigninRewardType.Prop)
            {
                itemInfo = ItemDataMgr.GetByID(param.m_Item.m_nItemID);
                content = SystemTips.GetTipsContent("Signin_GetDailyGiftSuc2", string.Empty, itemInfo.m_strName,
                                                            param.m_Item.m_nCount.ToString());
            }
            else if (type == SigninRewardType.Money)
            {
                content = SystemTips.GetTipsContent("Signin_GetDailyGiftSuc", string.Empty, param.m_nMoney.ToString(),
                                                            SystemTips.GetTipsContent("Goods_Gold"));
            }
            else if (type == SigninRewardType.BindCoin)
            {
                content = SystemTips.GetTipsContent("Signin_GetDailyGiftSuc", string.Empty, param.m_nBindCoin.ToString(),
                                                            SystemTips.GetTipsContent("Goods_MbindCoin"));
            }
            else
            {
                Debug.LogError("Signin Success, but the type of reward error, Type:" + type);
            }

            TipsBoxControl.ShowOKTipsBox(content, null);
        }
    }

    /// <summary>
    /// Treats m_nMatune as seconds and shows two units: days and hours when at least one day
    /// remains, else hours and minutes; -1 means no expiry, and any other negative gives an empty
    /// string.
    /// </summary>
    string GetValidStringByReward(RewardItemElem item)
    {
        string retString = string.Empty;
        if (item != null)
        {
            int valid = item.m_nMatune;
            if (valid >= 0)
            {
                // Example: 90061 gives d=1, h=1, m=1, shown as 1 day 1 hour; 5400 gives d=0, h=1,
                // m=30, shown as 1 hour 30 minutes.
                int d = valid/86400;
                int h = valid%86400/3600;
                int m = valid%3600/60;
                if (d > 0)
                {
                    retString = d.ToString() + SystemTips.GetTipsContent("ItemBag_Day") +
                                h.ToString() + SystemTips.GetTipsContent("ItemBag_Hour");
                }
                else
                {
                    retString = h.ToString() + SystemTips.GetTipsContent("ItemBag_Hour") +
                                m.ToString() + SystemTips.GetTipsContent("ItemBag_Minute");
                }                
            }
            else if (valid == -1)
            {
                retString = SystemTips.GetTipsContent("ItemBag_Forever");
            }
        }
        else
        {
            retString = string.Empty;
        }

        return retString;
    }

    void OnGetSigninFail(GameMsgBase msg)
    {
        GameMsg_S2C_CheckInFail failRes = (GameMsg_S2C_CheckInFail)msg;
        if (failRes != null)
        {
            // Only error ids 1, 2 and 3 have tip texts; any other id is logged and no box is
            // shown.
            if (failRes.m_ErrorId == 1u)
            {
                string content = SystemTips.GetTipsContent("Signin_FailError1");
                TipsBoxControl.ShowOKTipsBox(content, null);
            }
            else if (failRes.m_ErrorId == 2u)
            {
                string content = SystemTips.GetTipsContent("Signin_FailError2");
                TipsBoxControl.ShowOKTipsBox(content, null);
            }
            else if (failRes.m_ErrorId == 3u)
            {
                string content = SystemTips.GetTipsContent("Signin_FailError3");
                TipsBoxControl.ShowOKTipsBox(content, null);
            }
            else
            {
                Debug.LogError("Sign In Error, Receive Error ID wrong, Id: " + failRes.m_ErrorId);
            }
        }
    }

    void OnGetSigninInfoRes(GameMsgBase msg)
    {
        // The message body is not read; the month and the lists both come from SigninData, and the
        // label shows the Month value as a plain number.
        m_lblMonth.text = SigninData.m_CurTime.Month.ToString();
        StartCoroutine(InitSigninItemList());
    }

    void OnHelpClick()
    {
        m_HelpContent.gameObject.SetActive(true);
        m_lblHelpText.text = SigninData.m_HelpText;
    }

    void OnClickCloseBtn()
    {
        UIMgr.HideUI(UIID);

		// Broadcast after hiding, with DONT_REQUIRE_LISTENER so the broadcast does not need a
		// subscriber.
		Messenger.Broadcast("NewGuide_ShowGuideArrow_OnSignedClose", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    void OnClickCloseHelp()
    {
        m_HelpContent.gameObject.SetActive(false);
    }

    void ShowNewGuideArrow()
    {
        // Needs guide quest state exactly 4 during the welfare step; day cells show their arrow
        // only while the state is below 4, so the two arrows never apply at the same quest state.
        if (NewGuideData.m_GuideQuestState == 4 && NeedShowGuide())
        {
            GuideArrowControl.AttachGuideArrow(m_NewGuideCloseDock, GuideArrowDir.L2R);
        }
    }

    bool NeedShowGuide()
    {
        return NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideGetWelfare;
    }
}

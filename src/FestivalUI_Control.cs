/*
 * Drives a festival activity window with three sections: free gifts, a wish draw and friend
 * blessings. On show, it requests only the data sets in AllActivityData that are not yet loaded. A
 * coroutine then polls each frame until all three are loaded, fills the sections and marks the
 * window ready. Button clicks and sub-panels send client messages. The handlers registered in
 * Start react to the server replies by showing tips or reward windows and by re-reading
 * AllActivityData to refresh the affected section.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Common;

public class FestivalUI_Control : UIWnd
{
    /// <summary>
    /// Gift slots are filled in order from the free gift list; slots past the list length stay
    /// hidden.
    /// </summary>
    [SerializeField]
    private FestivalUI_FreeGiftType[] m_GiftGroup = null;

    [SerializeField]
    private FestivalUI_WishItemList m_WishItemList = null;
    [SerializeField]
    private UILabel m_WishCount = null;
    [SerializeField]
    private UIImageButton m_WishBtn = null;

    [SerializeField]
    private FestivalUI_BlessList m_BlessList = null;
    [SerializeField]
    private FestivalUI_BlessReward m_BlessReward = null;
    [SerializeField]
    private FestivalUI_BlessFriend m_BlessFriend = null;
    [SerializeField]
    private FestivalUI_BlessWord m_BlessWord = null;
    [SerializeField]
    private UILabel m_BeBlessed = null;
    [SerializeField]
    private UIImageButton m_GetBlessRewardBtn = null;
	[SerializeField]
	private UIImageButton m_BlessFriendBtn = null;
    

    #region base functions
    public override void OnShowWnd( WndData wndData) 
    {
        // The three pop-up bless panels start closed each time the window is shown, and open only
        // from clicks or RequestShowBlessWord.
        m_BlessReward.gameObject.SetActive(false);
        m_BlessFriend.gameObject.SetActive(false);
        m_BlessWord.gameObject.SetActive(false);

        // Requests go out before the polling coroutine starts, and SetAllInfo waits on the same
        // m_HasSerialize flags that these requests check.
        RequestFestivalAcitivity();
        StartCoroutine(SetAllInfo());
    }
    #endregion


    #region bless function

    /// <summary>
    /// Activates the word panel before filling it for the given role.
    /// </summary>
    public void RequestShowBlessWord(uint roleId)
    {
        m_BlessWord.gameObject.SetActive(true);
        m_BlessWord.SetWordInfo(roleId);
    }

    /// <summary>
    /// Sends the chosen word index for the given role; a success reply closes the word panel in
    /// OnGetBlessFriendSuc, while a failure shows a tip.
    /// </summary>
    public void RequestSendBlessWord(uint roleId, byte wordIndex)
    {
        GameMsg_C2S_BlessFriend msg = new GameMsg_C2S_BlessFriend
        {
            m_FriendId = roleId,
            m_BlessWord = wordIndex
        };
        MainLogic.SendMsg(msg);
    }

    /// <summary>
    /// Sends the index of the bless reward to claim; replies arrive in OnGetBlessRewardSuc or
    /// OnGetBlessRewardFail.
    /// </summary>
    public void RequestGetBlessReward(byte index)
    {
        GameMsg_C2S_GetFestivalBlessReward msg = new GameMsg_C2S_GetFestivalBlessReward
        {
            m_Index = index
        };
        MainLogic.SendMsg(msg);
    }

    #endregion

    #region net msg

    /// <summary>
    /// Handlers are registered in Start rather than OnShowWnd, which Unity runs once per component,
    /// so showing the window again does not register them twice.
    /// </summary>
    void Start()
    {
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetFestivalGiftSuc, OnGetGiftSuc);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetFestivalGiftFail, OnGetGiftFail);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_FestivalWishSuc, OnWishSuc);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_FestivalWishFail, OnWishFail);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetFestivalBlessRewardSuc, OnGetBlessRewardSuc);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetFestivalBlessRewardFail, OnGetBlessRewardFail);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_BlessFriendSuc, OnGetBlessFriendSuc);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_BlessFriendFail, OnGetBlessFriendFail);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetFestivalBlessInfoSuc, OnGetBlessFromFriend);
    }

    /// <summary>
    /// Each section is requested only while its data is not loaded, so reopening the window after
    /// all three have loaded sends nothing.
    /// </summary>
    void RequestFestivalAcitivity()
    {
        if (!AllActivityData.m_FreeGiftInfo.m_HasSerialize)
        {
            GameMsg_C2S_GetFestivalFreeGiftInfo freeMsg = new GameMsg_C2S_GetFestivalFreeGiftInfo();
            MainLogic.SendMsg(freeMsg);
        }

        if (!AllActivityData.m_WishInfo.m_HasSerialize)
        {
            GameMsg_C2S_GetFestivalWishInfo wishMsg = new GameMsg_C2S_GetFestivalWishInfo();
            MainLogic.SendMsg(wishMsg);
        }

        if (!AllActivityData.m_BlessInfo.m_HasSerialize)
        {
            GameMsg_C2S_GetFestivalBlessInfo blessMsg = new GameMsg_C2S_GetFestivalBlessInfo();
            MainLogic.SendMsg(blessMsg);
        }
    }

    IEnumerator SetAllInfo()
    {
        // Hides every slot first, so that when fewer gifts are listed than slots, the extra slots
        // stay hidden.
        int groupLength = m_GiftGroup.Length;
        for (int i = 0; i < groupLength; i++)
        {
            m_GiftGroup[i].gameObject.SetActive(false);
        }

        // Yields one frame at a time until all three data sets are loaded; the sections are
        // filled, and ReadyShow is set, only once everything is present.
        while ((!AllActivityData.m_FreeGiftInfo.m_HasSerialize) || (!AllActivityData.m_WishInfo.m_HasSerialize)
            || (!AllActivityData.m_BlessInfo.m_HasSerialize))
        { yield return null; }

        SetFreeGiftInfo();
        SetWishInfo();
        SetBlessInfo();

        ReadyShow = true;
    }   
    
	void SetFreeGiftInfo()
	{
		if (AllActivityData.m_FreeGiftInfo.m_ActivityOpen)
		{
		    // Slot i shows the i-th listed gift; for example, two listed gifts fill slots 0 and 1.
		    for (int i = 0; i < AllActivityData.m_FreeGiftInfo.m_FreeGiftIndex.Count; i++)
		    {
		        m_GiftGroup[i].gameObject.SetActive(true);
		        m_GiftGroup[i].SetFreeGift(AllActivityData.m_FreeGiftInfo.m_FreeGiftIndex[i]);
		    }		   
		}
	}

    void SetWishInfo()
    {
        if (AllActivityData.m_WishInfo.m_ActivityOpen)
        {
            // The count is formatted through a tip template, and the button follows it: a count of
            // 3 enables wishing, while 0 disables it.
            m_WishCount.text = SystemTips.GetTipsContent("Festival_WishCount", String.Empty, AllActivityData.m_WishInfo.m_WishCount.ToString());
            if (AllActivityData.m_WishInfo.m_WishCount > 0)
            {
                m_WishBtn.isEnabled = true;
            }
            else
            {
                m_WishBtn.isEnabled = false;
            }

            // The item list loads over several frames on this window's coroutine, after the count
            // and button are already set.
            StartCoroutine(m_WishItemList.InitItemList(AllActivityData.m_WishInfo.m_WishItemList,
                AllActivityData.m_WishInfo.m_WishMoney, AllActivityData.m_WishInfo.m_MysteriousGift));
        }   
        else
        {
            // A closed activity leaves the label and list untouched but disables wishing.
            m_WishBtn.isEnabled = false;
        }
    }

    void SetBlessInfo()
    {
        if (AllActivityData.m_BlessInfo.m_ActivityOpen)
        {
            m_BeBlessed.text = SystemTips.GetTipsContent("Festival_BeBlessed", String.Empty, 
                AllActivityData.m_BlessInfo.m_BeBlessed.ToString());

           m_BlessList.InitBlessList();
        }

        // Both buttons follow the open flag whether or not the label and list were filled above.
        m_GetBlessRewardBtn.isEnabled = AllActivityData.m_BlessInfo.m_ActivityOpen;
        m_BlessFriendBtn.isEnabled = AllActivityData.m_BlessInfo.m_ActivityOpen;
    }
    #endregion


    #region click event

    void OnClickCloseBtn()
    {
        // Leaves the building through the current scene's WorldScene; with no current scene or no
        // such component, the click does nothing.
        if (CSceneBehaviour.Current != null)
        {
            WorldScene worldScene = CSceneBehaviour.Current.gameObject.GetComponent<WorldScene>();
            if (worldScene != null)
            {
                worldScene.LeaveBuilding(this.UIID);
            }
        }
    }

    void OnClickFreeGiftBtn(GameObject go)
    {
        if (go != null)
        {
            // The slot's FreeGiftType is the gift index stored by SetFreeGift, and it is sent as
            // the claim index.
            FestivalUI_FreeGiftType type = go.GetComponent<FestivalUI_FreeGiftType>();
            if (type != null)
            {
                GameMsg_C2S_GetFestivalGift msg = new GameMsg_C2S_GetFestivalGift
                {
                    m_Index = type.FreeGiftType
                };
                MainLogic.SendMsg(msg);
            }
        }
    }

    void OnClickWishBtn()
    {
        // Asks for confirmation while showing the wish card count; DoWish sends the request only
        // on yes.
        string tip = SystemTips.GetTipsContent("Festival_WishCard", String.Empty, AllActivityData.m_WishInfo.m_WishCard.ToString());
        TipsBoxControl.ShowYesNoTipsBox(tip, DoWish);
    }

    void DoWish()
    {
        GameMsg_C2S_FestivalWish msg = new GameMsg_C2S_FestivalWish();
        MainLogic.SendMsg(msg);
    }
   

    void OnClickBlessBtn()
    {
        m_BlessFriend.gameObject.SetActive(true);
        m_BlessFriend.SetFriendInfo();
    }

    void OnClickBlessRewardBtn()
    {
        m_BlessReward.gameObject.SetActive(true);
        // The reward panel loads its contents over several frames on this window's coroutine.
        StartCoroutine(m_BlessReward.SetRewardInfo());
    }
    #endregion
   

    #region recv msg

    void OnGetGiftSuc(GameMsgBase msg)
    {
        GameMsg_S2C_GetFestivalGiftSuc resMsg = (GameMsg_S2C_GetFestivalGiftSuc)msg;
        RewardWndParam param = new RewardWndParam();
        param.m_type = RewardWndType.FestivalFreeGift;
        param.m_str = String.Empty;
        param.AddMoney(Money_Type.GoldCoin, (uint)resMsg.m_GiftMoney);
        param.m_rewards = resMsg.m_GiftList;

        UIMgr.ShowUISync(UIFlag.UI_Reward, param);

        // Re-applies the gift slots from AllActivityData after the reward window opens.
        SetFreeGiftInfo();      
    }

    void OnGetGiftFail(GameMsgBase msg)
    {
        GameMsg_S2C_GetFestivalGiftFail resMsg = (GameMsg_S2C_GetFestivalGiftFail)msg;
        // Tip keys are built from the error number; for example, error type 2 reads
        // "Festival_FreeGift_Error_2".
        string str = SystemTips.GetTipsContent("Festival_FreeGift_Error_" + resMsg.m_ErrorType.ToString());

        TipsBoxControl.ShowOKTipsBox(str);
    }

    void OnWishSuc(GameMsgBase msg)
    {
        GameMsg_S2C_FestivalWishSuc resMsg = (GameMsg_S2C_FestivalWishSuc)msg;

        // Refreshes the wish count, button and list from AllActivityData before the reward window
        // shows the drawn gifts and gold.
        SetWishInfo();
		RewardWndParam param = new RewardWndParam();
		param.m_type = RewardWndType.FestivalWish;
		param.m_str = String.Empty;
		param.AddMoney(Money_Type.GoldCoin, (uint)resMsg.m_GiftMoney);
        param.m_rewards = resMsg.m_GiftList;
		UIMgr.ShowUISync(UIFlag.UI_Reward, param);
    }

	void OnWishFail(GameMsgBase msg)
	{
		GameMsg_S2C_FestivalWishFail resMsg = (GameMsg_S2C_FestivalWishFail)msg;
		string str = SystemTips.GetTipsContent("Festival_Wish_Error_" + resMsg.m_ErrorType.ToString());
        // Error type 3 gets a yes/no box with a buy button whose callback receives the fixed value
        // 31024u; every other error gets a plain OK box.
        if (resMsg.m_ErrorType == 3)
        {
            TipsBoxControl.ShowYesNoTipsBox(str, SystemTips.GetTipsContent("All_Buy"), OnGotoMallCart, 31024u);
        }
        else
        {
            TipsBoxControl.ShowOKTipsBox(str);
        }
	}

    void OnGetBlessRewardSuc(GameMsgBase msg)
    {
        string str = SystemTips.GetTipsContent("Festival_BlessReward_Suc");
        TipsBoxControl.ShowOKTipsBox(str);

        // The open reward panel is reloaded here; a closed one loads fresh on the next click.
        if (m_BlessReward.gameObject.activeSelf)
        {
            StartCoroutine(m_BlessReward.SetRewardInfo());
        }
    }

    void OnGetBlessRewardFail(GameMsgBase msg)
    {
        GameMsg_S2C_GetFestivalBlessRewardFail resMsg = (GameMsg_S2C_GetFestivalBlessRewardFail)msg;
        string str = SystemTips.GetTipsContent("Festival_BlessReward_Error_" + resMsg.m_ErrorType.ToString());
        TipsBoxControl.ShowOKTipsBox(str);
    }

    void OnGetBlessFriendSuc(GameMsgBase msg)
    {
        m_BlessWord.gameObject.SetActive(false);
    }

    void OnGetBlessFriendFail(GameMsgBase msg)
    {
        GameMsg_S2C_BlessFriendFail resMsg = (GameMsg_S2C_BlessFriendFail)msg;
        string str = SystemTips.GetTipsContent("Festival_BlessFriend_Error_" + resMsg.m_ErrorType.ToString());

        // Error type 4 gets the buy button with the value 31025u; every other error gets a plain
        // OK tip.
        if (resMsg.m_ErrorType == 4)
        {
            TipsBoxControl.ShowYesNoTipsBox(str, SystemTips.GetTipsContent("All_Buy"), OnGotoMallCart, 31025u);
        }
        else
        {
            TipsBoxControl.ShowOKTipsBox(str);
        }
    }

    void OnGetBlessFromFriend(GameMsgBase msg)
    {
        // Updates the blessed count label and the bless list from AllActivityData when the server
        // reports a blessing.
        m_BeBlessed.text = SystemTips.GetTipsContent("Festival_BeBlessed", String.Empty,
                AllActivityData.m_BlessInfo.m_BeBlessed.ToString());
        m_BlessList.RefreshList();
    }

    void OnGotoMallCart(object idObj)
    {
        // Unboxing needs a boxed uint, which both callers pass as uint literals; a boxed int would
        // throw InvalidCastException here.
        uint id = (uint)idObj;
        int type = (int)CartControl.CartType.eCT_FestivalBless;
        List<uint> list = new List<uint>();
        list.Add(id);
        CartControl.CallMallCart((CartControl.CartType)type, list);
    }
    #endregion
}

/*
 * Controls a festival activity window. On show it asks the server for any of four activity data
 * sets (free gift, wish, bless, extra) not yet serialized, and a coroutine waits until all four
 * are in before it fills the gift slots and the wish panel, loads the photo, and sets ReadyShow.
 * Button handlers send claim, wish, studio and amuse requests. The server replies bound in Start
 * answer with a reward window or a tip box whose text key is built from the reply's error code.
 * The photo texture loaded on show is released by name on hide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Amusement;
using PrideLor.Client.Network.Encounter;
using PrideLor.Client.Common;
using PrideLor.Client.Loader;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.Studio;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network.Studio;
using PrideLor.Client.Network.Item;

public class ActivityXuliangUI_Control : UIWnd
{
    [SerializeField]
    UILabel m_WishCountLabel;
    [SerializeField]
    UIImageButton m_WishButton;
    [SerializeField]
    FestivalUI_WishItemList m_WishItemList;
    [SerializeField]
    UITexture m_PhotoTexture;
    /// <summary>
    /// One slot per possible free gift; SetFreeGiftInfo shows only as many leading slots as there
    /// are free gift indexes in the activity data.
    /// </summary>
    [SerializeField]
    FestivalUI_FreeGiftType[] m_GiftGroup;
    [SerializeField]
    UI_EncounterMatch_Ctrl m_EncounterMatch;

    /// <summary>
    /// The same key loads the photo in InitPhotoTexture and releases it in OnHideWnd, so both must
    /// use this one value.
    /// </summary>
    private string mPhotoName = "xuliang";

    /// <summary>
    /// Binds every server reply this window reacts to; the last reply is keyed by a bare number
    /// rather than a message enum.
    /// </summary>
    void Start()
    {
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetFestivalGiftSuc, OnGetGiftSuc);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetFestivalGiftFail, OnGetGiftFail);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_FestivalWishSuc, OnWishSuc);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_FestivalWishFail, OnWishFail);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_CreateStudioFail, OnStudioCreateFail);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_TryEnterMyStudioFail, OnTryEnterMyStudioFail);
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_ENTER_ENCOUNTER_SUC, OnEncounterMatchSuc);
        NetObserver.AddNetMsgProcessor(6737, OnEncounterMatchFail);
    }

    /// <summary>
    /// The requests go out before SetAllInfo starts, because its wait loop only ends once their
    /// replies mark the data serialized.
    /// </summary>
    public override void OnShowWnd(WndData wndData)
    {
        RequestFestivalAcitivity();
        StartCoroutine(SetAllInfo());
    }

    /// <summary>
    /// Clears the reference first, then releases the texture under the same name InitPhotoTexture
    /// loaded it with.
    /// </summary>
    public override void OnHideWnd()
    {
        if (m_PhotoTexture != null)
        {
            m_PhotoTexture.mainTexture = null;
            ExtraLoader.ReleaseLoadingTexture(mPhotoName);
        }
        base.OnHideWnd();
    }

    /// <summary>
    /// Each request is sent only while its data set is unserialized, so reopening the window after
    /// the first load sends nothing; the replies may arrive in any order.
    /// </summary>
    void RequestFestivalAcitivity()
    {
        if (!AllActivityData.m_FreeGiftInfo.m_HasSerialize)
        {
            GameMsg_C2S_GetFestivalFreeGiftInfo getFreeGift = new GameMsg_C2S_GetFestivalFreeGiftInfo();
            MainLogic.SendMsg(getFreeGift);
        }
        if (!AllActivityData.m_WishInfo.m_HasSerialize)
        {
            GameMsg_C2S_GetFestivalWishInfo getWish = new GameMsg_C2S_GetFestivalWishInfo();
            MainLogic.SendMsg(getWish);
        }
        if (!AllActivityData.m_BlessInfo.m_HasSerialize)
        {
            GameMsg_C2S_GetFestivalBlessInfo getBless = new GameMsg_C2S_GetFestivalBlessInfo();
            MainLogic.SendMsg(getBless);
        }
        if (!ActivityExtraData.m_HasSerialize)
        {
            GameMsg_C2S_GetExtraActivityInfo getExtra = new GameMsg_C2S_GetExtraActivityInfo();
            MainLogic.SendMsg(getExtra);
        }
    }

    /// <summary>
    /// Shows the granted items plus the gold amount from the reply, then rebuilds the gift slots
    /// from the current AllActivityData.
    /// </summary>
    void OnGetGiftSuc(GameMsgBase msg)
    {
        GameMsg_S2C_GetFestivalGiftSuc getGiftSuc = (GameMsg_S2C_GetFestivalGiftSuc)msg;

        RewardWndParam param = new RewardWndParam();
        param.m_type = RewardWndType.FestivalFreeGift;
        param.m_str = string.Empty;
        param.m_rewards = getGiftSuc.m_GiftList;
        param.AddMoney(Money_Type.GoldCoin, (uint)getGiftSuc.m_GiftMoney);
        UIMgr.ShowUISync(UIFlag.UI_Reward, param);

        SetFreeGiftInfo();
    }

    void OnGetGiftFail(GameMsgBase msg)
    {
        GameMsg_S2C_GetFestivalGiftFail getGiftFail = (GameMsg_S2C_GetFestivalGiftFail)msg;
        // The key is the prefix followed by the numeric code; for example, code 2 looks up
        // Festival_FreeGift_Error_2.
        string str = SystemTips.GetTipsContent("Festival_FreeGift_Error_" + getGiftFail.m_ErrorType);
        TipsBoxControl.ShowOKTipsBox(str, null);
    }

    void OnWishSuc(GameMsgBase msg)
    {
        GameMsg_S2C_FestivalWishSuc wishSuc = (GameMsg_S2C_FestivalWishSuc)msg;

        // Runs the wish refresh as its own coroutine, so the reward window opens at once rather
        // than after the item list finishes.
        StartCoroutine(SetWishInfo());

        RewardWndParam param = new RewardWndParam();
        param.m_type = RewardWndType.FestivalWish;
        param.m_str = string.Empty;
        param.AddMoney(Money_Type.GoldCoin, (uint)wishSuc.m_GiftMoney);
        param.m_rewards = wishSuc.m_GiftList;
        UIMgr.ShowUISync(UIFlag.UI_Reward, param);
    }

    void OnWishFail(GameMsgBase msg)
    {
        GameMsg_S2C_FestivalWishFail wishFail = (GameMsg_S2C_FestivalWishFail)msg;

        string str = SystemTips.GetTipsContent("Festival_Wish_Error_" + wishFail.m_ErrorType);
        // Only error type 3 gets a buy button, which hands item 31024 to OnGotoMallCart; every
        // other code shows a plain OK box.
        if (wishFail.m_ErrorType == 3)
        {
            TipsBoxControl.ShowYesNoTipsBox(str, SystemTips.GetTipsContent("All_Buy"), OnGotoMallCart, 31024u, null, null);
        }
        else
        {
            TipsBoxControl.ShowOKTipsBox(str, null);
        }
    }

    void OnStudioCreateFail(GameMsgBase msg)
    {
        GameMsg_S2C_CreateStudioFail failMsg = msg as GameMsg_S2C_CreateStudioFail;
        // The code is cast to the enum and the member name forms the key; a code with no named
        // member turns into its digits, such as Studio_CreateFail_9.
        CreateStudioError errorType = (CreateStudioError)failMsg.m_ErrorType;
        string key = "Studio_CreateFail_" + errorType.ToString();
        string str = SystemTips.GetTipsContent(key);
        TipsBoxControl.ShowOKTipsBox(str, null);
    }

    void OnTryEnterMyStudioFail(GameMsgBase msg)
    {
        GameMsg_S2C_TryEnterMyStudioFail failMsg = msg as GameMsg_S2C_TryEnterMyStudioFail;

        TryEnterMyStudioError errorType = (TryEnterMyStudioError)failMsg.m_ErrorType;
        string str = SystemTips.GetTipsContent("Stuido_EnterRoomError_" + errorType.ToString());
        TipsBoxControl.ShowOKTipsBox(str, null);
    }

    /// <summary>
    /// Unboxing requires idObj to be a uint, and both buy prompts in this class supply a uint
    /// literal; the cart is opened as type 4 with that single item.
    /// </summary>
    void OnGotoMallCart(object idObj)
    {
        uint id = (uint)idObj;
        int desType = 4;
        List<uint> itemIDs = new List<uint>();
        itemIDs.Add(id);
        CartControl.CallMallCart((CartControl.CartType)desType, itemIDs);
    }

    /// <summary>
    /// Hides the encounter panel, waits a frame at a time for all four data sets, then runs the
    /// steps in order: gift slots, wish info, photo. Nested coroutines are stepped with MoveNext,
    /// so whatever they yield becomes a one-frame wait.
    /// </summary>
    IEnumerator SetAllInfo()
    {
        if (m_EncounterMatch != null)
        {
            m_EncounterMatch.gameObject.SetActive(false);
        }
        while (!AllActivityData.m_FreeGiftInfo.m_HasSerialize || !AllActivityData.m_WishInfo.m_HasSerialize ||
            !AllActivityData.m_BlessInfo.m_HasSerialize || !ActivityExtraData.m_HasSerialize)
        {
            yield return null;
        }

        SetFreeGiftInfo();

        IEnumerator itor = SetWishInfo();
        while (itor.MoveNext()) yield return null;

        itor = InitPhotoTexture(mPhotoName);
        while (itor.MoveNext()) yield return null;

        ReadyShow = true;
    }

    void SetFreeGiftInfo()
    {
        // Hides every slot first, so that slots past the current count stay hidden. For example,
        // with 5 slots and 3 indexes, slots 0 to 2 are shown and slots 3 and 4 stay off.
        int count = m_GiftGroup.Length;
        for (int i = 0; i < count; i++)
        {
            m_GiftGroup[i].gameObject.SetActive(false);
        }
        if (AllActivityData.m_FreeGiftInfo.m_ActivityOpen)
        {
            for (int i = 0; i < AllActivityData.m_FreeGiftInfo.m_FreeGiftIndex.Count; i++)
            {
                m_GiftGroup[i].gameObject.SetActive(true);
                m_GiftGroup[i].SetFreeGift(AllActivityData.m_FreeGiftInfo.m_FreeGiftIndex[i]);
            }
        }
    }

    IEnumerator SetWishInfo()
    {
        // When the wish activity is closed, only the button changes; the label and item list keep
        // whatever they last showed.
        if (AllActivityData.m_WishInfo.m_ActivityOpen)
        {
            m_WishCountLabel.text = SystemTips.GetTipsContent("Festival_WishCount", "", AllActivityData.m_WishInfo.m_WishCount.ToString());

            // A wish count of 1 or more enables the button, and 0 disables it.
            if (AllActivityData.m_WishInfo.m_WishCount > 0)
            {
                m_WishButton.isEnabled = true;
            }
            else
            {
                m_WishButton.isEnabled = false;
            }

            IEnumerator itor = m_WishItemList.InitItemList(AllActivityData.m_WishInfo.m_WishItemList, AllActivityData.m_WishInfo.m_WishMoney,
                AllActivityData.m_WishInfo.m_MysteriousGift);
            while (itor.MoveNext()) yield return null;
        }
        else
        {
            m_WishButton.isEnabled = false;
        }
    }

    IEnumerator InitPhotoTexture(string photoName)
    {
        IEnumerator itor = ExtraLoader.LoadLoadingTexture(photoName);
        while (itor.MoveNext()) yield return null;

        Texture tex = ExtraLoader.GetLoadingTexture(photoName);
        // A failed load leaves the current texture in place; ReadyShow is set either way.
        if (tex != null)
        {
            m_PhotoTexture.mainTexture = tex;
        }
        ReadyShow = true;
    }

    #region OnClick

    void OnClickFreeGiftBtn(GameObject go)
    {
        if (go != null)
        {
            // The gift index comes from the clicked object's FestivalUI_FreeGiftType; an object
            // without that component sends no request.
            FestivalUI_FreeGiftType giftBtn = go.GetComponent<FestivalUI_FreeGiftType>();
            if (giftBtn != null)
            {
                GameMsg_C2S_GetFestivalGift msg = new GameMsg_C2S_GetFestivalGift();
                msg.m_Index = giftBtn.FreeGiftType;
                MainLogic.SendMsg(msg);
            }
        }
    }

    void OnCloseClickEvent()
    {
        UIMgr.HideUI(UIID);
    }

    void OnWishClickEvent()
    {
        // Shows the wish card count from the activity data and sends the wish only when the user
        // answers yes.
        string str = SystemTips.GetTipsContent("Festival_WishCard", "", AllActivityData.m_WishInfo.m_WishCard.ToString());
        TipsBoxControl.ShowYesNoTipsBox(str, DoWish, null);
    }

    void DoWish()
    {
        GameMsg_C2S_FestivalWish msg = new GameMsg_C2S_FestivalWish();
        MainLogic.SendMsg(msg);
    }

    void OnGOtoStudioClickEvent()
    {
        // Theme 4's required level gates the studio; if no theme is found, the level requirement
        // is 0.
        CStudioThemeInfo themeInfo = StudioInfoMgr.GetThemeInfoByID(4u);
        int requireLevel = 0;
        if (themeInfo != null)
        {
            requireLevel = themeInfo.m_RequiredLevel;
        }
        if (NewPlayer.MainPlayer.RoleAttr.Level < requireLevel)
        {
            string str = SystemTips.GetTipsContent("Studio_LevelLow", "", requireLevel.ToString());
            TipsBoxControl.ShowOKTipsBox(str, null);
            return;
        }

        // A required item count of 0 creates the studio at once. Otherwise the player must hold
        // enough of item 31020: with 3 required, holding 2 leads to the buy prompt and holding 3
        // to a confirmation.
        if (themeInfo.m_nRequiredItemCount == 0)
        {
            OnYesCallBack();
            return;
        }

        CItemBase item = NewPlayer.MainPlayer.RoleItem.GetItemByType(31020);
        ushort count = themeInfo.m_nRequiredItemCount;
        // If the player has no such item, it counts as holding none.
        if (item != null && item.Count >= count)
        {
            string str = SystemTips.GetTipsContent("Studio_CreateTips", "", themeInfo.m_nRequiredItemCount.ToString());
            TipsBoxControl.ShowYesNoTipsBox(str, OnYesCallBack, null);
        }
        else
        {
            string itemName = string.Empty;
            CItemInfo itemInfo = ItemDataMgr.GetByID(31020);
            if (itemInfo != null)
            {
                itemName = itemInfo.m_strName;
            }
            string str = SystemTips.GetTipsContent("Signin_NoReSignCard", "", itemName);
            TipsBoxControl.ShowYesNoTipsBox(str, SystemTips.GetTipsContent("All_Buy"), OnGotoMallCart, 31020u, null, null);
        }
    }

    void OnYesCallBack()
    {
        GameMsg_C2S_CreateStudio createStudio = new GameMsg_C2S_CreateStudio();
        // Type 4 matches the theme ID whose requirements OnGOtoStudioClickEvent checked.
        createStudio.m_nStudioType = 4;
        MainLogic.SendMsg(createStudio);
    }

    void OnGotoGameClickEvent()
    {
        CSceneBehaviour main = CSceneBehaviour.Current;
        if (main != null)
        {
            // The window hides only when a current scene exists to receive OnHallClick; with no
            // scene, the click does nothing.
            main.gameObject.SendMessage("OnHallClick", SendMessageOptions.DontRequireReceiver);
            
            UIMgr.HideUI(UIID);
        }
    }

    void OnFindHimClickEvent()
    {
        GameMsg_C2S_AmuseApplyMatch msg = new GameMsg_C2S_AmuseApplyMatch();

        msg.m_bCreate = true;
        msg.m_strRoomName = SystemTips.GetTipsContent("CreateRoom_DefaultName");
        msg.m_intTitleID = 1;
        // The scene ID comes from ActivityExtraData, which SetAllInfo waits for before the window
        // counts as ready.
        msg.m_intSceneID = ActivityExtraData.m_AmuseSceneID;
        MainLogic.SendMsg(msg);
    }
    #endregion

    void OnGotoEncounterClickEvent()
    {
        if (m_EncounterMatch != null)
        {
            m_EncounterMatch.ShowUI();
        }
    }
    /// <summary>
    /// Passes the match success to the encounter panel, if one is assigned.
    /// </summary>
    void OnEncounterMatchSuc(GameMsgBase msg)
    {
        if (m_EncounterMatch != null)
        {
            m_EncounterMatch.OnMatchSuc();
        }
    }

    void OnEncounterMatchFail(GameMsgBase msg)
    {
        GameMsg_S2C_RequestEncounterMatchFail errorMsg = msg as GameMsg_S2C_RequestEncounterMatchFail;
        // The reply's error string is used directly as the tip key, and the panel learns of the
        // failure only after the user closes the OK box.
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(errorMsg.m_strError), OnMatchFailCallBk);
    }

    void OnMatchFailCallBk()
    {
        if (m_EncounterMatch != null)
        {
            m_EncounterMatch.OnMatchFail();
        }
    }
}

/*
 * Runs the chat window: Start registers network handlers that either flag the history for a
 * refresh or rebuild the friend-side list, and one send path takes both typed text and recorded
 * voice, checking for required items first. Two channel fields are kept apart: m_CurSendChannel
 * decides where outgoing messages go and is set by the send-channel buttons, while
 * m_CurScreenChannel decides which history the big window shows and is set by the screen-channel
 * checkboxes. Each send-channel switch calls ChangeSendInput for the input layout and then
 * SetSendInputState for the label, channel and recent-chat index. Voice playback pauses the media
 * player and mutes scene audio until playback ends or is reset. While the horn step of the
 * new-player guide is active, Update and the channel switches move a guide arrow between anchor
 * transforms.
 */
#region Using Directives
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Data;
using PrideLor.Client.Network;
using System.Text;
using PrideLor.Client.Common;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Logic.NewGuide;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Data.GeneEffect;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Network.Chat;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Network.SystemSetting;
using HutongGames.PlayMaker;
#endregion

/// <summary>
/// Singletion holds the live instance from OnAwake until OnDestroyWnd clears it.
/// </summary>
public class ChatUI_Ctrl : UIWnd {

    #region Attransform
    [SerializeField]
    ChatUI_MotionCtrl chatUI_MotionCtrl;            //输入框左侧表情按钮控制
    [SerializeField]
    UIInput m_TxtInput;                             //输入框控件
    [SerializeField]
    UILabel m_PrivateNameLabel;                     //输入框中私聊名字
    /// <summary>
    /// Largest pixel width the private-name prefix may take before ErgodicNameLength cuts it and
    /// appends "...".
    /// </summary>
    [SerializeField]
    int m_PrivateNameLength = 110;
    [SerializeField]
    ChatUI_ScreenList bigWindowRecord;              //右下聊天显示区
    [SerializeField]
    UILabel channelLabel;                           //输入框左方频道文本
    [SerializeField]
    PlayMakerFSM pFSMChannelBtn;                    //左上角频道切换动画
    [SerializeField]
    UICheckboxExtern complexCheckBox;               //综合频道选中按钮
    [SerializeField]
    UICheckboxExtern m_PrivateCheckBox;             //私聊频道选中按钮
    [SerializeField]
    UICheckboxExtern myFriendCheckBox;              //我的好友分页选中按钮
    [SerializeField]
    UICheckboxExtern m_PlayMateCheckBox;            //同玩一款分页选中按钮
    [SerializeField]
    UICheckboxExtern m_ChatPlayerCheckBox;          //聊过最近分页选中按钮
    [SerializeField]
    FriendUI_OptionList optionSocial;               //我的好友的右键菜单
    [SerializeField]
    FriendUI_OptionList optionChat;                 //聊天时的右键菜单
    [SerializeField]
    ChatUI_PlayerList chatUI_PlayerList;            //私聊好友列表
    [SerializeField]
    UIDraggablePanel m_PlayerListDragPanel;         //私聊列表可拖动面板

    [SerializeField]
    ChatUI_VoiceCtrl m_VoiceRecord;                 //语音录制控制
    [SerializeField]
    ChatUI_HornTypeCtrl m_HornTypeCtrl;             //喇叭样式选择控制
    [SerializeField]
    UISprite m_InputBackground;                     //输入框背景
    [SerializeField]
    UILabel m_InputLabel;                           //输入框文本
    /// <summary>
    /// m_OrgBackLength and m_OrgLabelLength pair with m_HornBackLength and m_HornLabelLength
    /// further down; SencInputState applies the first pair when its argument is true and the second
    /// pair when it is false.
    /// </summary>
    [SerializeField]
    float m_OrgBackLength;                          //输入框背景初始长度
    [SerializeField]
    int m_OrgLabelLength;                           //输入框文本初始长度
    [SerializeField]
    ChatUI_BrushCtrl m_BrushCtrl;                   //聊天自动刷屏控制
    [SerializeField]
    PlayMakerFSM m_SelectFsm;                       //自动刷屏按钮动画
    [SerializeField]
    float m_HornBackLength;                         //喇叭界面输入框背景对应长度
    [SerializeField]
    int m_HornLabelLength;                          //喇叭界面输入框文本对应长度
    /// <summary>
    /// Its clip range and local position are captured in OnAwake so ResetBigWindowPanel can put
    /// them back on every screen-channel switch.
    /// </summary>
    [SerializeField]
    UIPanel m_bigWindowPanel;                       //聊天界面聊天显示主面板

    /// <summary>
    /// Anchor transforms handed to GuideArrowControl by the NewGuide methods: the channel selector,
    /// horn chooser, input field, send button and close button.
    /// </summary>
    [SerializeField]
    Transform m_NewGuideTypeDock;
    [SerializeField]
    Transform m_NewGuideHornDock;
    [SerializeField]
    Transform m_NewGuideInputDock;
    [SerializeField]
    Transform m_NewGuideSendDock;
    [SerializeField]
    Transform m_NewGuideCloseDock;
    #endregion

    /// <summary>
    /// Filled from the window data in OnShowWnd or by SetInputText; the send path reads its name on
    /// every channel and its role id on the private channel, so it must be set before anything is
    /// sent.
    /// </summary>
    private ChatWndParam m_CurChatData;     //当前聊天对象
    struct RecentChatInfo
    {
        public string m_Text;
        public string m_PrivateName;
    };
    /// <summary>
    /// Entry that the next press of the recall button shows; it is -1 while the list is empty and
    /// is moved to the newest entry whenever a message is added or the send channel changes.
    /// </summary>
    int m_RecentChatIndex = -1;     //最近聊天记录控制上标
    /// <summary>
    /// Oldest first, capped at five by AddRecentChatList; voice messages are never added.
    /// </summary>
    List<RecentChatInfo> m_RecentChatList = new List<RecentChatInfo>();         //最近发送的五条聊天记录
    ChatChannel m_CurSendChannel;           //当前发送频道
    ChatChannel m_CurScreenChannel;         //当前屏幕聊天间使用的频道
    FriendType m_curFriendType;             //当前右侧列表类型

    static ChatUI_Ctrl m_Singletion;
    public static ChatUI_Ctrl Singletion { get { return m_Singletion; } }

    int m_txtOrgLineWidth;              //输入框文本初始宽度
    float m_TxtOrgPoxX;                 //输入框文本默认坐标
    /// <summary>
    /// Set by the chat and whisper handlers and cleared by Update after one rebuild, so a burst of
    /// messages costs one redraw.
    /// </summary>
    bool m_NeedRefresh = false;         //是否需要刷屏
    bool m_IsOpenVoice = false;         //是否处于语音输入状态
    /// <summary>
    /// Filled by OnCaptureSec; if it is still empty or not numeric when OnCaptureUrl runs, it
    /// parses to 0 and the message is rejected as too short.
    /// </summary>
    string m_VoiceSec = string.Empty;   //返回的录音时长（秒）

    private Vector4 m_Range = Vector4.zero;
    private Vector2 m_Pos = Vector2.zero;

    //界面初始化调用
    public override void OnAwake()
    {
        // The panel is optional; without it the saved range and position stay zero and
        // ResetBigWindowPanel does nothing.
        if (m_bigWindowPanel != null)
        {
            m_Range = m_bigWindowPanel.clipRange;
            m_Pos = m_bigWindowPanel.transform.localPosition;
        }
        base.OnAwake();
        m_Singletion = this;
    }

    public override void OnDestroyWnd()
    {
        // Saves the auto-speech state before the static reference is dropped.
        ChatData.SaveAutoSpeech();
        m_Singletion = null;
    }

    void Start()
    {
        // Handlers are added in Start, so they are registered once per instance and are not tied
        // to showing or hiding the window.
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_RECV_CHAT, OnRecvChat);
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_RECV_WHISPER, OnRecvWhisper);

        NetObserver.AddNetMsgProcessor((int)CMD.CMD_BLACK_ADD_SUCC, OnUpdateFriendResult);
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_FRIEND_REMOVE_SUC, OnUpdateFriendResult);
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_FRIEND_ACCEPT_SUC, OnUpdateFriendResult);
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_NOTIFY_HAS_BEEN_ACCEPTED, OnUpdateFriendResult);
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_NOTIFY_FRIEND_INFO_CHANGE, OnUpdateFriendResult);
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_NOTIFY_FRIEND_REMOVE_PLAYER, OnUpdateFriendResult);
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_NOTIFY_BLACK_REMOVE_PLAYER, OnUpdateFriendResult);
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_GET_TEMP_PLAYER_SUC, OnTempPlayerSuc);
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_GET_TEMP_PLAYER_FAIL, OnTempPlayerFail);

        // Message id 2 only resets voice playback and restores the music.
        NetObserver.AddNetMsgProcessor(2, OnDisconnect);

        // Default line width and the name label's x offset from the input field; ChangeSendInput
        // shrinks and shifts the text relative to these, e.g. offset 10 with a 60-pixel name
        // starts the text at 70 and cuts 60 from the line width.
        m_txtOrgLineWidth = m_TxtInput.label.lineWidth;
        m_TxtOrgPoxX = m_PrivateNameLabel.transform.localPosition.x - m_TxtInput.transform.localPosition.x;
    }

    void Update()
    {
        // Checks the flag only on every sixth frame, so many incoming messages lead to at most one
        // RefreshBigWindowList per six frames.
        if (Time.frameCount % 6 == 0 && m_NeedRefresh)
        {
            bigWindowRecord.RefreshBigWindowList(m_CurScreenChannel);
            m_NeedRefresh = false;
        }

        // Guide step for the horn: on the World channel the arrow follows the input, pointing at
        // the send button once text is typed and back at the input once it is cleared.
        if (NewGuideData.m_GuideQuestState < 4 && NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideHorn)
        {
            if (m_CurSendChannel == ChatChannel.World)
            {
                // The two flags stop the arrow from being reattached every frame; a label of
                // exactly one character matches neither branch, so the arrow stays where it was.
                if (m_InputLabel.text.Length > 1 && !m_ShowSendGuideArrow)//玩家点击输入框完成输入
                {
                    m_ShowSendGuideArrow = true;
                    m_ShowInputGuideArrow = false;

                    //显示这个引导强制玩家发言的界面

                    GuideArrowControl.AttachGuideArrow(m_NewGuideSendDock, GuideArrowDir.R2L);
                }
                else if (m_InputLabel.text.Length < 1 && !m_ShowInputGuideArrow)
                {
                    m_ShowSendGuideArrow = false;
                    m_ShowInputGuideArrow = true;
                    GuideArrowControl.AttachGuideArrow(m_NewGuideInputDock, GuideArrowDir.R2L);
                }
            }
        }
    }

    //显示界面时触发委托
    public override void OnShowWnd(WndData wndData)
    {
        // Added on every show and removed in OnHideWnd, so the close-arrow callback only fires
        // while the window is visible.
        Messenger.AddListener("NewGuide_ShowGuideArrow_ChatUseHorn", ShowNewGuideArrow_Close);

        // Voice in the current channel depends on the player's style at the time of showing; it
        // stays false when there is no main player.
        m_bCanVoiceInCurChannel = false;
        if (NewPlayer.MainPlayer != null)
        {
            m_bCanVoiceInCurChannel = CanVoiceInCur(NewPlayer.MainPlayer.CurrentStyle);
        }

        // Each show starts in text mode, which also shows the input field again.
        SwitchToVoiceState(false);

        if (chatUI_MotionCtrl != null)
        {
            chatUI_MotionCtrl.IsShow = false;
        }
        if (optionSocial != null)
        {
            optionSocial.HideObject();
        }
        if (optionChat != null)
        {
            optionChat.HideObject();
        }
        // ExData is cast straight to ChatWndParam, so any other type throws; a missing parameter
        // only logs an error and leaves the previous m_CurChatData in place.
        if (wndData != null && wndData.ExData != null)
        {
            m_CurChatData = (ChatWndParam)wndData.ExData;
            if (m_CurChatData.m_Channel != ChatChannel.Private)
            {
                // Layout first, then label and channel, because SetSendInputState sets
                // m_CurSendChannel and the guide arrow reads it.
                ChangeSendInput(m_CurChatData.m_Channel, null);
                SetSendInputState(m_CurChatData.m_Channel);

                // When the checkbox is already checked, its handler is called directly instead of
                // setting the box.
                if (!complexCheckBox.isChecked)
                {
                    complexCheckBox.CheckedGradually = true;
                }
                else
                {
                    OnScreenComplexChannel(true);
                }
            }

            else
            {
                channelLabel.text = SystemTips.GetTipsContent("Chat_SiLiao");
                // The name shown in the input prefix comes from FriendData for this role id,
                // falling back on the name passed in.
                ChangeSendInput(ChatChannel.Private, FriendData.GetFriendDisplayName(m_CurChatData.m_RoleId, m_CurChatData.m_Name));
                SetSendInputState(ChatChannel.Private);

                if (!m_PrivateCheckBox.isChecked)
                {
                    m_PrivateCheckBox.CheckedGradually = true;
                }
                else
                {
                    OnScreenPrivateChannel(true);
                }
            }
        }
        else
        {
            Debug.LogError("ChatWndParam can not be null.");
        }

        // The friend-side list opens on the friend tab, set at once without the gradual checkbox
        // change.
        if (!myFriendCheckBox.isChecked)
        {
            myFriendCheckBox.CheckedInstantly = true;  //打开默认显示我的好友列表
        }
        else
        {
            OnFriendCheckEvent(true);
        }

        // Both controls are set up after the channel switch above, so they get the channel that
        // was just chosen.
        if (m_VoiceRecord != null)
        {
            m_VoiceRecord.Init(m_CurSendChannel, m_bCanVoiceInCurChannel);
        }

        m_HornTypeCtrl.Init(m_CurSendChannel);

        base.OnShowWnd(wndData);
    }

    /// <summary>
    /// Returns true only for the Room, Studio, WeddingOut and Amusement styles; all other styles
    /// answer false.
    /// </summary>
    bool CanVoiceInCur(PlayerStyleType type)
    {
        if (type == PlayerStyleType.Room
                || type == PlayerStyleType.Studio
                || type == PlayerStyleType.WeddingOut
                || type == PlayerStyleType.Amusement)
        {
            return true;
        }
        return false;
    }

    public override void OnHideWnd()
    {
        // Hiding clears typed text, stops voice recording and playback, restores music and
        // detaches any guide arrow before the listener is removed.
        m_TxtInput.text = string.Empty;
        if (m_VoiceRecord != null)
        {
            m_VoiceRecord.OnHideUI();
        }

        ResetVoice();
        HideNewGuideArrow();
        Messenger.RemoveListener("NewGuide_ShowGuideArrow_ChatUseHorn", ShowNewGuideArrow_Close);
        base.OnHideWnd();
    }

    void OnRecvChat(GameMsgBase pMsgBase)
    {
        m_NeedRefresh = true;
        GameMsg_S2C_Chat recvFriendsChat = (GameMsg_S2C_Chat)pMsgBase;

        // Channel value 1 also re-requests the chat-mate list, and value 4 refreshes the horn
        // hint; other channel values only mark the history for refresh.
        if (recvFriendsChat.m_nChannel == 1)
        {
            RequesGetTempPlayers(FriendTempType.ChatMate);
        }
        else if (recvFriendsChat.m_nChannel == 4)
        {
            m_BrushCtrl.RefreshHornHint();
        }
    }

    void OnRecvWhisper(GameMsgBase pMsgBase)
    {
        m_NeedRefresh = true;

        // Every whisper re-requests the chat-mate list, so the reply reaches OnTempPlayerSuc or
        // OnTempPlayerFail.
        RequesGetTempPlayers(FriendTempType.ChatMate);
    }

    void OnUpdateFriendResult(GameMsgBase pGameMsg)
    {
        // Each friend change asks for a FriendList rebuild, which UpdateRecordList skips unless
        // the friend tab is the one being shown.
        UpdateRecordList(FriendType.FriendList);
    }

    void OnTempPlayerSuc(GameMsgBase pMsg)
    {
        // Success and failure both rebuild the tab that matches the list type; list types other
        // than ChatMate and PlayMate are ignored.
        GameMsg_S2C_GetTempListPlayerOnlineInfoSuc msgRecv = (GameMsg_S2C_GetTempListPlayerOnlineInfoSuc)pMsg;
        switch ((FriendTempType)msgRecv.m_nListType)
        {
            case FriendTempType.ChatMate:
                UpdateRecordList(FriendType.ChatFriend);
                break;
            case FriendTempType.PlayMate:
                UpdateRecordList(FriendType.PlayerMate);
                break;
        }
    }

    void OnTempPlayerFail(GameMsgBase pMsg)
    {
        GameMsg_S2C_GetTempListPlayerOnlineInfoFail msgRecv = (GameMsg_S2C_GetTempListPlayerOnlineInfoFail)pMsg;
        switch ((FriendTempType)msgRecv.m_nListType)
        {
            case FriendTempType.ChatMate:
                UpdateRecordList(FriendType.ChatFriend);
                break;
            case FriendTempType.PlayMate:
                UpdateRecordList(FriendType.PlayerMate);
                break;
        }
    }

    /// <summary>
    /// 刷新分页右侧列表
    /// </summary>
    /// <param name="fType"></param>
    public void UpdateRecordList(FriendType fType)
    {
        // Rebuilds only when the requested type is the tab on show, e.g. a whisper reply for
        // ChatFriend does nothing while the PlayerMate tab is open.
        if (m_curFriendType == fType && chatUI_PlayerList != null)
        {
            chatUI_PlayerList.InitList(m_curFriendType);
        }
    }

    void OnSubBackBtn()
    {
        UIMgr.HideUI(UIID);
    }

    void OnSubmitEmotionButton()
    {
        // The emotion panel cannot be toggled while voice input is active.
        if (m_IsOpenVoice)
        {
            return;
        }

        if (chatUI_MotionCtrl != null)
        {
            if (chatUI_MotionCtrl.IsShow)
            {
                chatUI_MotionCtrl.IsShow = false;
            }
            else
            {
                chatUI_MotionCtrl.IsShow = true;
            }
        }
        else
        {
            Debug.LogError("Can not find ChatUI_MotionCtrl script!");
        }
    }

    void OnCleanChatClickEvent()
    {
        //清除***频道聊天记录？
        string pattern = SystemTips.GetTipsContent("Chat_CleanupTip", new string[] { string.Empty, GetScreenChannelTips(m_CurScreenChannel) });
        // Asks for confirmation first; only Yes runs CleanChatContent, for the screen channel in
        // view at that moment.
        TipsBoxControl.ShowYesNoTipsBox(pattern, new TipsBoxControl.CallBKNoData(CleanChatContent), null);
    }

    public void SetEmotionCode(int code)
    {
        // Emotion code 5 appends "#5#"; DontRequireReceiver keeps SendMessage from raising an
        // error when nothing handles Append.
        m_TxtInput.gameObject.SendMessage("Append", "#" + code + "#", SendMessageOptions.DontRequireReceiver);
    }

    void OnSubmitLastChatButton()
    {
        if (m_IsOpenVoice)
        {
            return;
        }

        // Walks backward and wraps: with three entries and the index at 2, presses show entries 2,
        // 1 and 0, then 2 again; an empty list leaves the input unchanged.
        if (m_RecentChatIndex < m_RecentChatList.Count && m_RecentChatIndex >= 0)
        {
            m_TxtInput.text = m_RecentChatList[m_RecentChatIndex].m_Text;
            m_RecentChatIndex--;
            if (m_RecentChatIndex <= -1)
            {
                m_RecentChatIndex = m_RecentChatList.Count - 1;
            }
        }
    }

    void SendChatMsg(string sendText, bool isVoice)
    {
        byte Color = 0;
        // Global needs item 32001u and World needs the item of the chosen horn effect, or 32002u
        // when that horn type has no effect entry; a missing item offers the mall cart and stops
        // the send.
        if (m_CurSendChannel == ChatChannel.Global)
        {
            if (!ItemExistChecking(32001u))
            {
                TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Chat_HasNoSmallSpeaker"), SystemTips.GetTipsContent("All_Buy"), new TipsBoxControl.CallBKWithData(OnGotoMallCart), 32001u, null, null);
                return;
            }
        }
        else if (m_CurSendChannel == ChatChannel.World)
        {
            //判断是否需要道具才能使用这种效果的大喇叭
            ChatHornInfo hornEffectInfo = EffectInfoMgr.GetChatHornInfoByType(m_HornTypeCtrl.CurrentType);
            // If the effect's item has no entry in ItemDataMgr, no prompt is shown and sending
            // goes on.
            if (hornEffectInfo != null)
            {
                if (!ItemExistChecking(hornEffectInfo.m_HornItemID))
                {
                    CItemInfo itemInfo = ItemDataMgr.GetByID(hornEffectInfo.m_HornItemID);
                    if (itemInfo != null)
                    {
                        TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Chat_HasNoBigSpeaker_Effect", new string[] { string.Empty, itemInfo.m_strName }), SystemTips.GetTipsContent("All_Buy"), new TipsBoxControl.CallBKWithData(OnGotoMallCart), hornEffectInfo.m_HornItemID, null, null);
                        return;
                    }
                }
            }
            else //否则走经典大喇叭流程
            {
                if (!ItemExistChecking(32002u))
                {
                    TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Chat_HasNoBigSpeaker"), SystemTips.GetTipsContent("All_Buy"), new TipsBoxControl.CallBKWithData(OnGotoMallCart), 32002u, null, null);
                    return;
                }
            }
        }

        uint ReceiverID = 0;
        string rolename = string.Empty;
        // The empty-text check comes after the item checks, so an empty horn message without the
        // item shows the purchase prompt rather than the empty-chat hint.
        if (string.IsNullOrEmpty(sendText))
        {
            MainLogic.AddChatHint(ChatChannel.System, SystemTips.GetTipsContent("Chat_EmptyChat"));
            return;
        }
        // Only the private channel carries a receiver id; every other channel sends 0 but still
        // passes the current name along.
        if (m_CurChatData != null && m_CurSendChannel == ChatChannel.Private)
        {
            ReceiverID = m_CurChatData.m_RoleId;
            rolename = m_CurChatData.m_Name;
        }
        else
        {
            ReceiverID = 0;
            rolename = m_CurChatData.m_Name;
        }

        SendChatMsg(sendText, NewPlayer.MainPlayer.RoleAttr.RoleID, ReceiverID, rolename, Color, m_CurSendChannel, isVoice);
    }

    void OnSendBtnSubmit()
    {
        if (m_IsOpenVoice)
        {
            return;
        }

        // The input is cleared even when the send was rejected for empty text or a missing item.
        SendChatMsg(m_TxtInput.text, false);
        m_TxtInput.text = string.Empty;
        m_TxtInput.gameObject.SendMessage("RestoreLabel", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 聊天消耗道具防止误触
    /// </summary>
    bool ItemExistChecking(uint id)
    {
        // True when the player holds any item of this type; the count is not checked.
        bool ret = false;

        PlayerItem playerItem = NewPlayer.MainPlayer.RoleItem;
        if (playerItem != null)
        {
            PrideLor.Client.Network.Item.CItemBase cItemBase = playerItem.GetItemByType(id); //获取一个指定小喇叭
            if (cItemBase != null)
            {
                ret = true;
            }
        }

        return ret;
    }

    void OnGotoMallCart(object idObj)
    {
        // The callback data must be a boxed uint, as passed by SendChatMsg; a one-item cart of
        // type 4 is opened for it.
        uint itemID = (uint)idObj;
        int cartType = 4;

        List<uint> ids = new List<uint>();
        ids.Add(itemID);

        CartControl.CallMallCart((CartControl.CartType)cartType, ids);
    }

    #region testCode

    void SendChatMsg(string str, uint nSenderID, uint nRecvID, string RecvRoleName, byte nColor, ChatChannel nChannel, bool isVoice)
    {
        // Sends only non-empty text from a nonzero sender on a channel value from 1 to 7; anything
        // else is dropped silently, with nothing added to the recent list.
        if (!string.IsNullOrEmpty(str) && nSenderID != 0 && (int)nChannel > 0 && (int)nChannel < 8)
        {
            GameMsg_C2S_Chat sendmsg = new GameMsg_C2S_Chat();
            // The chosen horn type goes with every message, whatever the channel.
            sendmsg.SetInfo(ref sendmsg, nSenderID, nRecvID, nColor, (byte)nChannel, str, isVoice, m_HornTypeCtrl.CurrentType);

            // Voice messages are kept out of the recall list, so the recall button never brings
            // back a voice link.
            if (!isVoice)
            {
                AddRecentChatList(str, nChannel, nRecvID, RecvRoleName);
            }

            MainLogic.SendMsg(sendmsg);

            //协议发送后赋值-聊天界面重新开启自动刷屏聊天一致。写在聊天接口GameMsg_C2S_Chat为无效记录
            ChatData.m_CurrentChatParam = new ChatWndParam()
            {
                m_Name = m_CurChatData.m_Name,
                m_RoleId = m_CurChatData.m_RoleId,
                m_Text = m_CurChatData.m_Text,

                m_Channel = nChannel,
                m_HornType = m_HornTypeCtrl.CurrentType,
            };
        }
    }

    /// <summary>
    /// 添加到最近聊天列表
    /// </summary>
    /// <param name="nRecvID"></param>
    void AddRecentChatList(string str, ChatChannel nChannelID, uint nRecvID, string recvRoleName)
    {
        // On the sixth send the oldest entry is removed first, so the list holds five and the
        // index ends at 4.
        if (m_RecentChatList.Count >= 5) //只保存最近使用的5条聊天
        {
            m_RecentChatList.RemoveAt(0);
        }

        RecentChatInfo info = new RecentChatInfo();
        info.m_Text = str;

        info.m_PrivateName = recvRoleName;

        // The receiver name is already set above for every channel, so this branch does not change
        // the result.
        if (nChannelID == ChatChannel.Private)
        {
            info.m_PrivateName = recvRoleName;
        }

        m_RecentChatList.Add(info);
        // Points recall at the newest entry, so the next press shows the message just sent.
        m_RecentChatIndex = m_RecentChatList.Count - 1;
    }

    #endregion

    /// <summary>
    /// 继续聊天内容安装显示
    /// </summary>
    public void ShowChatContent()
    {
        // Redraws the big window for the current screen channel and, when the small chat window
        // exists, its list as well.
        if (bigWindowRecord != null)
        {
            //大界面的聊天显示分屏
            bigWindowRecord.RefreshBigWindowList(m_CurScreenChannel);
        }
        if (ChatUI_HSCtrl.m_Singletion != null)
        {
            //小界面的聊天显示分屏
            ChatUI_HSCtrl.m_Singletion.smallChatRecord.RefreshSmallWindowList();
        }
    }

    /// <summary>
    /// 清除***频道聊天记录
    /// </summary>
    void CleanChatContent()
    {
        // Only the cache of the screen channel in view is cleared; voice playback is reset before
        // the big list is rebuilt, and the small and horn lists are refreshed too.
        ChatData.ClearChatCache(m_CurScreenChannel);
        if (bigWindowRecord != null)
        {
            ResetVoice();
            bigWindowRecord.RefreshBigWindowList(m_CurScreenChannel);
        }

        if (ChatUI_HSCtrl.m_Singletion != null)
        {
            ChatUI_HSCtrl.m_Singletion.smallChatRecord.RefreshSmallWindowList();
            ChatUI_HSCtrl.m_Singletion.hornChatRecord.RefreshHornWindowList();
        }
    }
    /// <summary>
    /// 切换到大喇叭频道
    /// </summary>
    void OnSendBigHornChannel()
    {
        // Each send-channel button follows the same order: close the dropdown, lay out the input,
        // then set label, channel and guide arrow.
        CloseChannelList();
        ChangeSendInput(ChatChannel.World, null);
        SetSendInputState(ChatChannel.World);
    }
    /// <summary>
    /// 切换到小喇叭频道
    /// </summary>
    void OnSendSmallHornChannel()
    {
        //关闭下拉项
        CloseChannelList();
        //重置输入框
        ChangeSendInput(ChatChannel.Global, null);
        //重置显示文本
        SetSendInputState(ChatChannel.Global);
    }

    /// <summary>
    /// 切换到当前频道
    /// </summary>
    void OnSendCurrentChannel()
    {
        CloseChannelList();
        ChangeSendInput(ChatChannel.Current, null);
        SetSendInputState(ChatChannel.Current);
    }

    /// <summary>
    /// 切换到群舞频道
    /// </summary>
    void OnSendDanceChannel()
    {
        //关闭下拉项
        CloseChannelList();
        //重置输入框
        ChangeSendInput(ChatChannel.DanceGroup, null);
        //重置显示文本
        SetSendInputState(ChatChannel.DanceGroup);
    }

    void CloseChannelList()
    {
        // Fires the channel button FSM's OnClick event, which drives the dropdown's open and close
        // animation.
        pFSMChannelBtn.Fsm.Event("OnClick");
    }

    /// <summary>
    /// 点击关闭输入频道下拉列表
    /// </summary>
    void OnClickCloseChannelList()
    {
        ////关闭左侧频道下拉菜单右上角按钮点击
        CloseChannelList();

        // Reads the FSM's bool variable named "bool"; when it is true the guide arrow is shown
        // again after the dropdown closes.
        FsmBool pBool = pFSMChannelBtn.FsmVariables.GetFsmBool("bool");
        if (pBool.Value)
        {
            //默认喇叭输入
            ShowNewGuideArrow();
        }
    }

    /// <summary>
    /// 屏幕频道切换到综合频道
    /// </summary>
    /// <param name="isChecked"></param>
    void OnScreenComplexChannel(bool isChecked)
    {
        // Screen-channel handlers act only when their box becomes checked, not on uncheck;
        // ChatChannel.None stands for the combined view.
        if (isChecked)
        {
            ResetBigWindowPanel();
            AssembleChannelText(ChatChannel.None);
        }
    }

    /// <summary>
    /// 屏幕频道切换到当前频道
    /// </summary>
    /// <param name="isChecked"></param>
    void OnScreenCurrentChannel(bool isChecked)
    {
        if (isChecked)
        {
            ResetBigWindowPanel();
            AssembleChannelText(ChatChannel.Current);
        }
    }

    /// <summary>
    /// 屏幕频道切换到大喇叭频道
    /// </summary>
    /// <param name="isChecked"></param>
    void OnScreenHornChannel(bool isChecked)
    {
        if (isChecked)
        {
            ResetBigWindowPanel();
            AssembleChannelText(ChatChannel.World);
        }
    }

    /// <summary>
    /// 屏幕频道切换到私聊频道
    /// </summary>
    /// <param name="isChecked"></param>
    void OnScreenPrivateChannel(bool isChecked)
    {
        if (isChecked)
        {
            ResetBigWindowPanel();
            AssembleChannelText(ChatChannel.Private);
        }
    }

    /// <summary>
    /// 屏幕频道切换到群舞频道
    /// </summary>
    /// <param name="isChecked"></param>
    void OnScreenDanceChannel(bool isChecked)
    {
        if (isChecked)
        {
            ResetBigWindowPanel();
            AssembleChannelText(ChatChannel.DanceGroup);
        }
    }

    /// <summary>
    /// 根据点击频道拼接tips用于大界面聊天记录刷屏显示
    /// </summary>
    /// <param name="chatChannel"></param>
    void AssembleChannelText(ChatChannel chatChannel)
    {
        //记录重置屏幕频道
        m_CurScreenChannel = chatChannel;
        // Any playing voice is stopped and music restored before the list is rebuilt for the new
        // channel.
        if (bigWindowRecord != null)
        {
            ResetVoice();
            bigWindowRecord.RefreshBigWindowList(chatChannel);
        }
    }

    /// <summary>
    /// 设置输入文本
    /// 输入文本格式：
    /// @名称
    /// </summary>
    //好友界面、勾搭界面、世界界面弹出聊天界面调用
    public void SetInputText(ChatWndParam param)
    {
        // Switches the send side to a private chat with the given role but does not touch the
        // screen channel or the checkboxes.
        if (m_CurChatData == null)
        {
            m_CurChatData = new ChatWndParam();
        }
        m_CurChatData.m_RoleId = param.m_RoleId;
        m_CurChatData.m_Name = param.m_Name;
        m_CurChatData.m_Channel = ChatChannel.Private;

        ChangeSendInput(ChatChannel.Private, FriendData.GetFriendDisplayName(m_CurChatData.m_RoleId, m_CurChatData.m_Name));
        SetSendInputState(ChatChannel.Private);

        //把输入焦点直接给聊天输入窗口
        m_TxtInput.selected = true;

        if (m_VoiceRecord != null)
        {
            m_VoiceRecord.Init(ChatChannel.Private, m_bCanVoiceInCurChannel);
        }

        // After the private layout, the input width follows the global voice switch: wide when
        // voice is off, narrower when it is on.
        bool voiceActive = SystemManager.SysMgr.GetFunctionState(FunctionSwitch.Voice);
        SencInputState(!voiceActive);
    }

    /// <summary>
    /// 打开我的好友列表
    /// </summary>
    /// <param name="isChecked"></param>
    void OnFriendCheckEvent(bool isChecked)
    {
        if (isChecked && chatUI_PlayerList != null)
        {
            // Scroll position is reset before the list is refilled.
            m_PlayerListDragPanel.ResetPosition();

            //设置好友列表信息
            chatUI_PlayerList.InitList(FriendType.FriendList);
            m_curFriendType = FriendType.FriendList;
        }
    }

    /// <summary>
    /// 打开同玩一款列表
    /// </summary>
    /// <param name="isChecked"></param>
    void OnPlayerMateCheckEvent(bool isChecked)
    {
        if (isChecked && chatUI_PlayerList != null)
        {
            m_PlayerListDragPanel.ResetPosition();

            // The tab type is stored before the request goes out, so the reply handler's
            // UpdateRecordList call matches this tab and rebuilds it.
            m_curFriendType = FriendType.PlayerMate;
            GameMsg_C2S_GetTempListPlayerOnlineInfo msgSend = new GameMsg_C2S_GetTempListPlayerOnlineInfo();
            msgSend.m_nListType = 0;
            MainLogic.SendMsg(msgSend);
            // Unlike RequesGetTempPlayers, this path waits on the success or failure reply through
            // MsgWaitControl.
            MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_GetTempListPlayerInfoSuc, GameMsgType.MSG_S2C_GetTempListPlayerInfoFail);
        }
    }

    /// <summary>
    /// 从勾搭界面过来的临时好友
    /// </summary>
    /// <param name="isChecked"></param>
    void OnChatMateCheckEvent(bool isChecked)
    {
        if (isChecked && chatUI_PlayerList != null)
        {
            m_PlayerListDragPanel.ResetPosition();

            m_curFriendType = FriendType.ChatFriend;
            GameMsg_C2S_GetTempListPlayerOnlineInfo msgSend = new GameMsg_C2S_GetTempListPlayerOnlineInfo();
            msgSend.m_nListType = 1;
            MainLogic.SendMsg(msgSend);
            MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_GetTempListPlayerInfoSuc, GameMsgType.MSG_S2C_GetTempListPlayerInfoFail);
        }
    }

    /// <summary>
    /// Requests a temporary list without waiting on the reply; the handlers rebuild the tab only if
    /// it is the one shown.
    /// </summary>
    void RequesGetTempPlayers(FriendTempType sType)
    {
        GameMsg_C2S_GetTempListPlayerOnlineInfo msgSend = new GameMsg_C2S_GetTempListPlayerOnlineInfo();
        msgSend.m_nListType = (byte)sType;
        MainLogic.SendMsg(msgSend);
    }

    /// <summary>
    /// 设置左方频道区显示的文本
    /// </summary>
    /// <param name="nChannel"></param>
    void SetSendInputState(ChatChannel nChannel)
    {
        // Channels not listed keep the Chat_DangQian label; the private channel also hides the
        // horn chooser.
        string pattern = "Chat_DangQian";
        switch (nChannel)
        {
            case ChatChannel.World:
                pattern = "Chat_DaLaba";
                break;
            case ChatChannel.Global:
                pattern = "Chat_XiaoLaba";
                break;
            case ChatChannel.Current:
                pattern = "Chat_DangQian";
                break;
            case ChatChannel.Private:
                pattern = "Chat_SiLiao";
                m_HornTypeCtrl.SetHornChooseUI(false);
                break;
            case ChatChannel.DanceGroup:
                pattern = "Chat_Dance";
                break;
        }
        channelLabel.text = SystemTips.GetTipsContent(pattern);

        // Must be set before ShowNewGuideArrow, which chooses its arrow from m_CurSendChannel.
        m_CurSendChannel = nChannel;
        m_RecentChatIndex = m_RecentChatList.Count - 1;  //切换频道后最近发送序列备份，等输入文本有内容后点击键盘上移键开始轮询

        ShowNewGuideArrow();
    }

    /// <summary>
    /// 改变输入框的文本
    /// </summary>
    /// <param name="nChannel"></param>
    /// <param name="privateName"></param>
    void ChangeSendInput(ChatChannel nChannel, string privateName)
    {
        // Leaving voice mode first keeps the input field active while it is laid out.
        SwitchToVoiceState(false);

        if (nChannel == ChatChannel.Private)
        {
            if (!m_PrivateNameLabel.gameObject.activeSelf)
            {
                m_PrivateNameLabel.gameObject.SetActive(true);
            }

            Transform privateNameLabelTransform = m_PrivateNameLabel.transform;
            Transform privateLabelTransform = m_TxtInput.label.transform;
            string showNameTxt = privateName + SystemTips.GetTipsContent("All_Colon");
            // Width of "name + colon" in pixels, scaled by the name label; e.g. a printed width of
            // 50 at scale 1.2 rounds up to 60.
            int widthX = Mathf.CeilToInt(GlobalValue.s_UIFont.CalculatePrintedSize(showNameTxt, false, UIFont.SymbolStyle.None).x * privateNameLabelTransform.localScale.x);
            ErgodicNameLength(ref widthX, ref showNameTxt, 8);
            m_PrivateNameLabel.text = showNameTxt;

            // With an original line width of 400 and a 90-pixel prefix, the text gets 310 and
            // starts 90 pixels further right.
            m_TxtInput.label.lineWidth = m_txtOrgLineWidth - widthX;
            m_TxtInput.ResetLabelPosX(m_TxtOrgPoxX + widthX);
            Vector3 oldVec = privateLabelTransform.localPosition;
            privateLabelTransform.localPosition = new Vector3(m_TxtOrgPoxX + widthX, oldVec.y, oldVec.z);
        }
        else
        {
            Transform privateLabelTransform = m_TxtInput.label.transform;
            Vector3 oldPos = privateLabelTransform.localPosition;

            m_TxtInput.label.lineWidth = m_txtOrgLineWidth;
            m_TxtInput.ResetLabelPosX(m_TxtOrgPoxX);
            privateLabelTransform.localPosition = new Vector3(m_TxtOrgPoxX, oldPos.y, oldPos.z);
            if (m_PrivateNameLabel.gameObject.activeSelf)
            {
                m_PrivateNameLabel.gameObject.SetActive(false);
            }
        }

        // Global always uses the wide layout, World always the narrow one, Current is narrow only
        // where voice is allowed, and other channels follow the global voice switch.
        if (nChannel == ChatChannel.Global)
        {
            SencInputState(true);
        }
        else if (nChannel == ChatChannel.Current)
        {
            SencInputState(!m_bCanVoiceInCurChannel);
        }
        else if (nChannel == ChatChannel.World)
        {
            SencInputState(false);
        }
        else
        {
            bool voiceActive = SystemManager.SysMgr.GetFunctionState(FunctionSwitch.Voice);
            SencInputState(!voiceActive);
        }
    }

    /// <summary>
    /// 屏幕频道点击刷屏分页tips拼接
    /// </summary>
    /// <param name="nChannel"></param>
    /// <returns></returns>
    string GetScreenChannelTips(ChatChannel nChannel)
    {
        // The screen label differs from the send label: World maps to Chat_Laba, None to
        // Chat_Quanbu, and Global falls back to Chat_DangQian.
        string pattern = "Chat_DangQian";
        switch (nChannel)
        {
            case ChatChannel.World:
                pattern = "Chat_Laba";
                break;
            case ChatChannel.Current:
                pattern = "Chat_DangQian";
                break;
            case ChatChannel.Private:
                pattern = "Chat_SiLiao";
                break;
            case ChatChannel.DanceGroup:
                pattern = "Chat_Dance";
                break;
            case ChatChannel.None:
                pattern = "Chat_Quanbu";
                break;
        }
        return SystemTips.GetTipsContent(pattern);
    }

    #region VoiceChat

    void OnVoiceChatButton()
    {
        // Switching between voice and text is ignored while a recording is in progress.
        if (m_VoiceRecord.IsRecording())
        {
            return;
        }

        SwitchToVoiceState(true);
    }

    void OnTextChatButton()
    {
        if (m_VoiceRecord.IsRecording())
        {
            return;
        }

        SwitchToVoiceState(false);
    }

    void SwitchToVoiceState(bool inVoice)
    {
        // Without a voice control only the flag changes, and the text input stays visible.
        m_IsOpenVoice = inVoice;
        if (m_VoiceRecord != null)
        {
            m_VoiceRecord.SetVoiceRecord(inVoice);
            m_TxtInput.gameObject.SetActive(!inVoice);
        }
    }

    void OnCaptureUrl(string voice_url)
    {
        // Music is resumed before the duration check, so a rejected recording still restores
        // sound.
        ResumeMusic();

        int secLength = 0;
        int.TryParse(m_VoiceSec, out secLength);
        if (secLength <= 0)
        {
            string tips = SystemTips.GetTipsContent("Chat_TooShortVoice");
            GlobalFunc.ShowToast(tips);
        }
        else
        {
            // The URL and duration are joined into one text, e.g. URL "u" and duration "3" give
            // "@12345@u&voiceSecond=3", and this goes through the normal send path with the voice
            // flag set.
            string content = "@12345@" + voice_url + "&voiceSecond=" + m_VoiceSec;
            SendChatMsg(content, true);
        }
    }

    void OnCaptureSec(string voice_sec)
    {
        m_VoiceSec = voice_sec;
    }

    /// <summary>
    /// Item whose voice is playing now; it is null when nothing plays.
    /// </summary>
    ChatUI_ContentItem m_CurContentItem = null;
    public void PlayVoice(ChatUI_ContentItem item)
    {
        if (m_VoiceRecord.IsRecording())
        {
            return;
        }

        // All playing voice rows are stopped before the new request, so only one is marked at a
        // time.
        bigWindowRecord.StopAllVoice();

        // GlobalFunc.PlayVoice is called on every click, including a second click on the same
        // item, which this method treats as stop.
        GlobalFunc.PlayVoice(item.VoiceUrl);

        if (m_CurContentItem == null)
        {
            m_CurContentItem = item;
            item.StartPlayVoice();
            PauseMusic();
        }
        else if (m_CurContentItem.VoiceUrl.Equals(item.VoiceUrl))
        {
            m_CurContentItem.StopPlayVoice();
            m_CurContentItem = null;
            ResumeMusic();
        }
        else
        {
            m_CurContentItem = item;
            item.StartPlayVoice();
            PauseMusic();
        }
    }

    public void StopVoice()
    {
        // Stops all rows, then repeats GlobalFunc.PlayVoice with the current URL, the same call
        // PlayVoice makes when the playing item is clicked again.
        bigWindowRecord.StopAllVoice();

        if (m_CurContentItem != null)
        {
            GlobalFunc.PlayVoice(m_CurContentItem.VoiceUrl);
        }

        m_CurContentItem = null;
    }

    void OnPlayVoiceEnd()
    {
        bigWindowRecord.StopAllVoice();
        ResumeMusic();

        // The end toast appears only for an item marked AutoStop; the current item is cleared in
        // every case.
        if (m_CurContentItem != null && m_CurContentItem.AutoStop)
        {
            string tips = SystemTips.GetTipsContent("Chat_PlayVoiceEnd");
            GlobalFunc.ShowToast(tips);
        }

        m_CurContentItem = null;
    }

    void OnDisconnect(GameMsgBase msg)
    {
        ResetVoice();
    }

    void OnRecordEnd(string maxRecordTime)
    {
        if (m_VoiceRecord != null)
        {
            // Passes the maximum recording time on to the voice control when recording ends
            // automatically.
            m_VoiceRecord.OnRecordAutoEnd(maxRecordTime);
        }
    }

    public void PauseMusic()
    {
        // Mutes the audio of every SceneEventItem that has a clip; ResumeMusic later sets these to
        // full volume rather than their earlier level.
        MediaPlayerControl.Pause();

        object[] items = GameObject.FindSceneObjectsOfType(typeof(SceneEventItem));
        SceneEventItem[] ArrItems = items as SceneEventItem[];
        for (int i = 0; i < ArrItems.Length; ++i)
        {
            AudioSource source = ArrItems[i].audio;
            if (source != null && source.clip != null)
            {
                source.volume = 0f;
            }
        }
    }

    public void ResumeMusic()
    {
        MediaPlayerControl.Resume();

        object[] items = GameObject.FindSceneObjectsOfType(typeof(SceneEventItem));
        SceneEventItem[] ArrItems = items as SceneEventItem[];
        for (int i = 0; i < ArrItems.Length; ++i)
        {
            AudioSource source = ArrItems[i].audio;
            if (source != null && source.clip != null)
            {
                source.volume = 1.0f;
            }
        }
    }

    void SencInputState(bool otherActive)
    {
        // Width of the private-name prefix, 0 when the name label is hidden, is taken off
        // whichever line width is chosen, e.g. 300 minus an 80-pixel name leaves 220.
        int label_witdh = 0;
        if (m_PrivateNameLabel.gameObject.activeSelf)
        {
            label_witdh = Mathf.CeilToInt(GlobalValue.s_UIFont.CalculatePrintedSize(m_PrivateNameLabel.text, false, UIFont.SymbolStyle.None).x * m_PrivateNameLabel.transform.localScale.x);
        }
        if (otherActive)
        {
            Vector3 temp = m_InputBackground.transform.localScale;
            temp.x = m_OrgBackLength;
            m_InputBackground.transform.localScale = temp;
            m_InputLabel.lineWidth = m_OrgLabelLength - label_witdh;
        }
        else
        {
            Vector3 temp = m_InputBackground.transform.localScale;
            temp.x = m_HornBackLength;
            m_InputBackground.transform.localScale = temp;
            m_InputLabel.lineWidth = m_HornLabelLength - label_witdh;
        }
    }

    /// <summary>
    /// Stops voice playback and restores music; it runs on hide, disconnect, clearing and
    /// screen-channel switches.
    /// </summary>
    void ResetVoice()
    {
        StopVoice();
        ResumeMusic();
    }

    /// <summary>
    /// Set in OnShowWnd from the player's style and read by ChangeSendInput and the voice control
    /// setup.
    /// </summary>
    bool m_bCanVoiceInCurChannel = false;
    #endregion

    #region NewGuide
    /// <summary>
    /// Track which arrow the guide is showing, so Update attaches each arrow once and
    /// HideNewGuideArrow knows when the close arrow is up.
    /// </summary>
    bool m_ShowSendGuideArrow;
    bool m_ShowInputGuideArrow;
    bool m_ShowCloseGuideArrow = false;

    void ShowNewGuideArrow_Close()
    {
        // Acts only when the guide state is exactly 4, while the other arrows need a state below
        // 4; setting m_ShowCloseGuideArrow lets HideNewGuideArrow detach the arrow at state 4.
        if (NewGuideData.m_GuideQuestState == 4 && NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideHorn)
        {
            m_ShowSendGuideArrow = false;
            m_ShowInputGuideArrow = false;
            m_ShowCloseGuideArrow = true;

            GuideArrowControl.AttachGuideArrow(m_NewGuideCloseDock, GuideArrowDir.L2R);
        }
    }

    void ShowNewGuideArrow_Horn()
    {
        // Points the arrow at the horn chooser and clears both input-side flags, so Update places
        // its arrow afresh.
        if (NewGuideData.m_GuideQuestState < 4 && NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideHorn)
        {
            m_ShowSendGuideArrow = false;
            m_ShowInputGuideArrow = false;
            GuideArrowControl.AttachGuideArrow(m_NewGuideHornDock, GuideArrowDir.R2L);
        }
    }

    void ShowNewGuideArrow()
    {
        if (NewGuideData.m_GuideQuestState < 4
            && NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideHorn)
        {
            // Off the World channel the arrow points at the channel selector; on World the input
            // is prefilled with the guide text and the arrow points at it.
            if (m_CurSendChannel != ChatChannel.World)
            {
                //显示这个引导改换发言方式为大喇叭的界面
                m_ShowSendGuideArrow = false;
                m_ShowInputGuideArrow = false;
                GuideArrowControl.AttachGuideArrow(m_NewGuideTypeDock, GuideArrowDir.R2L);
            }
            else
            {
                m_ShowSendGuideArrow = false;
                m_ShowInputGuideArrow = true;
                m_TxtInput.text = SystemTips.GetTipsContent("Chat_GuideAddFriend");
                GuideArrowControl.AttachGuideArrow(m_NewGuideInputDock, GuideArrowDir.R2L);
            }
        }
    }

    void HideNewGuideArrow()
    {
        // Detaches only during the horn step, either before state 4 or once the close arrow is
        // shown, then broadcasts so the guide can place its next arrow.
        if (NewGuideData.m_GuideQuestState < 4 || m_ShowCloseGuideArrow)
        {
            if (NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideHorn)
            {
                GuideArrowControl.DettachGuideArrow();

                Messenger.Broadcast("NewGuide_ShowGuideArrow");
            }
        }
    }

    #endregion

    void ErgodicNameLength(ref int widthX, ref string showNameTxt, int length)
    {
        // Byte count of the leading characters that fit in the given number of width units,
        // measured by ErgodicName.
        length = ErgodicName(showNameTxt, length);
        Transform privateNameLabelTransform = m_PrivateNameLabel.transform;
        // Cuts the string only when its measured width exceeds m_PrivateNameLength; e.g.
        // "abcdefghij:" with one-byte characters and limit 8 becomes "abcdefgh...:" and is
        // measured again.
        if (widthX > m_PrivateNameLength)
        {
            byte[] dataBytes = CommonFunc.GetCharsetEncoding().GetBytes(showNameTxt);
            showNameTxt = CommonFunc.GetCharsetEncoding().GetString(dataBytes, 0, length);
            showNameTxt = showNameTxt + "..." + SystemTips.GetTipsContent("All_Colon");
            widthX = Mathf.CeilToInt(GlobalValue.s_UIFont.CalculatePrintedSize(showNameTxt, false, UIFont.SymbolStyle.None).x * privateNameLabelTransform.localScale.x);
        }
    }

    //统计长度,全角算2，半角算1，limitedLength，限制统计长度
    //返回字符串长度(计算好当前中英文混杂字符串占的字节数，可以通过Substring来截取字节)
    int ErgodicName(string txt, int limitedLength)
    {
        int returnLength = 0;
        int nameLength = 0;

        // Splits the text into one encoded byte array per character, using the same encoding that
        // ErgodicNameLength later cuts with.
        List<byte[]> oneStr = CommonFunc.GetString2Bytes(txt, CommonFunc.GetCharsetEncoding());
        int oneStrLength = oneStr.Count;
        for (int i = 0; i < oneStrLength; ++i)
        {
            byte[] bytes = oneStr[i];
            // A character of more than two bytes counts as two units; with limit 8 and three-byte
            // characters, four fit and 12 bytes are returned.
            if (bytes.Length > 2)
            {
                nameLength = nameLength + 2;
            }
            else
            {
                nameLength = nameLength + bytes.Length;
            }
            // Stops before the character that would exceed the limit, so the returned byte count
            // always ends on a character boundary.
            if (nameLength > limitedLength)
            {
                break;
            }
            returnLength = returnLength + bytes.Length;
        }
        return returnLength;
    }

    void OnClickAutoBtn()
    {
        FsmBool boolVar = m_SelectFsm.FsmVariables.GetFsmBool("out");
        FsmInt int1Var = m_SelectFsm.FsmVariables.GetFsmInt("newbtn");
        // Acts only when the select FSM's "out" bool is true and its "newbtn" int is 1.
        if (boolVar.Value && int1Var.Value == 1)
        {
            if (ChatData.CurrentState == AutoSpeechState.Stop)
            {
                // From a stopped state the auto-speech settings are loaded from file and, if
                // usable, put in the paused state before the brush UI is updated.
                ChatData.ReadAutoSpeechFromFlie();
                if (ChatData.AutoSpeechAvailable)
                {
                    ChatData.PauseAutoSpeech();
                }
            }

            m_BrushCtrl.SetAutoUIState();
        }
    }

    void ResetBigWindowPanel()
    {
        // Restores the clip range and position saved in OnAwake; it does nothing when no panel is
        // assigned.
        if (m_bigWindowPanel != null)
        {
            m_bigWindowPanel.clipRange = m_Range;
            m_bigWindowPanel.transform.localPosition = m_Pos;
        }
    }
}

//General
using System;
using System.Collections.Generic;
using UnityEngine;

using PrideLor.Client.Network.Chat;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Data.Setting;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Common;

public class ChatData
{
    public const int m_AutoWordLimit = 35;

    //如果处在私聊, 保存Role Data
    public static ChatWndParam m_CurrentChatParam = null; //如果处在私聊, 保存Role Data

    /// <summary>
    /// Receives Private, Current, Global, World, System and DanceGroup messages after
    /// ParseChatContent sets their prefix. Like most of the lists, it is capped at 21 entries by
    /// LimitedChatLine.
    /// </summary>
    private static List<ChatInfo> m_ComplexList = new List<ChatInfo>();
    /// <summary>
    /// Current and System messages.
    /// </summary>
    private static List<ChatInfo> m_CurList = new List<ChatInfo>();
    private static List<ChatInfo> m_PrivateList = new List<ChatInfo>();
    /// <summary>
    /// Both horn lists receive Global and World messages. This one backs the big window, and the
    /// next backs the small window.
    /// </summary>
    private static List<ChatInfo> m_HornBWList = new List<ChatInfo>();
    private static List<ChatInfo> m_HornSWList = new List<ChatInfo>();
    /// <summary>
    /// The small window's mixed list: Private, Current, System and DanceGroup, with no horn
    /// channels.
    /// </summary>
    private static List<ChatInfo> m_AllSWList = new List<ChatInfo>();
    /// <summary>
    /// The admin and dance lists are never capped, so they grow until they are cleared.
    /// </summary>
    private static List<ChatInfo> m_AdminList = new List<ChatInfo>();
    private static List<ChatInfo> m_DanceList = new List<ChatInfo>();

    #region Auto Speech param
    private static AutoSpeechState m_AutoState = AutoSpeechState.Stop;
    private static uint m_MainPlayerRoleId = 0;
    private static string m_StrAutoSpeechContent = string.Empty;
    /// <summary>
    /// Sends still remaining. CompleteOneSpeech decrements it and pauses the session at zero.
    /// </summary>
    private static int m_AutoSpeechCount = 0;
    /// <summary>
    /// True means one send may go out. SendAutoInfo clears it after sending, so only one message is
    /// outstanding until CompleteOneSpeech sets it again.
    /// </summary>
    private static bool m_IsSendNextSpeech = false;
    /// <summary>
    /// A 1-based sequence number inserted into each auto message and saved as CumulateCount. Only
    /// StopAutoSpeech resets it.
    /// </summary>
    private static int m_CurrentNumber = 1;
    /// <summary>
    /// The send interval in seconds, including the 0.1 added by SetAutoSpeechInfo.
    /// </summary>
    private static float m_EveryTimeSpace = 0.0f;
    private static float m_AfterSendTime = 0.0f;
    /// <summary>
    /// The total seconds an auto-speech session may last before AccumlateAutoSpeech stops it.
    /// </summary>
    private static float m_AutoSpeechDoneSpace = 0.0f;
    /// <summary>
    /// Seconds already used. It becomes non-zero through ReadAutoSpeechFromFlie or
    /// AccumlateAutoSpeech and returns to zero on StopAutoSpeech.
    /// </summary>
    private static double m_AutoSpeechDoneTime = 0;
    #endregion

    /// <summary>
    /// World and Global share the big-window horn list. System returns a freshly filtered copy, so
    /// changing it leaves the stored messages alone. Any other channel, such as None, falls through
    /// to the combined list. Every other branch returns a live stored list.
    /// </summary>
    public static List<ChatInfo> GetChatsBigWindow(ChatChannel eChannel)
    {
        List<ChatInfo> liRet;

        if(eChannel == ChatChannel.World || eChannel == ChatChannel.Global)
        {  
            liRet = GetChatsHorn();
        }
        else if (eChannel == ChatChannel.Private)
        {   //个人
            liRet = GetChatsPrivate();
        }
        else if (eChannel == ChatChannel.System)
        {   //系统
            liRet = GetChatsChannel(ChatChannel.System);
        }
        else if (eChannel == ChatChannel.Current)
        {   //当前
            liRet = GetChatsCurrent();
        }
        else if (eChannel == ChatChannel.DanceGroup)
        {   //舞团公告板
            liRet = GetChatsDance();
        }
        else
        {
            liRet = GetChats();
        }

        return liRet;
    }

    #region Auto Speech properties
    public static AutoSpeechState CurrentState
    {
        get
        {
            return m_AutoState;
        }
    }

    public static string AutoSpeechContent
    {
        get
        {
            return m_StrAutoSpeechContent;
        }
    }

    public static int AutoSpeechCount
    {
        get
        {
            return m_AutoSpeechCount;
        }
    }

    public static bool SendNextSpeech
    {
        get
        {
            return m_IsSendNextSpeech;
        }
    }

	/// <summary>
	/// Get AutoSpeechDone space.
	/// </summary>
	public static float AutoSpeechDoneSpace
	{
		get
		{
			return m_AutoSpeechDoneSpace;
		}
	}
	
	public static bool AutoSpeechAvailable
	{
		get
		{
			return m_AutoSpeechDoneTime > 0;
		}
	}
    #endregion
    
    /// <summary>
    /// These getters return the stored lists themselves, not copies, so a caller that clears or
    /// edits one changes the chat history.
    /// </summary>
    public static List<ChatInfo> GetChatsHorn()
    {
        return m_HornBWList;
    }

    public static List<ChatInfo> GetChatsPrivate()
    {
        return m_PrivateList;
    }

    public static List<ChatInfo> GetChatsCurrent()
    {
        return m_CurList;
    }

    public static List<ChatInfo> GetChatsDance()
    {
        return m_DanceList;
    }

    public static List<ChatInfo> GetChats()
    {
        return m_ComplexList;
    }

    /// <summary>
    /// Scans only the combined list, so it finds at most the 21 newest matching messages. Entries
    /// whose byte channel matches are copied into a new list each call, and null entries are logged
    /// and skipped.
    /// </summary>
    public static List<ChatInfo> GetChatsChannel(ChatChannel eChannel)
    {
        List<ChatInfo> li = new List<ChatInfo>();

        int nCount = m_ComplexList.Count;
        for (int i = 0; i < nCount; ++i )
        {
            ChatInfo chatInfo = m_ComplexList[i];
            if (chatInfo != null)
            {
                byte nChannel = chatInfo.Channel;
                if (nChannel == (byte)eChannel)
                {
                    li.Add(chatInfo);
                }
            }
            else
            {
                Debug.LogError("ChatData GetChatsChannel failed.ChatInfo can not be null.");
            }
        }


        return li;
    }

    public static List<ChatInfo> GetSmallWindChats()
    {
        return m_AllSWList;
    }

    public static List<ChatInfo> GetSmallWindChatsHorn()
    {
        return m_HornSWList;
    }

    /// <summary>
    /// The oldest stored admin message, or null when none is stored.
    /// </summary>
    public static ChatInfo GetAdminChatFirst()
    {
        if (m_AdminList.Count > 0)
        {
            return m_AdminList[0];
        }

        return null;
    }

    /// <summary>
    /// Set Auto speech send space and auto speech OK space
    /// </summary>
    /// <param name="sendSpace">send space</param>
    /// <param name="doneSpace">OK space</param>
    public static void SetAutoSpeechInfo(float sendSpace, float doneSpace)
    {
        // For example, a sendSpace of 5 gives 5.1, so SendAutoSpeech sends once at least 5.1
        // seconds have accumulated.
        m_EveryTimeSpace = sendSpace + 0.1f;
        m_AutoSpeechDoneSpace = doneSpace;
    }

    /// <summary>
    /// Start a auto Speech.
    /// </summary>
    /// <param name="content">speek content</param>
    /// <param name="count">speek time counts</param>
    public static void StartAutoSpeech(string content, int count)
    {
        // This does not reset m_CurrentNumber or m_AutoSpeechDoneTime, so a restored or paused
        // session keeps numbering and timing from where it was.
        m_AutoState = AutoSpeechState.Speeching;
        m_IsSendNextSpeech = true;
        m_StrAutoSpeechContent = content;
        m_AutoSpeechCount = count;
        m_AfterSendTime = 0;
    }

    /// <summary>
    /// Pause auto speech
    /// </summary>
    public static void PauseAutoSpeech()
    {
        // Pause keeps the content, the remaining count and the number, so StartAutoSpeech can
        // resume from them.
        m_AutoState = AutoSpeechState.Pause;
        m_IsSendNextSpeech = false;
        m_AfterSendTime = 0;
    }

    /// <summary>
    /// Stop auto speech
    /// </summary>
    public static void StopAutoSpeech()
    {
        // Clears the session fully, which makes AutoSpeechAvailable false. The role id and the
        // done space survive.
        m_AutoState = AutoSpeechState.Stop;
        m_IsSendNextSpeech = false;
        m_StrAutoSpeechContent = string.Empty;
        m_AutoSpeechCount = 0;
        m_CurrentNumber = 1;
        m_AfterSendTime = 0;
        m_AutoSpeechDoneTime = 0;
    }

    public static void SaveAutoSpeech()
    {
        #region This code for auto write data to local file
        //同步到文件
        if (m_AutoState == AutoSpeechState.Speeching)
        {
            // Runs only while Speeching. The pause right after it makes a repeated save do
            // nothing.
            WriteAutoSpeech2File();
            PauseAutoSpeech();
        }
        #endregion
    }

    public static void ClearAutoSpeechData()
    {
        // The order matters. The save must come before StopAutoSpeech erases the content and
        // count, and before the role id is zeroed, because WriteAutoSpeech2File writes nothing
        // while the id is 0.
        SaveAutoSpeech();
        StopAutoSpeech();
        m_MainPlayerRoleId = 0;
        m_AutoSpeechDoneSpace = 0;
    }

    /// <summary>
    /// Send Auto speech
    /// </summary>
    /// <param name="elapsedTime"></param>
    public static void SendAutoSpeech(float elapsedTime)
    {
        // This method checks neither the state nor m_IsSendNextSpeech. With a 5.1 s interval and
        // calls of 2 s, the totals are 2, 4 and then 6, which triggers a send; the timer then
        // resets to 0 and the extra 0.9 s is dropped.
        m_AfterSendTime += elapsedTime;
        if (m_AfterSendTime >= m_EveryTimeSpace)
        {
            SendAutoInfo();
            m_AfterSendTime = 0.0f;
        }
    }

    /// <summary>
    /// Callback after send success.
    /// </summary>
    public static void CompleteOneSpeech()
    {
        // With one send left, the count drops from 1 to 0, so the progress is saved and the
        // session pauses. Otherwise the next send is allowed and the interval restarts.
        ++m_CurrentNumber;
        --m_AutoSpeechCount;
        if (m_AutoSpeechCount <= 0)
        {
            #region This code for auto send complete
            WriteAutoSpeech2File();
            #endregion

            PauseAutoSpeech();
        }
        else
        {
            m_IsSendNextSpeech = true;
            m_AfterSendTime = 0.0f;
        }
    }

    public static void WriteAutoSpeech2File()
    {
        // Writes only once ReadAutoSpeechFromFlie has recorded the main player's role id. HoldTime
        // is saved to the minute in a month/day/year pattern, which the reader parses back.
        if (m_MainPlayerRoleId != 0)
        {
            AutoChatSetting.RoleID = m_MainPlayerRoleId;
            AutoChatSetting.AutoContent = m_StrAutoSpeechContent;
            AutoChatSetting.AutoCount = m_AutoSpeechCount;
            AutoChatSetting.CumulateCount = m_CurrentNumber;
            AutoChatSetting.HoldTime = DateTime.Now.ToString("MM/dd/yyyy HH:mm");
        }
    }

    /// <summary>
    /// Writes fixed default values with RoleID 0, so the reader later finds no match for any player
    /// with a non-zero id and restores nothing.
    /// </summary>
    public static void WriteOriAutoSpeech2File()
    {
        if (m_MainPlayerRoleId == 0)
        {
            Debug.LogWarning("AutoSpeech WriteOriginalToFileAuto failed, mainPlayer role id can not be 0");
            return;
        }
        AutoChatSetting.RoleID = 0;
        AutoChatSetting.AutoContent = "aa";
        AutoChatSetting.AutoCount = 0;
        AutoChatSetting.CumulateCount = 1;
        AutoChatSetting.HoldTime = "01/01/2015 00:00";
    }

    public static void ReadAutoSpeechFromFlie()
    {
        NewPlayer player = NewPlayer.MainPlayer;
        if (player != null && player.RoleAttr != null)
        {
            // The role id is recorded even when the saved data belongs to another role, so later
            // writes go under the current player.
            m_MainPlayerRoleId = player.RoleAttr.RoleID;
            if (AutoChatSetting.RoleID == player.RoleAttr.RoleID)
            {
                try
                {
                    // Both times are cut to whole minutes and parsed with the current culture. A
                    // format mismatch throws, is caught below, and nothing is restored.
                    DateTime nowDateTime = DateTime.Parse(DateTime.Now.ToString("MM/dd/yyyy HH:mm"));
                    DateTime oriDateTime = DateTime.Parse(AutoChatSetting.HoldTime);
                    TimeSpan interval = nowDateTime.Subtract(oriDateTime).Duration();
                    // DoneSpace is in seconds, so it is divided by 60 to compare in minutes. With
                    // a space of 3600 s, data saved 20 minutes ago is restored with 1200 s already
                    // used; data saved 60 minutes ago is not restored.
                    if (interval.TotalMinutes < AutoSpeechDoneSpace / 60F)
                    {
                        m_AutoSpeechDoneTime = interval.TotalMinutes * 60;
                        m_StrAutoSpeechContent = AutoChatSetting.AutoContent;
                        m_AutoSpeechCount = AutoChatSetting.AutoCount;
                        m_CurrentNumber = AutoChatSetting.CumulateCount;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("AutoSpeech ReadAutoSpeechFromFlie failed." + e);
                }
            }
        }
    }

    /// <summary>
    /// Accumlate AutoSpeech time.
    /// </summary>
    public static void AccumlateAutoSpeech(float elapsedTime)
    {
        // When the done space is 0, the default or the value after ClearAutoSpeechData, the first
        // call stops the session at once.
        m_AutoSpeechDoneTime += elapsedTime;
        if (m_AutoSpeechDoneTime >= m_AutoSpeechDoneSpace)
        {
            StopAutoSpeech();
            Messenger.Broadcast("Chat_AutoSpeech_Accumlate", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Send auto info
    /// </summary>
    public static void SendAutoInfo()
    {
        // Without the item of this type in the main player's inventory, the remaining count is
        // zeroed, saved and paused, and no message is sent.
        if (!ItemExistChecking(32002))
        {
			m_AutoSpeechCount = 0;
            WriteAutoSpeech2File();
            PauseAutoSpeech();
            return;
        }

        // With empty content nothing is sent and m_IsSendNextSpeech stays true, so the next
        // interval tries again.
        if (!string.IsNullOrEmpty(m_StrAutoSpeechContent))
        {
            string strContent = SystemTips.GetTipsContent("AutoChat_Content",
				new string[]{ string.Empty, m_StrAutoSpeechContent, m_CurrentNumber.ToString() });
            GameMsg_C2S_Chat chatMsg = new GameMsg_C2S_Chat();
            chatMsg.SetInfo(ref chatMsg, m_MainPlayerRoleId, 0, 0, 4, 
				strContent, false, 1);
            chatMsg.m_bIsAutoSpeech = true;

            MainLogic.SendMsg(chatMsg);
            m_IsSendNextSpeech = false;
        }
    }
    //Item检测
    private static bool ItemExistChecking(uint itemID)
    {
        // Returns false when there is no main player or item container.
        bool exist = false;
        NewPlayer player = NewPlayer.MainPlayer;
        if (player != null && player.RoleItem != null)
        {
            CItemBase itemBase = player.RoleItem.GetItemByType(itemID);
            if (itemBase != null)
            {
                exist = true;
            }
        }

        return exist;
    }
    
    // 添加一个聊天信息
    public static void AddChat(GameMsg_S2C_Chat msg)
    {
        if (msg == null)
        {
            Debug.LogWarning("Null GameMsg_S2C_Chat has find");
            return;
        }

        // A blacklisted sender is dropped only on the Private and Current channels, and in that
        // case the message is stored nowhere.
        bool blackChat = IsBlackChatInfo(msg.m_nSenderRoleID, msg.m_nChannel);
        if(!blackChat)
        {
            // The same ChatInfo object is added to every matching list. The prefix that
            // AddComplexChat sets on it therefore shows in all of them, including lists that were
            // filled before that call.
            ChatInfo info = new ChatInfo();
            info.Channel = msg.m_nChannel;
            info.SendRoleId = msg.m_nSenderRoleID;
            info.SendRoleName = msg.m_strSenderName;
            info.RecRoleId = msg.m_nRecivRoleID;
            info.RecRoleName = msg.m_strRecivRoleName;
            info.Txt = msg.m_strText;
            info.TxtColor = msg.m_nColor;
            info.ClickSex = msg.m_nClickSex;
            info.ExtraType = msg.m_nExtraType;
            info.m_bIsVIP = msg.m_bIsVIP;
            info.m_nVIPLevel = msg.m_nVIPLevel;
            info.m_nIsVoice = msg.m_bIsVoice;
            info.HornType = msg.m_nHornType;
            AddCurChat(info);
            AddComplexChat(info);
            AddHornSWChat(info);
            AddHornBWChat(info);
            AddPrivateChat(info);
            AddAllSWChat(info);
            AddAdminChat(info);
            AddDanceChat(info);
            
            // ExtraType 0 marks an incoming private message, while ExtraType 1 marks a notice. A
            // message-box entry that opens the chat is posted only when the id is non-zero and the
            // display name is not empty.
            if(msg.m_nChannel == (byte)ChatChannel.Private && msg.m_nExtraType == 0)  // 私聊消息，表示有人找你聊天
            {
                uint roleid = msg.m_nSenderRoleID;
                string rolename = FriendData.GetFriendDisplayName(roleid, msg.m_strSenderName);
                if (roleid != 0 && !string.IsNullOrEmpty(rolename))
                {
                    ChatWndParam chatparam = new ChatWndParam();
                    chatparam.m_RoleId = roleid;
                    chatparam.m_Name = rolename;
                    chatparam.m_Channel = (ChatChannel)msg.m_nChannel;
                    MsgBoxData.AddMsg(MsgBoxInfoType.Function, UIFlag.UI_Chat, 
                                        chatparam, rolename);
                }
            }
        }
    }

    public static bool IsBlackChatInfo(uint SenderRoleId, byte channel)
    {
        bool blackUser = FriendData.IsInBlackList(SenderRoleId);
        return blackUser && (channel == (byte)ChatChannel.Private || channel == (byte)ChatChannel.Current);
    }

    static void AddCurChat(ChatInfo info)
    {
        byte nChannel = info.Channel;
        switch (nChannel)
        {
            case (byte)ChatChannel.Current:                     // 战场消息
                m_CurList.Add(info);
                LimitedChatLine(m_CurList);
                break;
            case (byte)ChatChannel.System:                    // 系统消息
                m_CurList.Add(info);
                LimitedChatLine(m_CurList);
                break;
            default:
                break;
        }
    }

    static void AddHornSWChat(ChatInfo info)
    {
        byte nChannel = info.Channel;
        switch (nChannel)
        {
            case (byte)ChatChannel.Global:
                m_HornSWList.Add(info);
                LimitedChatLine(m_HornSWList);
                break;
            case (byte)ChatChannel.World:
                m_HornSWList.Add(info);
                LimitedChatLine(m_HornSWList);
                break;
            default:
                break;
        }
    }

    static void AddHornBWChat(ChatInfo info)
    {
        byte nChannel = info.Channel;
        switch (nChannel)
        {
            case (byte)ChatChannel.Global:
                m_HornBWList.Add(info);
                LimitedChatLine(m_HornBWList);
                break;
            case (byte)ChatChannel.World:
                m_HornBWList.Add(info);
                LimitedChatLine(m_HornBWList);
                break;
            default:
                break;
        }
    }

    static void AddComplexChat(ChatInfo info)
    {
        byte nChannel = info.Channel;
        // Only this path formats the prefix, so Admin messages and any other channels keep an
        // unset PrefixTxt.
        if (nChannel == (byte)ChatChannel.Private || 
            nChannel == (byte)ChatChannel.Current || 
            nChannel == (byte)ChatChannel.Global || 
            nChannel == (byte)ChatChannel.World || 
            nChannel == (byte)ChatChannel.System ||
            nChannel == (byte)ChatChannel.DanceGroup)
        {
            ParseChatContent(ref info);
            m_ComplexList.Add(info);
            LimitedChatLine(m_ComplexList);
        }
    }

    static void AddPrivateChat(ChatInfo info)
    {
        byte nChannel = info.Channel;
        switch (nChannel)
        {
            case (byte)ChatChannel.Private:
                m_PrivateList.Add(info);
                LimitedChatLine(m_PrivateList);
                break;
            default:
                break;
        }
    }

    static void AddAllSWChat(ChatInfo info)
    {
        byte nChannel = info.Channel;
        if (nChannel == (byte)ChatChannel.Private ||
            nChannel == (byte)ChatChannel.Current ||
            nChannel == (byte)ChatChannel.System ||
            nChannel == (byte)ChatChannel.DanceGroup)
        {
            m_AllSWList.Add(info);
            LimitedChatLine(m_AllSWList);
        }
    }
    
    static void AddAdminChat(ChatInfo info)
    {
        byte nChannel = info.Channel;
        switch (nChannel)
        {
            case (byte)ChatChannel.Admin: //管理员
                m_AdminList.Add(info);
                break;
            default:
                break;
        }
    }

    static void AddDanceChat(ChatInfo info)
    {
        byte nChannel = info.Channel;
        switch (nChannel)
        {
            case (byte)ChatChannel.DanceGroup:
                m_DanceList.Add(info);
                break;
            default:
                break;
        }
    }
	
    /// <summary>
    /// Builds PrefixTxt as a bracketed channel and/or name followed by the colon tip. For a VIP,
    /// AddShowVIPTxt receives the plain name, and the prefix name gets '&amp;', then 12345 plus the
    /// VIP level, then '&amp;' appended. At level 3, the name X becomes X&amp;12348&amp;. A null
    /// info returns before anything is set.
    /// </summary>
    static void ParseChatContent(ref ChatInfo info)
	{
		string strColorTxt = string.Empty;
        string strChannelName = string.Empty;
        string strPlayerNameVIP = string.Empty;
        if (info == null)
        {
            return;
        }
        string strName = FriendData.GetFriendDisplayName(info.SendRoleId, info.SendRoleName);
		switch (info.Channel)
		{
            case (byte)ChatChannel.Global:
                {
                    if (info.m_bIsVIP)
                    {
                        info.AddShowVIPTxt("[" + strName);
                        strPlayerNameVIP = strName;
                        strName = strPlayerNameVIP + '&' + (12345 + info.m_nVIPLevel).ToString() + '&';
                    }
                    strColorTxt = "[" + strName + "]" + SystemTips.GetTipsContent("All_Colon");
                }
                break;
            case (byte)ChatChannel.World:
                {
                    if (info.m_bIsVIP)
                    {
                        info.AddShowVIPTxt("[" + strName);
                        strPlayerNameVIP = strName;
                        strName = strPlayerNameVIP + '&' + (12345 + info.m_nVIPLevel).ToString() + '&';
                    }
                    strColorTxt = "[" + strName + "]" + SystemTips.GetTipsContent("All_Colon");
                }
                break;
            case (byte)ChatChannel.Private:
                {
                    // In a notice the sender slot shows the private-chat label, and the receiver's
                    // name carries the VIP marking instead of the sender's.
                    if (info.ExtraType == 1)
                    {   //私聊通知
                        string strNameReceiver = FriendData.GetFriendDisplayName(info.RecRoleId, info.RecRoleName);
                        strName = SystemTips.GetTipsContent("Chat_SiLiao");
                        if (info.m_bIsVIP)
                        {
                            info.AddShowVIPTxt("[" + strName + "]" + SystemTips.GetTipsContent("Chat_SiLiao3_1",
                                new string[]{ string.Empty, strNameReceiver }));
                            strPlayerNameVIP = strNameReceiver;
                            strNameReceiver = strPlayerNameVIP + '&' + (12345 + info.m_nVIPLevel).ToString() + '&';
                        }
                        strColorTxt = "[" + strName + "]" + SystemTips.GetTipsContent("Chat_SiLiao3",
                            new string[]{ string.Empty, strNameReceiver }) + SystemTips.GetTipsContent("All_Colon");
                    }
                    else
                    {   //私聊
                        strChannelName = SystemTips.GetTipsContent("Chat_SiLiao");
                        if (info.m_bIsVIP)
                        {
                            info.AddShowVIPTxt("[" + strChannelName + "]" + strName);
                            strPlayerNameVIP = strName;
                            strName = strPlayerNameVIP + '&' + (12345 + info.m_nVIPLevel).ToString() + '&';
                        }
                        strColorTxt = "[" + strChannelName + "]" + strName + SystemTips.GetTipsContent("Chat_SiLiao2")
                            + SystemTips.GetTipsContent("All_Colon");
                    }
                }
                break;
            case (byte)ChatChannel.Current:
                {   //当前
                    strChannelName = SystemTips.GetTipsContent("Chat_DangQian");
                    if (info.m_bIsVIP)
                    {
                        info.AddShowVIPTxt("[" + strChannelName + "]" + strName);
                        strPlayerNameVIP = strName;
                        strName = strPlayerNameVIP + '&' + (12345 + info.m_nVIPLevel).ToString() + '&';
                    }
                    strColorTxt = "[" + strChannelName + "]" + strName + SystemTips.GetTipsContent("All_Colon");
                }
                break;
            case (byte)ChatChannel.System:
                {   //系统
                    // System messages never receive VIP marking.
                    strName = SystemTips.GetTipsContent("Chat_System");
                    strColorTxt = "[" + strName + "]" + SystemTips.GetTipsContent("All_Colon");
                }
                break;
            case (byte)ChatChannel.DanceGroup:
                {
                    // Announcements get a fixed label and skip VIP marking.
                    if (info.ExtraType == 1)
                    {
                        strName = SystemTips.GetTipsContent("Chat_DanceAnnouncement");
                        strColorTxt = "[" + strName + "]" + SystemTips.GetTipsContent("All_Colon");
                    }
                    else
                    {   //普通舞团聊天
                        strChannelName = SystemTips.GetTipsContent("Chat_Dance");
                        if (info.m_bIsVIP)
                        {
                            info.AddShowVIPTxt("[" + strChannelName + "]" + strName);
                            strPlayerNameVIP = strName;
                            strName = strPlayerNameVIP + '&' + (12345 + info.m_nVIPLevel).ToString() + '&';
                        }
                        strColorTxt = "[" + strChannelName + "]" + strName + SystemTips.GetTipsContent("All_Colon");
                    }
                }
                break;
            default:
                strColorTxt = string.Empty;
                break;
        }

        info.PrefixTxt = strColorTxt;
	}

    //限制聊天栏聊天行数
    static void LimitedChatLine(List<ChatInfo> dic)
    {
        // Removes a single oldest entry once the count passes 21. Because it runs after every
        // single add, the lists stay at 21: the 22nd add brings the count to 22, and this drops
        // index 0.
        if (dic.Count <= 21)
        {
            return;
        }

        dic.RemoveAt(0);
    }

    public static void ClearChatCache()
    {
        // The admin list is not cleared here. Clearing the auto-speech data saves and stops the
        // session and forgets the role id.
        m_ComplexList.Clear();
        m_CurList.Clear();
        m_PrivateList.Clear();
        m_HornBWList.Clear();
        m_HornSWList.Clear();
        m_AllSWList.Clear();
        m_DanceList.Clear();
        m_CurrentChatParam = null;
        ClearAutoSpeechData();
    }

    public static void ClearAdminCache()
    {
        m_AdminList.Clear();
    }

    public static void ClearChatCache(ChatChannel channel)
    {
        // For System this clears only a filtered copy, so those messages remain in the combined
        // and current lists. Every other channel clears a stored list.
        List<ChatInfo> listSel = GetChatsBigWindow(channel);
        listSel.Clear();
        
        if (channel == ChatChannel.World || channel == ChatChannel.Global)
        {
            List<ChatInfo> listSweel = GetSmallWindChatsHorn();
            listSweel.Clear();
        } 
        else if (channel == ChatChannel.None)
        {
            List<ChatInfo> listSweel = GetSmallWindChatsHorn();
            listSweel.Clear();
            List<ChatInfo> allSweel = GetSmallWindChats();
            allSweel.Clear();
        }
    }

    public static void RemoveAdminChat(int index)
    {
        // Index 0 removes the message that GetAdminChatFirst returns. Out-of-range indexes are
        // logged and nothing is removed.
        if (m_AdminList.Count > index && index >= 0)
        {
            m_AdminList.RemoveAt(index);
        }
        else
        {
            Debug.LogWarning("Can not remove admin type chat,index=" + index);
        }
    }
}

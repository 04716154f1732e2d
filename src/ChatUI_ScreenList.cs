/*
 * Renders chat messages as a pooled stack of content rows for one of three panel styles. Each
 * public refresh call passes the messages and a layout (spacing, wrap width, font scale) to
 * RefreshList, which caps the list at the 20 newest, returns all rows to the unused pool, then
 * claims a row per message, preferring one already showing that message. For a row that must be
 * rebuilt, ParseText wraps the text into lines and records where emotes, the VIP badge and the
 * voice bar fall; AddText, AddMotion, AddVIP, AddVoice and, for World messages, SetHornEffect draw
 * them there. HandleUsedItems then stacks rows newest to oldest and HandleUnusedItems hides the
 * leftovers.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Chat;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.Friend;
using System.Text;
using System;
using PrideLor.Client.Data.GeneEffect;
using System.Text.RegularExpressions;

public class ChatUI_ScreenList : MonoBehaviour
{
    /// <summary>
    /// 包含三种列表，大窗口，小窗口，大喇叭
    /// </summary>
    enum ChatPanelType
    {
        BigWindow,
        HornWindow,
        SmallWindow,
    }

    [SerializeField]
    GameObject chatItemPrefab;
    [SerializeField]
    FriendUI_OptionList friendOptionList;
    [SerializeField]
    ChatPanelType chatPanelType;
    [SerializeField]
    ChatType m_ChatType;

    /// <summary>
    /// Rows claimed in the current refresh, in message order; m_UnusedList holds hidden rows ready
    /// for reuse. Awake fills the unused list with 20 rows, matching the cap RefreshList applies.
    /// </summary>
    List<ChatUI_ContentItem> m_UsedList = new List<ChatUI_ContentItem>();
    List<ChatUI_ContentItem> m_UnusedList = new List<ChatUI_ContentItem>();

    [SerializeField]
    UIPanel m_Panel;
    /// <summary>
    /// 剧情对话框里Item不需要碰撞，不然点击无法穿透
    /// </summary>
    [SerializeField]
    bool m_NeedItemCollider = true;
    /// <summary>
    /// 记录每一个Item的实际长度
    /// </summary>
    float m_ContentLength = 0;

    /// <summary>
    /// Shared by every instance; null until the first RefreshList, which fills it and loads the
    /// atlases. ParseText and AddMotion turn only IDs in this list into emote sprites.
    /// </summary>
    static List<short> m_MotionIDList;

    void Awake()
    {
        for (int i = 0; i < 20; i++)
        {
            GameObject chatListItem = NGUITools.AddChild(this.gameObject, chatItemPrefab);
            var con = chatListItem.GetComponent<ChatUI_ContentItem>();
            m_UnusedList.Add(con);
            con.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新大窗口
    /// </summary>
    public void RefreshBigWindowList(ChatChannel channelID)
    {
        if (chatItemPrefab == null)
        {
            Debug.LogError("ChatPanelType or chatPrefab can not be null!");
            return;
        }

        // Big window layout: rows anchored at y 0, 3 units apart, lines wrap at 650 and the font
        // scale is 24.
        RefreshList(ChatData.GetChatsBigWindow(channelID),
            0f, 3f, 
            650f, 24);
    }

    /// <summary>
    /// 刷新喇叭
    /// </summary>
    public void RefreshHornWindowList()
    {
        if (chatItemPrefab == null)
        {
            Debug.LogError("ChatPanelType or chatPrefab can not be null!");
            return;
        }

        // Horn layout uses the wider spacing of 8 with the small window's width of 320 and scale
        // of 18.
        RefreshList(ChatData.GetSmallWindChatsHorn(),
            0f, 8f,
            320f, 18);
    }

    /// <summary>
    /// 刷新小窗口
    /// </summary>
    public void RefreshSmallWindowList()
    {
        if (chatItemPrefab == null)
        {
            Debug.LogError("ChatPanelType or chatPrefab can not be null!");
            return;
        }

        RefreshList(ChatData.GetSmallWindChats(), 
            0f, 3f, 
            320f, 18);
    }

    /// <summary>
    /// startPosY anchors the newest row, spacing is the gap between rows, screenWidth is the wrap
    /// width, and fontScale is both the label scale and the line height.
    /// </summary>
    void RefreshList(List<ChatInfo> list, float startPosY, float spacing, float screenWidth, int fontScale)
    {
        if (m_MotionIDList == null)
        {
            m_MotionIDList = StaticData.ChatMotionMgr.GetMotionIDs();
            // The emotes' atlases are loaded with their list, at once, for AddMotion to draw them.
            foreach (short motionID in m_MotionIDList)
            {
                System.Collections.IEnumerator itor = UIAtlasLoader.LoadUIAtlasAsync(StaticData.ChatMotionMgr.GetMotionByID(motionID).AtlasName);
                while (itor.MoveNext())
                {
                }
            }
        }

        // Drops the oldest messages from the front of the list it was given, changing that list in
        // place, until 20 remain.
        while (list.Count > 20)
        {
            list.RemoveAt(0);
        }

        // All rows go back to the unused pool first, so GetOneItem can hand back the row that
        // already shows a given message.
        ResetAllItems();
        for (int i = 0, imax = list.Count; i < imax; i++)
        {
            ChatInfo info = list[i];

            if (info != null)
            {
                ChatUI_ContentItem item = GetOneItem(info);
                // A row still holding this very ChatInfo object keeps its built content and skips
                // parsing; any other row is rebuilt. Either way it has joined m_UsedList and will
                // be repositioned.
                if (item.CurChatInfo == null || !object.ReferenceEquals(item.CurChatInfo, info))
                {
                    string chatContent = info.ShowTxt;
                    float width = screenWidth;
                    // Global and World messages wrap narrower by ChatParam.BigHornScale.x; the
                    // collider below still uses the full screenWidth.
                    if (info.Channel == (short)ChatChannel.Global || info.Channel == (short)ChatChannel.World)
                    {
                        width = width - ChatParam.BigHornScale.x;
                    }

                    List<string>[] list2 = ParseText(chatContent, width, fontScale, info);
                    //存放纯文本的List
                    List<string> lineContents = list2[0];

                    item.InitData(info, lineContents, fontScale);

                    if (chatPanelType == ChatPanelType.BigWindow)
                    {
                        item.m_FriendOptionList = friendOptionList;
                    }

                    AddText(item.ContentLabel, lineContents, info, fontScale);

                    //点击文本框，弹出色貌版
                    if (m_NeedItemCollider)
                    {
                        BoxCollider boxCollider = item.gameObject.GetComponent<BoxCollider>();
                        if (boxCollider != null)
                        {
                            // The box spans x 0..screenWidth, and its height is the text height
                            // plus half the spacing, e.g. 2 lines at scale 24 with spacing 3 give
                            // 49.5.
                            boxCollider.center = new Vector3(screenWidth / 2f, 0, -4);
                            boxCollider.size = new Vector3(screenWidth, lineContents.Count * fontScale + spacing / 2f, 0);
                        }
                        else
                        {
                            NGUITools.AddWidgetCollider(item.gameObject);
                        }
                    }

                    // ParseText returns its four lists in fixed order: plain lines, emotes, VIP
                    // marks, voice marks.
                    List<string> listMotion = list2[1];

                    AddMotion(item, lineContents, listMotion, fontScale);

                    List<string> listVIP = list2[2];
                    AddVIP(item, lineContents, listVIP, fontScale);

                    // Only World messages can get a horn background, chosen by HornType; with none
                    // configured the three horn sprites are hidden.
                    if (info.Channel == (int)ChatChannel.World)
                    {
                        ChatHornInfo chatHornInfo = StaticData.EffectInfoMgr.GetChatHornInfoByType(info.HornType);
                        if (chatHornInfo != null && !string.IsNullOrEmpty(chatHornInfo.m_HornContentEffect))
                        {
                            SetHornEffect(item, chatHornInfo.m_HornContentEffect, m_ContentLength, fontScale, lineContents.Count);
                        }
                        else
                        {
                            item.HornContentSprite.gameObject.SetActive(false);
                            item.HornContent_TL.gameObject.SetActive(false);
                            item.HornContent_BR.gameObject.SetActive(false);
                        }

                    }
                    else
                    {
                        item.HornContentSprite.gameObject.SetActive(false);
                        item.HornContent_TL.gameObject.SetActive(false);
                        item.HornContent_BR.gameObject.SetActive(false);
                    }

                    List<string> listVoice = list2[3];
                    AddVoice(item, lineContents, listVoice, fontScale, m_NeedItemCollider);
                }
            }
            else
            {
                Debug.LogError("ChatUI_ScreenList RefreshList failed.ChatInfo can not be null.");
            }
        }

        // Positioning waits until every row is claimed, because HandleUsedItems walks m_UsedList
        // from its end.
        HandleUsedItems(startPosY, spacing, fontScale);

        HandleUnusedItems();

    }


    void AddMotion(ChatUI_ContentItem item, List<string> lineContents, List<string> motions, float fontScale)
    {
        item.DisableAll();

        for (int i = 0, imax = motions.Count; i < imax; i++)
        {
            // Each entry is id|line|x as built by ParseText, x being the scaled width already on
            // that line before the emote.
            string[] strs = motions[i].Split('|');

            string id = strs[0];
            int lineid = string.IsNullOrEmpty(strs[1]) ? 0 : int.Parse(strs[1]);
            float posX = string.IsNullOrEmpty(strs[2]) ? 0 : float.Parse(strs[2]);

            short motionID = 0;
            bool isSucc = short.TryParse(id, out motionID);
            // IDs outside m_MotionIDList, which ParseText still records, are logged and skipped
            // here.
            if (isSucc && m_MotionIDList.Contains(motionID))
            {
                CChatMotionInfo chatMotionInfo = StaticData.ChatMotionMgr.GetMotionByID(motionID);

                if (chatMotionInfo == null)
                {
                    Debug.LogError("motionInfo can not be null");
                    continue;
                }

                UIAtlas atlas = UIAtlasLoader.GetUIAtlas(chatMotionInfo.AtlasName);
                if (atlas != null)
                {
                    //生产sprite
                    UISprite sprite = null;
                    // Sprites the row already owns are reused from m_OccupyCount upward; only when
                    // they run out is a new one added to the row and to its list.
                    if (item.m_ItemSprites.Count > 0 && item.m_OccupyCount < item.m_ItemSprites.Count)
                    {
                        sprite = item.m_ItemSprites[item.m_OccupyCount++];
                        sprite.atlas = atlas;
                        sprite.spriteName = chatMotionInfo.SpriteName;
                        sprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        sprite = NGUITools.AddSprite(item.gameObject, atlas, chatMotionInfo.SpriteName);

                        item.m_ItemSprites.Add(sprite);
                        item.m_OccupyCount++;
                    }

                    sprite.transform.localPosition = new Vector3(posX + fontScale / 2f + item.ContentLabel.transform.localPosition.x, (lineContents.Count - 1) * fontScale / 2f - lineid * fontScale, -3);
                    sprite.transform.localScale = new Vector3(fontScale, fontScale, 1);
                    sprite.pivot = UIWidget.Pivot.Center;
                }
                else
                {
                    Debug.LogError("Atlas: " + chatMotionInfo.AtlasName + " not exist");
                }
            }
            else
            {
                Debug.LogError("Can not find motion id," + id);
            }
        }

    }

    /// <summary>
    /// The label shows exactly the lines ParseText produced, joined by newlines, so wrapping is
    /// decided there and not by the label.
    /// </summary>
    void AddText(UILabel label, List<string> lineContents, ChatInfo info, float fontScale)
    {
        label.font = GlobalValue.s_UIFont;

        label.transform.localScale = new Vector3(fontScale, fontScale, 1);

        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < lineContents.Count; i++)
        {
            if (i == 0)
            {
                sb.Append(lineContents[i]);
            }
            else
            {
                sb.Append("\n" + lineContents[i]);
            }
        }

        label.text = sb.ToString();
    }

    /// <summary>
    /// 解析动态表情
    /// </summary>
    List<string>[] ParseText(string chatContent, float screenWidth, float fontScale, ChatInfo info)
    {
        // Walks the text one token at a time: a plain character, a #id# emote, an &n& VIP mark or
        // an @code@ voice mark. Each token gets a width; marker tokens are put into the line as
        // filler text of that width, leaving a gap where a sprite is drawn later, and the gap's
        // line and x offset are recorded.
        string voiceSecond = string.Empty;
        string voiceUrl = string.Empty;

        if (info.m_nIsVoice)
        {
            // For voice messages the URL and seconds are pulled out; the text is cut just before
            // the URL, keeping the @12345@ marker for the loop below, and the seconds are appended
            // as e.g. " 7''". With no match the URL is empty, IndexOf returns 0 and nothing is
            // cut.
            Regex regex = new Regex(@"@12345@(?<url>.+)&voiceSecond=(?<sec>.+)");
            Match match = regex.Match(chatContent);
            string url = match.Groups["url"].Value;
            voiceSecond = match.Groups["sec"].Value;

            voiceUrl = url;

            int index = chatContent.IndexOf(url);

            if (index != -1 && index != 0)
            {
                chatContent = chatContent.Substring(0, index);
            }

            chatContent = chatContent + " " + voiceSecond + "''";
        }

        List<string> lineContents = new List<string>();
        List<string> listMotion = new List<string>();
        List<string> listVIP = new List<string>();
        List<string> listVoice = new List<string>();

        string lineContent = string.Empty;
        //一行的长度
        float lineLength = 0;
        //当前行数
        int curLineNum = 0;
        int index2 = 0;
        string chatContentTxt = string.Empty;

        m_ContentLength = 0;

        while (index2 < chatContent.Length)
        {
            float width = 0;

            bool isMotion = false;
            short motionID = 0;

            bool isVip = false;
            ushort vipLv = 0;

            int startIndex = index2;

            bool isVoice = false;
            ushort strCode = 0;

            string str = chatContent[index2].ToString();

            string chatTxtCur = chatContent[index2].ToString();
            // 如果说是一个特殊字符，读到最后再一起输出富文本

            //取#1...#表情
            if (chatTxtCur == '#'.ToString() && index2 + 1 < chatContent.Length)
            {
                int endIndex1 = chatContent.IndexOf('#', index2 + 1);
                if (endIndex1 != -1)
                {
                    string idTxt = chatContent.Substring(index2 + 1, endIndex1 - index2 - 1);
                    isMotion = short.TryParse(idTxt, out motionID);

                    chatTxtCur = chatContent.Substring(index2, endIndex1 - index2 + 1);
                }
            }
            //取&名称&&VIP等级
            else if (chatTxtCur == '&'.ToString() && index2 + 1 < chatContent.Length)
            {
                // Whether a VIP mark counts is decided by the ChatInfo from the raw text read so
                // far.
                bool needShowVIP = info.NeedShowVIP(chatContentTxt);
                if (needShowVIP)
                {
                    int endIndex = chatContent.IndexOf('&', index2 + 1);
                    //非完全
                    if (endIndex != -1)
                    {
                        string vipLvTxt = chatContent.Substring(index2 + 1, endIndex - index2 - 1);
                        isVip = ushort.TryParse(vipLvTxt, out vipLv);
                        if (isVip)
                        {
                            // The parsed number is offset by 12345 and must then fall in
                            // 1..VIPMaxLevel; otherwise the & is handled as an ordinary character.
                            vipLv -= 12345;
                            chatTxtCur = chatContent.Substring(index2, endIndex - index2 + 1);

                            if (vipLv <= 0 || vipLv > VIPData.Instance.VIPMaxLevel)
                            {
                                isVip = false;
                            }
                        }
                    }
                }
            }
            else if (chatTxtCur == '@'.ToString() && index2 + 1 < chatContent.Length && voiceSecond != string.Empty && info.m_nIsVoice)
            {
                //12345为了区分玩家输入的语言
                int endIndex = chatContent.IndexOf('@', index2 + 1);
                if (endIndex != -1)
                {
                    string strCodeTxt = chatContent.Substring(index2 + 1, endIndex - index2 - 1);
                    isVoice = ushort.TryParse(strCodeTxt, out strCode);
                    chatTxtCur = chatContent.Substring(index2, endIndex - index2 + 1);
                }
            }

            
            // Matched tokens advance past their whole text; any other token advances one character
            // and is measured as text.
            if (isMotion && m_MotionIDList.Contains(motionID))
            {
                width = ChatParam.MotionStrWidth * fontScale;
                str = ChatParam.MotionStr;
                index2 += chatTxtCur.Length;
            }
            else if (isVip)
            {
                // The slot is sized from 68, the same base width AddVIP gives the badge; the
                // resulting width is then scaled by fontScale.
                ChatParam.CalcNeedFillString(68f, ref str, ref width);
                width *= fontScale;
                index2 += chatTxtCur.Length;
            }
            else if(isVoice && strCode == 12345)
            {
                int second = 0;
                int.TryParse(voiceSecond, out second);

                float size = GetVoiceBgWidth(second);
                ChatParam.CalcNeedFillString(size, ref str, ref width);
                width *= fontScale;
                index2 += chatTxtCur.Length;
            }
            else
            {
                width = GlobalValue.s_UIFont.CalculatePrintedSize(chatContent[index2].ToString(), false, UIFont.SymbolStyle.Uncolored).x * fontScale;
                index2++;
            }

            // Wrap rule: if the token does not fit in what remains of the line, the line is closed
            // and the token starts the next one, so tokens are never split. E.g. width 320 with
            // 310 used and a 24-wide character: 10 < 24, so the character opens the next line at x
            // 0.
            float leftWidth = screenWidth - lineLength;
            if (leftWidth < width)
            {
                lineContents.Add(lineContent);
                lineContent = string.Empty;
                // Set as each line closes, so after the final check below it holds the last closed
                // line's length, or the final line's if that is longer.
                m_ContentLength = lineLength;
                lineLength = 0;
                curLineNum++;
            }

            if (isMotion)
            {
                // The recorded x is lineLength before this token is added, i.e. the slot's left
                // edge.
                string motionStr = motionID + "|" + curLineNum + "|" + lineLength;
                listMotion.Add(motionStr);
            }
            else if (isVip)
            {
                string vipStr = vipLv + "|" + curLineNum + "|" + lineLength;
                listVIP.Add(vipStr);
            }
            else if(isVoice)
            {
                string voiceStr = strCode + "|" + curLineNum + "|" + lineLength + "|" + voiceSecond+ "|" + voiceUrl;
                listVoice.Add(voiceStr);
            }

            lineContent += str;

            lineLength += width;

            // Accumulates the raw text consumed so far, markers included, for NeedShowVIP.
            chatContentTxt += chatContent.Substring(startIndex, index2 - startIndex);
        }

        if (lineLength > m_ContentLength)
        {
            m_ContentLength = lineLength;
        }

        // A trailing partial line is kept; empty input yields no lines at all.
        if (!string.IsNullOrEmpty(lineContent))
        {
            lineContents.Add(lineContent);
        }

        return new List<string>[]{lineContents,listMotion,listVIP,listVoice};
    }

    void ResetAllItems()
    {
        // Popping from the end and inserting at 0 keeps the order: used [A,B,C] with unused [D]
        // becomes unused [A,B,C,D].
        while (m_UsedList.Count > 0)
        {
            ChatUI_ContentItem item = m_UsedList[m_UsedList.Count - 1];
            m_UsedList.RemoveAt(m_UsedList.Count - 1);
            m_UnusedList.Insert(0, item);
        }
    }

    ChatUI_ContentItem GetOneItem(ChatInfo info)
    {
        ChatUI_ContentItem item = null;

        if (m_UnusedList.Count > 0)
        {
            //优先选跟当前info一样的的item
            for (int i = 0, imax = m_UnusedList.Count; i < imax; i++)
            {
                ChatUI_ContentItem temp = m_UnusedList[i];
                if (temp != null)
                {
                    // A row holding an equal ChatInfo is preferred; otherwise the first unused row
                    // is taken.
                    if (info.Equals(temp.CurChatInfo))
                    {
                        item = temp;
                        break;
                    }
                }
                else
                {
                    Debug.LogError("ChatUI_ScreenList GetOneItem failed.ChatUI_ContentItem can not be null.");
                }
            }

            if (item == null)
            {
                item = m_UnusedList[0];
            }

            m_UnusedList.Remove(item);
            m_UsedList.Add(item);
            item.gameObject.SetActive(true);
        }
        else
        {
            // With the pool empty a new row is instantiated; it stays in the pool from then on.
            GameObject chatListItem = NGUITools.AddChild(this.gameObject, chatItemPrefab);

            item = chatListItem.GetComponent<ChatUI_ContentItem>();

            m_UsedList.Add(item);
        }

        return item;
    }

    /// <summary>
    /// 关闭和开启面板时刷新显示区域，使其特效进行裁剪
    /// </summary>
    public void RefreshPanelShowArea()
    {
        if (m_Panel != null)
        {
            // Moves the panel to z -1 and reapplies the clip area to each visible row's particles.
            m_Panel.transform.localPosition = new Vector3(0, 0, -1);

            for (int i = 0; i < m_UsedList.Count; i++)
            {
                ChatUI_ContentItem item = m_UsedList[i];
                item.SetParticleShowArea(m_Panel);
            }
        }
    }

    void HandleUsedItems(float startPosY, float spacing, int fontScale)
    {
        float lastPosY = 0;
        float lastLineCount = 0;

        // Walks from the newest (last) row backward. The newest sits half its height beyond
        // startPosY; each older row sits half its own height plus half the newer row's height plus
        // spacing beyond that one. E.g. scale 24, spacing 3: a 3-line newest row at 36, then a
        // 2-line row at (2+3)*24/2 + 3 + 36 = 99.
        for (int i = m_UsedList.Count - 1; i >= 0; i--)
        {
            ChatUI_ContentItem item = m_UsedList[i];

            float curPosY = 0;

            //最后一句
            if (i == m_UsedList.Count - 1)
            {
                curPosY = startPosY + item.m_LineContents.Count * fontScale / 2;
            }
            else
            {
                //下一个item.Height/2+spacing+当前item.Height/2
                curPosY = (item.m_LineContents.Count + lastLineCount) * fontScale / 2 + spacing + lastPosY;
            }

            // Up stacks older rows upward and Down mirrors them below; any other value leaves
            // positions untouched.
            if (m_ChatType == ChatType.Up)
            {
                item.transform.localPosition = Vector3.up * curPosY;
            }
            else if (m_ChatType == ChatType.Down)
            {
                item.transform.localPosition = -Vector3.up * curPosY;
            }

            lastPosY = curPosY;
            lastLineCount = item.m_LineContents.Count;

            if (m_Panel != null)
            {
                item.SetParticleShowArea(m_Panel);
            }
        }
    }

    void HandleUnusedItems()
    {
        for (int i = 0, imax = m_UnusedList.Count; i < imax; i++)
        {
            ChatUI_ContentItem item = m_UnusedList[i];
            if (item != null)
            {
                item.transform.localPosition = Vector3.zero;
                item.gameObject.SetActive(false);
            }
            else
            {
                Debug.LogError("ChatUI_ScreenList HandleUnusedItems failed.ChatUI_ContentItem can not be null.");
            }
        }
    }

    /// <summary>
    /// 添加VIP标识
    /// </summary>
    void AddVIP(ChatUI_ContentItem item, List<string> lineContents, List<string> listVIP, float fontScale)
    {
        // Badge size scales against a base font scale of 24: 68 by 28 at 24, 51 by 21 at 18. The
        // single VIPSprite is hidden first, so with several marks the last one wins.
        float scale = fontScale / 24f;
        item.VIPSprite.gameObject.SetActive(false);
        for (int vipIndex = 0, vipMax = listVIP.Count; vipIndex < vipMax; vipIndex++)
        {
            string[] strs = listVIP[vipIndex].Split('|');

            string id = strs[0];
            int lineid = string.IsNullOrEmpty(strs[1]) ? 0 : int.Parse(strs[1]);
            float posX = string.IsNullOrEmpty(strs[2]) ? 0 : float.Parse(strs[2]);

            ushort vipLv = 0;
            bool isSucc = ushort.TryParse(id, out vipLv);
            if (isSucc && vipLv > 0)
            {
                item.VIPSprite.gameObject.SetActive(true);
                item.VIPSprite.spriteName = VIPData.GetVIPSpriteName(true, vipLv);
                // Centre x is the slot start plus half the badge width plus the label's x; y uses
                // the same line formula as AddMotion.
                item.VIPSprite.transform.localPosition = new Vector3(posX + 68f * scale / 2f + item.ContentLabel.transform.localPosition.x, (lineContents.Count - 1) * fontScale / 2f - lineid * fontScale, -3);
                item.VIPSprite.transform.localScale = new Vector3(68f * scale, 28f * scale, 1);
                item.VIPSprite.pivot = UIWidget.Pivot.Center;

                item.SetVIPParticle(vipLv);
            }
        }
    }

    void AddVoice(ChatUI_ContentItem item, List<string> lineContents, List<string> listVoice
        ,float fontScale, bool needCollider)
    {
        float scale = fontScale / 24f;

        for (int vipIndex = 0, vipMax = listVoice.Count; vipIndex < vipMax; vipIndex++)
        {
            string[] strs = listVoice[vipIndex].Split('|');

            int lineid = string.IsNullOrEmpty(strs[1]) ? 0 : int.Parse(strs[1]);
            float posX = string.IsNullOrEmpty(strs[2]) ? 0 : float.Parse(strs[2]);
            // Field 3 holds the seconds and field 4 the URL; field 0 is not read.
            string strCodeTxt = strs[3];
            string voiceUrl = strs[4];

            int second = 0;
            int.TryParse(strCodeTxt, out second);

            {
                item.VoiceBg.gameObject.SetActive(true);
                // The bar is centred on its slot like the badge; its width is
                // GetVoiceBgWidth(seconds) and its height 26, both times fontScale / 24.
                item.VoiceBg.transform.localPosition = new Vector3(
                    posX + GetVoiceBgWidth(second) * scale / 2f + item.ContentLabel.transform.localPosition.x, 
                    (lineContents.Count - 1) * fontScale / 2f - lineid * fontScale, 0);
                item.VoiceBg.transform.localScale = new Vector3(GetVoiceBgWidth(second) * scale, 26f * scale, 1);
                item.VoiceBg.pivot = UIWidget.Pivot.Center;

                Vector3 v = item.VoiceBg.transform.localPosition;
                // The speaker icon and its animation are shifted left from the bar centre by half
                // the bar width minus one icon width, e.g. a 65-wide bar with a 20-wide icon puts
                // them 12.5 left of centre.
                float off = item.VoiceBg.transform.localScale.x / 2.0f - item.VoiceSprite.transform.localScale.x;
                v.x -= off;
                item.VoiceSprite.transform.localPosition = v;
                item.VocieAnimation.transform.localPosition = v;

                item.SetVoiceInfo(voiceUrl, second, needCollider);
            }
        }
    }

    /// <summary>
    /// 计算语音大小
    /// </summary>
    /// <param name="second">秒</param>
    float GetVoiceBgWidth(int second)
    {
        // Width is 45 plus 2 per second, capped at 60 seconds: 10 s gives 65, 90 s gives 165.
        if(second > 60)
        {
            second = 60;
        }
        return 45f + (second * 2f);
    }

    void SetHornEffect(ChatUI_ContentItem item, string spritename, float length, float fontscale, int linecount)
    {
        if (item != null && !string.IsNullOrEmpty(spritename))
        {
            item.HornContentSprite.gameObject.SetActive(true);
            item.HornContent_TL.gameObject.SetActive(true);
            item.HornContent_BR.gameObject.SetActive(true);

            item.HornContentSprite.spriteName = spritename;
            item.HornContent_TL.spriteName = spritename + "_1";
            item.HornContent_BR.spriteName = spritename + "_2";

            Vector3 size1 = GlobalFunc.SpriteScale(item.HornContentSprite.atlas, item.HornContentSprite.spriteName);
            // Height covers the text lines plus 8, but never less than the sprite's own height: at
            // scale 18, one line (18) against a 30-high sprite gives 30, and three lines (54) give
            // 62.
            float height = fontscale * linecount;
            if (height <= size1.y)
            {
                height = size1.y;
            }
            else
            {
                height = height + 8f;
            }
            // Width is m_ContentLength from ParseText plus 10.
            item.HornContentSprite.transform.localScale = new Vector3(length + 10f, height, 1);
            item.HornContent_TL.transform.localScale = GlobalFunc.SpriteScale(item.HornContent_TL.atlas, item.HornContent_TL.spriteName);
            item.HornContent_BR.transform.localScale = GlobalFunc.SpriteScale(item.HornContent_BR.atlas, item.HornContent_BR.spriteName);

            Vector3 pos2 = item.HornContentSprite.transform.localPosition;
            // pos2.x lies 5 left of the horn icon and is used as the background's left edge: _1 is
            // centred half its width left of it, _2 half its width past pos2.x plus the background
            // width.
            pos2.x = item.HornSprite.transform.localPosition.x - 5;
            pos2.y = 0;
            item.HornContentSprite.transform.localPosition = pos2;

            Vector3 pos3 = pos2;
            pos3.x = pos2.x - item.HornContent_TL.transform.localScale.x / 2.0f;
            // Vertically _1 is lowered and _2 raised by half the background height minus half
            // their own, so with the background centred on y 0 each touches one of its horizontal
            // edges.
            pos3.y = -(item.HornContentSprite.transform.localScale.y / 2.0f - item.HornContent_TL.transform.localScale.y / 2.0f);
            item.HornContent_TL.transform.localPosition = pos3;

            Vector3 pos4 = pos2;
            pos4.x = pos2.x + item.HornContentSprite.transform.localScale.x + item.HornContent_BR.transform.localScale.x / 2.0f;
            pos4.y = item.HornContentSprite.transform.localScale.y / 2.0f - item.HornContent_BR.transform.localScale.y / 2.0f;
            item.HornContent_BR.transform.localPosition = pos4;

            // Horn text is white with an outline; the else branch gives a plain light-blue label
            // instead.
            item.ContentLabel.effectStyle = UILabel.Effect.Outline;
            item.ContentLabel.effectColor = GetColorHelp(0f, 5f, 217f);
            item.ContentLabel.color = Color.white;
        }
        else
        {
            item.HornContentSprite.gameObject.SetActive(false);

            item.ContentLabel.effectStyle = UILabel.Effect.None;
            item.ContentLabel.color = GetColorHelp(88f, 199f, 255f);
        }
    }

    Color GetColorHelp(float r, float g, float b)
    {
        // Converts 0 to 255 channels to Unity's 0 to 1 range with full alpha, e.g. 217 becomes
        // about 0.851.
        float red = r / 255f;
        float green = g / 255f;
        float blue = b / 255f;
        return new Color(red, green, blue, 1.0f);
    }

    public void StopAllVoice()
    {
        // Only rows in use are told to stop.
        for (int i = 0; i < m_UsedList.Count; i++)
        {
            m_UsedList[i].EndVoice();
        }
    }
}

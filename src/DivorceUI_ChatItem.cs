/*
 * Renders one line of the chat list and measures how tall the wrapped text is. The line starts
 * with the coloured sender name. A spoken message adds its text; a gift adds the receiver, the
 * item name and a count or duration. Any other action type shows only the name. The measured
 * height goes to the owning DivorceUI_ChatList through SetChatItemPos, which places the next item.
 */
using System;
using System.Text;
using UnityEngine;

using PrideLor.Client.Network.Divorce;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;

public class DivorceUI_ChatItem : MonoBehaviour
{
    [SerializeField]
    private UILabel m_ChatContent;  // 对话内容

    // 用来保存控件
    private DivorceUI_ChatList m_Control;

    //////////////////////////////////////////////////////////////////////////////////
    public void InitChatItem(DivorceActionInfo chatInfo, DivorceUI_ChatList control)
    {
        // Must be set before CheckItemOffset runs at the end, because it reports through this
        // reference.
        m_Control = control;

        string senderName = string.Empty;
        if (!string.IsNullOrEmpty(chatInfo.m_SenderName))
        {
            if(chatInfo.m_SenderSex == 1)
            {
                senderName = "[" + "7BA6FF" + "]" + chatInfo.m_SenderName + "[-]";
            }
            else
            {
                senderName = "[" + "FF7BA0" + "]" + chatInfo.m_SenderName + "[-]";
            }
        }

        StringBuilder strBuilder = new StringBuilder();
        strBuilder.Append(senderName);

        if(chatInfo.m_ActionType == (int)PrideLor.Client.Network.Client_to_client.ASK_TYPE.ASK_DIVORCE_SPEAK)
        {
            // 发言
            strBuilder.Append(SystemTips.GetTipsContent("All_Colon"));
            strBuilder.Append(chatInfo.m_Content);
        }
        else if(chatInfo.m_ActionType == (int)PrideLor.Client.Network.Client_to_client.ASK_TYPE.ASK_DIVORCE_SEND_GIFT)
        {
            // 发送礼物
            string reciverName = string.Empty;
            // The receiver gets the same colour rule as the sender: sex 1 gets one colour and any
            // other value the other; an empty name stays empty.
            if (!string.IsNullOrEmpty(chatInfo.m_ReciverName))
            {
                if (chatInfo.m_ReciverSex == 1)
                {
                    reciverName = "[" + "7BA6FF" + "]" + chatInfo.m_ReciverName + "[-]";
                }
                else
                {
                    reciverName = "[" + "FF7BA0" + "]" + chatInfo.m_ReciverName + "[-]";
                }
            }
            strBuilder.Append(SystemTips.GetTipsContent("Divorce_SendGift", string.Empty, reciverName));
            
            CItemInfo itemInfo = ItemDataMgr.GetByID(chatInfo.m_GiftInfo.m_nItemID);
            // An item id missing from the item table leaves only the name and the gift phrase.
            if (itemInfo != null)
            {
                strBuilder.Append(itemInfo.m_strName);
                strBuilder.Append("x");
                // 区分下是有效期还是个数
                if (itemInfo.IsExpandable())
                {
                    strBuilder.Append(chatInfo.m_GiftInfo.m_nCount.ToString());
                    strBuilder.Append(SystemTips.GetTipsContent("ItemBag_Unit"));
                }
                else
                {
                    string matuneStr = string.Empty;
                    // The divisions below treat this value as seconds; -1 means forever, and any
                    // other negative value appends nothing.
                    int matune = chatInfo.m_GiftInfo.m_nMatune;
                    if (matune >= 0)
                    {
                        // The table value substituted for 0 is not checked for -1; a table value
                        // of -1 divides to 0 in every unit and appends nothing.
                        if (matune == 0) { matune = itemInfo.m_nMatune; } // 0 表示走道具表的有效期
                        // Only the largest non-zero unit is shown: 90000 gives day 1 and hour 1,
                        // so just 1 day; 5400 gives 1 hour; under 60 seconds gives an empty
                        // string.
                        int day = matune / (24 * 3600);
                        int hour = ((matune % (24 * 3600)) / 3600);
                        int minite = ((matune % 3600) / 60);
                        if (day > 0)
                        {
                            matuneStr += (day).ToString() + SystemTips.GetTipsContent("ItemBag_Day");
                        }
                        else if (hour > 0)
                        {
                            matuneStr += (hour).ToString() + SystemTips.GetTipsContent("ItemBag_Hour");
                        }
                        else if (minite > 0)
                        {
                            matuneStr += (minite).ToString() + SystemTips.GetTipsContent("ItemBag_Minute");
                        }
                    }
                    else if (matune == -1)
                    {
                        matuneStr = SystemTips.GetTipsContent("ItemBag_Forever");
                    }
                    strBuilder.Append(matuneStr);
                }
            }
        }

        this.m_ChatContent.text = strBuilder.ToString();

        // 调整下当前项的位置
        this.CheckItemOffset();
    }

    //////////////////////////////////////////////////////////////////////////////////
    // 检查当前项的位置
    private void CheckItemOffset()
    {
        int lineCount = 0;
        string ContentString = this.m_ChatContent.text;

        string[] lines = ContentString.Split('\n');
        int lineNum = lines.Length;
        for (int index = 0; index < lineNum; ++index)
        {
            string str = lines[index];
            Vector2 v2 = Vector2.zero;
            if (!string.IsNullOrEmpty(str))
            {
                v2 = m_ChatContent.font.CalculatePrintedSize(str, m_ChatContent.supportEncoding, m_ChatContent.symbolStyle);
            }
            else
            {
                // 空行，当1行处理
                v2 = Vector3.one;
            }
           
            // Same rounding as the action list item: scaled width over lineWidth, rounded up, with
            // an empty line counted as one.
            int ln = v2.x * this.m_ChatContent.cachedTransform.localScale.x % this.m_ChatContent.lineWidth == 0 ? (int)(v2.x * this.m_ChatContent.cachedTransform.localScale.x / this.m_ChatContent.lineWidth) : (int)(v2.x * this.m_ChatContent.cachedTransform.localScale.x / this.m_ChatContent.lineWidth + 1);
            lineCount += ln;
        }
        
        // 计算偏移量
        float itemHigh = this.m_ChatContent.transform.localPosition.y - lineCount * this.m_ChatContent.cachedTransform.localScale.y;
        // The offset is label y minus the total line height minus 5 for spacing; SetChatItemPos
        // subtracts it rather than adding it.
        m_Control.SetChatItemPos(itemHigh - 5);
    }
}

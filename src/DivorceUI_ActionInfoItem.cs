/*
 * Renders one timestamped entry for the action list and reports the vertical space it used.
 * InitActionInfoItem formats the date, colours both names and looks up the text for the action
 * type in the tips table. CheckItemOffset then counts wrapped lines and hands the offset to the
 * owning DivorceUI_ActionInfo through SetActionInfoItemPos.
 */
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Divorce;
using System;
using System.Text;
using UnityEngine;

public class DivorceUI_ActionInfoItem : MonoBehaviour
{
    [SerializeField]
    private UILabel m_InfoContent;  // 操作信息内容

    // 用来保存控件
    private DivorceUI_ActionInfo m_Control;

    //////////////////////////////////////////////////////////////////////////////////
    public void InitActionInfoItem(DivorceActionInfo actionInfo, DivorceUI_ActionInfo control)
    {
        // Stored first because CheckItemOffset, called at the end, reports through this reference.
        m_Control = control;

        string timeStr = GlobalFunc.GetDateTimeByUnsignedInt32From1970(actionInfo.m_ActionDate).ToString("yyyy-MM-dd HH:mm");

        string senderName = string.Empty;
        if (!string.IsNullOrEmpty(actionInfo.m_SenderName))
        {
            // Names get NGUI colour markup, one colour for sex 1 and the other for any other
            // value; an empty name stays an empty string.
            if (actionInfo.m_SenderSex == 1)
            {
                senderName = "[" + "7BA6FF" + "]" + actionInfo.m_SenderName + "[-]";
            }
            else
            {
                senderName = "[" + "FF7BA0" + "]" + actionInfo.m_SenderName + "[-]";
            } 
        }
        
        string reciverName = string.Empty;
        if (!string.IsNullOrEmpty(actionInfo.m_ReciverName))
        {
            if (actionInfo.m_ReciverSex == 1)
            {
                reciverName = "[" + "7BA6FF" + "]" + actionInfo.m_ReciverName + "[-]";
            }
            else
            {
                reciverName = "[" + "FF7BA0" + "]" + actionInfo.m_ReciverName + "[-]"; 
            }
           
        }

        // The tip key is the action type number appended to a fixed prefix, with the coloured
        // names passed as arguments.
        string actionContent = SystemTips.GetTipsContent("Divorce_ActionInfo_" + actionInfo.m_ActionType.ToString(), string.Empty, senderName, reciverName);

        StringBuilder strBuilder = new StringBuilder();
        strBuilder.Append(timeStr);
        strBuilder.Append("\n");
        strBuilder.Append(actionContent);

        this.m_InfoContent.text = strBuilder.ToString();

        // 调整下当前项的位置
        this.CheckItemOffset();
    }

    //////////////////////////////////////////////////////////////////////////////////
    // 检查当前项的位置
    private void CheckItemOffset()
    {
        int lineCount = 0;
        string ContentString = this.m_InfoContent.text;

        string[] lines = ContentString.Split('\n');
        int lineNum = lines.Length;
        for (int index = 0; index < lineNum; ++index)
        {
            string str = lines[index];
            Vector2 v2 = Vector2.zero;
            if (!string.IsNullOrEmpty(str))
            {
                v2 = m_InfoContent.font.CalculatePrintedSize(str, m_InfoContent.supportEncoding, m_InfoContent.symbolStyle);
            }
            else
            {
                // 空行，当1行处理
                v2 = Vector3.one;
            }

            // Rounds the scaled width up to whole lines: width 30 at scale.x 20 gives 600, which
            // over a lineWidth of 250 is 2.4, so 3 lines, while 500 gives exactly 2. An empty line
            // is measured as width 1, so it still counts as one line.
            int ln = v2.x * this.m_InfoContent.cachedTransform.localScale.x % this.m_InfoContent.lineWidth == 0 ? (int)(v2.x * this.m_InfoContent.cachedTransform.localScale.x / this.m_InfoContent.lineWidth) : (int)(v2.x * this.m_InfoContent.cachedTransform.localScale.x / this.m_InfoContent.lineWidth + 1);
            lineCount += ln;
        }

        // 计算偏移量
        float itemHigh = this.m_InfoContent.transform.localPosition.y - lineCount * this.m_InfoContent.cachedTransform.localScale.y;
        // Label y minus total line height, minus 5 more for spacing: label y -10 with 4 lines at
        // scale.y 20 gives -90, so -95 is passed.
        m_Control.SetActionInfoItemPos(itemHigh - 5);
    }
}

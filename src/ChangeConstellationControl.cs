/*
 * Lets the player change their birthday, and with it the constellation icon, through an Android
 * date picker and a server request. OnShowWnd loads the stored birthday into the year, month and
 * day labels and keeps the opening values in m_year, m_month and m_day. The parameterless
 * OnChangeConstellation hands the date to the Android activity, and the GetAndroidMsg methods
 * write the picked values back into the labels, with the year reply recomputing the icon.
 * Confirming compares the labels with the opening values, asks the player, then sends
 * GameMsg_C2S_ChangeConstellation; the overload taking a GameMsgBase handles the server's answer.
 */
using UnityEngine;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Player;
using System;

public class ChangeConstellationControl : UIWnd 
{
    [SerializeField]
    private UILabel m_LabelYear = null;
    [SerializeField]
    private UILabel m_LabelMonth = null;
    [SerializeField]
    private UILabel m_LabelDay = null;
    [SerializeField]
    private UISprite m_IconCons = null;

    /// <summary>
    /// Values shown when the window opened; OnSecondChangeConstellation compares the labels against
    /// these to detect an edit.
    /// </summary>
    private string m_year = string.Empty;
    private string m_month = string.Empty;
    private string m_day = string.Empty;
    /// <summary>
    /// Year, month and day joined with dashes, e.g. a stored "19950823" gives "1995-08-23"; this is
    /// the string the Android side receives.
    /// </summary>
    private string birthdaydate = string.Empty;

    public override void OnShowWnd(WndData wndData)
    {
        if (NewPlayer.MainPlayer != null)
        {
           // Icon names use the stored constellation index plus 2, the same offset
           // SetConstellation adds to its table index.
           m_IconCons.spriteName = "xingzuo_" + (NewPlayer.MainPlayer.RoleAttr.Constellation + 2).ToString();
           // The birthday is cut at fixed positions as YYYYMMDD; anything shorter than 8
           // characters falls back to 1990-1-1, and characters past the eighth are ignored.
           if (NewPlayer.MainPlayer.RoleAttr.Birthday.Length >= 8)
           {
               m_year = NewPlayer.MainPlayer.RoleAttr.Birthday.Substring(0, 4);
               m_month = NewPlayer.MainPlayer.RoleAttr.Birthday.Substring(4, 2);
               m_day = NewPlayer.MainPlayer.RoleAttr.Birthday.Substring(6, 2);
           }
           else
           {
               // Defaults are unpadded, so the labels read "1" here, while a stored birthday gives
               // two digits such as "01".
               m_year = 1990.ToString();
               m_month = 1.ToString(); 
               m_day = 1.ToString();
           }
        }
        else
        {
            m_year = 1990.ToString();
            m_month = 1.ToString();
            m_day = 1.ToString();
        }
       birthdaydate = m_year + "-" + m_month + "-" + m_day;
       m_LabelYear.text = m_year;
       m_LabelMonth.text = m_month ;
       m_LabelDay.text = m_day ;
       base.OnShowWnd(wndData);
    } 

    void Start()
    {
        // Only the overload taking a GameMsgBase fits the handler signature, so that is the one
        // registered.
        NetObserver.AddNetMsgProcessor((ushort)GameMsgS2CDef.GameMsg_S2C_ChangeConstellationRes, OnChangeConstellation);
    }

    //取消更改星座
    private void OnCancelChangeConstellation()
    {
        UIMgr.HideUI(UIID);
    }

    //确认更改星座
    private void OnChangeConstellation()
    {
        // Calls changeBirthdaySet on the current Unity Android activity; the picked date comes
        // back later through the GetAndroidMsg methods, not as a return value.
        using (AndroidJavaClass jc1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo1 = jc1.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo1.Call("changeBirthdaySet", birthdaydate);
            }
        }
    }  

    //获得改变的生日day
    private void GetAndroidMsgDay(string str)
    {
        // Pads to two digits, e.g. "5" becomes "05", so SetConstellation can build M.DD;
        // Convert.ToInt32 throws FormatException on non-numeric text.
        m_LabelDay.text = Convert.ToInt32(str).ToString("D2");
    }


    //获得改变的生日month
    private void GetAndroidMsgMonth(string str)
    {
        m_LabelMonth.text = Convert.ToInt32(str).ToString("D2");
    }

    //获得改变的生日year
    private void GetAndroidMsgYear(string str)
    {
        // Only the year reply triggers the recalculation, so the day and month labels must already
        // hold their new values when it arrives.
        m_LabelYear.text = str;
        SetConstellation();
    }

    //根据改变的生日设置星座设置星座
    private void SetConstellation()
    {
        int Month = Convert.ToInt32(m_LabelMonth.text);
        int Day = Convert.ToInt32(m_LabelDay.text);
        float date = 0;
        // January days before the 20th become 13.DD so they fall after 12.22 in the last range,
        // e.g. January 5 gives 13.05.
        if (Month == 1 && Day < 20) date = float.Parse(string.Format("13.{0:D2}", Day), System.Globalization.CultureInfo.InvariantCulture);
        else date = float.Parse(string.Format("{0}.{1:D2}", Month, Day), System.Globalization.CultureInfo.InvariantCulture);
        // Each entry is a month.day boundary with a two-digit day, so 1.2 is January 20 and 13.2
        // is January 20 carried past December.
        float[] zodiac = { 1.2f, 2.19f, 3.21f, 4.2f, 5.21f, 6.22f, 7.23f, 8.23f, 9.23f, 10.24f, 11.23f, 12.22f, 13.2f };
        // The ranges do not overlap, so at most one index matches. Example: March 25 gives 3.25,
        // inside [3.21, 4.2) at i = 2, so xingzuo_4; December 22 gives i = 11, so xingzuo_13. With
        // no match the icon stays as it was.
        for (int i = 0; i < zodiac.Length - 1; i++)
        {
            if (date >= zodiac[i] && date < zodiac[i + 1])
            {
                m_IconCons.spriteName = "xingzuo_" + (i + 2).ToString();
            }
        }
    }
    private void OnSecondChangeConstellation()
    {
        // Unchanged labels close the window without asking or sending; the comparison is exact
        // text, so "01" and "1" differ.
        if (m_LabelYear.text.Equals(m_year) && m_LabelMonth.text.Equals(m_month) && m_LabelDay.text.Equals(m_day))
        {
            UIMgr.HideUI(UIID);
            return;
        }
        string str = SystemTips.GetTipsContent("ChangeConstellation_SureChange", string.Empty, m_LabelYear.text, m_LabelMonth.text, m_LabelDay.text);
        TipsBoxControl.ShowYesNoTipsBox(str, OnSecondConstellation, null);

    }
    private void OnSecondConstellation()
    {
        RequestChangeName(m_LabelYear.text,m_LabelMonth.text,m_LabelDay.text);
    }

    //请求更改星座
    private void RequestChangeName(string year,string month,string day)
    {
        GameMsg_C2S_ChangeConstellation changeName = new GameMsg_C2S_ChangeConstellation();
        changeName.m_szYear = year;
        changeName.m_szMonth = month;
        changeName.m_szDay = day;
        
        MainLogic.SendMsg(changeName);
    }

    //接收服务器更改星座返回  
    private void OnChangeConstellation(GameMsgBase msg)
    {
        GameMsg_S2C_ChangeConstellationRes res = (GameMsg_S2C_ChangeConstellationRes)msg;

        string str = string.Empty;
         // Only success closes the window; any other result leaves it open.
         if (res.m_nRes == (int)m_ChangeConstellationConstDef.CHANGE_CONSTELLATION_RES_SUC)
         {
             str = SystemTips.GetTipsContent("ChangeConstellation_Suc");             
             TipsBoxControl.ShowOKTipsBox(str, null);
             UIMgr.HideUI(UIID);
         }
         else
         {
             if (res.m_nRes == (int)m_ChangeConstellationConstDef.CHANGE_CONSTELLATION_RES_INVALID)
             {
                 str = SystemTips.GetTipsContent("ChangeConstellation_Invalid");
             }
             else if (res.m_nRes == (int)m_ChangeConstellationConstDef.CHANGE_CONSTELLATION_RES_SAME)
             {
                 str = SystemTips.GetTipsContent("ChangeConstellation_Same");
             }
             else if (res.m_nRes == (int)m_ChangeConstellationConstDef.CHANGE_CONSTELLATION_RES_FAIL)
             {
                 str = SystemTips.GetTipsContent("ChangeConstellation_Fail");
             }
             // A code outside the three listed failures leaves str empty and the box shows no
             // text.
             TipsBoxControl.ShowOKTipsBox(str, null);
         }
    }

}

using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network.SignIn;

/// <summary>
/// The month's check-in: the award of each day, the state of each (signed, today's to sign, not
/// yet), the server's date and the help text.
/// </summary>
public class SigninData
{
    public static List<SigninParam> m_DailyAwards = new List<SigninParam>();
    public static List<SigninState> m_DailyStates = new List<SigninState>();
    public static DateTime m_CurTime = DateTime.Now;
    public static string m_HelpText = string.Empty;

    /// <summary>
    /// m_nDayID is today's day of the round (signed today when the last check-in was today, else
    /// the one to sign now); m_nDays counts the awards. The days signed come first; the next day
    /// can be signed unless a check-in was made today.
    /// </summary>
    public static void SetSigninInfo(GameMsg_S2C_GetCheckInInfoResult msg)
    {
        m_DailyAwards = msg.m_DailyAwards;
        m_HelpText = msg.m_strHelp;
        m_CurTime = CommonFunc.GetDateTimeByInt32From1970((int)msg.m_nNowTime);
        bool bSignedToday = msg.m_nCheckInTime != 0
            && CommonFunc.GetDateTimeByInt32From1970((int)msg.m_nCheckInTime).Date == m_CurTime.Date;
        int nToday = GetIdByDayIdInAwards(msg.m_nDayID);
        int nDays = bSignedToday ? nToday + 1 : nToday;
        m_DailyStates = new List<SigninState>();
        for (int i = 0; i < m_DailyAwards.Count; i++)
        {
            if (i < nDays)
            {
                m_DailyStates.Add(SigninState.FullSign);
            }
            else if (i == nDays && !bSignedToday)
            {
                m_DailyStates.Add(SigninState.NeedSign);
            }
            else
            {
                m_DailyStates.Add(SigninState.NotYet);
            }
        }
    }

    public static void UpdateSignIn(GameMsg_S2C_CheckInSuc msg)
    {
        int id = GetIdByDayIdInAwards(msg.m_nDayId);
        if (id < m_DailyStates.Count)
        {
            m_DailyStates[id] = SigninState.FullSign;
        }
    }

    /// <summary>
    /// The index of the day's award; the count of awards when no award is that day's.
    /// </summary>
    public static int GetIdByDayIdInAwards(uint dayId)
    {
        for (int i = 0; i < m_DailyAwards.Count; i++)
        {
            if (m_DailyAwards[i] != null && m_DailyAwards[i].m_nDayId == dayId)
            {
                return i;
            }
        }
        return m_DailyAwards.Count;
    }
}

/*
 * Parses a text stage file into round ball patterns and show-time spans. Lines starting with '#'
 * are tags. Round tags split at ':' into a round number and a note string, collected until a
 * PatEnd tag turns them into AuditionRoundInfo entries in RoundInfoMap. Lines starting with '@'
 * give show times as key:begin:end. Any other line is a key and value pair passed to
 * SetMatchValue.
 */
using System.Collections.Generic;
using System;
using System.IO;
using PrideLor.Client.Common;
using UnityEngine;
public class AuditionShowTime
{
    /// <summary>
    /// The loader keeps a span only when BeginTime is above 0 and below EndTime.
    /// </summary>
    public int BeginTime;
    public int EndTime;
}



public class AuditionBallInfo
{
    public AuditionBallType m_BallType;
    //是否是反面
    public bool m_bIsReverse;
}

public class AuditionRoundInfo
{
    public int RoundNO;
    //下落顺序
    public List<AuditionBallInfo> BallList = new List<AuditionBallInfo>();
    //是否全为空球
    public bool m_bAllEmpty = true;
}


public class AuditionStageInfo : CMatchStageInfo
{
    /// <summary>
    /// Keyed by round number. A repeated number within one pattern is logged and dropped, but a
    /// number already added by an earlier pattern makes Dictionary.Add throw.
    /// </summary>
    public Dictionary<int, AuditionRoundInfo> RoundInfoMap = new Dictionary<int, AuditionRoundInfo>();
    public List<AuditionShowTime> ShowTimeList = new List<AuditionShowTime>();


    public override void LoadStageInfo(byte[] stageInfo)
    {
        using (var ms = new MemoryStream(stageInfo))
        {
            using (StreamReader reader = new StreamReader(ms, CommonFunc.GetCharsetEncoding()))
            {
                char[] whiteTrim = new char[] { ' ', '\t' };
                char[] noteTrim = new char[] { ' ', '\r', '\n', '\t' };
                Dictionary<int, string> dRoundNote = new Dictionary<int, string>();

                string line = null;
                while ((line = reader.ReadLine()) != null)
                {
                    // Only strictly empty lines are skipped here. A line of just spaces trims to
                    // empty and falls through to the key and value branch.
                    if (line != string.Empty)
                    {
                        // The end is trimmed of line breaks as well as spaces and tabs, but the
                        // start only of spaces and tabs.
                        line = line.TrimEnd(noteTrim);
                        line = line.TrimStart(whiteTrim);
                        if (BeginWithFlag(line, '#'))
                        {
                            StageTag tagFlag = AnalyseTag(ref line, '#');
                            if (tagFlag == StageTag.Round)
                            {
                                // Spaces are removed after the tag is read, so "3 : 1 2 0" yields
                                // key 3 and note "120".
                                line = line.Replace(" ", string.Empty);
                                string keyStr = string.Empty;
                                string valueStr = string.Empty;
                                SeparateString(line, ':', ref keyStr, ref valueStr);
                                // A round with no notes becomes "0", a single ball of type 0.
                                if (string.IsNullOrEmpty(valueStr) || valueStr == string.Empty)
                                {
                                    valueStr = "0";
                                }
                                // Convert.ToInt32 throws a FormatException if the round key is not
                                // numeric.
                                int roundIndex = Convert.ToInt32(keyStr);
                                if (!dRoundNote.ContainsKey(roundIndex))
                                {
                                    dRoundNote.Add(roundIndex, valueStr);
                                }
                                else
                                {
                                    Debug.LogError("AuditionStageInfo LoadStageInfo Error: Round NO is duplicate " + keyStr);
                                }

                            }
                            else if (tagFlag == StageTag.PatEnd)
                            {
                                // Notes reach RoundInfoMap only at PatEnd. Rounds after the last
                                // PatEnd are never added.
                                AnalysisRoundNote(dRoundNote);
                                dRoundNote.Clear();
                            }

                        }
                        else if (BeginWithFlag(line, '@'))
                        {
                            line = line.Replace(" ", string.Empty);
                            string keyStr = string.Empty;
                            string sBeginTime = string.Empty;
                            string sEndTime = string.Empty;
                            SeparateString(line, ':', ref keyStr, ref sBeginTime, ref sEndTime);
                            // Both times must be numeric text, or Convert.ToInt32 throws.
                            int iBeginTime = Convert.ToInt32(sBeginTime);
                            int iEndTime = Convert.ToInt32(sEndTime);
                            if (iBeginTime > 0 && iBeginTime < iEndTime)
                            {
                                AuditionShowTime st = new AuditionShowTime();
                                st.BeginTime = iBeginTime;
                                st.EndTime = iEndTime;
                                ShowTimeList.Add(st);
                            }
                        }
                        else
                        {
                            string keyStr = string.Empty;
                            string valueStr = string.Empty;
                            SeparateString(line, ':', ref keyStr, ref valueStr);
                            // Keys are upper-cased before SetMatchValue, but values are passed
                            // unchanged.
                            keyStr = keyStr.ToUpper();
                            SetMatchValue(keyStr, valueStr);
                        }
                    }
                }
                reader.Close();
            }
        }
    }

    private void AnalysisRoundNote(Dictionary<int, string> roundNote)
    {
        foreach (var note in roundNote)
        {
            AuditionRoundInfo rinfo = new AuditionRoundInfo();
            rinfo.RoundNO = note.Key;
            string strNote = note.Value;
            // A '*' marks only the next ball as reversed. For "1*20", ball 2 is reversed and balls
            // 1 and 0 are not.
            bool isReserve = false;
            for (int i = 0; i < strNote.Length; ++i)
            {
                string c = strNote.Substring(i, 1);
                AuditionBallInfo info = new AuditionBallInfo();
                if (c[0] == '*')
                {
                    isReserve = true;
                    continue;
                }

                int k = 0;
                // A character that is not a digit leaves k at 0, so it becomes the type for 0.
                int.TryParse(c, out k);
                AuditionBallType ball = CAuditionBallType.GetBallType(k);
                if (isReserve)
                {
                    info.m_bIsReverse = true;
                    isReserve = false;
                };
                info.m_BallType = ball;
                rinfo.BallList.Add(info);
                // The first ball that IsValid accepts clears m_bAllEmpty for the round.
                if (CAuditionBallType.IsValid(ball) && rinfo.m_bAllEmpty)
                {
                    rinfo.m_bAllEmpty = false;
                }

            }
            // Throws if an earlier pattern already added this round number.
            RoundInfoMap.Add(note.Key, rinfo);
        }
    }


    public AuditionRoundInfo GetRoundInfoByIndex(int nIndex)
    {
        // Returns null for an unknown round instead of throwing.
        if (!RoundInfoMap.ContainsKey(nIndex))
        {
            return null;
        }

        return RoundInfoMap[nIndex];
    }

}

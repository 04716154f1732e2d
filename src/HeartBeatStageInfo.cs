/*
 * Parses a text stage description, given as bytes, into round note layouts and timing windows.
 * LoadStageInfo reads it line by line. A '#' tag line either collects a round's raw note text into
 * roundNote through SetRoundInfo or, on a PatEnd tag, has AnalysisRoundNote turn the collected
 * text into HeartBeatRoundInfo entries in RoundInfoMap. An '@' line adds a begin/end window to one
 * of the four time lists, and any other line goes to SetMatchValue as a title/content pair.
 * Because roundNote is shared between these steps, a block's round lines must come before the
 * PatEnd that converts them.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Window filled from an '@' line whose head is SELECT.
/// </summary>
public class HeartBeatSelectTime
{
    public int BeginTime;
    public int EndTime;
}

/// <summary>
/// Window filled from an '@' line whose head is TRADITION.
/// </summary>
public class HeartBeatTranditionalTime
{
    public int BeginTime;
    public int EndTime;
}

/// <summary>
/// Window filled from an '@' line whose head is TAIGU.
/// </summary>
public class HeartBeatTaiguTime
{
    public int BeginTime;
    public int EndTime;
}

/// <summary>
/// Window filled from an '@' line whose head is SHOWTIME.
/// </summary>
public class HeartBeatShowTime
{
    public int BeginTime;
    public int EndTime;
}

public class HeartBeatRoundInfo
{
    /// <summary>
    /// 1 for a taigu round and 2 for a traditional round, as set by AnalysisRoundNote; both info
    /// objects are created, but only the one matching the type is filled.
    /// </summary>
    public byte m_RoundType;
    public TaiguRoundInfo m_TaiguInfo = new TaiguRoundInfo();
    public TranditionalRoundInfo m_TranditionalInfo = new TranditionalRoundInfo();
}

public class CHeartBeatStageInfo : CMatchStageInfo
{
    /// <summary>
    /// Pending note text per round key: slot 0 holds the type label, followed by one taigu string
    /// or two traditional row strings. It is cleared at load start and after each PatEnd.
    /// </summary>
    private Dictionary<int, string[]> roundNote = new Dictionary<int, string[]>();
    public Dictionary<int, HeartBeatRoundInfo> RoundInfoMap = new Dictionary<int, HeartBeatRoundInfo>();

    public List<HeartBeatSelectTime> SelectTimeList = new List<HeartBeatSelectTime>();
    public List<HeartBeatTranditionalTime> TranditionalTimeList = new List<HeartBeatTranditionalTime>();
    public List<HeartBeatTaiguTime> TaiguTimeList = new List<HeartBeatTaiguTime>();
    public List<HeartBeatShowTime> ShowTimeList = new List<HeartBeatShowTime>();    

    /// <summary>
    /// A traditional row string must have exactly this many columns to be converted.
    /// </summary>
    public int MaxBallNum
    {
        get
        {
            return 6;
        }
    }

    public override void LoadStageInfo(byte[] stageInfo)
    {
        using (MemoryStream pMS = new MemoryStream(stageInfo))
        {
			using (StreamReader pSR = new StreamReader(pMS, PrideLor.Client.Common.CommonFunc.GetCharsetEncoding()))
            {
                char[] TrimStarChars = new char[] { ' ', '\t', };
                char[] TrimEndChars = new char[] { ' ', '\r', '\n', '\t' };

                roundNote.Clear();

                string line;
                while ((line = pSR.ReadLine()) != null)
                {
                    // Blank lines are skipped before trimming.
                    if (line != string.Empty)
                    {
                        // The end trim also drops '\r' and '\n'; the start trim removes only
                        // spaces and tabs.
                        line = line.TrimEnd(TrimEndChars);
                        line = line.TrimStart(TrimStarChars);

                        if (BeginWithFlag(line, '#'))
                        {
                            // AnalyseTag takes line by ref, so the text used below is whatever it
                            // leaves; removing spaces then makes info[0] in SetRoundInfo the first
                            // real character.
                            StageTag tag = AnalyseTag(ref line, '#');

                            if (tag == StageTag.Round)
                            {
                                line = line.Replace(" ", string.Empty);
                                SetRoundInfo(line);                   
                            }
                            else if (tag == StageTag.PatEnd)
                            {
                                // Converts every round collected since the last PatEnd. Clearing
                                // afterwards stops the next block from converting the same keys
                                // again, which RoundInfoMap.Add would reject.
                                AnalysisRoundNote(roundNote);
                                roundNote.Clear();
                            }
                        }
                        else if (BeginWithFlag(line, '@'))
                        {
                            // Drops the '@'. The rest splits on ':' into head, begin and end, and
                            // uppercasing head lets the file write the head in any case.
                            line = line.Substring(1, line.Length - 1);
                            line = line.Replace(" ", string.Empty);

                            string head = string.Empty;
                            string begin = string.Empty;
                            string end = string.Empty;

                            SeparateString(line, ':', ref head, ref begin, ref end);
                            head = head.ToUpper();
                            SetRoundTypeTime(head, begin, end);
                        }
                        else
                        {
                            string title = string.Empty;
                            string content = string.Empty;

                            SeparateString(line, ':', ref title, ref content);
                            title = title.ToUpper();
                            SetMatchValue(title, content);
                        }
                    }
                }

                pSR.Close();
            }
        }
    }

    void SetRoundInfo(string info)
    {
        // The first character picks the round type: '1' is taigu and '2' is traditional; any other
        // character is ignored.
        char c = info[0];
        if (c == '1')
        {
            string subInfo = info.Substring(1, info.Length - 1);

            string index = string.Empty;
            string roundInfo = string.Empty;

            SeparateString(subInfo, ':', ref index, ref roundInfo);

            // Convert.ToInt32 throws FormatException on non-numeric index text.
            int key = Convert.ToInt32(index);

            if (!roundNote.ContainsKey(key))
            {
                // The first line for a key fixes its type label; a later line with the same key
                // only overwrites its note string.
                roundNote.Add(key, new string[2]);
                roundNote[key][0] = "TAIGU";
            }

            if (roundNote[key].Length > 1)
                roundNote[key][1] = roundInfo;
        }
        else if (c == '2')
        {
            string subInfo = info.Substring(1, info.Length - 1);

            string index = string.Empty;
            string roundInfo = string.Empty;

            SeparateString(subInfo, ':', ref index, ref roundInfo);
       
            int key = Convert.ToInt32(index);
            
            // The last digit of a traditional index picks the row: 0 or 1 goes to slot 1 and
            // anything higher goes to slot 2, while the other digits form the round key. For
            // example, index 31 gives key 3, slot 1, and index 32 gives key 3, slot 2.
            int p = key % 10;
            key = key / 10;
            
            if (p <= 1)
                p = 1;
            else
                p = 2;

            if (!roundNote.ContainsKey(key))
            {
                roundNote.Add(key, new string[3]);
                roundNote[key][0] = "TRANDITIONAL";
            }

            // This guard stops slot 2 from being written into a two-slot array when the key was
            // first seen as a taigu round.
            if (roundNote[key].Length > p)
                roundNote[key][p] = roundInfo;
        }
    }

    void SetRoundTypeTime(string head, string begin, string end)
    {
        // Both bounds must be integer text, or Convert.ToInt32 throws.
        int beginTime = Convert.ToInt32(begin);
        int endTime = Convert.ToInt32(end);

        if (string.Compare(head, "SELECT") == 0)
        {
            // A window 1000:5000 is kept, while 0:5000 or 5000:5000 is dropped.
            if (beginTime > 0 && beginTime < endTime)
            {
                HeartBeatSelectTime selectTime = new HeartBeatSelectTime();
                selectTime.BeginTime = beginTime;
                selectTime.EndTime = endTime;
                SelectTimeList.Add(selectTime);
            }
        }
        else if (string.Compare(head, "TRADITION") == 0)
        {
            if (beginTime > 0 && beginTime < endTime)
            {
                HeartBeatTranditionalTime TranditionalTime = new HeartBeatTranditionalTime();
                TranditionalTime.BeginTime = beginTime;
                TranditionalTime.EndTime = endTime;
                TranditionalTimeList.Add(TranditionalTime);
            }
        }
        else if (string.Compare(head, "TAIGU") == 0)
        {
            if (beginTime > 0 && beginTime < endTime)
            {
                HeartBeatTaiguTime TaiguTime = new HeartBeatTaiguTime();
                TaiguTime.BeginTime = beginTime;
                TaiguTime.EndTime = endTime;
                TaiguTimeList.Add(TaiguTime);
            }
        }
        else if (string.Compare(head, "SHOWTIME") == 0)
        {
            if (beginTime > 0 && beginTime < endTime)
            {
                HeartBeatShowTime ShowTime = new HeartBeatShowTime();
                ShowTime.BeginTime = beginTime;
                ShowTime.EndTime = endTime;
                ShowTimeList.Add(ShowTime);
            }
        }
    }

    void AnalysisRoundNote(Dictionary<int, string[]> roundNote)
    {
        foreach (var pair in roundNote)
        {
            if (pair.Value[0].Length > 0)
            {
                string head = pair.Value[0].ToUpper();

                if (string.Compare(head, "TAIGU") == 0)
                {
                    HeartBeatRoundInfo info = new HeartBeatRoundInfo();
                    info.m_RoundType = 1;
                    string roundInfo = pair.Value[1];

                    for (int i = 0; i < roundInfo.Length; ++i)
                    {
                        // The flag stays true only for '1', '2' or '3', so a single real ball
                        // clears m_bAllEmpty; any other character adds a None placeholder that
                        // keeps later balls in their column positions.
                        bool isEmpty = true;
                        if (roundInfo[i] == '1')
                            info.m_TaiguInfo.BallList.Add(TaiguBallType.Red);
                        else if (roundInfo[i] == '2')
                            info.m_TaiguInfo.BallList.Add(TaiguBallType.Blue);
                        else if (roundInfo[i] == '3')
                            info.m_TaiguInfo.BallList.Add(TaiguBallType.RBMix);
                        else
                        {
                            info.m_TaiguInfo.BallList.Add(TaiguBallType.None);
                            isEmpty = false;
                        }

                        if (isEmpty)
                        {
                            info.m_TaiguInfo.m_bAllEmpty = false;
                        }                        
                    }

                    // Add throws if this round key was already converted by an earlier PatEnd
                    // block.
                    RoundInfoMap.Add(pair.Key, info);
                }
                else if (string.Compare(head, "TRANDITIONAL") == 0 && (pair.Value[1].Length == MaxBallNum)
                                       && (pair.Value[2].Length == MaxBallNum))
                {
                    // Traditional rounds are converted only when both row strings have exactly
                    // MaxBallNum characters; otherwise the key is skipped.
                    HeartBeatRoundInfo info = new HeartBeatRoundInfo();
                    info.m_RoundType = 2;
                    List<TranditionalSubNote> temp = new List<TranditionalSubNote>();

                    // The walk goes column by column, top row (j = 1) before bottom row (j = 2);
                    // Position holds the column and the row as 0 or 1.
                    for (int i = 0; i < MaxBallNum; ++i)
                    {
                        for (int j = 1; j < 3; ++j)
                        {
                            if (pair.Value[j][i] == '8')   //单外
                            {
                                // '8' adds a note but leaves the group open, so it joins the next
                                // non-zero note in walk order.
                                TranditionalSubNote subNote = new TranditionalSubNote();
                                subNote.Position[0] = i;
                                subNote.Position[1] = j - 1;
                                temp.Add(subNote);
                            }
                            else if (pair.Value[j][i] == '9')    //双外
                            {
                                // '9' adds a note and closes the group: a top row "800000" with a
                                // bottom row "900000" gives one ball with notes at (0,0) and
                                // (0,1).
                                TranditionalSubNote subNote = new TranditionalSubNote();
                                subNote.Position[0] = i;
                                subNote.Position[1] = j - 1;
                                temp.Add(subNote);
                                info.m_TranditionalInfo.BallList.Add(temp.ToArray());
                                temp.Clear();
                            }
                            else if (pair.Value[j][i] != '0')
                            { 
                                    // Any other non-zero character closes a group. '1' is a plain
                                    // note and other digits mark it Double, so a top row "120000"
                                    // gives a single ball at (0,0) and then a Double ball at
                                    // (1,0).
                                    TranditionalSubNote subNote = new TranditionalSubNote();
                                    subNote.Position[0] = i;
                                    subNote.Position[1] = j - 1;

                                    if (pair.Value[j][i] != '1')
                                        subNote.Double = true;
                                    
                                    temp.Add(subNote);

                                    info.m_TranditionalInfo.BallList.Add(temp.ToArray());
                                    temp.Clear(); 
                            }
                        }
                    }

                    RoundInfoMap.Add(pair.Key, info);
                }
            }
        }
    }

    public HeartBeatRoundInfo GetRoundInfoByIndex(int nIndex)
    {
        // Returns null for a round key that no PatEnd block produced.
        if (!RoundInfoMap.ContainsKey(nIndex))
            return null;

        return RoundInfoMap[nIndex];
    }
}

/*
 * Parses a stage file, held as a byte array, line by line. Round rows build up in m_RoundNote
 * until "#PATEND" turns them into RoundInfoMap entries and clears the buffer. A later pattern for
 * the same round replaces the earlier one. Show times are appended to ShowTimeList, and other key
 * lines go to SetMatchValue. Neither RoundInfoMap nor ShowTimeList is cleared when loading starts,
 * so a second load adds to the first.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class CTranditionalShowTime
{
    public int BeginTime;
    public int EndTime;
}

/// <summary>
/// The classic stage file: settings as "KEY:value", "#RR:cccccc" round rows (round number and row
/// 1 or 2, then one digit per column: 0 empty, 1 a tap, 2-7 a double tap, 8 opens a chain and 9
/// closes it), "#PATEND" after each pattern, and "@SHOWTIME:begin:end" in rounds.
/// </summary>
public class CTranditionalStageInfo : CMatchStageInfo
{
    /// <summary>
    /// Columns per row; a row of any other length is dropped.
    /// </summary>
    public const int MaxBallNum = 6;

    /// <summary>
    /// Pending rows keyed by round. Slot 0 is unused and slots 1 and 2 hold the top and bottom
    /// rows.
    /// </summary>
    private Dictionary<int, string[]> m_RoundNote = new Dictionary<int, string[]>();
    public Dictionary<int, TranditionalRoundInfo> RoundInfoMap = new Dictionary<int, TranditionalRoundInfo>();
    public List<CTranditionalShowTime> ShowTimeList = new List<CTranditionalShowTime>();

    public override void LoadStageInfo(byte[] stageInfo)
    {
        using (MemoryStream ms = new MemoryStream(stageInfo))
        {
            using (StreamReader reader = new StreamReader(ms, PrideLor.Client.Common.CommonFunc.GetCharsetEncoding()))
            {
                char[] trimStart = new char[] { ' ', '\t' };
                char[] trimEnd = new char[] { ' ', '\r', '\n', '\t' };
                m_RoundNote.Clear();

                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Trims trailing spaces, tabs and line breaks, then leading spaces and tabs,
                    // before the line is classified.
                    line = line.TrimEnd(trimEnd).TrimStart(trimStart);
                    if (IsComment(line))
                    {
                        continue;
                    }

                    if (BeginWithFlag(line, '#'))
                    {
                        StageTag tag = AnalyseTag(ref line, '#');
                        if (tag == StageTag.Round)
                        {
                            // Spaces are removed before the row is split, so "52: 010 080" parses
                            // like "52:010080".
                            SetRoundNote(line.Replace(" ", string.Empty));
                        }
                        else if (tag == StageTag.PatEnd)
                        {
                            // Rows not followed by "#PATEND" before the file ends are never
                            // converted.
                            AnalysisRoundNote();
                            m_RoundNote.Clear();
                        }
                    }
                    else if (BeginWithFlag(line, '@'))
                    {
                        string head = string.Empty;
                        string begin = string.Empty;
                        string end = string.Empty;
                        // The "@" is dropped and spaces are removed before splitting into head,
                        // begin and end.
                        SeparateString(line.Substring(1).Replace(" ", string.Empty), ':', ref head, ref begin, ref end);
                        int nBegin = 0;
                        int nEnd = 0;
                        // The head matches in any case, and begin must be at least 1 and less than
                        // end. "@SHOWTIME:3:3" or "@SHOWTIME:0:4" is ignored without notice.
                        if (string.Compare(head, "SHOWTIME", StringComparison.OrdinalIgnoreCase) == 0
                            && int.TryParse(begin, out nBegin) && int.TryParse(end, out nEnd) && nBegin > 0 && nBegin < nEnd)
                        {
                            CTranditionalShowTime showTime = new CTranditionalShowTime();
                            showTime.BeginTime = nBegin;
                            showTime.EndTime = nEnd;
                            ShowTimeList.Add(showTime);
                        }
                    }
                    else
                    {
                        string key = string.Empty;
                        string value = string.Empty;
                        SeparateString(line, ':', ref key, ref value);
                        // Keys are upper-cased, so settings match whatever their case.
                        SetMatchValue(key.ToUpper(), value);
                    }
                }
            }
        }
    }

    /// <summary>
    /// "52:010080": round 5, row 2.
    /// </summary>
    private void SetRoundNote(string info)
    {
        string index = string.Empty;
        string row = string.Empty;
        SeparateString(info, ':', ref index, ref row);

        int key = 0;
        if (!int.TryParse(index, out key) || row.Length != MaxBallNum)
        {
            return;
        }
        // The last digit selects the row: 0 or 1 gives the top, any other digit gives the bottom.
        // "51" is round 5 top, and "53" is round 5 bottom.
        int p = (key % 10 <= 1) ? 1 : 2;
        key /= 10;

        if (!m_RoundNote.ContainsKey(key))
        {
            // A round gets two all-zero rows first, so a round with only one row given reads the
            // other as empty.
            m_RoundNote.Add(key, new string[3] { string.Empty, new string('0', MaxBallNum), new string('0', MaxBallNum) });
        }
        m_RoundNote[key][p] = row;
    }

    /// <summary>
    /// Column by column, top row first: the notes come in the order they are to be tapped.
    /// </summary>
    private void AnalysisRoundNote()
    {
        // Example: top "810000" and bottom "900200". Column 0 gives '8' then '9', one chained
        // entry of two notes. Column 1 top '1' gives a single tap. Column 3 bottom '2' gives a
        // double tap. A chain still open when the round ends is dropped.
        foreach (KeyValuePair<int, string[]> pair in m_RoundNote)
        {
            TranditionalRoundInfo info = new TranditionalRoundInfo();
            List<TranditionalSubNote> chain = new List<TranditionalSubNote>();
            for (int i = 0; i < MaxBallNum; ++i)
            {
                for (int j = 1; j < 3; ++j)
                {
                    char c = pair.Value[j][i];
                    if (c == '0')
                    {
                        continue;
                    }
                    TranditionalSubNote note = new TranditionalSubNote();
                    // Position holds the column, then the row, with 0 for top and 1 for bottom.
                    note.Position[0] = i;
                    note.Position[1] = j - 1;
                    chain.Add(note);
                    if (c == '8')
                    {
                        continue;
                    }
                    if (c != '1' && c != '9')
                    {
                        // The note is already in the chain list, so setting Double here still
                        // takes effect.
                        note.Double = true;
                    }
                    info.BallList.Add(chain.ToArray());
                    chain.Clear();
                }
            }
            if (RoundInfoMap.ContainsKey(pair.Key))
            {
                RoundInfoMap[pair.Key] = info;
            }
            else
            {
                RoundInfoMap.Add(pair.Key, info);
            }
        }
    }

    public TranditionalRoundInfo GetRoundInfoByIndex(int nIndex)
    {
        // Returns null when the round has no notes.
        TranditionalRoundInfo info = null;
        RoundInfoMap.TryGetValue(nIndex, out info);
        return info;
    }
}

/*
 * Parses a taigu stage from raw bytes in the shared charset, reading one trimmed line at a time.
 * Lines starting with '#' hold round rows or a pattern end, lines starting with '@' hold show
 * times, and any other non-comment line is a "KEY:value" setting. Rows wait in a sorted buffer
 * until a pattern end turns them into TaiguRoundInfo entries. Each pattern's rounds are thus
 * appended in round-number order.
 */
using System.Collections.Generic;
using System.IO;
using PrideLor.Client.Common;

/// <summary>
/// The taigu stage file: settings as "KEY:value", "#N:row" rounds (one character a slot: 1 a red
/// ball, 2 a blue one, 3 a mixed one, anything else empty), "#PATEND" after each pattern, and
/// "@SHOWTIME:begin:end" in rounds.
/// </summary>
public class CTaiguStageInfo : CMatchStageInfo
{
    public List<TaiguRoundInfo> RoundInfoList = new List<TaiguRoundInfo>();
    public List<CTaiguShowTime> ShowTimeList = new List<CTaiguShowTime>();

    public override void LoadStageInfo(byte[] stageInfo)
    {
        // A sorted buffer that gives each pattern its rounds in ascending order and holds only one
        // row per round number.
        SortedDictionary<int, string> rounds = new SortedDictionary<int, string>();
        using (MemoryStream ms = new MemoryStream(stageInfo))
        {
            using (StreamReader reader = new StreamReader(ms, CommonFunc.GetCharsetEncoding()))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (IsComment(line))
                    {
                        continue;
                    }
                    string key = string.Empty;
                    string value = string.Empty;
                    if (BeginWithFlag(line, '#'))
                    {
                        StageTag tag = AnalyseTag(ref line, '#');
                        if (tag == StageTag.Round)
                        {
                            // Spaces go before the split, and a key that is not an int drops the
                            // row.
                            SeparateString(line.Replace(" ", string.Empty), ':', ref key, ref value);
                            int round = 0;
                            // A repeated round number inside one pattern keeps its first row.
                            if (int.TryParse(key, out round) && !rounds.ContainsKey(round))
                            {
                                rounds.Add(round, value);
                            }
                        }
                        else if (tag == StageTag.PatEnd)
                        {
                            // The buffer is converted and cleared, so each pattern's rows are
                            // appended once. Rows after the last pattern end are left out.
                            AnalysisRoundNote(rounds);
                            rounds.Clear();
                        }
                    }
                    else if (BeginWithFlag(line, '@'))
                    {
                        string begin = string.Empty;
                        string end = string.Empty;
                        SeparateString(line.Replace(" ", string.Empty), ':', ref key, ref begin, ref end);
                        int nBegin = 0;
                        int nEnd = 0;
                        // Both parts must be ints, with begin above 0 and end after it. For
                        // example, 2:6 is kept, but 6:2 is not.
                        if (int.TryParse(begin, out nBegin) && int.TryParse(end, out nEnd) && nBegin > 0 && nBegin < nEnd)
                        {
                            CTaiguShowTime showTime = new CTaiguShowTime();
                            showTime.BeginTime = nBegin;
                            showTime.EndTime = nEnd;
                            ShowTimeList.Add(showTime);
                        }
                    }
                    else
                    {
                        SeparateString(line, ':', ref key, ref value);
                        // The key is upper-cased, so setting keys are case-blind.
                        SetMatchValue(key.ToUpper(), value);
                    }
                }
            }
        }
    }

    private void AnalysisRoundNote(SortedDictionary<int, string> rounds)
    {
        foreach (KeyValuePair<int, string> pair in rounds)
        {
            TaiguRoundInfo info = new TaiguRoundInfo();
            // One slot per character. For example, '1023' gives type 1, None, type 2, type 3.
            foreach (char c in pair.Value)
            {
                TaiguBallType type = TaiguBallType.None;
                if (c >= '1' && c <= '3')
                {
                    // The character's digit value becomes the ball type.
                    type = (TaiguBallType)(c - '0');
                    // Any character from '1' to '3' marks the round as having balls. A row of
                    // other characters stays all-empty.
                    info.m_bAllEmpty = false;
                }
                info.BallList.Add(type);
            }
            RoundInfoList.Add(info);
        }
    }
}

/*
 * Parses a super osu chart from bytes into timing values and an ordered list of operators.
 * LoadStageInfo reads line by line, tracking the current section. Timing points set mOffset, mBPM
 * and mBeatN; metadata sets the match time and show-time rounds; difficulty sets statics on
 * CSuperOsuOpBaseMono and the slider multiplier. Each hit object becomes an operator through
 * AddNewOperator. Begin times, show-time flags and slider times use the values already parsed, so
 * those sections must come before HitObjects.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using PrideLor.Client.Common;

/// <summary>
/// The super osu chart, in the osu text form COsuStageInfo reads: in [HitObjects] 6 fields are a
/// tap, 7 a round tag ("x,y,time,type,sound,end"), 8 a slider: "L|x:y" a short slide (36 units or
/// less) or else a long press, "B|x:y|..." a broken slider through the points. A slider lasts its
/// length / (100 x SliderMultiplier) beats.
/// </summary>
public class CSuperOsuStageInfo : CMatchStageInfo
{
    private List<CSuperOsuOperator> m_OperatorList = new List<CSuperOsuOperator>();
    /// <summary>
    /// Round being read. It starts at 1, and each round tag closes it and moves on to the next.
    /// </summary>
    private int m_nRoundCount = 1;
    /// <summary>
    /// Index for the next operator within the current round; reset to 0 after each round tag.
    /// </summary>
    private int m_nCurrentRoundOperatorCount = 0;
    /// <summary>
    /// Chart time in milliseconds of the first operator; 0 means none has been seen yet.
    /// </summary>
    private float m_firstOperatorTime = 0f;
    /// <summary>
    /// Stays 1 when the chart has no SliderMultiplier entry.
    /// </summary>
    private float m_fSliderMultiplier = 1f;
    /// <summary>
    /// Round numbers that get a show time, read from the Source metadata; null until that line is
    /// read.
    /// </summary>
    public int[] mShowtimeRound = null;

    public List<CSuperOsuOperator> OperatorList
    {
        get { return m_OperatorList; }
    }

    public int RoundCount
    {
        get { return m_nRoundCount; }
    }

    /// <summary>
    /// A broken slider spreads out for one beat before its ring starts.
    /// </summary>
    public float GetBrokenSpreadTime()
    {
        return BeatTime;
    }

    /// <summary>
    /// Reuses COsuStageInfo's direction calculation and converts by number, so both direction enums
    /// must share the same order.
    /// </summary>
    public static SUPEROSU_DIRECTION CalDirection(Vector2 scr, Vector2 des, bool isYfowardDown)
    {
        return (SUPEROSU_DIRECTION)(int)COsuStageInfo.CalDirection(scr, des, isYfowardDown);
    }

    public override void LoadStageInfo(byte[] stageInfo)
    {
        using (MemoryStream mem = new MemoryStream(stageInfo))
        {
            using (StreamReader sr = new StreamReader(mem, CommonFunc.GetCharsetEncoding()))
            {
                string section = string.Empty;
                string strLine;
                while ((strLine = sr.ReadLine()) != null)
                {
                    strLine = strLine.Trim();
                    if (IsComment(strLine))
                    {
                        continue;
                    }
                    // A section header needs both brackets and at least two characters; the name
                    // between them stays current until the next header.
                    if (strLine.Length >= 2 && strLine[0] == '[' && strLine[strLine.Length - 1] == ']')
                    {
                        section = strLine.Substring(1, strLine.Length - 2);
                        continue;
                    }

                    string key = string.Empty;
                    string value = string.Empty;
                    // Hit objects and timing points are read only from lines that start with a
                    // number.
                    if (section == "HitObjects" && BeginWithNum(strLine))
                    {
                        AddNewOperator(strLine.Split(','));
                    }
                    else if (section == "TimingPoints" && BeginWithNum(strLine))
                    {
                        // Each timing point overwrites the previous one. Field 0 is the offset in
                        // milliseconds and field 1 the milliseconds per beat, so 500 gives mBPM
                        // 120; a non-positive or unreadable beat length keeps the old BPM. Here
                        // mBeatN is only ever set to 3.
                        string[] fields = strLine.Split(',');
                        float f = 0f;
                        if (fields.Length >= 3)
                        {
                            float.TryParse(fields[0], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out f);
                            mOffset = f / 1000f;
                            if (float.TryParse(fields[1], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out f) && f > 0f)
                            {
                                mBPM = 60000f / f;
                            }
                            int beatN = 0;
                            if (int.TryParse(fields[2], out beatN) && beatN == 3)
                            {
                                mBeatN = 3;
                            }
                        }
                    }
                    else if (section == "Metadata")
                    {
                        SeparateString(strLine, ':', ref key, ref value);
                        // Tags holds the match time in seconds. Source holds a comma-separated
                        // list of show-time rounds, where an unreadable entry becomes 0.
                        if (key == "Tags")
                        {
                            float.TryParse(value, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out mMatchTime);
                        }
                        else if (key == "Source")
                        {
                            string[] rounds = value.Split(',');
                            mShowtimeRound = new int[rounds.Length];
                            for (int i = 0; i < rounds.Length; ++i)
                            {
                                int.TryParse(rounds[i], out mShowtimeRound[i]);
                            }
                        }
                    }
                    else if (section == "Difficulty")
                    {
                        SeparateString(strLine, ':', ref key, ref value);
                        int n = 0;
                        if (key == "OverallDifficulty" && int.TryParse(value, out n))
                        {
                            // The difficulty is clamped to 0..10 before it is stored in a static
                            // on CSuperOsuOpBaseMono; ApproachRate is stored as read.
                            CSuperOsuOpBaseMono.s_nDifficultyLevel = Mathf.Clamp(n, 0, 10);
                        }
                        else if (key == "ApproachRate" && int.TryParse(value, out n))
                        {
                            CSuperOsuOpBaseMono.s_nApproachRate = n;
                        }
                        else if (key == "SliderMultiplier")
                        {
                            float.TryParse(value, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out m_fSliderMultiplier);
                        }
                    }
                }
            }
        }
        // Key balls are marked only after the whole list has been built.
        SetKeyBall();
    }

    /// <summary>
    /// Maps a chart time in milliseconds to seconds on the match timeline, placing the first
    /// operator at mOffset. Example: mOffset 1.5 and a first time of 2000 put 2500 at 2.0. A first
    /// time of 0 leaves the reference unset, so the next operator is also treated as the first and
    /// placed at mOffset.
    /// </summary>
    private float AdjustBeginTime(float time)
    {
        if (m_firstOperatorTime == 0f)
        {
            m_firstOperatorTime = time;
            return mOffset;
        }
        return (time - m_firstOperatorTime) / 1000f + mOffset;
    }

    /// <summary>
    /// Unreadable coordinates become 0.
    /// </summary>
    private static Vector2 GetPosition(string x, string y)
    {
        Vector2 pos = new Vector2();
        float f = 0f;
        float.TryParse(x, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out f); pos.x = f;
        float.TryParse(y, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out f); pos.y = f;
        return pos;
    }

    /// <summary>
    /// Common setup for every operator: the position from fields 0 and 1, the begin time from field
    /// 2, the current round, and the next index in that round. Operators are kept in file order.
    /// </summary>
    private void AddOperator(CSuperOsuOperator op, string[] fields)
    {
        op.Position = GetPosition(fields[0], fields[1]);
        float time = 0f;
        float.TryParse(fields[2], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out time);
        op.BeginTime = AdjustBeginTime(time);
        op.Round = m_nRoundCount;
        op.Index = m_nCurrentRoundOperatorCount++;
        m_OperatorList.Add(op);
    }

    /// <summary>
    /// Slider duration in seconds: length / (100 × multiplier) beats, times BeatTime. Example:
    /// length 200, multiplier 1.4 and BeatTime 0.5 give about 0.71 seconds.
    /// </summary>
    private float SliderTime(string length)
    {
        float len = 0f;
        float.TryParse(length, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out len);
        return len / (100f * m_fSliderMultiplier) * BeatTime;
    }

    private void AddNewOperator(string[] fields)
    {
        // A line with six fields is a tap.
        if (fields.Length == 6)
        {
            AddOperator(new CSuperOsuOperatorClick(), fields);
        }
        else if (fields.Length == 7)
        {
            // A round tag belongs to the round it closes. It gets the current round number, and
            // only afterwards is the round count incremented and the per-round index reset.
            CSuperOsuOperatorRoundTag tag = new CSuperOsuOperatorRoundTag();
            tag.m_nRound = m_nRoundCount;
            if (mShowtimeRound != null)
            {
                tag.m_bShowTime = System.Array.IndexOf(mShowtimeRound, m_nRoundCount) >= 0;
            }
            AddOperator(tag, fields);
            float begin = 0f;
            float end = 0f;
            float.TryParse(fields[2], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out begin);
            float.TryParse(fields[5], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out end);
            // The end in field 5 minus the start in field 2, both in milliseconds, gives the
            // duration in seconds; 40000 and 50000 give 10.
            tag.m_Duration = (end - begin) / 1000f;
            ++m_nRoundCount;
            m_nCurrentRoundOperatorCount = 0;
        }
        else if (fields.Length == 8)
        {
            string[] path = fields[5].Split('|');
            float len = 0f;
            float.TryParse(fields[7], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out len);
            // A straight slider needs exactly one target point, and a missing y after the colon
            // reads as 0. Eight-field lines whose path is neither this nor B add no operator.
            if (path[0] == "L" && path.Length == 2)
            {
                string[] target = path[1].Split(':');
                Vector2 from = GetPosition(fields[0], fields[1]);
                Vector2 to = GetPosition(target[0], target.Length > 1 ? target[1] : "0");
                if (len <= COsuStageInfo.SHORTSLIDETHRESHOLD)
                {
                    CSuperOsuOperatorShortSlide slide = new CSuperOsuOperatorShortSlide();
                    slide.Direction = CalDirection(from, to, true);
                    AddOperator(slide, fields);
                }
                else
                {
                    CSuperOsuOperatorLongPress press = new CSuperOsuOperatorLongPress();
                    // A long press gets an interval of a quarter beat and counts down for the
                    // slider's duration.
                    press.IntervalTime = BeatTime / 4f;
                    press.CountDownTime = SliderTime(fields[7]);
                    AddOperator(press, fields);
                }
            }
            else if (path[0] == "B")
            {
                CSuperOsuOperatorBrokenSlider broken = new CSuperOsuOperatorBrokenSlider();
                // The slider's start point comes first, followed by each x:y pair of the path.
                // Pairs without exactly two parts are skipped, and exact repeats are dropped by
                // AddNote.
                broken.AddNote(GetPosition(fields[0], fields[1]));
                for (int i = 1; i < path.Length; ++i)
                {
                    string[] point = path[i].Split(':');
                    if (point.Length == 2)
                    {
                        broken.AddNote(GetPosition(point[0], point[1]));
                    }
                }
                broken.Length = len;
                broken.MoveTime = SliderTime(fields[7]);
                // SpreadTime is one beat at the BPM in effect when this line is read.
                broken.SpreadTime = GetBrokenSpreadTime();
                AddOperator(broken, fields);
            }
        }
    }

    /// <summary>
    /// The last note before each round tag is the round's key ball.
    /// </summary>
    private void SetKeyBall()
    {
        // last is not reset at a tag, so a tag that follows another tag marks the same note again,
        // and notes after the final tag are never key balls.
        CSuperOsuOperator last = null;
        foreach (CSuperOsuOperator op in m_OperatorList)
        {
            if (op.OpType == ESUPEROSU_OPERATOR_TYPE.ROUNDTAG)
            {
                if (last != null)
                {
                    last.IsKeyBall = true;
                }
            }
            else
            {
                last = op;
            }
        }
    }
}

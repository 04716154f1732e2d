/*
 * Loads a rainbow-mode stage by sorting text lines into round rows, show-time spans and key/value
 * settings. Round rows under "#" tags are buffered. At each PatEnd tag they become
 * RainbowRoundInfo entries, one per row, with one ball colour per character. "@" lines give
 * show-time spans, and other lines go to SetMatchValue with upper-cased keys.
 */
using System;
public class CRainbowShowTime {
    public int BeginTime;
    public int EndTime;
}
public class RainbowRoundInfo {
    public System.Collections.Generic.List<RainbowBallType> BallList = new System.Collections.Generic.List<RainbowBallType>();
    /// <summary>
    /// Stays true unless at least one character in the row maps to a ball colour.
    /// </summary>
    public bool m_bAllEmpty = true;
}

public class CRainbowStageInfo : CMatchStageInfo {
    public System.Collections.Generic.List<RainbowRoundInfo> RoundInfoList = new System.Collections.Generic.List<RainbowRoundInfo>();
    public System.Collections.Generic.List<CRainbowShowTime> ShowTimeList = new System.Collections.Generic.List<CRainbowShowTime>();

    /// <summary>
    /// Maps the digit characters of a round row to ball colours; it is filled at the start of
    /// LoadStageInfo.
    /// </summary>
    System.Collections.Generic.Dictionary<char, RainbowBallType> m_BeatTypeDic = new System.Collections.Generic.Dictionary<char, RainbowBallType>();

    public override void LoadStageInfo(byte[] stageInfo) {
        // Dictionary.Add throws on a key that is already present, so LoadStageInfo can run only
        // once per instance.
        m_BeatTypeDic.Add('1', RainbowBallType.Red);
        m_BeatTypeDic.Add('2', RainbowBallType.Yellow);
        m_BeatTypeDic.Add('3', RainbowBallType.Blue);
        m_BeatTypeDic.Add('4', RainbowBallType.RY);
        m_BeatTypeDic.Add('5', RainbowBallType.RB);
        m_BeatTypeDic.Add('6', RainbowBallType.YB);
        m_BeatTypeDic.Add('7', RainbowBallType.RYB);

        using (System.IO.MemoryStream mem = new System.IO.MemoryStream(stageInfo)) {
            using (System.IO.StreamReader sr = new System.IO.StreamReader(mem, PrideLor.Client.Common.CommonFunc.GetCharsetEncoding())) {
                char[] delChr = new char[] { ' ', '\t' };
                char[] trimChr = new char[] { ' ', '\r', '\n', '\t' };

                System.Collections.Generic.List<string> round = new System.Collections.Generic.List<string>();
                string strLine;
                while ((strLine = sr.ReadLine()) != null) {
                    // Only a truly empty line is skipped. A line of only spaces is trimmed to
                    // empty and falls through to the key/value branch.
                    if (strLine != string.Empty) {
                        strLine = strLine.TrimEnd(trimChr);
                        strLine = strLine.TrimStart(delChr);
                        if (BeginWithFlag(strLine, '#')) {
                            StageTag tag = AnalyseTag(ref strLine, '#');
                            if (tag == StageTag.Round) {
                                strLine = strLine.Replace(" ", string.Empty);
                                string tmp = string.Empty;
                                string roundInfo = string.Empty;
                                SeparateString(strLine, ':', ref tmp, ref roundInfo);
                                // Only the part after ':' is kept, with spaces removed, as one row
                                // of the pending round. Rows after the last PatEnd are never
                                // turned into rounds.
                                round.Add(roundInfo);
                            }
                            else if (tag == StageTag.PatEnd) {
                                AnalysisRoundNote(round);
                                round.Clear();
                            }
                        }
                        else if (BeginWithFlag(strLine, '@')) {
                            strLine = strLine.Replace(" ", string.Empty);
                            string tmp = string.Empty;
                            string strBeginTime = string.Empty;
                            string strEndTime = string.Empty;
                            // The line has three parts: a label, a begin and an end.
                            // Convert.ToInt32 throws FormatException on text that isn't a whole
                            // number.
                            SeparateString(strLine, ':', ref tmp, ref strBeginTime, ref strEndTime);
                            int beginTime = Convert.ToInt32(strBeginTime);
                            int endTime = Convert.ToInt32(strEndTime);
                            // A span is dropped if it begins at 0 or below, or doesn't end after
                            // it begins; "@x:10:5" is ignored.
                            if (beginTime > 0 && beginTime < endTime) {
                                CRainbowShowTime showTime = new CRainbowShowTime();
                                showTime.BeginTime = beginTime;
                                showTime.EndTime = endTime;
                                ShowTimeList.Add(showTime);
                            }
                        }
                        else {
                            string key = string.Empty;
                            string value = string.Empty;
                            SeparateString(strLine, ':', ref key, ref value);
                            // Keys are upper-cased, so SetMatchValue sees the same key whatever
                            // case the file uses.
                            key = key.ToUpper();
                            SetMatchValue(key, value);
                        }
                    }
                }
                sr.Close();
            }
        }
    }

    /// <summary>
    /// Each row string becomes one RainbowRoundInfo with one entry per character. "1037" gives Red,
    /// None, Blue, RYB with m_bAllEmpty false, while "000" gives three None and leaves it true.
    /// </summary>
    private void AnalysisRoundNote(System.Collections.Generic.List<string> roundNote) {
        for (int i = 0; i < roundNote.Count; i++) {
            string line = roundNote[i];
            RainbowRoundInfo roundInfo = new RainbowRoundInfo();
            for (int j = 0; j < line.Length; j++) {
                bool isInfoExist = true;
                char ch = line[j];
                if (m_BeatTypeDic.ContainsKey(ch)) {
                    roundInfo.BallList.Add(m_BeatTypeDic[ch]);
                }
                else {
                    roundInfo.BallList.Add(RainbowBallType.None);
                    isInfoExist = false;
                }
                if (isInfoExist) {
                    roundInfo.m_bAllEmpty = false;
                }
            }
            RoundInfoList.Add(roundInfo);
        }
    }
}

public class CRainbowMode {
    public static int OperatorFingerMax = 3;
}

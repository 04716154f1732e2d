/*
 * Parses an osu-style beatmap text into a flat list of operators for a match stage. LoadStageInfo
 * reads the bytes line by line, tracks the current bracketed section, and hands each data row to
 * its section handler. Timing rows set the offset, beat time and beat count. Metadata and
 * difficulty rows set the match time, the show-time rounds and shared static difficulty values.
 * Hit-object rows become operators through AddNewOperator. Parsing is a single pass, so earlier
 * sections shape later ones: the timing offset feeds each operator's begin time, and the show-time
 * round list must come before the hit objects to mark round tags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using PrideLor.Client.Common;

public class COsuStageInfo : CMatchStageInfo {
    /// <summary>
    /// Slider length at or below which an "L" hit object becomes a short slide instead of a
    /// press-on.
    /// </summary>
    public const float SHORTSLIDETHRESHOLD = 36f;

    private enum EOSU_SECTION{
        EOSU_SECTION_NON,
        EOSU_SECTION_HITOBJECTS,
        EOSU_SECTION_TIMEPOINT,
        EOSU_SECTION_DIFFICULTY,
        EOSU_SECTION_METADATA,
    }
    
    /// <summary>
    /// Operators in file order. Each round tag is the last entry of the round it closes.
    /// </summary>
    private List<COsuOperator> m_OperatorList = new List<COsuOperator>();
    public List<COsuOperator> OperatorList{
        get
        {
            return m_OperatorList;
        }
    }
    /// <summary>
    /// Number of the round being filled. It starts at 1 and goes up after each round tag, so after
    /// loading it is one past the last closed round.
    /// </summary>
    private int m_nRoundCount = 1;
    public int RoundCount
    {
        get
        {
            return m_nRoundCount;
        }
    }

    private bool m_IsRoundEnd = true;

    /// <summary>
    /// Raw millisecond time of the first timed object, used by AdjustBeginTime as the zero point; 0
    /// means it has not been set yet.
    /// </summary>
    private float m_firstOperatorTime = 0f;
    /// <summary>
    /// Index the next operator gets within the current round; it is reset to 0 after each round
    /// tag.
    /// </summary>
    private int m_nCurrentRoundOperatorCount = 0;

    /// <summary>
    /// Round numbers, from the Metadata Source value, whose round tags get m_bShowTime set.
    /// </summary>
    public int[] mShowtimeRound = null;


    public override void LoadStageInfo(byte[] stageInfo){
        using (MemoryStream mem = new MemoryStream(stageInfo)) {
			using (StreamReader sr = new StreamReader(mem, CommonFunc.GetCharsetEncoding())) {
                char[] delChr = new char[] { ' ', '\t'};
                char[] trimChr = new char[] { ' ', '\r', '\n', '\t' };

                string strLine;

                EOSU_SECTION Section = EOSU_SECTION.EOSU_SECTION_NON;

                while ((strLine = sr.ReadLine()) != null) {
                    // Trailing CR, LF, spaces and tabs are removed, but only spaces and tabs are
                    // removed at the start, before the comment, section and number checks.
                    strLine = strLine.TrimEnd(trimChr);
                    strLine = strLine.TrimStart(delChr);

                    if(IsComment(strLine)) {
                        continue;
                    }

                    // get section
                    if(GetSection(strLine, ref Section)) {
                        // Every bracketed line stops here, even an unknown section. An unknown
                        // section switches to EOSU_SECTION_NON, so its rows are ignored.
                        continue;
                    }

                    if (BeginWithNum(strLine))
                    {
                        if(Section == EOSU_SECTION.EOSU_SECTION_HITOBJECTS)
                        {
                            AddNewOperator(strLine);
                        }
                        // Each timing row overwrites mOffset and mBPM, so the last row in the
                        // section wins.
                        if (Section == EOSU_SECTION.EOSU_SECTION_TIMEPOINT)
                        {
                            string[] splitResult = strLine.Split(',');
                            if (splitResult.Length >= 3)
                            {
                                float nTime = 0;
                                float.TryParse(splitResult[0], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out nTime);
                                // Offset in seconds, for example 1500 ms gives 1.5.
                                // AdjustBeginTime adds it to every begin time.
                                mOffset = nTime / 1000;

                                float nBpm = 0;
                                float.TryParse(splitResult[1], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out nBpm);
                                // Field 1 is milliseconds per beat, so 500 gives 60000 / 500 =
                                // 120. A field of 0, or one that doesn't parse, divides by zero
                                // and gives infinity.
                                mBPM = 60000 / nBpm;

                                int nBeatN = 0;
                                int.TryParse(splitResult[2], out nBeatN);
                                // Only a value of 3 is copied; any other count leaves mBeatN as it
                                // was.
                                if (nBeatN == 3)
                                {
                                    mBeatN = 3;
                                }
                            }
                        }

                    }
                    else
                    {
                        string key = null;
                        string value = null;
                        if(Section == EOSU_SECTION.EOSU_SECTION_METADATA){
                            SeparateString(strLine, ':', ref key, ref value);
                            if(key == "Tags") {
                                float nMatchTime = 0;
                                // The Tags value is read as the match time; text that doesn't
                                // parse gives 0.
                                float.TryParse(value, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out nMatchTime);
                                mMatchTime = nMatchTime;
                            }
                            else if (key == "Source")
                            {
                                // Source holds a comma list of round numbers, so "2,5" gives {2,
                                // 5}; entries that don't parse become 0.
                                string[] splitResult = value.Split(',');
                                mShowtimeRound = new int[splitResult.Length];
                                for (int i = 0; i < splitResult.Length; i++)
                                {
                                    int len = 0;
                                    int.TryParse(splitResult[i], out len);
                                    mShowtimeRound[i] = len;
                                }

                            }

                        }
                        else if (Section == EOSU_SECTION.EOSU_SECTION_DIFFICULTY)
                        {
                            SeparateString(strLine, ':', ref key, ref value);
                            if (key == "OverallDifficulty"){
                                int nDifficulty = 0;
                                // Whole numbers only: a value such as 7.5 fails int.TryParse and
                                // stores 0. These are static fields, so all operators share them
                                // and the stage loaded last wins.
                                int.TryParse(value, out nDifficulty);
                                COsuOpBaseMono.s_nDifficultyLevel = nDifficulty;
                            }
                            else if(key == "ApproachRate"){
                                int nApproachRate = 0;
                                int.TryParse(value, out nApproachRate);
                                COsuOpBaseMono.s_nApproachRate = nApproachRate;
                            }


                        }

                    }

                }

                sr.Close();
            }
        }

        // Runs after the whole list is built, because it must see each round tag after the
        // operators before it.
        SetKeyBall();
    }
    
    /// <summary>
    /// Marks the last non-tag operator before each round tag as a key ball. For A, B, tag, C, tag
    /// it marks B and C. A tag with no operator before it marks nothing, and a tag right after
    /// another tag marks the same operator again.
    /// </summary>
    private void SetKeyBall() {
        COsuOperator LastOpt = null;
        for (int i = 0; i < m_OperatorList.Count; i++)
        {
            if (m_OperatorList[i].OpType == EOSU_OPERATOR_TYPE.EOSU_OPERATOR_TYPE_ROUNDTAG) {
                if (LastOpt != null) {
                    LastOpt.IsKeyBall = true;
                }
            }
            else {
                LastOpt = m_OperatorList[i];
            }
        }
    }

    private bool GetSection(string strLine, ref EOSU_SECTION Section)
    {
        // A line needs at least the two brackets. The name between them is compared exactly and is
        // case-sensitive.
        if ((strLine.Length >= 2) && (strLine[0] == '[') && (strLine[strLine.Length - 1] == ']'))
        {
            Section = EOSU_SECTION.EOSU_SECTION_NON;
            string strSection = strLine.Replace("[", string.Empty);
            strSection = strSection.Replace("]", string.Empty);
            if (strSection == "HitObjects")
            {
                Section = EOSU_SECTION.EOSU_SECTION_HITOBJECTS;
            }
            else if (strSection == "Metadata")
            {
                Section = EOSU_SECTION.EOSU_SECTION_METADATA;
            }
            else if (strSection == "TimingPoints")
            {
                Section = EOSU_SECTION.EOSU_SECTION_TIMEPOINT;
            }
            else if (strSection == "Difficulty")
            {
                Section = EOSU_SECTION.EOSU_SECTION_DIFFICULTY;
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Stamps the operator with the current round and its position in that round, then appends it.
    /// For example, the third operator of round 2 gets Round 2 and Index 2.
    /// </summary>
    private void AddOperatorToList(COsuOperator o)
    {
        o.Round = m_nRoundCount;
        o.Index = m_nCurrentRoundOperatorCount;
        m_nCurrentRoundOperatorCount++;
        m_OperatorList.Add(o);
    }

    /// <summary>
    /// Chooses the operator kind by the number of comma fields: 6 is a click, 7 a round tag, and 8
    /// a slider whose kind comes from field 5. Any other count adds nothing.
    /// </summary>
    private void AddNewOperator(string strLine)
    {
		string[] strResult = strLine.Split(',');
        if (strResult.Length == 6)// click
        {
            COsuOperatorClick o = new COsuOperatorClick();
			_GetPositionTimeFromHitObjects(o, strResult);
            AddOperatorToList(o);
        }
        else if (strResult.Length == 7)// round new 
        {
            // The tag is shown with timing if the number of the round it closes is in
            // mShowtimeRound; a null list leaves it false.
            bool bShowTime = false;
            if (mShowtimeRound != null)
            {
                foreach(int nRound in mShowtimeRound)
                {
                    if(m_nRoundCount == nRound)
                    {
                        bShowTime = true;
                        break;
                    }
                }
            }

            m_IsRoundEnd = !m_IsRoundEnd;

			COsuOperatorRoundTag tag = new COsuOperatorRoundTag();
			tag.m_nRound = m_nRoundCount;
			tag.m_bShowTime = bShowTime;

            float endTimeAdjust = 0f;
            float.TryParse(strResult[2], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out endTimeAdjust);
			// Field 2 is the tag's raw start in milliseconds. It is converted like any other begin
			// time, and its raw value is also used for the duration below.
			tag.BeginTime = AdjustBeginTime(endTimeAdjust);

			float fLenth = 0;
			float.TryParse(strResult[5], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out fLenth);
			// Field 5 is an end time in milliseconds, so the duration is that end minus the raw
			// begin time, in seconds.
			tag.m_Duration = (fLenth - endTimeAdjust) / 1000f;

            AddOperatorToList(tag);
            // The tag took the old round number, so it closes that round; later operators start
            // the next round at index 0.
            m_nRoundCount++;
			m_nCurrentRoundOperatorCount = 0;
        }
        else if (strResult.Length == 8)
        {
            string[] subResult = strResult[5].Split('|');
            // An "L" object needs exactly two '|' parts, such as "L|200:150": a straight move to
            // one target point. Any other part count adds nothing.
            if (subResult[0] == "L")// press_on
            {
                if (subResult.Length == 2)
                {
                    Vector2 tagPos = _GetPositionFromHitObjects(subResult[1].Split(':'));
                    Vector2 curPos = _GetPositionFromHitObjects(strResult);

                    float nLong = 0;
                    float.TryParse(strResult[7], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out nLong);
                    
                    // nLong is the slider length from field 7. For example, 30 makes a short slide
                    // and 80 makes a press-on.
                    if(nLong <= SHORTSLIDETHRESHOLD)
                    {
                        COsuOperatorShortSlide o1 = new COsuOperatorShortSlide();
                        _GetPositionTimeFromHitObjects(o1, strResult);
                        // Direction runs from the start point to the L target, with y flipped so
                        // that a larger target y counts as down.
                        o1.Direction = CalDirection(curPos, tagPos, true);
                        AddOperatorToList(o1);
                    }
                    else
                    {
                        COsuOperatorPressOn o1 = _CreatePressOn(CalDirection(curPos, tagPos, true), Mathf.CeilToInt(nLong));
                        _GetPositionTimeFromHitObjects(o1, strResult);
                        AddOperatorToList(o1);
                    }
                }
            }
            else if (subResult[0] == "B")// slide
            {
                // For "B", every '|' part after the first is a path point, and field 7 is the path
                // length.
                float fLenth = 0;
                float.TryParse(strResult[7], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out fLenth);

                COsuOperatorSlide o1 = _CreateSlide(strResult, subResult, fLenth);
                 AddOperatorToList(o1);
            }
            



        }
    }

    /// <summary>
    /// Reads x and y from the first two entries, giving 0 for any that don't parse. It is used both
    /// on whole hit-object rows and on "x:y" pairs split at ':'.
    /// </summary>
    Vector2 _GetPositionFromHitObjects(string[] splitResult)
    {
        float tryResult = 0f;
        Vector2 tagPos = new Vector2();
        float.TryParse(splitResult[0], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out tryResult); tagPos.x = tryResult;
        float.TryParse(splitResult[1], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out tryResult); tagPos.y = tryResult;
        return tagPos;
    }

    /// <summary>
    /// Sets the position from fields 0 and 1 and the begin time from raw field 2. The first object
    /// passed here therefore sets the zero point in AdjustBeginTime.
    /// </summary>
    void _GetPositionTimeFromHitObjects(COsuOperator OsuOpt, string[] splitResult)
    {
		float tryResult = 0f;
		Vector2 curPos = new Vector2();
		float.TryParse(splitResult[0], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out tryResult); curPos.x = tryResult;
		float.TryParse(splitResult[1], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out tryResult); curPos.y = tryResult;
        OsuOpt.Position = curPos;

        float.TryParse(splitResult[2], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out tryResult);
		OsuOpt.BeginTime = AdjustBeginTime(tryResult);
    }

    /// <summary>
    /// Turns a raw millisecond time into seconds from the first recorded time, plus mOffset. With
    /// an offset of 2.0 and a first time of 2000, a later 3500 gives (3500 - 2000) / 1000 + 2.0 =
    /// 3.5. The first call returns mOffset alone. A stored raw time of 0 counts as unset, so the
    /// next call sets the zero point again.
    /// </summary>
    public float AdjustBeginTime(float time)
    {
        float beginTime = 0f;
        if (m_firstOperatorTime == 0f)
        {
            beginTime = mOffset;
            m_firstOperatorTime = time;
        }
        else
        {
            beginTime = (time - m_firstOperatorTime) / 1000 + mOffset;
        }
        return beginTime;
    }

    /// <summary>
    /// Maps the vector from scr to des to one of eight directions by its clockwise angle from up.
    /// The sectors are 45 degrees wide and centred on each direction.
    /// </summary>
    public static OUS_DIRECTION CalDirection(Vector2 scr, Vector2 des, bool isYfowardDown)
    {
        OUS_DIRECTION dir = OUS_DIRECTION.eOUS_DIRECTION_UP;
        Vector2 vec = des - scr;
        if(isYfowardDown)
        {
            // With isYfowardDown, y is negated, so a target with a larger y than the source maps
            // to DOWN: (100,100) to (100,200) gives 180 degrees.
            vec.y *= -1;
        }
		
        float fAngle = Vector2.Angle(Vector2.up, vec);
        // Vector2.Angle gives only 0 to 180, so vectors pointing left are mirrored into 180 to
        // 360. For example, (-1, 0) gives 360 - 90 = 270, which is LEFT.
        if(vec.x < 0){
            fAngle = 360 - fAngle;
        }

        if (fAngle <= 22.5)
        {
            dir = OUS_DIRECTION.eOUS_DIRECTION_UP;
        }
        else if (fAngle <= 67.5)
        {
            dir = OUS_DIRECTION.eOUS_DIRECTION_RIGHTUP;
        }
        else if (fAngle <= 112.5)
        {
            dir = OUS_DIRECTION.eOUS_DIRECTION_RIGHT;
        }
        else if (fAngle <= 157.5)
        {
            dir = OUS_DIRECTION.eOUS_DIRECTION_RIGHTDOWN;
        }
        else if (fAngle <= 202.5)
        {
            dir = OUS_DIRECTION.eOUS_DIRECTION_DOWN;
        }
        else if (fAngle <= 247.5)
        {
            dir = OUS_DIRECTION.eOUS_DIRECTION_DOWNLEFT;
        }
        else if (fAngle <= 292.5)
        {
            dir = OUS_DIRECTION.eOUS_DIRECTION_LEFT;
        }
        else if (fAngle <= 337.5)
        {
            dir = OUS_DIRECTION.eOUS_DIRECTION_LEFTUP;
        }
        else
        {
            // Angles above 337.5 wrap round to UP.
            dir = OUS_DIRECTION.eOUS_DIRECTION_UP;
        }

		return dir;
	}

	private COsuOperatorPressOn _CreatePressOn(OUS_DIRECTION dir, float fLong)
	{
		COsuOperatorPressOn opt = new COsuOperatorPressOn ();
        // Integer division: lengths from 37 to 69 give 1, and 100 gives 2.
        opt.time = Mathf.CeilToInt(fLong) / 35;
		opt.Direction = dir;
		opt.IntervalTime = BeatTime/4;

		return opt;
	}

    private COsuOperatorSlide _CreateSlide(string[] splitResult, string[] subsplitResult, float len)
    {
        COsuOperatorSlide slide = new COsuOperatorSlide();

        _GetPositionTimeFromHitObjects(slide, splitResult);
        string strX = null;
        string strY = null;
        float slidePointx = 0f;
        float slidePointy = 0f;
        Vector2 subPos = new Vector2();
        List<Vector2> slidePointList = new List<Vector2>();
        // The path starts at the slide's own position, followed by each "x:y" point after the B,
        // so "B|120:80|160:40" gives three points.
        slidePointList.Add(slide.Position);
        for (int i = 1; i < subsplitResult.Length; ++i)
        {
            SeparateString(subsplitResult[i], ':', ref strX, ref strY);
            float.TryParse(strX, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out slidePointx);
            float.TryParse(strY, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out slidePointy);
            subPos.x = slidePointx;
            subPos.y = slidePointy;
            // Vector2 is a struct, so each Add stores a copy and later writes to subPos don't
            // change points already added.
            slidePointList.Add(subPos);
        }
        slide.InitOsuSlide(slidePointList, len);

        return slide;
    }
}

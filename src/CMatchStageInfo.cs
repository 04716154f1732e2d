using System;

/// <summary>
/// What every stage file gives a match: the song's timing and the line helpers the mode parsers
/// share. Times are in seconds once read; the text stage files give them in milliseconds.
/// </summary>
public abstract class CMatchStageInfo
{
    public float mOffset = 0f;          // first round, seconds from the song start
    public float mOffset_2 = 0f;        // heart beat: first drum round
    public float mBPM = 500f;           // milliseconds per beat
    public int mBeatN = 4;              // beats per round
    public float mKSpeed = 1f;          // ball track speed factor
    public float mMatchTime = 0f;       // match end
    public float mDanceTime = 0f;       // dancers start

    public abstract void LoadStageInfo(byte[] stageInfo);

    /// <summary>
    /// Seconds per beat.
    /// </summary>
    public float BeatTime
    {
        get { return mBPM / 1000f; }
    }

    /// <summary>
    /// Seconds one round lasts: mBeatN beats.
    /// </summary>
    public float RoundTime
    {
        get { return BeatTime * mBeatN; }
    }

    /// <summary>
    /// Settings of the text stage files, keys upper-cased: BPM (beats a minute), BEATN, KSPEED,
    /// and OFFSET, OFFSET2, DANCETIME, MATCHTIME in milliseconds.
    /// </summary>
    protected void SetMatchValue(string key, string value)
    {
        float f = 0f;
        if (!float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f))
        {
            return;
        }
        switch (key)
        {
            case "BPM":
                if (f > 0f)
                {
                    mBPM = 60000f / f;
                }
                break;
            case "BEATN":
                if (f >= 1f)
                {
                    mBeatN = (int)f;
                }
                break;
            case "KSPEED":
                if (f > 0f)
                {
                    mKSpeed = f;
                }
                break;
            case "OFFSET":
                mOffset = f / 1000f;
                break;
            case "OFFSET2":
                mOffset_2 = f / 1000f;
                break;
            case "DANCETIME":
                mDanceTime = f / 1000f;
                break;
            case "MATCHTIME":
                mMatchTime = f / 1000f;
                break;
        }
    }

    protected bool BeginWithFlag(string line, char flag)
    {
        return line.Length > 0 && line[0] == flag;
    }

    protected bool BeginWithNum(string line)
    {
        return line.Length > 0 && (char.IsDigit(line[0]) || (line[0] == '-' && line.Length > 1 && char.IsDigit(line[1])));
    }

    protected bool IsComment(string line)
    {
        return line.Length == 0 || line.StartsWith("//");
    }

    /// <summary>
    /// Drops the flag from the line and tells what the tag is.
    /// </summary>
    protected StageTag AnalyseTag(ref string line, char flag)
    {
        if (!BeginWithFlag(line, flag))
        {
            return StageTag.None;
        }
        line = line.Substring(1).Trim();
        if (string.Compare(line, "PATEND", StringComparison.OrdinalIgnoreCase) == 0)
        {
            return StageTag.PatEnd;
        }
        return StageTag.Round;
    }

    /// <summary>
    /// "key:value": value is what follows the first separator, empty when there is none.
    /// </summary>
    protected void SeparateString(string line, char sep, ref string key, ref string value)
    {
        int i = line.IndexOf(sep);
        if (i < 0)
        {
            key = line.Trim();
            value = string.Empty;
        }
        else
        {
            key = line.Substring(0, i).Trim();
            value = line.Substring(i + 1).Trim();
        }
    }

    protected void SeparateString(string line, char sep, ref string key, ref string value1, ref string value2)
    {
        string rest = string.Empty;
        SeparateString(line, sep, ref key, ref rest);
        SeparateString(rest, sep, ref value1, ref value2);
    }
}

using System.Collections.Generic;

public class COsuResult
{
    WrappedInt mComboCount = new WrappedInt();

    WrappedInt mLatestBeatMark = new WrappedInt();

    WrappedInt mLatestBeatRank = new WrappedInt();

    WrappedInt mLatestRoundMark = new WrappedInt();

    List<WrappedInt> mLatestRoundRank = new List<WrappedInt>();

    WrappedInt mLatestRoundComboCount = new WrappedInt();

    WrappedInt mLatestRoundOperatorCount = new WrappedInt();

    WrappedInt mAllComboCombo = new WrappedInt();

    /// <summary>
    /// The row is the combo level in steps of 10 hits, capped at 10. The column is the good rank
    /// counted above Bad.
    /// </summary>
    int[,] mBaseMark = { { 300, 400, 500 },
                         { 330, 440, 550 },
                         { 360, 480, 600 },
                         { 390, 520, 650 },
                         { 420, 560, 700 },
                         { 450, 600, 750 },
                         { 480, 640, 800 },
                         { 510, 680, 850 },
                         { 540, 720, 900 },
                         { 570, 760, 950 },
                         { 600, 800, 1000 }
                        };

    int m_BadBaseMark = 250;

    public WrappedInt AllComboCombo
    {
        get
        {
            return mAllComboCombo;
        }
        set
        {
            mAllComboCombo = value;
        }
    }

    public WrappedInt LatestRoundOperatorCount
    {
        get
        {
            return mLatestRoundOperatorCount;
        }
        set
        {
            mLatestRoundOperatorCount = value;
        }
    }


    public WrappedInt ComboCount
    {
        get
        {
            return mComboCount;
        }
        set
        {
            mComboCount = value;
        }
    }

    public WrappedInt LatestRoundComboCount
    {
        get
        {
            return mLatestRoundComboCount;
        }
        set
        {
            mLatestRoundComboCount = value;
        }
    }

    public WrappedInt LatestBeatMark
    {
        get
        {
            return mLatestBeatMark;
        }
        set
        {
            mLatestBeatMark = value;
        }
    }

    public WrappedInt LatestBeatRank
    {
        get
        {
            return mLatestBeatRank;
        }
        set
        {
            mLatestBeatRank = value;
        }
    }

    public WrappedInt LatestRoundMark
    {
        get
        {
            return mLatestRoundMark;
        }
        set
        {
            mLatestRoundMark = value;
        }
    }

    public List<WrappedInt> LatestRoundRank
    {
        get
        {
            return mLatestRoundRank;
        }
        set
        {
            mLatestRoundRank = value;
        }
    }

    public void InitOsuResult()
    {
        mComboCount.Value = 0;
    }

    public void AddRank(BeatResultRank eRank)
    {
        // Any rank at or below Bad resets the combo. The score is 250 times the rank's distance
        // from Bad plus one, so Bad itself gives 250.
        if (eRank <= BeatResultRank.Bad)
        {
            mComboCount.Value = 0;
            mLatestBeatMark.Value = m_BadBaseMark * ((int)eRank - (int)BeatResultRank.Bad + 1);
        }
        else
        {
            // Ranks above Bad raise the combo before the level is found. The 25th consecutive hit
            // is level 2, and 110 hits or more stay at level 10.
            int nCurrnetCount = mComboCount.Value + 1;
            mLatestRoundComboCount.Value += 1;
            int level = nCurrnetCount / 10;
            if (level > 10)
            {
                level = 10;
            }
            // Only ranks up to three above Bad fit the table columns.
            mLatestBeatMark.Value = mBaseMark[level, (int)eRank - (int)BeatResultRank.Bad - 1];
            mComboCount.Value = nCurrnetCount;
        }
        mLatestRoundMark.Value += mLatestBeatMark.Value;
        mLatestBeatRank.Value = (int)eRank;

        // The rank is cloned because mLatestBeatRank is reused for every beat.
        mLatestRoundRank.Add(mLatestBeatRank.Clone());
        mLatestRoundOperatorCount.Value += 1;
    }

    /// <summary>
    /// ComboCount is not reset here, so a combo carries across rounds.
    /// </summary>
    public void StartNewRound()
    {
        mLatestRoundMark.Value = 0;
        mLatestRoundComboCount.Value = 0;
        mLatestRoundOperatorCount.Value = 0;
        mLatestRoundRank.Clear();
    }
}

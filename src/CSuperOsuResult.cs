/*
 * Keeps one player's running super osu score. AddRank turns each judged rank into a beat mark and
 * updates the combo and the per-round totals, and StartNewRound clears those round totals. Every
 * value lives in a WrappedInt exposed through a property.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSuperOsuResult
{
    private WrappedInt mComboCount = new WrappedInt();
    private WrappedInt mLatestBeatMark = new WrappedInt();
    private WrappedInt mLatestBeatRank = new WrappedInt();
    private WrappedInt mLatestRoundMark = new WrappedInt();
    private List<WrappedInt> mLatestRoundRank = new List<WrappedInt>();
    private WrappedInt mLatestRoundComboCount = new WrappedInt();
    private WrappedInt mLatestRoundOperatorCount = new WrappedInt();
    private WrappedInt mAllComboCombo = new WrappedInt();

    /// <summary>
    /// The row is (combo after this hit) / 10, capped at 10. The column is the rank's offset from
    /// Good. For example, reaching combo 25 with Good gives row 2, column 0, which is 360.
    /// </summary>
    int[,] mBaseMark = new int[,]
        {
            {300,400,500},
            {330,440,550},
            {360,480,600},
            {390,520,650},
            {420,560,700},
            {450,600,750},
            {480,640,800},
            {510,680,850},
            {540,720,900},
            {570,760,950},
            {600,800,1000}
        };

    /// <summary>
    /// Marks for Bad and the ranks below it are multiples of this value.
    /// </summary>
    int m_BadBaseMark = 250;

    public WrappedInt AllComboCombo
    {
        get { return mAllComboCombo; }
        set { mAllComboCombo = value; }
    }

    public WrappedInt LatestRoundOperatorCount
    {
        get { return mLatestRoundOperatorCount; }
        set { mLatestRoundOperatorCount = value; }
    }
    public WrappedInt ComboCount
    {
        get { return mComboCount; }
        set { mComboCount = value; }
    }
    public WrappedInt LatestRoundComboCount
    {
        get { return mLatestRoundComboCount; }
        set { mLatestRoundComboCount = value; }
    }
    public WrappedInt LatestBeatMark
    {
        get { return mLatestBeatMark; }
        set { mLatestBeatMark = value; }
    }
    public WrappedInt LatestBeatRank
    {
        get { return mLatestBeatRank; }
        set { mLatestBeatRank = value; }
    }
    public WrappedInt LatestRoundMark
    {
        get { return mLatestRoundMark; }
        set { mLatestRoundMark = value; }
    }
    public List<WrappedInt> LatestRoundRank
    {
        get { return mLatestRoundRank; }
        set { mLatestRoundRank = value; }
    }
   
    /// <summary>
    /// Resets only the running combo; the round totals are cleared by StartNewRound.
    /// </summary>
    public void InitOsuResult()
    {
        mComboCount.Value = 0;
    }

    public void AddRank(BeatResultRank eRank)
    {
        // Bad and any rank below it break the combo. The mark is 250 times (rank - Miss), taken
        // from the enum's numeric order.
        if (BeatResultRank.Bad >= eRank)
        {
            mComboCount.Value = 0;
            mLatestBeatMark.Value = m_BadBaseMark * ((int)eRank - (int)BeatResultRank.Miss);
        }
        else
        {
            // g is the combo including this hit. Example: a combo of 99 and a rank two above Good
            // give g 100, row 10 and column 2, a mark of 1000, and the combo becomes 100.
            int g = mComboCount.Value + 1;
            mLatestRoundComboCount.Value += 1;
            int i = g / 10;
            if (i > 10)
            {
                i = 10;
            }
            mLatestBeatMark.Value = mBaseMark[i, (int)eRank - (int)BeatResultRank.Good];

            mComboCount.Value = g;
        }
        // Every rank, bad or not, adds its beat mark to the round total, appends its rank to the
        // round list and counts as one operator.
        mLatestRoundMark.Value += mLatestBeatMark.Value;

        mLatestBeatRank.Value = (int)eRank;
        mLatestRoundRank.Add(mLatestBeatRank.Clone());

        mLatestRoundOperatorCount.Value += 1;
    }

    /// <summary>
    /// The running combo is left untouched, so a combo carries on across rounds.
    /// </summary>
    public void StartNewRound()
    {
        mLatestRoundMark.Value = 0;
        mLatestRoundComboCount.Value = 0;
        mLatestRoundOperatorCount.Value = 0;
        mLatestRoundRank.Clear();
    }

  
}

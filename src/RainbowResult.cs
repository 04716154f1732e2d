/*
 * Scores one beat at a time and keeps running totals. AddBeat updates the combo, turns the rank
 * into a mark with the combo raise, adds the mark to the round's total and records the rank in the
 * round's list. InitResult clears everything. StartNewRound clears only the round's total and
 * list, so the combo carries across rounds. The properties hand out the WrappedInt objects
 * themselves, so readers keep seeing later values.
 */
using System.Collections.Generic;

/// <summary>
/// The rainbow mode's marks: each ball is rated on its own (Perfect 200 down to Bad 50, Miss 0),
/// plus 20% for every ten of the running combo; Bad or Miss breaks the combo.
/// </summary>
public class RainbowResult
{
    /// <summary>
    /// Indexed by the rank's integer value, so the first two ranks score nothing.
    /// </summary>
    private static int[] s_RankScore = new int[] { 0, 0, 50, 100, 150, 200 };
    private const int ComboBonus = 20;

    private WrappedInt mComboCount = new WrappedInt();
    private WrappedInt mLatestBeatMark = new WrappedInt();
    private WrappedInt mLatestBeatRank = new WrappedInt();
    private WrappedInt mLatestRoundMark = new WrappedInt();
    private List<WrappedInt> mLatestRoundRank = new List<WrappedInt>();

    public WrappedInt ComboCount { get { return mComboCount; } }
    public WrappedInt LatestBeatMark { get { return mLatestBeatMark; } }
    public WrappedInt LatestBeatRank { get { return mLatestBeatRank; } }
    public WrappedInt LatestRoundMark { get { return mLatestRoundMark; } }
    public List<WrappedInt> LatestRoundRank { get { return mLatestRoundRank; } }

    public void InitResult()
    {
        mComboCount.Value = 0;
        mLatestBeatMark.Value = 0;
        mLatestBeatRank.Value = 0;
        StartNewRound();
    }

    public void AddBeat(BeatResultRank rank)
    {
        // The combo changes before the rate is taken, so a beat that breaks the combo gets rate 0.
        if (rank <= BeatResultRank.Bad)
        {
            mComboCount.Value = 0;
        }
        else
        {
            ++mComboCount.Value;
        }
        // Ten percent steps of the combo, at most 10: combo 37 gives rate 3, and any combo of 100
        // or more gives 10.
        int rate = mComboCount.Value > 100 ? 10 : mComboCount.Value / 10;
        int score = s_RankScore[(int)rank];
        // Perfect at rate 3 gives 200 + 200 * 3 * 20 / 100 = 320. Multiplying before the integer
        // division keeps the fraction.
        mLatestBeatMark.Value = score + score * rate * ComboBonus / 100;
        mLatestBeatRank.Value = (int)rank;
        mLatestRoundMark.Value += mLatestBeatMark.Value;
        // Stores a Clone, not the shared object, because the shared object's Value is rewritten on
        // every beat.
        mLatestRoundRank.Add(mLatestBeatRank.Clone());
    }

    public void StartNewRound()
    {
        mLatestRoundMark.Value = 0;
        mLatestRoundRank.Clear();
    }
}

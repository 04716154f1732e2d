/*
 * Tracks scoring for a rhythm game. AddBeatCheck updates the combo streak from each beat's rank,
 * scores that beat with a combo multiplier, and adds the score and rank to the current round's
 * totals. InitResult clears everything, while StartNewRound clears only the round totals, so a
 * combo carries across rounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class CRhythmResult
{
    private WrappedInt mComboCount = new WrappedInt();
    private WrappedInt mLatestBeatMark = new WrappedInt();
    private WrappedInt mLatestBeatRank = new WrappedInt();
    private WrappedInt mLatestRoundMark = new WrappedInt();
    private List<WrappedInt> m_listLatestRoundRank = new List<WrappedInt>();
    public WrappedInt ComnoCount { get { return mComboCount; } }
    public WrappedInt LatestBeatMark { get { return mLatestBeatMark; } }
    public WrappedInt LatestBeatRank { get { return mLatestBeatRank; } }
    public WrappedInt LatestRoundMark { get { return mLatestRoundMark; } }
    public List<WrappedInt> ListLatestRoundRank { get { return m_listLatestRoundRank; } }



    public void InitResult()
    {
        mComboCount.Value = 0;
        mLatestBeatMark.Value = 0;
        mLatestBeatRank.Value = 0;
        mLatestRoundMark.Value = 0;
        m_listLatestRoundRank.Clear();
    }

    public void AddBeatCheck(CRhythmOverInfo overInfo)
    {

        BeatResultRank rank = overInfo.m_ResultRank;

        // Relies on enum order: Bad and every lower rank break the combo.
        if ((int)rank <= (int)BeatResultRank.Bad)
        {
            mComboCount.Value = 0;
        }
        else
        {
            ++mComboCount.Value;
        }


        // The combo rate rises by one for every ten consecutive hits, using integer division, and
        // is capped at 10 once the combo passes 100. A combo of 35 gives a rate of 3.
        int nComboRate = mComboCount.Value > 100 ? 10 : mComboCount.Value / 10;
        int nScore = overInfo.m_nScore;

        // The bonus is a percentage applied to the combo rate. For example, score 100, rate 3 and
        // bonus 20 give 100 + 100*3*20/100 = 160.
        mLatestBeatMark.Value = nScore + nScore * nComboRate * overInfo.m_nBonus / 100;
        mLatestBeatRank.Value = (int)rank;


        mLatestRoundMark.Value += mLatestBeatMark.Value;
        m_listLatestRoundRank.Add(mLatestBeatRank.Clone());
    }

    public void StartNewRound()
    {
        mLatestRoundMark.Value = 0;
        m_listLatestRoundRank.Clear();
    }

}

/// <summary>
/// Scores one round of beat input. InitResult splits a timing range into perfect, cool, good and
/// bad bands. AddRoundCheck or AddRoundMiss then turns a timing offset and ball count into a rank
/// and a mark. The mark is a rank percent of a ball-count score, plus 50 percent more per
/// consecutive perfect. The latest mark, rank and perfect streak are kept in WrappedInt fields and
/// read through the properties.
/// </summary>
public class AuditionResult
{
    private const int mContinuousPBonus = 50; // 百分比

    private const int mMissPercent = 0; // 百分比
    private const int mBadPercent = 30; // 百分比
    private const int mGoodPercent = 50; // 百分比
    private const int mCoolPercent = 70; // 百分比
    private const int mPerfectPercent = 100; // 百分比

    private const int mPerfectRatio = 3;
    private const int mCoolRatio = 4;
    private const int mGoodRatio = 4;
    private const int mBadRatio = 2;
    private const int mMissRatio = 0;

    private float mTotalRange;
    private float mPerfectRange;
    private float mCoolRange;
    private float mGoodRange;

    private int[] mBasePercent = new int[5] {
        mMissPercent,
        mBadPercent,
        mGoodPercent,
        mCoolPercent,
        mPerfectPercent
    };

    private WrappedInt mContinuousPCount = new WrappedInt();
    private WrappedInt mLatestRoundMark = new WrappedInt();
    private WrappedInt mLatestRoundRank = new WrappedInt();

    public WrappedInt ContinuousPCount { get { return mContinuousPCount; } }
    public WrappedInt LatestRoundMark { get { return mLatestRoundMark; } }
    public WrappedInt LatestRoundRank { get { return mLatestRoundRank; } }

    private int _CalcuBaseMark(int ballCount)
    {
        int baseMark = 0;
        if ( ballCount > 0 )
        {
            // 1 ball gives 500 and 5 balls give 50*5*4 + 500 = 1500. Zero or fewer balls give 0.
            baseMark = mContinuousPBonus * ballCount * ( ballCount - 1 ) + 500;
        }
        return baseMark;
    }

    public void InitResult(float range)
    {
        mTotalRange = range;
        // The ratios total 13, so perfect lies within 3/13 of the range, cool within 7/13 and good
        // within 11/13. For range 1.3 these are 0.3, 0.7 and 1.1.
        mPerfectRange = mTotalRange * mPerfectRatio / (mPerfectRatio + mCoolRatio + mGoodRatio + mBadRatio + mMissRatio);
        mCoolRange = mTotalRange * (mPerfectRatio + mCoolRatio) / (mPerfectRatio + mCoolRatio + mGoodRatio + mBadRatio + mMissRatio);
        mGoodRange = mTotalRange * (mPerfectRatio + mCoolRatio + mGoodRatio) / (mPerfectRatio + mCoolRatio + mGoodRatio + mBadRatio + mMissRatio);

        mContinuousPCount.Value = 0;
        mLatestRoundMark.Value = 0;
        mLatestRoundRank.Value = 0;
    }

    public void AddRoundCheck(float offset, int ballCount)
    {
        BeatResultRank rank = BeatResultRank.None;
        if ( offset >= -mPerfectRange && offset <= mPerfectRange)
        {
            rank = BeatResultRank.Perfect;
            // The streak grows before the mark is computed, so even the first perfect earns a 50
            // percent bonus.
            ++mContinuousPCount.Value;
        }
        else
        {
            if (offset >= -mCoolRange && offset <= mCoolRange)
            {
                rank = BeatResultRank.Cool;
            }
            else if (offset >= -mGoodRange && offset <= mGoodRange)
            {
                rank = BeatResultRank.Good;
            }
            else if (offset >= -mTotalRange && offset <= mTotalRange)
            {
                rank = BeatResultRank.Bad;
            }
            else
            {
                rank = BeatResultRank.Miss;
            }
            mContinuousPCount.Value = 0;
        }

        int baseMark = _CalcuBaseMark( ballCount );
        // The rank value minus one indexes mBasePercent, whose order runs miss, bad, good, cool,
        // perfect.
        int rankIndex = (int)rank - 1;
        int baseRoundMark = baseMark * mBasePercent[rankIndex] / 100;
        // Integer math. A perfect with 5 balls and streak 2 scores 1500 + 1500*2*50/100 = 3000. A
        // cool scores 1500*70/100 = 1050 with no bonus, since the streak is reset.
        mLatestRoundMark.Value = baseRoundMark + baseRoundMark * mContinuousPCount.Value * mContinuousPBonus/100;
        mLatestRoundRank.Value = (int)rank;
    }

    public void AddRoundMiss( int ballCount)
    {
        mContinuousPCount.Value = 0;
        int baseMark = _CalcuBaseMark( ballCount );
        int index = (int)BeatResultRank.Miss - 1;
        // The miss percent is 0, so this mark is 0 whatever the ball count.
        int mark = mBasePercent[index] * baseMark;
        mLatestRoundMark.Value = mark;
        mLatestRoundRank.Value = (int)BeatResultRank.Miss;
    }
}

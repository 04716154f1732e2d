/*
 * Plain data for one round: its number, its ball types, and an all-empty flag that starts true.
 */
using UnityEngine;
using System.Collections.Generic;

public class CRhythmRoundInfo
{
    public int RoundNO;
    public List<RhythmBallType> BallList = new List<RhythmBallType>();
    public bool m_bAllEmpty = true;
}

/*
 * Note data for one round: each BallList entry holds a single tap or a chain of sub-notes.
 */
using System.Collections.Generic;
using System;

public class TranditionalSubNote
{
    public bool Double = false;
    public int[] Position = new int[2];
}

public class TranditionalRoundInfo
{
    public List<TranditionalSubNote[]> BallList = new List<TranditionalSubNote[]>();
}

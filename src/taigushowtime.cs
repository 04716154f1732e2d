/*
 * Data holders: a show-time window of begin and end times, and a round's ball list with an
 * all-empty flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class CTaiguShowTime
{
	public int BeginTime;
	public int EndTime;
}

public class TaiguRoundInfo
{
	public System.Collections.Generic.List<TaiguBallType> BallList = new System.Collections.Generic.List<TaiguBallType>();
	public bool m_bAllEmpty = true;
}

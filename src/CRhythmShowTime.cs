/*
 * Plain pair of integer begin and end times for a show interval.
 */
using UnityEngine;

public class CRhythmShowTime
{
    public int BeginTime;
    public int EndTime;
}

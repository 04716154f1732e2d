/*
 * Schedules timed events. TimeLineElement carries a time, a function name and positional
 * parameters. CTimeLineQueue groups elements by exact time in a sorted dictionary, so Dequeue
 * yields the earliest time first and, within one time, the element enqueued first.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 时间event元素
/// </summary>
public class TimeLineElement
{
    public float m_Time;
    public string m_functionName;
    private System.Collections.ArrayList m_Param = new System.Collections.ArrayList();
    public TimeLineElement()
    { }

    public void pushParam(object param)
    {
        m_Param.Add(param);
    }

    public Object GetParamByIndex(int Index)
    {
        // Out-of-range indexes give null instead of throwing.
        if (Index >= 0 && Index < m_Param.Count)
        {
            return m_Param[Index];
        }
        return null;
    }
}

public class CTimeLineQueue
{
    private SortedDictionary<float, Queue<TimeLineElement>> m_Data = new SortedDictionary<float, Queue<TimeLineElement>>();

    public CTimeLineQueue()
    {}

    public void Enqueue(TimeLineElement tle)
    {
        Queue<TimeLineElement> innnerData = null;
        // Float keys match only on exact equality, so nearly equal times form separate buckets.
        if(!m_Data.TryGetValue(tle.m_Time, out innnerData))
        {
            innnerData = new Queue<TimeLineElement>();
            m_Data.Add(tle.m_Time, innnerData);
        }
        innnerData.Enqueue(tle);
    }

    /// <summary>
    /// 取出队镜头元素，首先取出时间最早的那一个，然后取出该时间相同中最早进入的那一个
    /// </summary>
    public TimeLineElement Dequeue()
    {
        TimeLineElement res = null;
        // An empty queue returns null.
        if (m_Data.Count > 0)
        {
            Queue<TimeLineElement> innnerData = null;
            // The first value of a SortedDictionary belongs to its smallest key, so the loop just
            // takes that value.
            foreach (Queue<TimeLineElement> v in m_Data.Values)
            {
                innnerData = v;
                break;
            }
            res = innnerData.Dequeue();
            if (innnerData.Count == 0)
            {
                // Removing the emptied bucket keeps NextEventTime and Dequeue from ever seeing an
                // empty queue.
                m_Data.Remove(res.m_Time);
            }
        }
        return res;
    }
    /// <summary>
    /// 事件最早执行的时间
    /// </summary>
    public float NextEventTime
    {
        get
        {
            // -1 signals that no event is queued.
            float time = -1;
            foreach (float v in m_Data.Keys)
            {
                time = v;
                break;
            }
            return time;
        }
    }

    public void ClearAll()
    {
        foreach (Queue<TimeLineElement> v in m_Data.Values)
        {
            v.Clear();
        }
        m_Data.Clear();
    }

}

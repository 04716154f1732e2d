using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Passes an animation's events on to another object: the animation calls the events on its own
/// object, where this takes them and sends each to the target by the name it was added with.
/// </summary>
public class CAniEventNoticer : MonoBehaviour
{
    private Animation m_Animation = null;
    private GameObject m_Target = null;
    private List<string> m_FunctionNames = new List<string>();

    public void Bind(Animation ani, GameObject target)
    {
        m_Animation = ani;
        m_Target = target;
    }

    /// <summary>
    /// The event's function is the target's; the clip calls OnNoticeEvent here with the event's
    /// index in intParameter.
    /// </summary>
    public void AddAniEvent(string clipName, AnimationEvent aniEvent)
    {
        if (m_Animation == null)
        {
            return;
        }
        AnimationClip clip = m_Animation.GetClip(clipName);
        if (clip == null)
        {
            return;
        }
        m_FunctionNames.Add(aniEvent.functionName);
        aniEvent.intParameter = m_FunctionNames.Count - 1;
        aniEvent.functionName = "OnNoticeEvent";
        clip.AddEvent(aniEvent);
    }

    private void OnNoticeEvent(AnimationEvent aniEvent)
    {
        int index = aniEvent.intParameter;
        if (m_Target != null && index >= 0 && index < m_FunctionNames.Count)
        {
            m_Target.SendMessage(m_FunctionNames[index], aniEvent, SendMessageOptions.DontRequireReceiver);
        }
    }
}

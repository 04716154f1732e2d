// Stand-in for the Unity engine: coroutines and their yield instructions (null, WaitForSeconds, WaitForEndOfFrame,
// a nested IEnumerator or Coroutine, a WWW), resumed by the frames as the engine resumes them, and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal string m_Name;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_bDone;
        internal object m_Wait;
        internal float m_fResumeAt;
        internal int m_nYieldFrame;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_fSeconds;

        public WaitForSeconds(float seconds) { m_fSeconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_Running = new List<Coroutine>();

        sealed class Invocation
        {
            internal MonoBehaviour m_Owner;
            internal string m_Name;
            internal float m_fAt;
        }

        static readonly List<Invocation> s_Invokes = new List<Invocation>();

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (mb.m_bDestroyed || !mb.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_Owner = mb;
            c.m_Name = name;
            c.m_Stack.Push(routine);
            s_Running.Add(c);
            Advance(c);
            return c;
        }

        // Runs the coroutine up to its next yield that waits.
        static void Advance(Coroutine c)
        {
            while (!c.m_bDone)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.m_bDone) return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) Finish(c);
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator)
                {
                    c.m_Stack.Push((IEnumerator)cur);
                    continue;
                }
                c.m_Wait = cur;
                c.m_nYieldFrame = Time.frameCount;
                WaitForSeconds w = cur as WaitForSeconds;
                if (w != null) c.m_fResumeAt = Time.time + w.m_fSeconds;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_bDone = true;
            c.m_Stack.Clear();
            s_Running.Remove(c);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.m_Wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || c.m_nYieldFrame >= Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.time >= c.m_fResumeAt;
            if (w is Coroutine) return ((Coroutine)w).m_bDone;
            if (w is WWW) return ((WWW)w).isDone;
            return true;
        }

        internal static void Step(bool endOfFrame)
        {
            if (!endOfFrame) RunInvokes();
            foreach (Coroutine c in s_Running.ToArray())
            {
                if (c.m_bDone) continue;
                // Only a destroyed owner ends its coroutines here, unlike Unity, which also stops
                // a script's coroutines when its game object is deactivated.
                if (c.m_Owner.m_bDestroyed) { Finish(c); continue; }
                if (Ready(c, endOfFrame)) Advance(c);
            }
        }

        internal static void Stop(MonoBehaviour mb, string name)
        {
            foreach (Coroutine c in s_Running.ToArray())
                if (c.m_Owner == (object)mb && c.m_Name == name) Finish(c);
        }

        internal static void StopAll(MonoBehaviour mb)
        {
            foreach (Coroutine c in s_Running.ToArray())
                if (c.m_Owner == (object)mb) Finish(c);
        }

        internal static void Invoke(MonoBehaviour mb, string name, float time)
        {
            s_Invokes.Add(new Invocation { m_Owner = mb, m_Name = name, m_fAt = Time.time + time });
        }

        static void RunInvokes()
        {
            foreach (Invocation i in s_Invokes.ToArray())
            {
                if (i.m_Owner.m_bDestroyed) { s_Invokes.Remove(i); continue; }
                if (Time.time < i.m_fAt) continue;
                s_Invokes.Remove(i);
                object r;
                // The result of the call is ignored, so a name the script has no method for is
                // dropped without a word, unlike Unity, which logs an error that the invoked
                // method couldn't be called.
                Messages.Call(i.m_Owner, i.m_Name, null, out r);
            }
        }
    }
}

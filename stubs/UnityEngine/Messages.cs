// Stand-in for the Unity engine: calls a script's message methods by name, as the engine does (private or public,
// no parameter or one; a message that returns an IEnumerator runs as a coroutine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> s_Cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

        static MethodInfo[] Find(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo[] found;
            if (s_Cache.TryGetValue(key, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(All | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition
                        && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
            found = list.ToArray();
            s_Cache[key] = found;
            return found;
        }

        static MethodInfo Pick(MethodInfo[] ms, object arg)
        {
            if (ms.Length == 0) return null;
            if (arg != null)
            {
                foreach (MethodInfo m in ms)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(arg)) return m;
                }
                // One whose parameter the argument converts to (a number, a name); else no parameter, as the engine
                // calls an overload without one when none takes the argument.
                foreach (MethodInfo m in ms)
                    if (m.GetParameters().Length == 1 && (m.GetParameters()[0].ParameterType.IsValueType || m.GetParameters()[0].ParameterType == typeof(string))) return m;
            }
            foreach (MethodInfo m in ms)
                if (m.GetParameters().Length == 0) return m;
            return ms[0];
        }

        static object[] Args(MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0) return null;
            Type pt = ps[0].ParameterType;
            if (arg == null) return new object[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
            if (!pt.IsInstanceOfType(arg))
            {
                try { arg = pt.IsEnum ? (arg is string ? Enum.Parse(pt, (string)arg, true) : Enum.ToObject(pt, arg)) : Convert.ChangeType(arg, pt); }
                catch (Exception) { arg = pt.IsValueType ? Activator.CreateInstance(pt) : null; }
            }
            return new object[] { arg };
        }

        // Calls the method on the script; true when the script has it.
        internal static bool Call(MonoBehaviour mb, string name, object arg, out object result)
        {
            result = null;
            MethodInfo m = Pick(Find(mb.GetType(), name), arg);
            if (m == null) return false;
            try { result = m.Invoke(mb, Args(m, arg)); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        // A message the engine sends to one script (Awake, Start, Update, ...).
        internal static void CallOwn(MonoBehaviour mb, string name)
        {
            object r;
            if (Call(mb, name, null, out r) && r is IEnumerator && !mb.m_bDestroyed)
                Coroutines.Start(mb, (IEnumerator)r, null);
        }

        // SendMessage to every script of an active object; true when one had the method.
        internal static bool Send(GameObject go, string name, object arg)
        {
            if (go.m_bDestroyed || (!go.activeInHierarchy && !go.m_bAsset)) return false;
            bool got = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_bDestroyed) continue;
                object r;
                if (Call(mb, name, arg, out r))
                {
                    got = true;
                    if (r is IEnumerator) Coroutines.Start(mb, (IEnumerator)r, null);
                }
            }
            return got;
        }
    }
}

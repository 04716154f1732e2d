/*
 * Routes named events to listeners kept in one static table, shared by three Messenger classes
 * that differ only in how many arguments their delegates take. AddListener first checks through
 * OnListenerAdding that the event's existing delegate has the same type, then combines the handler
 * into it. RemoveListener subtracts the handler and drops the entry once none are left. Broadcast
 * fetches the combined delegate through GetListeners and runs every listener in one call. It logs
 * instead of throwing when there are no listeners or the types do not match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrideLor.Client.Common.Messenger
{
    /// <summary>
    /// The table of listeners by event name that the three Messenger classes share. A listener
    /// registered with one argument list is only reached by broadcasts with the same one.
    /// </summary>
    internal static class MessengerInternal
    {
        /// <summary>
        /// Each event name maps to one multicast delegate of a single type, or to null for a name
        /// that has just been registered.
        /// </summary>
        public static Dictionary<string, Delegate> s_EventTable = new Dictionary<string, Delegate>();
        /// <summary>
        /// Broadcasts that give no mode log an error when the event has no listeners.
        /// </summary>
        public static readonly MessengerMode DEFAULT_MODE = MessengerMode.REQUIRE_LISTENER;

        public static void OnListenerAdding(string eventType, Delegate listenerBeingAdded)
        {
            if (!s_EventTable.ContainsKey(eventType))
            {
                // A null entry is added first so that AddListener's indexer read cannot miss the
                // key.
                s_EventTable.Add(eventType, null);
            }
            Delegate d = s_EventTable[eventType];
            // The exact delegate types are compared, so Callback<int> and Callback<float> clash
            // under one name, and so do Callback<T> and Callback<T, U>.
            if (d != null && d.GetType() != listenerBeingAdded.GetType())
            {
                throw new ArgumentException(string.Format("Messenger: listener for \"{0}\" has signature {1}, not {2}", eventType, listenerBeingAdded.GetType().Name, d.GetType().Name));
            }
        }

        public static void OnListenerRemoved(string eventType)
        {
            // Removing the last handler leaves null. The key is then dropped, so the next
            // AddListener for that name may use any signature.
            if (s_EventTable.ContainsKey(eventType) && s_EventTable[eventType] == null)
            {
                s_EventTable.Remove(eventType);
            }
        }

        /// <summary>
        /// Returns the listeners of the event as T; with none, a REQUIRE_LISTENER broadcast is
        /// reported as an error.
        /// </summary>
        public static T GetListeners<T>(string eventType, MessengerMode mode) where T : class
        {
            Delegate d;
            if (!s_EventTable.TryGetValue(eventType, out d) || d == null)
            {
                if (mode == MessengerMode.REQUIRE_LISTENER)
                {
                    Debug.LogError("Messenger: broadcasting \"" + eventType + "\" but no listener found");
                }
                return null;
            }
            // A listener of another delegate type gives null here, and that is logged whatever the
            // mode.
            T callback = d as T;
            if (callback == null)
            {
                Debug.LogError("Messenger: broadcasting \"" + eventType + "\" with arguments that its listeners do not take");
            }
            return callback;
        }
    }

    public static class Messenger
    {
        public static void AddListener(string eventType, Callback handler)
        {
            MessengerInternal.OnListenerAdding(eventType, handler);
            // Casting a null entry gives null, and combining null with the handler gives just the
            // handler, so the first listener needs no special case.
            MessengerInternal.s_EventTable[eventType] = (Callback)MessengerInternal.s_EventTable[eventType] + handler;
        }

        public static void RemoveListener(string eventType, Callback handler)
        {
            Delegate d;
            // A handler of the wrong type, or one for an unknown event, is ignored without any
            // report.
            if (MessengerInternal.s_EventTable.TryGetValue(eventType, out d) && d is Callback)
            {
                // Delegate subtraction removes the most recently added instance of handler. If it
                // was never added, the entry stays as it was.
                MessengerInternal.s_EventTable[eventType] = (Callback)d - handler;
                MessengerInternal.OnListenerRemoved(eventType);
            }
        }

        public static void Broadcast(string eventType)
        {
            Broadcast(eventType, MessengerInternal.DEFAULT_MODE);
        }

        public static void Broadcast(string eventType, MessengerMode mode)
        {
            Callback callback = MessengerInternal.GetListeners<Callback>(eventType, mode);
            if (callback != null)
            {
                // The combined listeners run in the order they were added. An exception from one
                // of them stops the ones after it.
                callback();
            }
        }
    }

    /// <summary>
    /// Same scheme as Messenger for listeners that take one argument. The event name shares the
    /// table with the other arities.
    /// </summary>
    public static class Messenger<T>
    {
        public static void AddListener(string eventType, Callback<T> handler)
        {
            MessengerInternal.OnListenerAdding(eventType, handler);
            MessengerInternal.s_EventTable[eventType] = (Callback<T>)MessengerInternal.s_EventTable[eventType] + handler;
        }

        public static void RemoveListener(string eventType, Callback<T> handler)
        {
            Delegate d;
            if (MessengerInternal.s_EventTable.TryGetValue(eventType, out d) && d is Callback<T>)
            {
                MessengerInternal.s_EventTable[eventType] = (Callback<T>)d - handler;
                MessengerInternal.OnListenerRemoved(eventType);
            }
        }

        public static void Broadcast(string eventType, T arg1)
        {
            Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
        }

        public static void Broadcast(string eventType, T arg1, MessengerMode mode)
        {
            Callback<T> callback = MessengerInternal.GetListeners<Callback<T>>(eventType, mode);
            if (callback != null)
            {
                callback(arg1);
            }
        }
    }

    /// <summary>
    /// Same scheme for listeners that take two arguments.
    /// </summary>
    public static class Messenger<T, U>
    {
        public static void AddListener(string eventType, Callback<T, U> handler)
        {
            MessengerInternal.OnListenerAdding(eventType, handler);
            MessengerInternal.s_EventTable[eventType] = (Callback<T, U>)MessengerInternal.s_EventTable[eventType] + handler;
        }

        public static void RemoveListener(string eventType, Callback<T, U> handler)
        {
            Delegate d;
            if (MessengerInternal.s_EventTable.TryGetValue(eventType, out d) && d is Callback<T, U>)
            {
                MessengerInternal.s_EventTable[eventType] = (Callback<T, U>)d - handler;
                MessengerInternal.OnListenerRemoved(eventType);
            }
        }

        public static void Broadcast(string eventType, T arg1, U arg2)
        {
            Broadcast(eventType, arg1, arg2, MessengerInternal.DEFAULT_MODE);
        }

        public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode)
        {
            Callback<T, U> callback = MessengerInternal.GetListeners<Callback<T, U>>(eventType, mode);
            if (callback != null)
            {
                callback(arg1, arg2);
            }
        }
    }
}

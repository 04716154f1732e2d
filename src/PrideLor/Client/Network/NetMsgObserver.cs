using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network
{
    /// <summary>
    /// The processors one owner registered, by message id. Each observer is listed in NetMsgMap
    /// from its creation until Release, and gets every message dispatched there.
    /// </summary>
    public class NetMsgObserver
    {
        private Dictionary<int, NetMsgProcessor> m_Processors = new Dictionary<int, NetMsgProcessor>();

        public NetMsgObserver()
        {
            NetMsgMap.AddObserver(this);
        }

        /// <summary>
        /// Adds a processor for the id; several processors of one id are all called, in order.
        /// </summary>
        public void AddNetMsgProcessor(int nMsgType, NetMsgProcessor processor)
        {
            NetMsgProcessor old;
            if (m_Processors.TryGetValue(nMsgType, out old))
            {
                m_Processors[nMsgType] = old + processor;
            }
            else
            {
                m_Processors[nMsgType] = processor;
            }
        }

        public void AddNetMsgProcessor(uint nMsgType, NetMsgProcessor processor)
        {
            AddNetMsgProcessor((int)nMsgType, processor);
        }

        /// <summary>
        /// The same, for an id given as a member of one of the id tables.
        /// </summary>
        public void AddNetMsgProcessor(Enum eMsgType, NetMsgProcessor processor)
        {
            AddNetMsgProcessor(Convert.ToInt32(eMsgType), processor);
        }

        public void ClearNetMsgProcessor()
        {
            m_Processors.Clear();
        }

        /// <summary>
        /// Takes the observer out of NetMsgMap; it gets no more messages.
        /// </summary>
        public void Release()
        {
            m_Processors.Clear();
            NetMsgMap.RemoveObserver(this);
        }

        public void ProcessNetMsg(GameMsgBase Msg)
        {
            NetMsgProcessor processor;
            if (m_Processors.TryGetValue(Msg.MsgType, out processor))
            {
                processor(Msg);
            }
        }
    }

    /// <summary>
    /// Every live observer; a received message goes to each of them.
    /// </summary>
    public static class NetMsgMap
    {
        private static List<NetMsgObserver> s_Observers = new List<NetMsgObserver>();

        public static void AddObserver(NetMsgObserver observer)
        {
            if (!s_Observers.Contains(observer))
            {
                s_Observers.Add(observer);
            }
        }

        public static void RemoveObserver(NetMsgObserver observer)
        {
            s_Observers.Remove(observer);
        }

        /// <summary>
        /// Observers added or removed by a processor take effect from the next message.
        /// </summary>
        public static void DispatchNetMsg(GameMsgBase Msg)
        {
            if (Msg == null)
            {
                return;
            }
            NetMsgObserver[] observers = s_Observers.ToArray();
            for (int i = 0; i < observers.Length; ++i)
            {
                if (s_Observers.Contains(observers[i]))
                {
                    observers[i].ProcessNetMsg(Msg);
                }
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using PrideLor.Client.Network.Login;

namespace PrideLor.Client.Network
{
    /// <summary>
    /// The TCP link to the game server. A background thread connects and reads; Update, called
    /// each frame on the main thread, hands what arrived to the processor: the connect result
    /// (GAMEMSG_SYSTEM_connect, EVENT_CONNECT_SUCCESS), each message made by MsgFactory from its
    /// id, and the loss of the link (GAMEMSG_SYSTEM_disconnect, EVENT_DISCONNECT).
    /// A frame is an int length (little-endian) of what follows, the ushort id, then the body.
    /// </summary>
    public class NetConnection
    {
        private const int MaxFrameLength = 16 * 1024 * 1024;

        private NetMsgProcessor m_Processor;
        private Queue<GameMsgBase> m_RecvQueue = new Queue<GameMsgBase>();
        private object m_SendLock = new object();
        private TcpClient m_Client = null;
        private NetworkStream m_Stream = null;
        private int m_nGeneration = 0;
        private volatile bool m_bConnected = false;

        public NetConnection(NetMsgProcessor processor)
        {
            m_Processor = processor;
        }

        public bool IsConnected
        {
            get { return m_bConnected; }
        }

        /// <summary>
        /// Drops any earlier link and connects anew; the result comes through Update.
        /// </summary>
        public void Connect(string strIP, int nPort)
        {
            Close();
            TcpClient client = new TcpClient();
            client.NoDelay = true;
            int nGeneration;
            lock (m_RecvQueue)
            {
                nGeneration = ++m_nGeneration;
                m_Client = client;
            }
            Thread thread = new Thread(() => Run(client, strIP, nPort, nGeneration));
            thread.IsBackground = true;
            thread.Name = "NetConnection";
            thread.Start();
        }

        /// <summary>
        /// Ends the link without raising EVENT_DISCONNECT; what it still had queued is dropped.
        /// </summary>
        public void Close()
        {
            TcpClient client;
            lock (m_RecvQueue)
            {
                ++m_nGeneration;
                m_RecvQueue.Clear();
                client = m_Client;
                m_Client = null;
                m_Stream = null;
                m_bConnected = false;
            }
            if (client != null)
            {
                client.Close();
            }
        }

        /// <summary>
        /// Encodes and sends the message; false if there is no link or the write failed.
        /// </summary>
        public bool SendMessage(GameMsgBase Msg)
        {
            NetworkStream stream = m_Stream;
            if (Msg == null || stream == null || !m_bConnected)
            {
                return false;
            }
            NetWriteBuffer body = new NetWriteBuffer();
            Msg.encodeMessage(body);
            byte[] frame = new byte[4 + body.Length];
            int nLength = body.Length;
            frame[0] = (byte)nLength;
            frame[1] = (byte)(nLength >> 8);
            frame[2] = (byte)(nLength >> 16);
            frame[3] = (byte)(nLength >> 24);
            Buffer.BlockCopy(body.GetBytes(), 0, frame, 4, nLength);
            try
            {
                lock (m_SendLock)
                {
                    stream.Write(frame, 0, frame.Length);
                }
                return true;
            }
            catch (Exception)
            {
                // The reading thread sees the broken link and raises EVENT_DISCONNECT.
                return false;
            }
        }

        /// <summary>
        /// Main thread, each frame: hands the messages that had arrived when the frame began to the processor in
        /// arrival order; an answer to a request sent meanwhile waits for the next frame, as it would over a network,
        /// so that a window made by a handler has started (and listens) by then.
        /// </summary>
        public void Update()
        {
            int nCount;
            lock (m_RecvQueue)
            {
                nCount = m_RecvQueue.Count;
            }
            for (int i = 0; i < nCount; i++)
            {
                GameMsgBase Msg;
                lock (m_RecvQueue)
                {
                    if (m_RecvQueue.Count == 0)
                    {
                        return;
                    }
                    Msg = m_RecvQueue.Dequeue();
                }
                m_Processor(Msg);
            }
        }

        private void Post(int nGeneration, GameMsgBase Msg)
        {
            lock (m_RecvQueue)
            {
                if (nGeneration == m_nGeneration)
                {
                    m_RecvQueue.Enqueue(Msg);
                }
            }
        }

        private void Run(TcpClient client, string strIP, int nPort, int nGeneration)
        {
            NetworkStream stream;
            try
            {
                client.Connect(strIP, nPort);
                stream = client.GetStream();
            }
            catch (Exception)
            {
                Post(nGeneration, new GAMEMSG_SYSTEM_connect(false));
                return;
            }
            lock (m_RecvQueue)
            {
                if (nGeneration != m_nGeneration)
                {
                    client.Close();
                    return;
                }
                m_Stream = stream;
                m_bConnected = true;
                m_RecvQueue.Enqueue(new GAMEMSG_SYSTEM_connect(true));
            }
            try
            {
                byte[] head = new byte[4];
                while (true)
                {
                    ReadFull(stream, head);
                    int nLength = head[0] | (head[1] << 8) | (head[2] << 16) | (head[3] << 24);
                    if (nLength < 2 || nLength > MaxFrameLength)
                    {
                        throw new IOException("bad frame length " + nLength);
                    }
                    byte[] payload = new byte[nLength];
                    ReadFull(stream, payload);
                    GameMsgBase Msg = Decode(payload);
                    if (Msg != null)
                    {
                        Post(nGeneration, Msg);
                    }
                }
            }
            catch (Exception)
            {
                lock (m_RecvQueue)
                {
                    if (nGeneration == m_nGeneration)
                    {
                        m_bConnected = false;
                        m_Stream = null;
                        m_RecvQueue.Enqueue(new GAMEMSG_SYSTEM_disconnect());
                    }
                }
                client.Close();
            }
        }

        /// <summary>
        /// The message of one frame, or null (logged) if its id is unknown or its body does not read.
        /// </summary>
        private static GameMsgBase Decode(byte[] payload)
        {
            NetReadBuffer DataIn = new NetReadBuffer(payload);
            ushort nMsgType = DataIn.GetUShort();
            GameMsgBase Msg = MsgFactory.CreateMsg(nMsgType);
            if (Msg == null)
            {
                UnityEngine.Debug.LogWarning("NetConnection: no message for id " + nMsgType);
                return null;
            }
            try
            {
                Msg.decodeMessage(DataIn);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("NetConnection: " + Msg.GetType().Name + " does not decode: " + e.Message);
                return null;
            }
            return Msg;
        }

        private static void ReadFull(NetworkStream stream, byte[] buffer)
        {
            int nRead = 0;
            while (nRead < buffer.Length)
            {
                int n = stream.Read(buffer, nRead, buffer.Length - nRead);
                if (n <= 0)
                {
                    throw new IOException("connection closed");
                }
                nRead += n;
            }
        }
    }
}

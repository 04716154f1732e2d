// Stand-in for the game server: listens on the address the data folder's server list names, reads each client's
// frames (int length, ushort id, body: the game's NetConnection framing), decodes each request with the game's own
// message classes, hands it to the handler an area registered for its type, and logs every message by name.
// The areas (Areas/*.cs, one per job area) find themselves: each class implementing IArea is created once and
// registers its handlers and its parts of a role's login. Started on a data folder, it starts the photo server
// (stubs/PhotoServer) beside it, at the server list's upload and download address.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PrideLor.Client.Common.Json;
using PrideLor.Client.Network;

namespace GameServer
{
    /// <summary>
    /// A job area of the world: registers its request handlers (Server.On) and what it adds to a role's login.
    /// </summary>
    public interface IArea
    {
        void Register(Server server);
    }

    public sealed class Server
    {
        readonly Dictionary<ushort, Action<Session, GameMsgBase>> m_Handlers = new Dictionary<ushort, Action<Session, GameMsgBase>>();
        readonly List<Session> m_Sessions = new List<Session>();
        readonly List<TcpListener> m_Listeners = new List<TcpListener>();
        readonly Dictionary<Type, IArea> m_Areas = new Dictionary<Type, IArea>();
        int m_nNextSession = 0;
        volatile bool m_bStopped = false;
        // The photo server that the server list names beside it (started with Start(dataFolder)).
        PhotoServer.PhotoServer m_Photos;

        // Everything the requests change; handlers run one at a time under this lock.
        public readonly object Lock = new object();
        public readonly World World;

        // Where the log goes (the console by default).
        public static Action<string> Log = line => Console.WriteLine(line);

        /// <summary>
        /// Where a session's role is apart from the world (a room, a wedding room, ...): each area that keeps
        /// such places adds a lookup answering null when the role is in none of its own.
        /// </summary>
        public readonly List<Func<Session, object>> Places = new List<Func<Session, object>>();

        /// <summary>
        /// The named packets of a role's login answer (GameMsg_S2C_CreateRoleSuc): each area adds its own.
        /// </summary>
        public event Action<Role, Dictionary<string, byte[]>> LoginPackets;

        /// <summary>
        /// After a role's login answer: what world entry waits for and what each area tells a role coming in.
        /// </summary>
        public event Action<Session> RoleEntered;

        /// <summary>
        /// The session's role leaves the world (logout or a lost link); Role is still set while this runs.
        /// </summary>
        public event Action<Session> RoleLeft;

        Server(string dataFolder)
        {
            World = new World(dataFolder);
            foreach (Type type in typeof(Server).Assembly.GetTypes())
            {
                if (!type.IsAbstract && typeof(IArea).IsAssignableFrom(type))
                {
                    m_Areas[type] = (IArea)Activator.CreateInstance(type);
                }
            }
            // All made before any registers, so that one area may reach another's events.
            foreach (IArea area in m_Areas.Values)
            {
                area.Register(this);
            }
        }

        /// <summary>
        /// Starts the server on the data folder (config/ServerList.json names the addresses; the game's
        /// CParserServerInfo gives each server its port) and listens until Stop.
        /// </summary>
        public static Server Start(string dataFolder)
        {
            Server server = Start(dataFolder, ReadEndPoints(dataFolder));
            server.m_Photos = PhotoServer.PhotoServer.Start(ReadPhotoEndPoints(dataFolder), line => Log(line));
            return server;
        }

        /// <summary>
        /// The server list's upload and download addresses (the photo server's).
        /// </summary>
        static List<IPEndPoint> ReadPhotoEndPoints(string dataFolder)
        {
            CParserServerInfo info = new CParserServerInfo();
            info.Parse((JsonNode_Object)Json.Parse(File.ReadAllText(Path.Combine(dataFolder, "config", "ServerList.json"))));
            List<IPEndPoint> list = new List<IPEndPoint>();
            foreach (CParserServerInfo.IPInfo ip in new[] { info.UploadIPInfo, info.DownloadIPInfo })
            {
                list.Add(new IPEndPoint(IPAddress.Parse(ip.m_IP), ip.m_Port));
            }
            return list;
        }

        /// <summary>
        /// Starts the server on the data folder, listening at the addresses given (port 0: one the system picks;
        /// EndPoints tells where).
        /// </summary>
        public static Server Start(string dataFolder, List<IPEndPoint> endPoints)
        {
            Server server = new Server(dataFolder);
            foreach (IPEndPoint endPoint in endPoints)
            {
                TcpListener listener = new TcpListener(endPoint);
                listener.Start();
                server.m_Listeners.Add(listener);
                Log("server: listening on " + listener.LocalEndpoint);
                Thread thread = new Thread(() => server.Accept(listener));
                thread.IsBackground = true;
                thread.Name = "GameServer accept";
                thread.Start();
            }
            return server;
        }

        /// <summary>
        /// The distinct addresses of the server list's game servers.
        /// </summary>
        static List<IPEndPoint> ReadEndPoints(string dataFolder)
        {
            string path = Path.Combine(dataFolder, "config", "ServerList.json");
            JsonNode_Object json = Json.Parse(File.ReadAllText(path)) as JsonNode_Object;
            if (json == null)
            {
                throw new InvalidDataException(path + " is no server list");
            }
            CParserServerInfo info = new CParserServerInfo();
            info.Parse(json);
            List<IPEndPoint> list = new List<IPEndPoint>();
            foreach (CParserServerInfo.ServerInfo server in info.GetServerList())
            {
                IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(server.m_ServerIp), server.m_ServerPort);
                if (!list.Contains(endPoint))
                {
                    list.Add(endPoint);
                }
            }
            return list;
        }

        public List<IPEndPoint> EndPoints
        {
            get { return m_Listeners.ConvertAll(listener => (IPEndPoint)listener.LocalEndpoint); }
        }

        public void Stop()
        {
            m_bStopped = true;
            foreach (TcpListener listener in m_Listeners)
            {
                listener.Stop();
            }
            if (m_Photos != null)
            {
                m_Photos.Stop();
            }
            List<Session> sessions;
            lock (m_Sessions)
            {
                sessions = new List<Session>(m_Sessions);
            }
            foreach (Session session in sessions)
            {
                session.Close();
            }
        }

        /// <summary>
        /// The area of that type (for one area to ask another, e.g. the room a role is in).
        /// </summary>
        public T Area<T>() where T : class, IArea
        {
            IArea area;
            m_Areas.TryGetValue(typeof(T), out area);
            return area as T;
        }

        /// <summary>
        /// Handles the requests of message type T.
        /// </summary>
        public void On<T>(Action<Session, T> handler) where T : GameMsgBase, new()
        {
            ushort id = new T().MsgType;
            m_Handlers[id] = (session, msg) => handler(session, (T)msg);
        }

        /// <summary>
        /// The connected sessions whose roles are in the world.
        /// </summary>
        public List<Session> InWorld()
        {
            List<Session> list = new List<Session>();
            lock (m_Sessions)
            {
                foreach (Session session in m_Sessions)
                {
                    if (session.Role != null)
                    {
                        list.Add(session);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// The place the session's role is in (null: the world itself).
        /// </summary>
        public object PlaceOf(Session session)
        {
            foreach (Func<Session, object> place in Places)
            {
                object where = place(session);
                if (where != null)
                {
                    return where;
                }
            }
            return null;
        }

        /// <summary>
        /// Whether the session's account is a game master's. The game's operators name the masters: the data folder's
        /// config/GameMasters.txt holds their account names, one a line (`#` starts a comment), read at each question,
        /// so that an account named while the server runs is a master from its next request.
        /// </summary>
        public bool IsMaster(Session session)
        {
            string path = Path.Combine(World.DataFolder, "config", "GameMasters.txt");
            if (session.Account == null || !File.Exists(path))
            {
                return false;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                if (!line.TrimStart().StartsWith("#") && line.Trim() == session.Account.m_strName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The session of a role in the world, or null when it is away.
        /// </summary>
        public Session SessionOf(uint nRoleID)
        {
            lock (m_Sessions)
            {
                foreach (Session session in m_Sessions)
                {
                    if (session.Role != null && session.Role.m_nRoleID == nRoleID)
                    {
                        return session;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The login answer of the role: its packets from every area.
        /// </summary>
        public Dictionary<string, byte[]> MakeLoginPackets(Role role)
        {
            Dictionary<string, byte[]> packets = new Dictionary<string, byte[]>();
            if (LoginPackets != null)
            {
                LoginPackets(role, packets);
            }
            return packets;
        }

        /// <summary>
        /// Tells every area that the session's role came into the world.
        /// </summary>
        public void EnterWorld(Session session)
        {
            if (RoleEntered != null)
            {
                RoleEntered(session);
            }
        }

        /// <summary>
        /// Runs the action under the world's lock after the delay (a match's start, a countdown).
        /// </summary>
        public void After(double dSeconds, Action action)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                timer.Dispose();
                if (m_bStopped)
                {
                    return;
                }
                lock (Lock)
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        Log("server: timed action failed: " + e);
                    }
                }
            }, null, TimeSpan.FromSeconds(dSeconds), Timeout.InfiniteTimeSpan);
        }

        void Accept(TcpListener listener)
        {
            while (!m_bStopped)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                client.NoDelay = true;
                Session session = new Session(this, client, Interlocked.Increment(ref m_nNextSession));
                lock (m_Sessions)
                {
                    m_Sessions.Add(session);
                }
                Log("server: #" + session.Id + " connected");
                Thread thread = new Thread(session.Run);
                thread.IsBackground = true;
                thread.Name = "GameServer #" + session.Id;
                thread.Start();
            }
        }

        internal void Dispatch(Session session, ushort nMsgType, NetReadBuffer DataIn)
        {
            GameMsgBase msg = MsgFactory.CreateClientMsg(nMsgType);
            if (msg == null)
            {
                Log("server: #" + session.Id + " <- unknown message id " + nMsgType);
                return;
            }
            try
            {
                msg.decodeMessage(DataIn);
            }
            catch (Exception e)
            {
                Log("server: #" + session.Id + " <- " + msg.GetType().Name + " does not decode: " + e.Message);
                return;
            }
            Action<Session, GameMsgBase> handler;
            if (!m_Handlers.TryGetValue(nMsgType, out handler))
            {
                Log("server: #" + session.Id + " <- " + msg.GetType().Name + " (no handler)");
                return;
            }
            Log("server: #" + session.Id + " <- " + msg.GetType().Name);
            lock (Lock)
            {
                try
                {
                    handler(session, msg);
                }
                catch (Exception e)
                {
                    Log("server: #" + session.Id + " " + msg.GetType().Name + " failed: " + e);
                }
            }
        }

        internal void Closed(Session session)
        {
            lock (m_Sessions)
            {
                if (!m_Sessions.Remove(session))
                {
                    return;
                }
            }
            Log("server: #" + session.Id + " disconnected");
            lock (Lock)
            {
                LeaveWorld(session);
                session.Account = null;
            }
        }

        /// <summary>
        /// Takes the session's role out of the world, telling every area.
        /// </summary>
        public void LeaveWorld(Session session)
        {
            if (session.Role == null)
            {
                return;
            }
            try
            {
                if (RoleLeft != null)
                {
                    RoleLeft(session);
                }
            }
            catch (Exception e)
            {
                Log("server: #" + session.Id + " leaving failed: " + e);
            }
            session.Role = null;
        }
    }

    /// <summary>
    /// One connected client: its account and role once logged in.
    /// </summary>
    public sealed class Session
    {
        const int MaxFrameLength = 16 * 1024 * 1024;

        readonly Server m_Server;
        readonly TcpClient m_Client;
        readonly NetworkStream m_Stream;
        readonly object m_SendLock = new object();

        public readonly int Id;
        public Account Account;
        public Role Role;

        internal Session(Server server, TcpClient client, int nId)
        {
            m_Server = server;
            m_Client = client;
            m_Stream = client.GetStream();
            Id = nId;
        }

        public Server Server { get { return m_Server; } }

        // The address the client reached this server at (which of the server list's servers it chose).
        public IPEndPoint LocalEndPoint { get { return (IPEndPoint)m_Client.Client.LocalEndPoint; } }

        /// <summary>
        /// Encodes the message in its frame and sends it.
        /// </summary>
        public void Send(GameMsgBase msg)
        {
            NetWriteBuffer body = new NetWriteBuffer();
            msg.encodeMessage(body);
            int nLength = body.Length;
            byte[] frame = new byte[4 + nLength];
            frame[0] = (byte)nLength;
            frame[1] = (byte)(nLength >> 8);
            frame[2] = (byte)(nLength >> 16);
            frame[3] = (byte)(nLength >> 24);
            Buffer.BlockCopy(body.GetBytes(), 0, frame, 4, nLength);
            Server.Log("server: #" + Id + " -> " + msg.GetType().Name);
            try
            {
                lock (m_SendLock)
                {
                    m_Stream.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception)
            {
                // The reading thread sees the broken link and closes the session.
            }
        }

        public void Close()
        {
            m_Client.Close();
        }

        internal void Run()
        {
            try
            {
                byte[] head = new byte[4];
                while (true)
                {
                    ReadFull(head);
                    int nLength = head[0] | (head[1] << 8) | (head[2] << 16) | (head[3] << 24);
                    if (nLength < 2 || nLength > MaxFrameLength)
                    {
                        throw new IOException("bad frame length " + nLength);
                    }
                    byte[] payload = new byte[nLength];
                    ReadFull(payload);
                    NetReadBuffer DataIn = new NetReadBuffer(payload);
                    ushort nMsgType = DataIn.GetUShort();
                    m_Server.Dispatch(this, nMsgType, DataIn);
                }
            }
            catch (Exception)
            {
            }
            m_Client.Close();
            m_Server.Closed(this);
        }

        void ReadFull(byte[] buffer)
        {
            int nRead = 0;
            while (nRead < buffer.Length)
            {
                int n = m_Stream.Read(buffer, nRead, buffer.Length - nRead);
                if (n <= 0)
                {
                    throw new IOException("connection closed");
                }
                nRead += n;
            }
        }
    }
}

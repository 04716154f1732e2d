// The message layer's rules (the game's login through its connection to the server stand-in and the reply in the
// login window's handler is EngineTests.LoginScreenTakesTheTypedAccountAndSendsTheLogin): the connection's events,
// the buffers' widths, every message's round trip and the ids.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Login;
using Xunit;

namespace Game.Tests
{
    public class NetworkTests
    {
        // Pumps the connection as the frame loop does, until the condition holds.
        static void PumpUntil(NetConnection conn, Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!done() && DateTime.Now < end)
            {
                conn.Update();
                Thread.Sleep(5);
            }
        }

        // The connection's events as the game's handlers get them: a refused connect, then a link the server drops.
        [Fact]
        public void ARefusedConnectAndADroppedLinkReachTheHandlersAsEvents()
        {
            // Binding to port 0 lets the system pick a free port. Stopping the listener right
            // after reading that port leaves nothing behind it, so the connect below is refused.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            List<GameMsgBase> events = new List<GameMsgBase>();
            // Every connection event goes through the handler given here, and events.Add keeps
            // them in the order they arrive.
            NetConnection conn = new NetConnection(events.Add);
            // Before any Connect, SendMessage returns false.
            Assert.False(conn.SendMessage(new GameMsg_C2S_Login()));
            conn.Connect("127.0.0.1", port);
            // The wait ends at the first event or at the ten-second deadline in PumpUntil,
            // whichever comes first.
            PumpUntil(conn, () => events.Count > 0);
            // A refused connect still produces exactly one message, a connect message with
            // m_bSucceed false.
            GAMEMSG_SYSTEM_connect result = Assert.IsType<GAMEMSG_SYSTEM_connect>(Assert.Single(events));
            Assert.False(result.m_bSucceed);
            // The id is the success event's id even when the connect fails, so a handler must tell
            // the two cases apart by m_bSucceed, not by MsgType.
            Assert.Equal((ushort)EVENT.EVENT_CONNECT_SUCCESS, result.MsgType);

            // This time the listener stays up, so the connect succeeds and the drop comes from the
            // accepted side.
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            events.Clear();
            conn.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            // The server accepts the client and closes it at once, so the link is dropped right
            // after it opens.
            listener.AcceptTcpClient().Close();
            // Two events are needed here: the connect, then whatever the drop produces.
            PumpUntil(conn, () => events.Count > 1);
            Assert.True(((GAMEMSG_SYSTEM_connect)events[0]).m_bSucceed);
            // Exactly one event follows the successful connect, and it carries the disconnect id.
            Assert.Equal((ushort)EVENT.EVENT_DISCONNECT, Assert.Single(events.GetRange(1, events.Count - 1)).MsgType);
            Assert.False(conn.IsConnected);
            listener.Stop();
        }

        [Fact]
        public void BuffersKeepWidthsStringsAndStopAtTheEnd()
        {
            NetWriteBuffer output = new NetWriteBuffer(1);
            output.PutByte(200);
            output.PutBool(true);
            output.PutShort(-2);
            output.PutUShort(65000);
            output.PutInt(-70000);
            output.PutUInt(4000000000);
            output.PutInt64(-5000000000);
            output.PutFloat(1.5f);
            output.PutString("舞团 dance");
            output.PutFixLenBytes(new byte[] { 1, 2, 3 });
            // A null array is written on purpose, so that the read at the matching place can show
            // it comes back as null.
            output.PutFixLenBytes(null);
            output.PutUTF8String("tail");
            // Little-endian: the short -2 is FE FF after the byte and the bool.
            Assert.Equal(new byte[] { 200, 1, 0xFE, 0xFF }, output.GetBytes()[0..4]);

            // The reader gets the same bytes and must take the values back in the order they were
            // written, since each Get moves past what it read.
            NetReadBuffer input = new NetReadBuffer(output.GetBytes());
            Assert.Equal(200, input.GetByte());
            Assert.True(input.GetBool());
            Assert.Equal(-2, input.GetShort());
            Assert.Equal(65000, input.GetUShort());
            Assert.Equal(-70000, input.GetInt());
            Assert.Equal(4000000000u, input.GetUInt());
            Assert.Equal(-5000000000L, input.GetInt64());
            Assert.Equal(1.5f, input.GetFloat());
            // GetPerfixString is the reader for what PutString wrote, and the check covers
            // non-ASCII characters as well.
            Assert.Equal("舞团 dance", input.GetPerfixString());
            Assert.Equal(new byte[] { 1, 2, 3 }, input.GetFixLenBytes());
            Assert.Null(input.GetFixLenBytes());
            Assert.Equal("tail", input.GetUTF8String());
            // Once every value is read, one more read throws instead of returning a default.
            Assert.Throws<IndexOutOfRangeException>(() => input.GetByte());

            NetReadBuffer limited = new NetReadBuffer(new byte[] { 5, 0, 1, 2 });
            // Capping the readable data at 2 bytes lets the ushort 5 (bytes 05 00) through. The
            // next byte then throws, even though the array holds two more.
            limited.setMaxDataPostion(2);
            Assert.Equal(5, limited.GetUShort());
            Assert.Throws<IndexOutOfRangeException>(() => limited.GetByte());
        }

        // Fills a message or struct with values that differ from its defaults.
        static void Fill(object target, int depth, ref int seed)
        {
            // Only public instance fields are filled. Properties and non-public state keep what
            // the constructor gave them.
            foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.IsInitOnly) continue;
                object value = Sample(field.FieldType, depth, ref seed);
                // A null sample leaves the field as constructed. This covers items, classes
                // outside the game's namespaces, and anything past the depth limit.
                if (value != null) field.SetValue(target, value);
            }
        }

        static object Sample(Type type, int depth, ref int seed)
        {
            // The shared seed grows on every call, so neighbouring fields get different values.
            seed++;
            if (type == typeof(string)) return "s" + seed;
            if (type == typeof(bool)) return true;
            if (type.IsEnum) return Enum.ToObject(type, 1);
            // Numbers are seed % 100 + 1, which always lies between 1 and 100. That range fits
            // even byte and sbyte and is never the zero default. For example, seed 7 gives 8.
            if (type.IsPrimitive && type != typeof(IntPtr) && type != typeof(char)) return Convert.ChangeType(seed % 100 + 1, type);
            if (type == typeof(NetReadBuffer)) return new NetReadBuffer(new byte[] { (byte)seed, 7 });
            // Depth limits the recursion: Fill at depth 3 builds nested objects three levels down,
            // and past that a composite field gets null.
            if (depth <= 0) return null;
            // An item is built from the item table (CItemBase.CreateItem), which a test does not load.
            if (typeof(PrideLor.Client.Network.Item.CItemBase).IsAssignableFrom(type)) return null;
            if (type.IsArray)
            {
                // Every dimension gets length 2, so a rank-2 array has 4 cells.
                int rank = type.GetArrayRank();
                int[] lengths = new int[rank];
                for (int r = 0; r < rank; ++r) lengths[r] = 2;
                Array array = Array.CreateInstance(type.GetElementType(), lengths);
                int[] index = new int[rank];
                for (int i = 0; i < array.Length; ++i)
                {
                    // The flat index i is split into base-2 digits, one per dimension. For rank 2,
                    // i = 3 gives index [1,1], so every cell gets a sample.
                    for (int r = 0, rest = i; r < rank; ++r) { index[r] = rest % 2; rest /= 2; }
                    array.SetValue(Sample(type.GetElementType(), depth - 1, ref seed), index);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                // A list gets one element, or none if its element type gives no sample.
                object item = Sample(type.GetGenericArguments()[0], depth - 1, ref seed);
                if (item != null) list.Add(item);
                return list;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary dict = (IDictionary)Activator.CreateInstance(type);
                object key = Sample(type.GetGenericArguments()[0], depth - 1, ref seed);
                object value = Sample(type.GetGenericArguments()[1], depth - 1, ref seed);
                // A dictionary gets one entry, and only when both the key and the value could be
                // sampled.
                if (key != null && value != null) dict.Add(key, value);
                return dict;
            }
            // Only the game's own classes that have a public parameterless constructor are created
            // and then filled one level deeper.
            if (type.IsClass && type.Namespace != null && type.Namespace.StartsWith("PrideLor") && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object inner = Activator.CreateInstance(type);
                Fill(inner, depth - 1, ref seed);
                return inner;
            }
            return null;
        }

        // Readers that change what they read on purpose; for them a second round trip must give back the first.
        static readonly HashSet<string> Normalizing = new HashSet<string>
        {
            "GameMsg_S2C_LiveRoomEnterPlayer",      // clears the host flag of any but an operator
            "GameMsg_S2C_LiveRoomEnterAudience",    // an audience entry becomes a room player
            "GameMsg_S2C_UpdateLiveRoomDancerSuc",  // the same, and dancers lose the host flag
        };

        // Their check code is keyed by a secret the reader does not hold (see ScoreReportsCarryAKeyedCheckCode).
        static readonly HashSet<string> Keyed = new HashSet<string>
        {
            "GameMsg_C2S_ReportRoundMark",
            "GameMsg_C2S_ReportEffectChange",
        };

        /// <summary>
        /// Writes the message, checks that its id comes first on the wire, and reads the rest into
        /// a fresh instance. It reports the bytes the reader left behind, then returns that
        /// instance written out again.
        /// </summary>
        static byte[] RoundTrip(GameMsgBase sent, Type type, out int unread)
        {
            NetWriteBuffer first = new NetWriteBuffer();
            sent.encodeMessage(first);
            NetReadBuffer input = new NetReadBuffer(first.GetBytes());
            Assert.Equal(sent.MsgType, input.GetUShort());
            GameMsgBase received = (GameMsgBase)Activator.CreateInstance(type);
            received.decodeMessage(input);
            // Remain counts the bytes the decoder did not consume. A nonzero value means the
            // reader and writer disagree on the layout.
            unread = input.Remain;
            NetWriteBuffer second = new NetWriteBuffer();
            received.encodeMessage(second);
            return second.GetBytes();
        }

        [Fact]
        public void ScoreReportsCarryAKeyedCheckCode()
        {
            PrideLor.Client.Network.Room.GameMsg_C2S_ReportRoundMark sent = new PrideLor.Client.Network.Room.GameMsg_C2S_ReportRoundMark();
            sent.m_nRound = 1; sent.m_nKeyRank = 2; sent.m_nMark = 300; sent.m_lstRoundRank.Add(4); sent.m_lstRoundRank.Add(5);
            // The sent message is given "k" here. On the receiving side the check is compared
            // against a code built from that key.
            sent.m_strMD5Code = "k";
            NetWriteBuffer output = new NetWriteBuffer();
            sent.encodeMessage(output);
            NetReadBuffer input = new NetReadBuffer(output.GetBytes());
            // CreateClientMsg picks the class from the id taken off the wire, as a receiving side
            // would.
            GameMsgBase received = MsgFactory.CreateClientMsg(input.GetUShort());
            received.decodeMessage(input);
            PrideLor.Client.Network.Room.GameMsg_C2S_ReportRoundMark mark = Assert.IsType<PrideLor.Client.Network.Room.GameMsg_C2S_ReportRoundMark>(received);
            Assert.Equal(300u, mark.m_nMark);
            Assert.Equal(new List<byte> { 4, 5 }, mark.m_lstRoundRank);
            // The expected code is the MD5 of the key followed by the round, the key rank, the
            // mark and each rank as decimal text: "k", "1", "2", "300", "4", "5" give "k1230045".
            Assert.Equal(PrideLor.Client.Common.XQMD5.GetByteMd5String(System.Text.Encoding.ASCII.GetBytes("k1230045")), mark.m_strReceivedCode);
            // Sign rebuilds the same code from a key. It matches only with the right key, as the
            // next check shows with "other".
            Assert.Equal(mark.Sign("k"), mark.m_strReceivedCode);
            Assert.NotEqual(mark.Sign("other"), mark.m_strReceivedCode);
        }

        [Fact]
        public void EveryMessageReadsBackWhatItWrites()
        {
            List<string> faults = new List<string>();
            foreach (Type type in typeof(GameMsgBase).Assembly.GetTypes())
            {
                // Abstract types and types without a parameterless constructor are skipped, since
                // Activator cannot create them.
                if (type.IsAbstract || !typeof(GameMsgBase).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null) continue;
                if (Keyed.Contains(type.Name)) continue;
                // For these readers only the first decode may change values. The test then
                // compares the encoding of the normalized message with the encoding after one more
                // round trip.
                if (Normalizing.Contains(type.Name))
                {
                    try
                    {
                        GameMsgBase raw = (GameMsgBase)Activator.CreateInstance(type);
                        int rawSeed = 0, unread1, unread2;
                        Fill(raw, 3, ref rawSeed);
                        byte[] once = RoundTrip(raw, type, out unread1);
                        // The once bytes are the normalized form. They are decoded into a fresh
                        // message, which is then round-tripped again to give twice.
                        NetReadBuffer again = new NetReadBuffer(once);
                        again.GetUShort();
                        GameMsgBase normal = (GameMsgBase)Activator.CreateInstance(type);
                        normal.decodeMessage(again);
                        byte[] twice = RoundTrip(normal, type, out unread2);
                        if (unread1 != 0 || unread2 != 0) faults.Add(type.Name + ": bytes left unread");
                        else if (!((IStructuralEquatable)once).Equals(twice, StructuralComparisons.StructuralEqualityComparer))
                            faults.Add(type.Name + ": a second round trip changes it");
                    }
                    catch (Exception e)
                    {
                        // Each failure is recorded instead of thrown, so one run lists every
                        // faulty message type.
                        faults.Add(type.Name + ": " + e.GetType().Name + " " + e.Message);
                    }
                    // A normalizing type must not fall through to the plain byte-for-byte check
                    // below.
                    continue;
                }
                try
                {
                    GameMsgBase sent = (GameMsgBase)Activator.CreateInstance(type);
                    int seed = 0;
                    Fill(sent, 3, ref seed);
                    // The amusement action's type byte names its param's class (its encoder casts to it).
                    PrideLor.Client.Network.Amusement.GameMsg_C2S_DoAmusementAction action = sent as PrideLor.Client.Network.Amusement.GameMsg_C2S_DoAmusementAction;
                    // The sampled param is replaced with one made for the sampled action type,
                    // because the encoder casts it to the class that type names.
                    if (action != null) action.m_Param = PrideLor.Client.Network.Amusement.AmusementActionParam.Create(action.m_ActionType);
                    NetWriteBuffer first = new NetWriteBuffer();
                    sent.encodeMessage(first);
                    NetReadBuffer input = new NetReadBuffer(first.GetBytes());
                    Assert.Equal(sent.MsgType, input.GetUShort());
                    GameMsgBase received = (GameMsgBase)Activator.CreateInstance(type);
                    received.decodeMessage(input);
                    NetWriteBuffer second = new NetWriteBuffer();
                    received.encodeMessage(second);
                    // Leftover bytes are reported first, because a decoder that stopped early
                    // makes the byte comparison meaningless.
                    if (input.Remain != 0) faults.Add(type.Name + ": " + input.Remain + " bytes left unread");
                    else if (!((IStructuralEquatable)first.GetBytes()).Equals(second.GetBytes(), StructuralComparisons.StructuralEqualityComparer))
                        faults.Add(type.Name + ": reads back other values than it wrote");
                }
                catch (Exception e)
                {
                    faults.Add(type.Name + ": " + e.GetType().Name + " " + e.Message);
                }
            }
            // The faults are joined into a single assert, so the failure message names every type
            // at once.
            Assert.True(faults.Count == 0, string.Join("\n", faults));
        }

        [Fact]
        public void EachReceivedIdMakesAMessageOfThatId()
        {
            // Called before MsgFactory is read. Both id tests make this call first.
            MsgFactoryBuilder.BuilderFactory();
            List<string> wrong = new List<string>();
            // The loop runs over a copy of ProductLineIds, so the factory's own collection is
            // never enumerated while CreateMsg runs.
            foreach (int id in new List<int>(MsgFactory.ProductLineIds))
            {
                GameMsgBase made = MsgFactory.CreateMsg(id);
                if (made == null || made.MsgType != id) wrong.Add(id + " makes " + (made == null ? "nothing" : made.GetType().Name + " (" + made.MsgType + ")"));
            }
            // Requiring more than 500 ids keeps the test from passing on an empty or partly built
            // table.
            Assert.True(MsgFactory.ProductLineIds.Count > 500);
            Assert.True(wrong.Count == 0, string.Join("\n", wrong));
            // An id with no message registered gives null rather than an exception.
            Assert.Null(MsgFactory.CreateMsg(65535));
        }

        [Fact]
        public void EachClientMessageHasItsOwnId()
        {
            MsgFactoryBuilder.BuilderFactory();
            Dictionary<ushort, string> seen = new Dictionary<ushort, string>();
            List<string> clashes = new List<string>();
            foreach (Type type in typeof(GameMsgBase).Assembly.GetTypes())
            {
                // Any name that contains "C2S" counts, not only names with the GameMsg_C2S_
                // prefix, so clashes among those types are caught too.
                if (!type.Name.Contains("C2S") || !typeof(GameMsgBase).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null) continue;
                ushort id = ((GameMsgBase)Activator.CreateInstance(type)).MsgType;
                string other;
                // The first class to claim an id keeps it, and each later one is reported together
                // with the first.
                if (seen.TryGetValue(id, out other)) clashes.Add(id + ": " + other + " and " + type.Name);
                else seen[id] = type.Name;
                // Every client id must build some message, even one involved in a clash.
                GameMsgBase made = MsgFactory.CreateClientMsg(id);
                Assert.NotNull(made);
                // The exact class is checked only for GameMsg_C2S_ names whose id has no clash.
                // There the factory must return precisely that class.
                if (type.Name.StartsWith("GameMsg_C2S_") && !clashes.Exists(c => c.StartsWith(id + ":")) && seen[id] == type.Name)
                    Assert.Equal(type, made.GetType());
            }
            Assert.True(clashes.Count == 0, string.Join("\n", clashes));
        }
    }
}

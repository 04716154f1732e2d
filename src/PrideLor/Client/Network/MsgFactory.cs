/*
 * Maps message ids to new message objects in two directions. Product lines registered through
 * AddProductLine create the messages the client receives. CreateClientMsg lazily builds, by
 * reflection over this assembly, a cached table of the message types the client sends. Registering
 * a product line clears that table, so the next CreateClientMsg rebuilds it and excludes the new
 * line's type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace PrideLor.Client.Network
{
    /// <summary>
    /// Creates a received message from its id. MsgFactoryBuilder.BuilderFactory fills the
    /// product lines once, before the first message arrives.
    /// </summary>
    public static class MsgFactory
    {
        private static Dictionary<int, Func<GameMsgBase>> s_ProductLines = new Dictionary<int, Func<GameMsgBase>>();
        private static Dictionary<int, Type> s_ClientMsgTypes = null;

        public static void AddProductLine(Func<GameMsgBase> creator, int nMsgType)
        {
            // A second registration for the same id replaces the first.
            s_ProductLines[nMsgType] = creator;
            // The cached table excludes the received types, so it is dropped here and rebuilt on
            // next use.
            s_ClientMsgTypes = null;
        }

        /// <summary>
        /// The ids the product lines make (the messages the client receives).
        /// </summary>
        public static ICollection<int> ProductLineIds
        {
            // A live view of the dictionary keys, so later registrations show up in it.
            get { return s_ProductLines.Keys; }
        }

        /// <summary>
        /// A new message of the id, or null if no product line makes it.
        /// </summary>
        public static GameMsgBase CreateMsg(int nMsgType)
        {
            Func<GameMsgBase> creator;
            if (s_ProductLines.TryGetValue(nMsgType, out creator))
            {
                // Each call runs the creator again, so the caller gets whatever that creator
                // returns for this call.
                return creator();
            }
            return null;
        }

        /// <summary>
        /// The other side's table: a new message of a type the client sends, by id (what a server
        /// decodes). Built once from the message classes of this assembly that the product lines
        /// do not make; where two share an id, the one named C2S is taken.
        /// </summary>
        public static GameMsgBase CreateClientMsg(int nMsgType)
        {
            if (s_ClientMsgTypes == null)
            {
                BuildClientMsgTypes();
            }
            Type type;
            if (s_ClientMsgTypes.TryGetValue(nMsgType, out type))
            {
                return (GameMsgBase)Activator.CreateInstance(type);
            }
            return null;
        }

        private static void BuildClientMsgTypes()
        {
            Dictionary<int, Type> serverTypes = new Dictionary<int, Type>();
            foreach (KeyValuePair<int, Func<GameMsgBase>> line in s_ProductLines)
            {
                // Every creator is run once, only to learn the concrete type it makes.
                serverTypes[line.Key] = line.Value().GetType();
            }
            Dictionary<int, Type> table = new Dictionary<int, Type>();
            foreach (Type type in typeof(GameMsgBase).Assembly.GetTypes())
            {
                // Activator below needs a concrete GameMsgBase type with a public parameterless
                // constructor; all others are skipped.
                if (type.IsAbstract || !typeof(GameMsgBase).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
                {
                    continue;
                }
                GameMsgBase msg;
                try
                {
                    msg = (GameMsgBase)Activator.CreateInstance(type);
                }
                catch (TargetInvocationException)
                {
                    // A type whose constructor throws is skipped rather than failing the whole
                    // build.
                    continue;
                }
                Type other;
                // A message the client receives is not one it sends, unless its name says C2S
                // (some requests are also product lines).
                if (serverTypes.TryGetValue(msg.MsgType, out other) && other == type && !type.Name.Contains("C2S"))
                {
                    continue;
                }
                // The first type found for an id is kept, except that a C2S-named type replaces a
                // non-C2S one. For example, if A and X_C2S both report id 5, id 5 maps to X_C2S in
                // either order.
                if (!table.TryGetValue(msg.MsgType, out other) || (!other.Name.Contains("C2S") && type.Name.Contains("C2S")))
                {
                    table[msg.MsgType] = type;
                }
            }
            // Assigned only after the loop, so an exception leaves the cache null and the next
            // call rebuilds it.
            s_ClientMsgTypes = table;
        }
    }
}

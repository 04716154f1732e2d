using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Common;

namespace PrideLor.Client.Network.Mall
{
    /// <summary>
    /// The goods maps the mall messages carry (XQHashtable keyed by item type): a ushort count and
    /// the goods, written in item-type order so that a map reads back and writes out the same.
    /// </summary>
    public static class MallWire
    {
        static List<T> Sorted<T>(XQHashtable map, System.Func<T, uint> type) where T : class
        {
            List<T> goods = new List<T>();
            if (map != null)
            {
                foreach (DictionaryEntry entry in map)
                {
                    T good = entry.Value as T;
                    if (good != null)
                    {
                        goods.Add(good);
                    }
                }
            }
            goods.Sort((a, b) => type(a).CompareTo(type(b)));
            return goods;
        }

        /// <summary>
        /// The goods a player pays for (PeddleGood).
        /// </summary>
        public static void EncodePeddleGoods(NetWriteBuffer DataOut, XQHashtable map)
        {
            List<PeddleGood> goods = Sorted<PeddleGood>(map, g => g.m_nType);
            DataOut.PutUShort((ushort)goods.Count);
            foreach (PeddleGood good in goods)
            {
                good.doEncode(DataOut);
            }
        }

        public static XQHashtable DecodePeddleGoods(NetReadBuffer DataIn)
        {
            XQHashtable map = new XQHashtable();
            ushort n = DataIn.GetUShort();
            for (int i = 0; i < n; i++)
            {
                PeddleGood good = new PeddleGood();
                good.doDecode(DataIn);
                map[good.m_nType] = good;
            }
            return map;
        }

        /// <summary>
        /// The goods on sale (MallGood); the reader keeps those whose type is not 0.
        /// </summary>
        public static void EncodeMallGoods(NetWriteBuffer DataOut, XQHashtable map)
        {
            List<MallGood> goods = Sorted<MallGood>(map, g => g.m_nType).FindAll(g => g.m_nType > 0);
            DataOut.PutUShort((ushort)goods.Count);
            foreach (MallGood good in goods)
            {
                good.doEncode(DataOut);
            }
        }
    }
}

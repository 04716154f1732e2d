/*
 * Defines the mall's network messages, which are client-to-server requests (C2S) and
 * server-to-client replies (S2C). Each message is a GameMsgBase subclass that passes its own
 * MessageID to the base constructor. In every class, doEncode writes the public fields into a
 * NetWriteBuffer and doDecode reads them back from a NetReadBuffer in the same fixed order, so the
 * two methods must change together or every later field is read at the wrong offset. Goods travel
 * as a ushort count followed by records: decoded MallGood records are kept in an XQHashtable keyed
 * by m_nType, and request maps are written one PeddleGood at a time. LimitedEditionItem and
 * GroupBuyingItem are plain entries that the list replies decode one after another.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;

namespace PrideLor.Client.Network.Mall
{
   /// <summary>
   /// Request whose whole body is a single goods-type byte, nGoodType. Where this class defines
   /// CreateMsg, it returns an instance with the type reset to 0.
   /// </summary>
   public class GameMsg_C2S_MallGoodsInfo : GameMsgBase
    {
        public byte nGoodType;
        public GameMsg_C2S_MallGoodsInfo()  : base((int)MessageID.MSG_C2S_MallGetGoodsInfo)
        {
            nGoodType = 0;
        }
        /// <summary>
        /// When DataOut is null, this method writes nothing and returns false. Otherwise the
        /// encoded body is exactly the one type byte.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            if (DataOut != null)
            {
                DataOut.PutByte(nGoodType);
                return true;
            }
            return false;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // This method has no null check, unlike doEncode, so DataIn must be non-null.
            nGoodType = DataIn.GetByte();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_C2S_MallGoodsInfo();
        }
    }
   /// <summary>
   /// Reply for one goods type. It carries the echoed type byte, then a ushort count and that many
   /// MallGood records, which are collected in aGoodMap keyed by each record's m_nType.
   /// </summary>
   public class GameMsg_S2C_MallGoodsInfo : GameMsgBase
   {
       public byte nGoodType;
       public XQHashtable aGoodMap = new XQHashtable();
       public GameMsg_S2C_MallGoodsInfo() : base((int)MessageID.MSG_S2C_MallGetGoodsInfoResult)
       {
           nGoodType = 0;
       }
       public override bool doDecode(NetReadBuffer DataIn)
       {
           if (DataIn != null)
           {
               nGoodType = DataIn.GetByte();
               // The count says how many records follow. Each record must be decoded even when it
               // is discarded, or the next record would start partway through an entry.
               ushort nCount = DataIn.GetUShort();
               if (nCount > 0)
               {
                   // The loop counts down from nCount to 1 only to run nCount times. nIndex is not
                   // used inside the loop, so records are handled in wire order.
                   for (UInt16 nIndex = nCount; (nIndex > 0); nIndex--)
                   {
                       MallGood aGood = new MallGood();
                       if (aGood != null)
                       {
                           aGood.doDecode(DataIn);
                           // Records with m_nType 0 are consumed from the buffer but not stored,
                           // so the map can hold fewer goods than the count. For example, a count
                           // of 3 with types 12, 0 and 40 leaves two entries, keyed 12 and 40.
                           if (aGood.m_nType > 0)
                           {
                               aGoodMap.Add(aGood.m_nType, aGood);
                           }
                       }
                   }
               }

               return true;
           }
           return false;
       }
       public static GameMsgBase CreateMsg()
       {
           return new GameMsg_S2C_MallGoodsInfo();
       }

       /// <summary>
       /// Writes the type byte first and then lets MallWire.EncodeMallGoods write the map,
       /// following doDecode's order. There is no null check on DataOut here.
       /// </summary>
       public override bool doEncode(NetWriteBuffer DataOut)
       {
           DataOut.PutByte(nGoodType);
           MallWire.EncodeMallGoods(DataOut, aGoodMap);
           return true;
       }
   }

   /// <summary>
   /// Reply carrying goods behind two ushort header fields, m_Total and m_CurrentIndex, followed by
   /// the same count-and-records block as the single-type reply.
   /// </summary>
   public class GameMsg_S2C_AllMallGoodsInfo : GameMsgBase
   {
       public UInt16 m_Total;
       public UInt16 m_CurrentIndex;
       public XQHashtable aGoodMap = new XQHashtable();
       public GameMsg_S2C_AllMallGoodsInfo() : base((int)MessageID.MSG_S2C_AllMallGoodsInfo) {
       }

       public override bool doDecode(NetReadBuffer DataIn)
       {
           if (DataIn != null)
           {
               // Both header ushorts are read before the goods count, in the order doEncode writes
               // them. Swapping them would exchange the two values without any error.
               m_Total = DataIn.GetUShort();
               m_CurrentIndex = DataIn.GetUShort();
               ushort nCount = DataIn.GetUShort();
               if (nCount > 0)
               {
                   for (UInt16 nIndex = nCount; (nIndex > 0); nIndex--)
                   {
                       MallGood aGood = new MallGood();
                       if (aGood != null)
                       {
                           aGood.doDecode(DataIn);
                           // Only records with a non-zero type reach aGoodMap. A zero-type record
                           // still advances the buffer by its full length.
                           if (aGood.m_nType > 0)
                           {
                               aGoodMap.Add(aGood.m_nType, aGood);
                           }
                       }
                   }
               }
               return true;
           }
           return false;
       }
       public static GameMsgBase CreateMsg()
       {
           return new GameMsg_S2C_AllMallGoodsInfo();
       }

       /// <summary>
       /// Writes the header ushorts first and then the map through MallWire.EncodeMallGoods, which
       /// is the layout doDecode expects.
       /// </summary>
       public override bool doEncode(NetWriteBuffer DataOut)
       {
           DataOut.PutUShort(m_Total);
           DataOut.PutUShort(m_CurrentIndex);
           MallWire.EncodeMallGoods(DataOut, aGoodMap);
           return true;
       }
   }
   
    /// <summary>
    /// Request that names goods by a list of uint type IDs. The list is written as a ushort count
    /// followed by each ID at fixed width.
    /// </summary>
    public class GameMsg_C2S_MallSomeGoods : GameMsgBase
    {
        public List<System.UInt32> aListType;
        public GameMsg_C2S_MallSomeGoods()
            : base((int)MessageID.MSG_C2S_MallGetSomeGoods)
        {
        } 
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // A null list makes encoding fail before anything is written. An empty list writes
            // only a zero count.
            if (DataOut != null && aListType != null)
            {
                // The cast keeps only the low 16 bits, so the list must hold at most 65535 IDs.
                // For example, a list of 65536 IDs would be announced as a count of 0.
                UInt16 nCount = (UInt16)aListType.Count;
                DataOut.PutUShort(nCount);
                if (nCount > 0)
                {
                    for (UInt16 nIndex = 0; (nIndex < nCount); nIndex++)
                    {
                        DataOut.PutUInt(aListType[nIndex]);
                    }
                }
                return true;
            }
            return false;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            UInt16 n = DataIn.GetUShort();
            // Replaces any earlier list. The constructor argument n only presizes the list, and
            // the loop adds exactly n IDs.
            aListType = new List<UInt32>(n);
            for (int i = 0; i < n; i++)
            {
                aListType.Add(DataIn.GetUInt());
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_C2S_MallSomeGoods();
        }
    }
    /// <summary>
    /// Reply to the some-goods request. The body starts directly with the ushort count and MallGood
    /// records, with no leading header byte.
    /// </summary>
    public class GameMsg_S2C_MallSomeGoodsResult : GameMsgBase
    {
        public XQHashtable aGoodMap = new XQHashtable();
        public GameMsg_S2C_MallSomeGoodsResult()
            : base((int)MessageID.MSG_S2C_MallGetSomeGoodsResult)
        {
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                UInt16 nCount = DataIn.GetUShort();
                if (nCount > 0)
                {
                    for (UInt16 nIndex = nCount; (nIndex > 0); nIndex--)
                    {
                        MallGood aGood = new MallGood();
                        if (aGood != null)
                        {
                            // Decoding each record moves the read position forward even when the
                            // record is then dropped for having a zero type.
                            aGood.doDecode(DataIn);
                            if (aGood.m_nType > 0)
                            {
                                aGoodMap.Add(aGood.m_nType, aGood);
                            }
                        }
                    }
                }
                return true;
            }
            return false;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_MallSomeGoodsResult();
        }

        /// <summary>
        /// Writes only the goods map, which matches doDecode starting directly at the count.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            MallWire.EncodeMallGoods(DataOut, aGoodMap);
            return true;
        }
    }

    /// <summary>
    /// Purchase request. It carries nBuyFromType, then a ushort count, then each entry of aGoodMap
    /// written by its own PeddleGood.doEncode.
    /// </summary>
    public class GameMsg_C2S_MallBuy : GameMsgBase
    {
        public byte nBuyFromType;
        public XQHashtable aGoodMap = new XQHashtable();
        public GameMsg_C2S_MallBuy() : base((int)MessageID.MSG_C2S_MallBuy)
        {
            nBuyFromType = 0;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            if (DataOut != null)
            {
                DataOut.PutByte(nBuyFromType);
                // The count is written before the loop, so it must equal the number of records
                // that follow. AddGood keeps at most one entry per type.
                DataOut.PutUShort((UInt16)aGoodMap.Count);
                if (aGoodMap.Count > 0)
                {
                    // Keys are cast to System.UInt32, so every key in the map must be a boxed
                    // uint, and a key of any other type fails the cast. The map's enumeration
                    // order decides the order of records on the wire.
                    foreach (System.UInt32 nKeyType in aGoodMap.Keys)
                    {
                        PeddleGood aGood = (PeddleGood)aGoodMap[nKeyType];
                        if (aGood != null)
                        {
                            aGood.doEncode(DataOut);
                        }
                        else
                        {
                            // A null entry returns false after the byte, the count and any earlier
                            // records have already been written, so the buffer then holds only
                            // part of the message.
                            return false;
                        }
                    }
                }
                return true;
            }
            return false;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            nBuyFromType = DataIn.GetByte();
            // Replaces the map with the one MallWire.DecodePeddleGoods builds, so anything added
            // earlier through AddGood is dropped.
            aGoodMap = MallWire.DecodePeddleGoods(DataIn);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_C2S_MallBuy();
        }

        /// <summary>
        /// Accepts a good only if it is non-null, has a non-zero type and its type is not already a
        /// key, and returns true only when the good was added. For example, adding two goods of
        /// type 7 stores the first and returns false for the second.
        /// </summary>
        public bool AddGood(PeddleGood aGood)
        {
            if (aGood != null &&
                aGood.m_nType > 0 &&
                !aGoodMap.Contains(aGood.m_nType))
            {
                aGoodMap.Add(aGood.m_nType, aGood);
                return true;
            }
            return false;
        }
	}


	/// <summary>
	/// Purchase result. The body is nBuyFromType echoed back, then a result byte, then a return
	/// string.
	/// </summary>
	public class GameMsg_S2C_MallMallBuyResult : GameMsgBase
	{
        public byte nBuyFromType;
		public byte nResult;
		public System.String strReturn;

        public GameMsg_S2C_MallMallBuyResult()
            : base((int)MessageID.MSG_S2C_MallMallBuyResult)
		{
            nBuyFromType = 0;
			nResult = 0;
			strReturn = System.String.Empty;
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			if(DataIn != null)
            {
                nBuyFromType = DataIn.GetByte();
                nResult = DataIn.GetByte();
                // The string is the last field and is read with GetPerfixString. doEncode writes
                // it with PutString at the same position.
                strReturn = DataIn.GetPerfixString();
				return true;
			}
			return false;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			// Same three fields in the same order as doDecode. DataOut is used without a null
			// check.
			DataOut.PutByte(nBuyFromType);
			DataOut.PutByte(nResult);
			DataOut.PutString(strReturn);
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_MallMallBuyResult();
		}
	}

    /// <summary>
    /// Gift request. It carries the receiving role ID, then the goods as PeddleGood records, then
    /// strInfo after the records.
    /// </summary>
    public class GameMsg_C2S_MallSend : GameMsgBase
    {
        public uint nDestRoleID;
        public byte nbFirstUseChange;
        public string strInfo;
        public XQHashtable aGoodMap = new XQHashtable();
        public GameMsg_C2S_MallSend()
            : base((int)MessageID.MSG_C2S_MallSend)
        {
            nDestRoleID = 0;
            nbFirstUseChange = 0;
            strInfo = string.Empty;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            if (DataOut != null)
            {
                // Field order is role ID, count, records, string, and doDecode reads them in this
                // same order.
                DataOut.PutUInt(nDestRoleID);
                DataOut.PutUShort((UInt16)aGoodMap.Count);
                if (aGoodMap.Count > 0)
                {
                    foreach (System.UInt32 nKeyType in aGoodMap.Keys)
                    {
                        PeddleGood aGood = (PeddleGood)aGoodMap[nKeyType];
                        if (aGood != null)
                        {
                            aGood.doEncode(DataOut);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                // The string follows the goods, so a reader can reach it only after consuming
                // every record.
                DataOut.PutString(strInfo);
                return true;
            }
            return false;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            nDestRoleID = DataIn.GetUInt();
            // The goods map is rebuilt from the buffer, and then the trailing string is read.
            aGoodMap = MallWire.DecodePeddleGoods(DataIn);
            strInfo = DataIn.GetPerfixString();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_C2S_MallSend();
        }

        /// <summary>
        /// Uses the same acceptance rule as the purchase request's AddGood: one entry per non-zero
        /// type, and false for a repeat.
        /// </summary>
        public bool AddGood(PeddleGood aGood)
        {
            if (aGood != null &&
                aGood.m_nType > 0 &&
                !aGoodMap.Contains(aGood.m_nType))
            {
                aGoodMap.Add(aGood.m_nType, aGood);
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Gift result: a result byte and a return string.
    /// </summary>
    public class GameMsg_S2C_MallMallSendResult : GameMsgBase
    {
        public byte nResult;
        public string strReturn;

        public GameMsg_S2C_MallMallSendResult()
            : base((int)MessageID.MSG_S2C_MallMallSendResult)
        {
            nResult = 0;
            strReturn = System.String.Empty;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                // The result byte comes before the string, matching doEncode.
                nResult = DataIn.GetByte();
                strReturn = DataIn.GetPerfixString();
                return true;
            }
            return false;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(nResult);
            DataOut.PutString(strReturn);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_MallMallSendResult();
        }
    }

    /// <summary>
    /// Renewal request for one item slot, given by nColumn and nIndex. It also carries the
    /// nbFirstUseChange flag byte and a map of PeddleGood entries.
    /// </summary>
    public class GameMsg_C2S_MallRenewItem : GameMsgBase
    {
        public ushort nColumn;
        public ushort nIndex;
        public byte nbFirstUseChange;
        public XQHashtable aGoodMap = new XQHashtable();
        public GameMsg_C2S_MallRenewItem()
            : base((int)MessageID.MSG_C2S_MallRenewItem)
        {
            nColumn = 0;
            nIndex = 0;
            nbFirstUseChange = 0;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            if (DataOut != null)
            {
                // Column and index come before the flag byte and the goods, and doDecode reads the
                // same sequence.
                DataOut.PutUShort(nColumn);
                DataOut.PutUShort(nIndex);
                DataOut.PutByte(nbFirstUseChange);
                DataOut.PutUShort((UInt16)aGoodMap.Count);
                if (aGoodMap.Count > 0)
                {
                    foreach (System.UInt32 nKeyType in aGoodMap.Keys)
                    {
                        PeddleGood aGood = (PeddleGood)aGoodMap[nKeyType];
                        if (aGood != null)
                        {
                            aGood.doEncode(DataOut);
                        }
                        else
                        {
                            // As in the other goods requests, a null entry stops encoding with
                            // false after the earlier bytes have been written.
                            return false;
                        }
                    }
                }
                return true;
            }
            return false;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            nColumn = DataIn.GetUShort();
            nIndex = DataIn.GetUShort();
            nbFirstUseChange = DataIn.GetByte();
            // Decoding swaps in a new map from MallWire, so any earlier entries are not kept.
            aGoodMap = MallWire.DecodePeddleGoods(DataIn);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_C2S_MallRenewItem();
        }

        /// <summary>
        /// One entry per non-zero type. A duplicate type is rejected with false and leaves the map
        /// unchanged.
        /// </summary>
        public bool AddGood(PeddleGood aGood)
        {
            if (aGood != null &&
                aGood.m_nType > 0 &&
                !aGoodMap.Contains(aGood.m_nType))
            {
                aGoodMap.Add(aGood.m_nType, aGood);
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Renewal result: a result byte and a return string, which are decoded only when DataIn is
    /// non-null.
    /// </summary>
    public class GameMsg_S2C_MallRenewResult : GameMsgBase
    {
        public byte nResult;
        public string strReturn;

        public GameMsg_S2C_MallRenewResult()
            : base((int)MessageID.MSG_S2C_MallRenewResult)
        {
            nResult = 0;
            strReturn = System.String.Empty;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                nResult = DataIn.GetByte();
                strReturn = DataIn.GetPerfixString();
                return true;
            }
            return false;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(nResult);
            DataOut.PutString(strReturn);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_MallRenewResult();
        }
    }

    /// <summary>
    /// Request asking another role for goods. It carries the destination role ID, a ushort count of
    /// goods, a pair for each good, and then a message string.
    /// </summary>
    public class GameMsg_C2S_MallAskFor : GameMsgBase
    {
        public uint nDestRoleID;
        public uint nSelGoodType;
        public byte nSelIndex;
        public List<MallGood> lGoods;
        public string strInfo;
        public GameMsg_C2S_MallAskFor()
            : base((int)MessageID.MSG_C2S_MallAskFor)
        {
            nDestRoleID = 0;
            nSelGoodType = 0;
            lGoods = new List<MallGood>();
            strInfo = string.Empty;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            if (DataOut != null)
            {
                // Only m_nType and m_nIndexInMap of each MallGood go on the wire, as a uint
                // followed by a byte. No other MallGood field is sent.
                DataOut.PutUInt(nDestRoleID);
                DataOut.PutUShort((UInt16)lGoods.Count);
                for (int i = 0, count = lGoods.Count; i < count; ++i)
                {
                    MallGood good = lGoods[i];
                    if (null != good)
                    {
                        DataOut.PutUInt(good.m_nType);
                        DataOut.PutByte(good.m_nIndexInMap);
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("Msg_Mall GameMsg_C2S_MallAskFor error.MallGood can not be null.");
                    }
                }
                // The message string is written after every pair, where doDecode expects it.
                DataOut.PutString(strInfo);
                return true;
            }
            return false;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_C2S_MallAskFor();
        }


        /// <summary>
        /// Each good asked for is its type and its price index (m_nIndexInMap).
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            nDestRoleID = DataIn.GetUInt();
            UInt16 n = DataIn.GetUShort();
            // Each entry is a new MallGood holding only the two transmitted fields. Its other
            // fields keep whatever new MallGood() gives them.
            lGoods = new List<MallGood>(n);
            for (int i = 0; i < n; i++)
            {
                MallGood good = new MallGood();
                good.m_nType = DataIn.GetUInt();
                good.m_nIndexInMap = DataIn.GetByte();
                lGoods.Add(good);
            }
            strInfo = DataIn.GetPerfixString();
            return true;
        }
    }

    /// <summary>
    /// Ask-for result: a result byte and a return string.
    /// </summary>
    public class GameMsg_S2C_MallMallAskForResult : GameMsgBase
    {
        public byte nResult;
        public string strReturn;

        public GameMsg_S2C_MallMallAskForResult()
            : base((int)MessageID.MSG_S2C_MallMallAskForResult)
        {
            nResult = 0;
            strReturn = System.String.Empty;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                nResult = DataIn.GetByte();
                strReturn = DataIn.GetPerfixString();
                return true;
            }
            return false;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(nResult);
            DataOut.PutString(strReturn);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_MallMallAskForResult();
        }
    }

    /// <summary>
    /// Server notice about an ask-for. It carries the asking role's name and ID, a dictionary from
    /// goods type to selected index, the full MallGood records, and a trailing message string.
    /// </summary>
    public class GameMsg_S2C_MallMallBeAskedFor : GameMsgBase
    {
        public string strAskForRoleName;
        public uint nAskForRoleID;
        public byte nSelIndex;
        public string strInfo;
        public Dictionary<uint, byte> dSelIndices = new Dictionary<uint, byte>();
        public XQHashtable aGoodMap = new XQHashtable();
        public GameMsg_S2C_MallMallBeAskedFor()
            : base((int)MessageID.MSG_S2C_MallMallBeAskedFor)
        {
            strAskForRoleName = string.Empty;
            nAskForRoleID = 0;
            nSelIndex = 0;
            strInfo = string.Empty;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                strAskForRoleName = DataIn.GetPerfixString();
                nAskForRoleID = DataIn.GetUInt();
                // The (type, index) pairs come before the goods records and are read into
                // dSelIndices, a uint then a byte each.
                UInt16 nBcCount = DataIn.GetUShort();
                for (UInt16 i = 0; i < nBcCount; ++i)
                {
                    uint type = DataIn.GetUInt();
                    byte index = DataIn.GetByte();
                    // Dictionary.Add throws on a repeated key, so two pairs with the same type end
                    // decoding with an exception. dSelIndices is never cleared, so each instance
                    // should decode only one message.
                    dSelIndices.Add(type, index);
                }
                // Goods follow in the same count-and-records layout as the other goods replies,
                // and zero-type records are dropped.
                UInt16 nCount = DataIn.GetUShort();
                if (nCount > 0)
                {
                    for (UInt16 nIndex = nCount; (nIndex > 0); nIndex--)
                    {
                        MallGood aGood = new MallGood();
                        if (aGood != null)
                        {
                            aGood.doDecode(DataIn);
                            if (aGood.m_nType > 0)
                            {
                                aGoodMap.Add(aGood.m_nType, aGood);
                            }
                        }
                    }
                }
                // strInfo is the last field. It can only be read correctly after every goods
                // record has been consumed.
                strInfo = DataIn.GetPerfixString();
                return true;
            }
            return false;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_MallMallBeAskedFor();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(strAskForRoleName);
            DataOut.PutUInt(nAskForRoleID);
            // A null dictionary is written as a zero count with no pairs, so a reader still finds
            // the goods count at the next position.
            int n = dSelIndices == null ? 0 : dSelIndices.Count;
            DataOut.PutUShort((UInt16)n);
            if (dSelIndices != null)
            {
                foreach (KeyValuePair<uint, byte> pair in dSelIndices)
                {
                    DataOut.PutUInt(pair.Key);
                    DataOut.PutByte(pair.Value);
                }
            }
            // After the pairs come the goods through MallWire, then the string, which is the order
            // doDecode reads.
            MallWire.EncodeMallGoods(DataOut, aGoodMap);
            DataOut.PutString(strInfo);
            return true;
        }
    }

    /// <summary>
    /// Request naming one goods type ID. The body is just that uint.
    /// </summary>
    public class GameMsg_C2S_MallDesire : GameMsgBase
    {
        public uint nTypeID;
        public GameMsg_C2S_MallDesire() : base((int)MessageID.MSG_C2S_MallDesire)
        {
            nTypeID = 0;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            if (DataOut != null)
            {
                DataOut.PutUInt(nTypeID);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reads the single uint without a null check, so DataIn must be non-null.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            nTypeID = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_C2S_MallDesire();
        }
    }

    /// <summary>
    /// Desire result: a result byte and a return string.
    /// </summary>
    public class GameMsg_S2C_MallDesireResult : GameMsgBase
    {
        public byte nResult;
        public string strReturn;

        public GameMsg_S2C_MallDesireResult()
            : base((int)MessageID.MSG_S2C_MallDesireResult)
        {
            nResult = 0;
            strReturn = System.String.Empty;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                nResult = DataIn.GetByte();
                strReturn = DataIn.GetPerfixString();
                return true;
            }
            return false;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(nResult);
            DataOut.PutString(strReturn);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_MallDesireResult();
        }
    }

    /// <summary>
    /// Request to remove one type ID, sent as a single uint. This class defines no CreateMsg,
    /// unlike its failure reply.
    /// </summary>
    public class GameMsg_C2S_RemoveDesireItem : GameMsgBase
    {
        public uint m_nTypeID;

        public GameMsg_C2S_RemoveDesireItem()
            : base((int)MessageID.MSG_C2S_RemoveDesireItem)
        { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            if (DataOut != null)
            {
                DataOut.PutUInt(m_nTypeID);
                return true;
            }
            return false;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nTypeID = DataIn.GetUInt();
            return true;
        }

    }

    /// <summary>
    /// Failure reply whose whole body is one string, m_strEorror, which starts empty until decoded.
    /// </summary>
    public class GameMsg_S2C_RemoveDesireItemFail : GameMsgBase
    {
        public string m_strEorror = string.Empty;

        public GameMsg_S2C_RemoveDesireItemFail()
            : base((int)MessageID.MSG_S2C_RemoveDesireItemFail)
        { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                // The text replaces the empty default only when DataIn is non-null. Otherwise the
                // method returns false and the field stays empty.
                m_strEorror = DataIn.GetPerfixString();
                return true;
            }
            return false;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strEorror);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RemoveDesireItemFail();
        }
    }


    /// <summary>
    /// Uses the same byte layout as GameMsg_C2S_MallSend (role ID, PeddleGood records, string).
    /// Only its MessageID tells the two apart.
    /// </summary>
    public class GameMSG_C2S_MALL_BEASKED_SEND : GameMsgBase
    {
        public uint nDestRoleID;
        public byte nbFirstUseChange;
        public string strInfo;
        public XQHashtable aGoodMap = new XQHashtable();
        public GameMSG_C2S_MALL_BEASKED_SEND()
            : base((int)MessageID.MSG_C2S_MALL_BEASKED_SEND)
        {
            nDestRoleID = 0;
            nbFirstUseChange = 0;
            strInfo = string.Empty;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            if (DataOut != null)
            {
                // Role ID first, then count and records, then strInfo. This is the exact sequence
                // doDecode reads back.
                DataOut.PutUInt(nDestRoleID);
                DataOut.PutUShort((UInt16)aGoodMap.Count);
                if (aGoodMap.Count > 0)
                {
                    foreach (System.UInt32 nKeyType in aGoodMap.Keys)
                    {
                        PeddleGood aGood = (PeddleGood)aGoodMap[nKeyType];
                        if (aGood != null)
                        {
                            aGood.doEncode(DataOut);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                DataOut.PutString(strInfo);
                return true;
            }
            return false;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            nDestRoleID = DataIn.GetUInt();
            aGoodMap = MallWire.DecodePeddleGoods(DataIn);
            strInfo = DataIn.GetPerfixString();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMSG_C2S_MALL_BEASKED_SEND();
        }

        /// <summary>
        /// Same one-entry-per-type rule as the other AddGood methods.
        /// </summary>
        public bool AddGood(PeddleGood aGood)
        {
            if (aGood != null &&
                aGood.m_nType > 0 &&
                !aGoodMap.Contains(aGood.m_nType))
            {
                aGoodMap.Add(aGood.m_nType, aGood);
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Result for that send: a result byte and a return string.
    /// </summary>
    public class GameMSG_S2C_MALL_BEASKED_SENDRESULT : GameMsgBase
    {
        public byte nResult;
        public string strReturn;

        public GameMSG_S2C_MALL_BEASKED_SENDRESULT()
            : base((int)MessageID.MSG_S2C_MALL_BEASKED_SENDRESULT)
        {
            nResult = 0;
            strReturn = System.String.Empty;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                nResult = DataIn.GetByte();
                strReturn = DataIn.GetPerfixString();
                return true;
            }
            return false;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(nResult);
            DataOut.PutString(strReturn);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMSG_S2C_MALL_BEASKED_SENDRESULT();
        }
    }

    /// <summary>
    /// Request with an empty body. Both methods write and read nothing and report success, so the
    /// MessageID alone carries the meaning.
    /// </summary>
    public class GameMsg_C2S_EnterMall : GameMsgBase
    {
        public GameMsg_C2S_EnterMall() : base((int)MessageID.MSG_C2S_EnterMall) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    /// <summary>
    /// Reply with a bool and two strings. doDecode has no null check, so DataIn must be non-null.
    /// </summary>
    public class GameMsg_S2C_EnterMallRes : GameMsgBase
    {
        public bool m_bNotify;
        public string m_strMallTipTitle = System.String.Empty;
        public string m_strMallTip = System.String.Empty;

        public GameMsg_S2C_EnterMallRes()
            : base((int)MessageID.MSG_S2C_CheckEnterMallRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Order is bool, title string, tip string, matching doEncode.
            m_bNotify = DataIn.GetBool();
            m_strMallTipTitle = DataIn.GetPerfixString();
            m_strMallTip = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_bNotify);
            DataOut.PutString(m_strMallTipTitle);
            DataOut.PutString(m_strMallTip);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_EnterMallRes();
        }
    }

    /// <summary>
    /// Another empty-body request under its own MessageID. It has no fields and no CreateMsg.
    /// </summary>
    public class GameMsg_C2S_MALLAction_EnterMall : GameMsgBase
    {
        public GameMsg_C2S_MALLAction_EnterMall() : base((int)MessageID.MSG_C2S_MALLAction_EnterMall) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    /// <summary>
    /// Empty-body request. Encoding and decoding both succeed without touching the buffer.
    /// </summary>
    public class GameMsg_C2S_RequestSpecialMallState : GameMsgBase
    {
        public GameMsg_C2S_RequestSpecialMallState() : base((int)MessageID.MSG_C2S_RequestSpecialMallState) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    /// <summary>
    /// State of three special mall sections. Each section has a state byte and a title string, and
    /// the auction section adds a rule string.
    /// </summary>
    public class GameMsg_S2C_RequestSpecialMallStateRes : GameMsgBase
    {
        public byte m_GroupBuyingState;
        public string m_GroupBuyingTitle = string.Empty;

        public byte m_LimitedEditionState;
        public string m_LimitedEditionTitle = string.Empty;

        public byte m_AuctionState;
        public string m_AuctionTitle = string.Empty;
        public string m_AuctionRule = string.Empty;
        
        public GameMsg_S2C_RequestSpecialMallStateRes() : base((int)MessageID.MSG_S2C_RequestSpecialMallStateRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The three groups are read in group-buying, limited-edition, auction order.
            // Reordering only one of the two methods would put titles and states into the wrong
            // fields.
            m_GroupBuyingState = DataIn.GetByte();
            m_GroupBuyingTitle = DataIn.GetPerfixString();

            m_LimitedEditionState = DataIn.GetByte();
            m_LimitedEditionTitle = DataIn.GetPerfixString();

            m_AuctionState = DataIn.GetByte();
            m_AuctionTitle = DataIn.GetPerfixString();
            m_AuctionRule = DataIn.GetPerfixString();

            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_GroupBuyingState);
            DataOut.PutString(m_GroupBuyingTitle);
            DataOut.PutByte(m_LimitedEditionState);
            DataOut.PutString(m_LimitedEditionTitle);
            DataOut.PutByte(m_AuctionState);
            DataOut.PutString(m_AuctionTitle);
            DataOut.PutString(m_AuctionRule);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestSpecialMallStateRes();
        }
    }

    /// <summary>
    /// Paged list request with four fields: search flag, keyword, requested page and page size. The
    /// limited-edition and auction list requests use the same layout.
    /// </summary>
    public class GameMsg_C2S_RequestGroupBuyingList : GameMsgBase
    {
        public bool m_IsSearch = false;
        public string m_SearchKeyword = string.Empty;      
        public ushort m_RequestPage = 0;
        /// <summary>
        /// m_PerPageCount has no initializer, so it is sent as 0 unless the caller sets it.
        /// </summary>
        public ushort m_PerPageCount;
        
        public GameMsg_C2S_RequestGroupBuyingList() : base((int)MessageID.MSG_C2S_RequestGroupBuyingList) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_IsSearch);
            DataOut.PutString(m_SearchKeyword);
            DataOut.PutUShort(m_RequestPage);
            DataOut.PutUShort(m_PerPageCount);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_IsSearch = DataIn.GetBool();
            m_SearchKeyword = DataIn.GetPerfixString();
            m_RequestPage = DataIn.GetUShort();
            m_PerPageCount = DataIn.GetUShort();
            return true;
        }
    }

    /// <summary>
    /// Group-buying page. It carries a section state byte and a float CD, the echoed search flag
    /// and keyword, the current page and a total count, and then the item records.
    /// </summary>
    public class GameMsg_S2C_RequestGroupBuyingListRes : GameMsgBase
    {
        public byte m_GroupBuyingState;
        public float m_GroupBuyingCD;

        public bool m_IsSearch;
        public string m_SearchKeyword = string.Empty;
        public ushort m_CurPage;
        public ushort m_TotalCount;

        public List<GroupBuyingItem> m_GroupBuyingList = new List<GroupBuyingItem>();

        public GameMsg_S2C_RequestGroupBuyingListRes() : base((int)MessageID.MSG_S2C_RequestGroupBuyingListRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_GroupBuyingState = DataIn.GetByte();
            m_GroupBuyingCD = DataIn.GetFloat();

            m_IsSearch = DataIn.GetBool();
            m_SearchKeyword = DataIn.GetPerfixString();
            m_CurPage = DataIn.GetUShort();
            m_TotalCount = DataIn.GetUShort();

            // GoodCnt counts the records in this message and is separate from m_TotalCount. Items
            // are added to the list created with the instance, so each instance should decode only
            // one message.
            ushort GoodCnt = DataIn.GetUShort();
            for (int i = 0; i < GoodCnt; ++i)
            {
                GroupBuyingItem groupBuyingItem = new GroupBuyingItem();
                groupBuyingItem.DoDecode(DataIn);

                m_GroupBuyingList.Add(groupBuyingItem);
            }
            
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_GroupBuyingState);
            DataOut.PutFloat(m_GroupBuyingCD);
            DataOut.PutBool(m_IsSearch);
            DataOut.PutString(m_SearchKeyword);
            DataOut.PutUShort(m_CurPage);
            DataOut.PutUShort(m_TotalCount);
            // The list count is cast to ushort before the items are written, so the list must stay
            // within 65535 entries.
            DataOut.PutUShort((ushort)m_GroupBuyingList.Count);
            for (int i = 0; i < m_GroupBuyingList.Count; ++i)
            {
                m_GroupBuyingList[i].DoEncode(DataOut);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestGroupBuyingListRes();
        }
    }

    /// <summary>
    /// Buy request for one group-buying entry, named by its ushort index and uint item ID. This
    /// class has no CreateMsg.
    /// </summary>
    public class GameMsg_C2S_RequestGroupBuyingBuyItem : GameMsgBase
    {
        public ushort m_ItemIndex;
        public uint m_ItemID;

        public GameMsg_C2S_RequestGroupBuyingBuyItem() : base((int)MessageID.MSG_C2S_RequestGroupBuyingBuyItem) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_ItemIndex);
            DataOut.PutUInt(m_ItemID);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ItemIndex = DataIn.GetUShort();
            m_ItemID = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// Buy result: an error byte, then the item as a RewardItemElem that is created with the
    /// message and filled by decoding.
    /// </summary>
    public class GameMsg_S2C_RequestGroupBuyingBuyItemRes : GameMsgBase
    {
        public byte m_ErrorType;
        public RewardItemElem m_Item = new RewardItemElem();
        public GameMsg_S2C_RequestGroupBuyingBuyItemRes() : base((int)MessageID.MSG_S2C_RequestGroupBuyingBuyItemRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ErrorType = DataIn.GetByte();
            m_Item.doDecode(DataIn);
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ErrorType);
            m_Item.doEncode(DataOut);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestGroupBuyingBuyItemRes();
        }
    }

    /// <summary>
    /// Same four-field request layout as the group-buying list request, sent under the
    /// limited-edition MessageID.
    /// </summary>
    public class GameMsg_C2S_RequestLimitedEditionList : GameMsgBase
    {
        public bool m_IsSearch = false;
        public string m_SearchKeyword = string.Empty;
        public ushort m_RequestPage = 0;
        public ushort m_PerPageCount;

        public GameMsg_C2S_RequestLimitedEditionList() : base((int)MessageID.MSG_C2S_RequestLimitedEditionList) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_IsSearch);
            DataOut.PutString(m_SearchKeyword);
            DataOut.PutUShort(m_RequestPage);
            DataOut.PutUShort(m_PerPageCount);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_IsSearch = DataIn.GetBool();
            m_SearchKeyword = DataIn.GetPerfixString();
            m_RequestPage = DataIn.GetUShort();
            m_PerPageCount = DataIn.GetUShort();
            return true;
        }
    }

    /// <summary>
    /// Limited-edition page. It has the same header as the group-buying page, followed by
    /// LimitedEditionItem records.
    /// </summary>
    public class GameMsg_S2C_RequestLimitedEditionListRes : GameMsgBase
    {
        public byte m_LimitedEditionState;
        public float m_LimitedEditionCD;

        public bool m_IsSearch;
        public string m_SearchKeyword = string.Empty;
        public ushort m_CurPage;
        public ushort m_TotalCount;

        public List<LimitedEditionItem> m_LimitedEditionList = new List<LimitedEditionItem>();

        public GameMsg_S2C_RequestLimitedEditionListRes() : base((int)MessageID.MSG_S2C_RequestLimitedEditionListRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_LimitedEditionState = DataIn.GetByte();
            m_LimitedEditionCD = DataIn.GetFloat();

            m_IsSearch = DataIn.GetBool();
            m_SearchKeyword = DataIn.GetPerfixString();
            m_CurPage = DataIn.GetUShort();
            m_TotalCount = DataIn.GetUShort();

            // The item count is read after the header fields and drives exactly that many
            // LimitedEditionItem.DoDecode calls.
            ushort GoodCnt = DataIn.GetUShort();
            for (int i = 0; i < GoodCnt; ++i)
            {
                LimitedEditionItem limitedEditionItem = new LimitedEditionItem();
                limitedEditionItem.DoDecode(DataIn);

                m_LimitedEditionList.Add(limitedEditionItem);
            }
            
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_LimitedEditionState);
            DataOut.PutFloat(m_LimitedEditionCD);
            DataOut.PutBool(m_IsSearch);
            DataOut.PutString(m_SearchKeyword);
            DataOut.PutUShort(m_CurPage);
            DataOut.PutUShort(m_TotalCount);
            // Writes the list count and then each entry through its own DoEncode, mirroring the
            // decode loop.
            DataOut.PutUShort((ushort)m_LimitedEditionList.Count);
            for (int i = 0; i < m_LimitedEditionList.Count; ++i)
            {
                m_LimitedEditionList[i].DoEncode(DataOut);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestLimitedEditionListRes();
        }
    }

    /// <summary>
    /// Buy request for one limited-edition entry: the index, then the item ID.
    /// </summary>
    public class GameMsg_C2S_RequestLimitedEditionBuyItem : GameMsgBase
    {
        public ushort m_ItemIndex;
        public uint m_ItemID;

        public GameMsg_C2S_RequestLimitedEditionBuyItem() : base((int)MessageID.MSG_C2S_RequestLimitedEditionBuyItem) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_ItemIndex);
            DataOut.PutUInt(m_ItemID);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ItemIndex = DataIn.GetUShort();
            m_ItemID = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// Limited-edition buy result, with the same layout as the group-buying buy result.
    /// </summary>
    public class GameMsg_S2C_RequestLimitedEditionBuyItemRes : GameMsgBase
    {
        public byte m_ErrorType;
        public RewardItemElem m_Item = new RewardItemElem();
        public GameMsg_S2C_RequestLimitedEditionBuyItemRes() : base((int)MessageID.MSG_S2C_RequestLimitedEditionBuyItemRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ErrorType = DataIn.GetByte();
            m_Item.doDecode(DataIn);
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ErrorType);
            m_Item.doEncode(DataOut);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestLimitedEditionBuyItemRes();
        }
    }

    /// <summary>
    /// Auction list request with the same four fields as the other list requests.
    /// </summary>
    public class GameMsg_C2S_RequestAuctionList : GameMsgBase
    {
        public bool m_IsSearch = false;
        public string m_SearchKeyword = string.Empty;
        public ushort m_RequestPage = 0;
        public ushort m_PerPageCount;

        public GameMsg_C2S_RequestAuctionList() : base((int)MessageID.MSG_C2S_RequestAuctionList) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_IsSearch);
            DataOut.PutString(m_SearchKeyword);
            DataOut.PutUShort(m_RequestPage);
            DataOut.PutUShort(m_PerPageCount);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_IsSearch = DataIn.GetBool();
            m_SearchKeyword = DataIn.GetPerfixString();
            m_RequestPage = DataIn.GetUShort();
            m_PerPageCount = DataIn.GetUShort();
            return true;
        }
    }

    /// <summary>
    /// Auction page. It has the same header fields, then AuctionItem records that AuctionItem
    /// itself decodes and encodes.
    /// </summary>
    public class GameMsg_S2C_RequestAuctionListRes : GameMsgBase
    {
        public byte m_AuctionState;
        public float m_AuctionCD;

        public bool m_IsSearch;
        public string m_SearchKeyword = string.Empty;
        public ushort m_CurPage;
        public ushort m_TotalCount;

        public List<AuctionItem> m_AuctionList = new List<AuctionItem>();

        public GameMsg_S2C_RequestAuctionListRes() : base((int)MessageID.MSG_S2C_RequestAuctionListRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_AuctionState = DataIn.GetByte();
            m_AuctionCD = DataIn.GetFloat();

            m_IsSearch = DataIn.GetBool();
            m_SearchKeyword = DataIn.GetPerfixString();
            m_CurPage = DataIn.GetUShort();
            m_TotalCount = DataIn.GetUShort();
            // GoodCnt is read immediately after m_TotalCount. m_AuctionList gains that many
            // entries on top of whatever it already held.
            ushort GoodCnt = DataIn.GetUShort();
            for (int i = 0; i < GoodCnt; ++i)
            {
                AuctionItem auctionItem = new AuctionItem();
                auctionItem.DoDecode(DataIn);
                m_AuctionList.Add(auctionItem);
            }        

            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_AuctionState);
            DataOut.PutFloat(m_AuctionCD);
            DataOut.PutBool(m_IsSearch);
            DataOut.PutString(m_SearchKeyword);
            DataOut.PutUShort(m_CurPage);
            DataOut.PutUShort(m_TotalCount);
            DataOut.PutUShort((ushort)m_AuctionList.Count);
            for (int i = 0; i < m_AuctionList.Count; ++i)
            {
                m_AuctionList[i].DoEncode(DataOut);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestAuctionListRes();
        }
    }

    /// <summary>
    /// Bid request: entry index, item ID and the offered price, written in that order.
    /// </summary>
    public class GameMsg_C2S_RequestAuctionBid : GameMsgBase
    {
        public ushort m_ItemIndex;
        public uint m_ItemID;
        public uint m_BidPrice;

        public GameMsg_C2S_RequestAuctionBid() : base((int)MessageID.MSG_C2S_RequestAuctionBid) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_ItemIndex);
            DataOut.PutUInt(m_ItemID);
            DataOut.PutUInt(m_BidPrice);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ItemIndex = DataIn.GetUShort();
            m_ItemID = DataIn.GetUInt();
            m_BidPrice = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// Bid result: an error byte, the entry index, then the item.
    /// </summary>
    public class GameMsg_S2C_RequestAuctionBidRes : GameMsgBase
    {
        public byte m_ErrorType;
        public ushort m_ItemIndex;
        public RewardItemElem m_Item = new RewardItemElem();
        public GameMsg_S2C_RequestAuctionBidRes() : base((int)MessageID.MSG_S2C_RequestAuctionBidRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ErrorType = DataIn.GetByte();
            m_ItemIndex = DataIn.GetUShort();
            m_Item.doDecode(DataIn);
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ErrorType);
            DataOut.PutUShort(m_ItemIndex);
            m_Item.doEncode(DataOut);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestAuctionBidRes();
        }
    }

    /// <summary>
    /// Notice holding an entry index and an item. It has the bid-result layout without the leading
    /// error byte.
    /// </summary>
    public class GameMsg_S2C_NoticeAuctionBidSurpassed : GameMsgBase
    {
        public ushort m_ItemIndex;
        public RewardItemElem m_Item = new RewardItemElem();
        public GameMsg_S2C_NoticeAuctionBidSurpassed() : base((int)MessageID.MSG_S2C_NoticeAuctionBidSurpassed) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ItemIndex = DataIn.GetUShort();
            m_Item.doDecode(DataIn);
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_ItemIndex);
            m_Item.doEncode(DataOut);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_NoticeAuctionBidSurpassed();
        }
    }

    /// <summary>
    /// Notice whose whole body is one RewardItemElem.
    /// </summary>
    public class GameMsg_S2C_NoticeAuctionBidSuccess : GameMsgBase
    {
        public RewardItemElem m_Item = new RewardItemElem();
        public GameMsg_S2C_NoticeAuctionBidSuccess() : base((int)MessageID.MSG_S2C_NoticeAuctionBidSuccess) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Item.doDecode(DataIn);
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_Item.doEncode(DataOut);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_NoticeAuctionBidSuccess();
        }
    }
    
    /// <summary>
    /// 商城限列表项目
    /// </summary>
    public class LimitedEditionItem
    {
        /// <summary>
        /// Position of the entry, which is the first field of its record.
        /// </summary>
        public ushort m_Index;

        public RewardItemElem m_Item = new RewardItemElem();

        /// <summary>
        /// The original price and the sale price each pair a uint amount with a byte pay type, and
        /// the amount is written first.
        /// </summary>
        public uint m_OrgPrice;
        public byte m_OrgPayType;
        public uint m_SalePrice;
        public byte m_SalePayType;
        /// <summary>
        /// Read with GetInt as a signed 32-bit value, unlike the unsigned prices.
        /// </summary>
        public int m_Remainder;

        public bool m_AlreadyBuy;

        public LimitedEditionItem()
        {

        }

        /// <summary>
        /// Reads the index, the item, both price pairs, the remainder and the bought flag. DoEncode
        /// writes the identical sequence, and the list reply depends on it to find where the next
        /// entry starts.
        /// </summary>
        public void DoDecode(NetReadBuffer DataIn)
        {
            m_Index = DataIn.GetUShort();
            
            m_Item.doDecode(DataIn);

            m_OrgPrice = DataIn.GetUInt();
            m_OrgPayType = DataIn.GetByte();
            m_SalePrice = DataIn.GetUInt();
            m_SalePayType = DataIn.GetByte();
            m_Remainder = DataIn.GetInt();

            m_AlreadyBuy = DataIn.GetBool();
        }
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_Index);
            m_Item.doEncode(DataOut);
            DataOut.PutUInt(m_OrgPrice);
            DataOut.PutByte(m_OrgPayType);
            DataOut.PutUInt(m_SalePrice);
            DataOut.PutByte(m_SalePayType);
            DataOut.PutInt(m_Remainder);
            DataOut.PutBool(m_AlreadyBuy);
        }
    }

    /// <summary>
    /// 商城团购项目
    /// </summary>
    public class GroupBuyingItem
    {
        /// <summary>
        /// Position of the entry, which is the first field of its record.
        /// </summary>
        public ushort m_Index;

        public RewardItemElem m_Item = new RewardItemElem();

        public uint m_OrgPrice;
        public byte m_OrgPayType;

        public uint m_SalePrice;
        public byte m_SalePayType;

        /// <summary>
        /// Sits in the place that m_Remainder holds in LimitedEditionItem, so the two record
        /// layouts match in size and order but carry a different field there.
        /// </summary>
        public int m_CustomCount;

        public bool m_AlreadyBuy;

        public GroupBuyingItem()
        {
           
        }

        /// <summary>
        /// Field order is index, item, original price and type, sale price and type, m_CustomCount,
        /// then the bought flag. DoEncode follows this order exactly.
        /// </summary>
        public void DoDecode(NetReadBuffer DataIn)
        {
            m_Index = DataIn.GetUShort();

            m_Item.doDecode(DataIn);

            m_OrgPrice = DataIn.GetUInt();
            m_OrgPayType = DataIn.GetByte();
            m_SalePrice = DataIn.GetUInt();
            m_SalePayType = DataIn.GetByte();

            m_CustomCount = DataIn.GetInt();
            m_AlreadyBuy = DataIn.GetBool();
        }
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_Index);
            m_Item.doEncode(DataOut);
            DataOut.PutUInt(m_OrgPrice);
            DataOut.PutByte(m_OrgPayType);
            DataOut.PutUInt(m_SalePrice);
            DataOut.PutByte(m_SalePayType);
            DataOut.PutInt(m_CustomCount);
            DataOut.PutBool(m_AlreadyBuy);
        }
    }

}

/*
 * Paged ranking traffic: the client asks for a page of ranking types or a page of one ranking's
 * entries, and the server answers with a total, the current page and that page's entries. Requests
 * and replies write their fields in doEncode and read them in doDecode in one order. Replies
 * prefix their entry list with a ushort count, clear the list before refilling it, and let each
 * entry class encode its own body. Replies also expose a static CreateMsg that returns an empty
 * instance.
 */
using System.Collections.Generic;

namespace PrideLor.Client.Network.Ranking
{
    /// <summary>
    /// 排行种类的一页
    /// </summary>
    public class GameMsg_S2C_GetRankingTypesSuc : GameMsgBase
    {
        /// <summary>
        /// The total and the page number come back as ushorts ahead of the entry list. The code
        /// does not say whether Total counts entries or pages; it only passes the value through.
        /// </summary>
        public ushort Total = 0;
        public ushort CurrentPage = 0;
        public List<CRankingTypeInfo> RankingTypeInfos = new List<CRankingTypeInfo>();

        public GameMsg_S2C_GetRankingTypesSuc() : base((ushort)GameMsgType.MSG_S2C_GetRankingTypesSuc)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(Total);
            DataOut.PutUShort(CurrentPage);
            // The count of entries on this page follows the two header values. At most 65535
            // entries fit in the ushort.
            DataOut.PutUShort((ushort)RankingTypeInfos.Count);
            for (int i = 0; i < RankingTypeInfos.Count; ++i)
            {
                RankingTypeInfos[i].doEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            Total = DataIn.GetUShort();
            CurrentPage = DataIn.GetUShort();
            ushort nRankingTypeInfosCount = DataIn.GetUShort();
            // Cleared after the header and count are read, so a reused reply holds only this
            // page's entries.
            RankingTypeInfos.Clear();
            for (int i = 0; i < nRankingTypeInfosCount; ++i)
            {
                CRankingTypeInfo item = new CRankingTypeInfo();
                item.doDecode(DataIn);
                RankingTypeInfos.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetRankingTypesSuc();
        }
    }

    /// <summary>
    /// 某个排行的一页数据
    /// </summary>
    public class GameMsg_S2C_GetRankingDatasSuc : GameMsgBase
    {
        /// <summary>
        /// Id of the ranking this page belongs to, sent first so the reply can be matched to the
        /// TypeId of its request.
        /// </summary>
        public ushort TypeId = 0;
        public ushort Total = 0;
        public ushort CurrentPage = 0;
        public List<CRankingDataInfo> RankingDataInfos = new List<CRankingDataInfo>();

        public GameMsg_S2C_GetRankingDatasSuc() : base(5636)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(TypeId);
            DataOut.PutUShort(Total);
            DataOut.PutUShort(CurrentPage);
            DataOut.PutUShort((ushort)RankingDataInfos.Count);
            for (int i = 0; i < RankingDataInfos.Count; ++i)
            {
                RankingDataInfos[i].doEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Read in the same four-ushort header order the encoder writes: type, total, page,
            // then entry count.
            TypeId = DataIn.GetUShort();
            Total = DataIn.GetUShort();
            CurrentPage = DataIn.GetUShort();
            ushort nRankingDataInfosCount = DataIn.GetUShort();
            RankingDataInfos.Clear();
            for (int i = 0; i < nRankingDataInfosCount; ++i)
            {
                CRankingDataInfo item = new CRankingDataInfo();
                item.doDecode(DataIn);
                RankingDataInfos.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetRankingDatasSuc();
        }
    }

    /// <summary>
    /// 请求排行种类的一页
    /// </summary>
    public class GameMsg_C2S_GetRankingTypes : GameMsgBase
    {
        public ushort CurrentPage = 0;
        /// <summary>
        /// The page size is a ushort here, while the data request below limits its page size to a
        /// byte.
        /// </summary>
        public ushort PageSize = 0;

        public GameMsg_C2S_GetRankingTypes() : base(5633)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(CurrentPage);
            DataOut.PutUShort(PageSize);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            CurrentPage = DataIn.GetUShort();
            PageSize = DataIn.GetUShort();
            return true;
        }
    }

    /// <summary>
    /// 请求某个排行的一页
    /// </summary>
    public class GameMsg_C2S_GetRankingDatas : GameMsgBase
    {
        public ushort TypeId = 0;
        public ushort CurrentPage = 0;
        /// <summary>
        /// A byte page size caps each data page request at 255 entries.
        /// </summary>
        public byte PageSize = 0;

        public GameMsg_C2S_GetRankingDatas() : base(5635)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(TypeId);
            DataOut.PutUShort(CurrentPage);
            DataOut.PutByte(PageSize);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            TypeId = DataIn.GetUShort();
            CurrentPage = DataIn.GetUShort();
            PageSize = DataIn.GetByte();
            return true;
        }
    }
}

using System.Collections.Generic;

namespace PrideLor.Client.Network.Ranking
{
    /// <summary>
    /// One ranking the server keeps: its title, the column names of its list, and the one or two
    /// values it shows for the player; while not ready it shows a loading tip.
    /// </summary>
    public class CRankingTypeInfo
    {
        public byte TypeId = 0;
        public bool IsRankingReady = false;
        public string TitleSprite = string.Empty;
        public List<string> DetailColNames = new List<string>();
        public string DisplayedData1 = string.Empty;
        public string DisplayedData2 = string.Empty;

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(TypeId);
            DataOut.PutBool(IsRankingReady);
            DataOut.PutString(TitleSprite);
            DataOut.PutUShort((ushort)DetailColNames.Count);
            for (int i = 0; i < DetailColNames.Count; ++i)
            {
                DataOut.PutString(DetailColNames[i]);
            }
            DataOut.PutString(DisplayedData1);
            DataOut.PutString(DisplayedData2);
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            TypeId = DataIn.GetByte();
            IsRankingReady = DataIn.GetBool();
            TitleSprite = DataIn.GetPerfixString();
            DetailColNames.Clear();
            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; ++i)
            {
                DetailColNames.Add(DataIn.GetPerfixString());
            }
            DisplayedData1 = DataIn.GetPerfixString();
            DisplayedData2 = DataIn.GetPerfixString();
        }
    }

    /// <summary>
    /// One row of a ranking: the rank and the texts of its columns.
    /// </summary>
    public class CRankingDataInfo
    {
        public ushort Rank = 0;
        public List<string> DisplayedDatas = new List<string>();

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(Rank);
            DataOut.PutUShort((ushort)DisplayedDatas.Count);
            for (int i = 0; i < DisplayedDatas.Count; ++i)
            {
                DataOut.PutString(DisplayedDatas[i]);
            }
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            Rank = DataIn.GetUShort();
            DisplayedDatas.Clear();
            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; ++i)
            {
                DisplayedDatas.Add(DataIn.GetPerfixString());
            }
        }
    }
}

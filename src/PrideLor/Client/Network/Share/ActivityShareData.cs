using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Share
{
    /// <summary>
    /// Mall share payload: the clothes being tried on when the share was made.
    /// </summary>
    public class ActivityMallShareData : CActivitySocialShareDataBase
    {
        public List<uint> m_ListFittingCloth = new List<uint>();

        public override void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((UInt16)m_ListFittingCloth.Count);
            for (int i = 0; i < m_ListFittingCloth.Count; i++)
            {
                DataOut.PutUInt(m_ListFittingCloth[i]);
            }
        }
    }

    /// <summary>
    /// Studio share payload: the studio type and how many players were in it.
    /// </summary>
    public class ActivityStudioShareData : CActivitySocialShareDataBase
    {
        public byte m_StudioType;
        public int m_PlayerConut;

        public override void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_StudioType);
            DataOut.PutInt(m_PlayerConut);
        }
    }
}

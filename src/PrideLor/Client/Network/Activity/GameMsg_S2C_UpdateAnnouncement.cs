/*
 * Handles the announcement exchange. GameMsg_C2S_GetAnnouncement sends an announcement version as
 * one Int32. GameMsg_S2C_UpdateAnnouncement returns a version and a list of announcements, and
 * GameMsg_S2C_AnnoucementUpdated is a bodiless notice. Each announcement is decoded inline rather
 * than by CAnnounceInfo itself: a type byte, title, content and date strings, a hot flag, a UInt16
 * count of icon strings and a hyperlink type byte. doEncode writes the same fields in the same
 * order.
 */
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_C2S_GetAnnouncement : GameMsgBase
    {
        /// <summary>
        /// Sent as the whole body of the request.
        /// </summary>
        public int m_AnnounceVersion;

        public GameMsg_C2S_GetAnnouncement()
            : base((UInt16)EMsgTypeClient2SvrWorld.EMTC2SWorld_GetAnnouncement)
        {

        }

        override public bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_AnnounceVersion);

            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_AnnounceVersion = DataIn.GetInt();
            return true;
        }
    }

    public class GameMsg_S2C_UpdateAnnouncement : GameMsgBase
    {
        public int m_AnnounceVersion;

        public List<CAnnounceInfo> m_AnnounceList = new List<CAnnounceInfo>();

        public GameMsg_S2C_UpdateAnnouncement() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_UpdateAnnouncement)
        {
        }

        override public bool doDecode(NetReadBuffer DataIn)
        {
            m_AnnounceVersion = DataIn.GetInt();

            // The list is emptied before the new entries are added, so each decode replaces the
            // previous announcements.
            if (m_AnnounceList != null)
            {
                m_AnnounceList.Clear();
            }

            UInt16 nNum = DataIn.GetUShort();

            for (Int32 i = 0; i < nNum; i++)
            {
                // Fields are assigned in wire order directly on a new CAnnounceInfo. Changing the
                // layout therefore means editing both this loop and the matching loop in doEncode.
                CAnnounceInfo announceItem = new CAnnounceInfo();
                announceItem.m_nAnnounceType = DataIn.GetByte();
                announceItem.m_strAnnounceTitle = DataIn.GetPerfixString();
                announceItem.m_strAnnounceContent = DataIn.GetPerfixString();
                announceItem.m_strDate = DataIn.GetPerfixString();
                announceItem.m_bIsHot = DataIn.GetBool();
                if (announceItem.m_listIcon != null)
                {
                    announceItem.m_listIcon.Clear();
                }
                // The icon strings follow the hot flag and come before the hyperlink byte. A count
                // of zero moves straight on to the hyperlink type.
                UInt16 iconNum = DataIn.GetUShort();
                for (Int32 j = 0; j < iconNum; j++)
                {
                    String str = DataIn.GetPerfixString();
                    announceItem.m_listIcon.Add(str);
                }
                announceItem.m_nHyperlinkType = DataIn.GetByte();

                m_AnnounceList.Add(announceItem);
            }

            return true;
        }

        public new static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateAnnouncement();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_AnnounceVersion);
            // A null list becomes a zero count, and a null entry is written as a default
            // CAnnounceInfo.
            int n = m_AnnounceList == null ? 0 : m_AnnounceList.Count;
            DataOut.PutUShort((UInt16)n);
            for (int i = 0; i < n; i++)
            {
                CAnnounceInfo a = m_AnnounceList[i] ?? new CAnnounceInfo();
                DataOut.PutByte(a.m_nAnnounceType);
                DataOut.PutString(a.m_strAnnounceTitle);
                DataOut.PutString(a.m_strAnnounceContent);
                DataOut.PutString(a.m_strDate);
                DataOut.PutBool(a.m_bIsHot);
                // A null icon list is written as a count of zero, so the hyperlink byte still
                // lands where doDecode expects it.
                int icons = a.m_listIcon == null ? 0 : a.m_listIcon.Count;
                DataOut.PutUShort((UInt16)icons);
                for (int j = 0; j < icons; j++)
                {
                    DataOut.PutString(a.m_listIcon[j]);
                }
                DataOut.PutByte(a.m_nHyperlinkType);
            }
            return true;
        }
    }

    //公告已经更新
    public class GameMsg_S2C_AnnoucementUpdated : GameMsgBase
    {
        /// <summary>
        /// Only the message type identifies this notice; encode and decode handle no fields.
        /// </summary>
        public GameMsg_S2C_AnnoucementUpdated() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_AnnounceUpdated)
        {
        }

        override public bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }

        public new static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AnnoucementUpdated();
        }
    }
}

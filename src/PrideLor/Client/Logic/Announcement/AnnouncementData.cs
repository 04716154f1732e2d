/*
 * Caches the latest announcement list from the server in static state. SerializeAnnounce replaces
 * the version and both lists on each update. The read-only properties hand out the live lists, so
 * readers see their contents change after the next update.
 */
using System;
using System.Collections.Generic;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Common;

namespace PrideLor.Client.Logic.Announcement
{
    public class AnnouncementData
    {
		private static int m_nAnnounceVersion = 0;	// 公告的版本
        private static List<CAnnounceInfo> m_listAnnounceInfo = new List<CAnnounceInfo>();		// 公告内容
		private static List<CAnnounceInfo> m_listHotAnnounceInfo = new List<CAnnounceInfo>();		// 活动续期内容

		public static int AnnounceVersion
		{
			get { return m_nAnnounceVersion; }
		}

		public static List<CAnnounceInfo> ListAnnounce
		{
			get { return m_listAnnounceInfo; }
		}

		public static List<CAnnounceInfo> ListHotAnnounce
		{
			get { return m_listHotAnnounceInfo; }
		}

		/// <summary>
		/// 将公告解析出来
		/// </summary>
		public static void SerializeAnnounce(GameMsg_S2C_UpdateAnnouncement msg)
		{
			m_nAnnounceVersion = msg.m_AnnounceVersion;
			m_listAnnounceInfo.Clear();
			m_listHotAnnounceInfo.Clear();
			for(int i=0; i<msg.m_AnnounceList.Count; ++i)
			{
				// Numbering is 1-based and assigned before sorting, so m_nIndex keeps arrival
				// order: the third entry gets 3. The number is written onto the message's own
				// objects.
				msg.m_AnnounceList[i].m_nIndex = (byte)(i+1);
				m_listAnnounceInfo.Add(msg.m_AnnounceList[i]);
				// A hot entry goes into both lists as the same object.
				if (msg.m_AnnounceList[i].m_bIsHot)
				{
					m_listHotAnnounceInfo.Add(msg.m_AnnounceList[i]);
				}
			}
            // The comparator only ranks hot entries before non-hot ones; entries of equal rank may
            // not keep their order, since List.Sort is not stable.
            m_listAnnounceInfo.Sort(SortAnnounce);
			m_listHotAnnounceInfo.Sort(SortAnnounce);
		}

        private static int SortAnnounce(CAnnounceInfo x, CAnnounceInfo y)
        {
            if (x.m_bIsHot)
            {
                if (y.m_bIsHot)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (y.m_bIsHot)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
		}
    }
}

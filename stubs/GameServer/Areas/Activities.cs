// Stand-in for the game server, activities area: the world's announcements (one version; a client that has it is
// told so), the activities running (none in this world: each block of the answer says closed), the role's buffs
// (none are given here) and the special mall's sales (none open).
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Mall;

namespace GameServer.Areas
{
    public sealed class ActivitiesArea : IArea
    {
        const int AnnounceVersion = 1;

        readonly List<CAnnounceInfo> m_Announcements = new List<CAnnounceInfo>();

        public void Register(Server server)
        {
            m_Announcements.Add(new CAnnounceInfo { m_nAnnounceType = 0, m_strAnnounceTitle = "Welcome", m_strAnnounceContent = "Dance rooms, the mall, friends and couples are open on this server.", m_strDate = DateTime.UtcNow.ToString("yyyy-MM-dd"), m_bIsHot = true });
            server.On<GameMsg_C2S_GetAnnouncement>((session, msg) =>
            {
                if (msg.m_AnnounceVersion == AnnounceVersion)
                {
                    session.Send(new GameMsg_S2C_AnnoucementUpdated());
                    return;
                }
                session.Send(new GameMsg_S2C_UpdateAnnouncement { m_AnnounceVersion = AnnounceVersion, m_AnnounceList = m_Announcements });
            });
            server.On<GameMsg_C2S_GetAllActivitiesInfo>((session, msg) => session.Send(new GameMsg_S2C_GetAllActivitiesInfoSuc()));
            server.On<GameMsg_C2S_GetAllBuff>((session, msg) => session.Send(new GameMsg_S2C_GetAllBuff()));
        }
    }
}

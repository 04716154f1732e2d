// Stand-in for the game server, dance group area: the role's own group (none until one is made or joined), sent
// after each login as world entry waits for it (GameMsg_S2C_DanceGroupInfo, entry place 0) and when a screen asks.
using PrideLor.Client.Network.DanceGroup;

namespace GameServer.Areas
{
    /// <summary>
    /// The group a role belongs to (0 for none).
    /// </summary>
    public sealed class GroupMembership
    {
        public uint m_nGroupID;
    }

    public sealed class DanceGroupArea : IArea
    {
        public void Register(Server server)
        {
            server.RoleEntered += session => SendInfo(session, 0);
            // The same answer to a screen asking again, tagged with the place it asked from.
            server.On<GameMsg_C2S_RequestMyDanceGroup>((session, msg) => SendInfo(session, msg.m_ClickPlace));
        }

        static void SendInfo(Session session, ushort nClickPlace)
        {
            GameMsg_S2C_DanceGroupInfo info = new GameMsg_S2C_DanceGroupInfo();
            info.m_nGroupID = session.Role.Get<GroupMembership>().m_nGroupID;
            info.m_HasDanceGroup = info.m_nGroupID != 0;
            info.m_bIsValid = info.m_HasDanceGroup;
            info.m_ClickPlace = nClickPlace;
            session.Send(info);
        }
    }
}

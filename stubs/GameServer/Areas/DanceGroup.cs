// Stand-in for the game server, dance group area: the role's own group (none until one is made or joined), sent
// after each login as world entry waits for it (GameMsg_S2C_DanceGroupInfo, entry place 0).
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
            server.RoleEntered += session =>
            {
                GameMsg_S2C_DanceGroupInfo info = new GameMsg_S2C_DanceGroupInfo();
                info.m_nGroupID = session.Role.Get<GroupMembership>().m_nGroupID;
                info.m_HasDanceGroup = info.m_nGroupID != 0;
                info.m_bIsValid = info.m_HasDanceGroup;
                info.m_ClickPlace = 0;
                session.Send(info);
            };
        }
    }
}

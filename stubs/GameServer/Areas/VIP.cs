// Stand-in for the game server, VIP area: the role's own VIP state, sent as it comes into the world (a VIP is bought
// with real money, so a role of this world has the level it was made with: none); the day's VIP reward, once a day
// for a VIP (the level's daily bound M-coins and items, WorldArea.VIPPrivilege); the VIP's extra of a reward asked
// for again: a VIP is given it with the reward itself (the fresher quests' VIP group), so none is left to take later:
// a role that is no VIP is refused, a VIP is told it has none.
using System;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.VIP;

namespace GameServer.Areas
{
    /// <summary>
    /// The day (UTC) a role last took its daily VIP reward.
    /// </summary>
    public sealed class VIPLog
    {
        public DateTime m_LastDaily = DateTime.MinValue;
    }

    public sealed class VIPArea : IArea
    {
        // GameMsg_S2C_GetDailyVIPRewardResult: taken, or not a VIP or taken today.
        const byte Ok = 0;
        const byte ErrNotToday = 1;

        // GameMsg_S2C_RequestVipExtraRewardRes: not a VIP, or nothing to take (the tips VipExtraReward_Error_n).
        const byte ErrNotVIP = 1;
        const byte ErrNoExtra = 2;

        public void Register(Server server)
        {
            server.RoleEntered += session =>
            {
                Role role = session.Role;
                GameMsg_S2C_UpdateVIPInfo info = new GameMsg_S2C_UpdateVIPInfo();
                info.m_vipInfo.m_bIsVIP = role.m_nVIPLevel > 0;
                info.m_vipInfo.m_bValid = role.m_nVIPLevel > 0;
                info.m_vipInfo.m_nLevel = (ushort)role.m_nVIPLevel;
                session.Send(info);
            };
            server.On<GameMsg_C2S_GetDailyVIPReward>((session, msg) =>
            {
                Role role = session.Role;
                VIPLog log = role.Get<VIPLog>();
                if (role.m_nVIPLevel == 0 || log.m_LastDaily == DateTime.UtcNow.Date)
                {
                    session.Send(new GameMsg_S2C_GetDailyVIPRewardResult { m_nResult = ErrNotToday });
                    return;
                }
                log.m_LastDaily = DateTime.UtcNow.Date;
                CVIPPrivilegeInfo privilege = WorldArea.VIPPrivilege((ushort)Math.Min(role.m_nVIPLevel, WorldArea.VIPLevels));
                role.m_nPtBind += (uint)privilege.m_nBindMB;
                session.Send(new GameMsg_S2C_RefreshPtBind { nPtBind = role.m_nPtBind });
                foreach (RewardItemElem reward in privilege.m_DailyRewards)
                {
                    CItemBase item = server.World.GiveItem(role, reward.m_nItemID, reward.m_nCount, reward.m_nMatune);
                    ItemsArea.SendSlot(session, (PrideLor.Client.Common.Item_Column)item.m_nColumn, item.m_nIndex, item, 0);
                }
                session.Send(new GameMsg_S2C_GetDailyVIPRewardResult { m_nResult = Ok });
            });
            server.On<GameMsg_C2S_RequestVipExtraReward>((session, msg) => session.Send(new GameMsg_S2C_RequestVipExtraRewardRes
            {
                m_nErrorType = session.Role.m_nVIPLevel == 0 ? ErrNotVIP : ErrNoExtra,
                m_nVipRewardType = msg.m_nVipRewardType
            }));
        }
    }
}

// Stand-in for the game server, pet area: the login answer's "Pet" packet (GameMsg_S2C_SyncPetCommonInfo's layout):
// the role's pet grids and what unlocking one and renaming a pet cost, and the pet foods of the item table.
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Network.Pet;

namespace GameServer.Areas
{
    public sealed class PetArea : IArea
    {
        public void Register(Server server)
        {
            World world = server.World;
            server.LoginPackets += (role, packets) => packets["Pet"] = RoleArea.Packet(DataOut =>
            {
                GameMsg_S2C_SyncPetCommonInfo info = new GameMsg_S2C_SyncPetCommonInfo();
                info.m_nPetGridCount = 3;
                info.m_nPetGridMaxCount = 10;
                info.m_nPetGridMaxUnlockCount = 7;
                info.m_nPetGridUnlockMoneyType = (byte)Money_Type.GoldCoin;
                info.m_nPetGridUnlockMoneyCount = 1000;
                info.m_nPetChangeNameMoneyType = (byte)Money_Type.MB;
                info.m_nPetCHangeNameMoneyCount = 10;
                info.m_strPetSkillRule = "Pet_SkillRule";
                foreach (CItemInfo item in world.Items.List)
                {
                    if (item.IsPetItemExpandable())
                    {
                        info.m_ListFeedExpID.Add(item.m_nType);
                        info.m_ListFeedEnduranceID.Add(item.m_nType);
                    }
                }
                info.doEncode(DataOut);
            });
        }
    }
}

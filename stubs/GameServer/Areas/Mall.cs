// Stand-in for the game server, mall area: the mall's recommendations of the login answer ("MallDataMgr": for each
// sex one group, the new items of the item table that sex may use).
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using System.Collections.Generic;

namespace GameServer.Areas
{
    public sealed class MallArea : IArea
    {
        public void Register(Server server)
        {
            World world = server.World;
            server.LoginPackets += (role, packets) => packets["MallDataMgr"] = RoleArea.Packet(DataOut =>
            {
                foreach (Sex_Type sex in new[] { Sex_Type.Male, Sex_Type.Female })
                {
                    List<uint> goods = new List<uint>();
                    foreach (CItemInfo info in world.Items.List)
                    {
                        if (info.m_bIsNew && (info.m_SexNeed == Sex_Type.None || info.m_SexNeed == sex))
                        {
                            goods.Add(info.m_nType);
                        }
                    }
                    DataOut.PutUShort((ushort)(goods.Count > 0 ? 1 : 0));
                    if (goods.Count > 0)
                    {
                        DataOut.PutString("New");
                        DataOut.PutUShort((ushort)goods.Count);
                        foreach (uint nType in goods)
                        {
                            DataOut.PutUInt(nType);
                        }
                    }
                }
            });
        }
    }
}

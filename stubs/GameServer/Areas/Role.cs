// Stand-in for the game server, role area: what a new role starts with, and the role's own packets of the login
// answer: "Attr" (PlayerAttr.SerializeAttr's order), "Item" (PlayerItem.SerializeItem: column, index, type, then
// the game's item body) and "Gene" (the role's genes).
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;

namespace GameServer.Areas
{
    public sealed class RoleArea : IArea
    {
        // What a new role is given to spend.
        const uint StartMoney = 20000;
        const uint StartPt = 1000;
        const uint StartPtBind = 500;

        // The positions a new role is dressed at, from the item table's forever cloths of its sex.
        static readonly ItemCloth_Type[] s_StartPositions = { ItemCloth_Type.ItemCloth_Type_Hair, ItemCloth_Type.ItemCloth_Type_Body, ItemCloth_Type.ItemCloth_Type_Leg, ItemCloth_Type.ItemCloth_Type_Feet };

        public void Register(Server server)
        {
            server.LoginPackets += (role, packets) =>
            {
                packets["Attr"] = Packet(DataOut => WriteAttr(DataOut, role));
                packets["Item"] = Packet(DataOut => WriteItems(DataOut, role));
                packets["Gene"] = Packet(DataOut => DataOut.PutUShort(0));
            };
        }

        /// <summary>
        /// The bytes one writer puts in a buffer (a named packet of the login answer).
        /// </summary>
        public static byte[] Packet(System.Action<NetWriteBuffer> write)
        {
            NetWriteBuffer DataOut = new NetWriteBuffer();
            write(DataOut);
            byte[] bytes = new byte[DataOut.Length];
            System.Buffer.BlockCopy(DataOut.GetBytes(), 0, bytes, 0, DataOut.Length);
            return bytes;
        }

        /// <summary>
        /// A new role's money and default cloths: for each start position the first cloth of the table that
        /// its sex may wear and that lasts for ever.
        /// </summary>
        public static void Outfit(World world, Role role)
        {
            role.m_nMoney = StartMoney;
            role.m_nPt = StartPt;
            role.m_nPtBind = StartPtBind;
            SortedDictionary<ushort, CItemBase> column = role.Column(Item_Column.ItemPlayerColumn_DefaultCloth);
            foreach (ItemCloth_Type pos in s_StartPositions)
            {
                foreach (CItemInfo info in world.Items.List)
                {
                    if (info.IsCloth() && info.GetClothPos() == (byte)pos && info.m_nMatune == -1
                        && (info.m_SexNeed == Sex_Type.None || info.m_SexNeed == role.m_Sex))
                    {
                        CEquipItem cloth = (CEquipItem)world.MakeItem(info.m_nType, 1, -1);
                        cloth.m_bEquiped = true;
                        cloth.m_nColumn = (ushort)Item_Column.ItemPlayerColumn_DefaultCloth;
                        cloth.m_nIndex = (ushort)pos;
                        column[(ushort)pos] = cloth;
                        break;
                    }
                }
            }
        }

        static void WriteAttr(NetWriteBuffer DataOut, Role role)
        {
            DataOut.PutUInt(role.m_nRoleID);
            DataOut.PutString(role.m_strRoleName);
            DataOut.PutByte((byte)role.m_Sex);
            DataOut.PutUInt(role.m_nMoney);
            DataOut.PutUInt(role.m_nExp);
            DataOut.PutUShort(role.m_nLevel);
            DataOut.PutUInt(role.m_nHot);
            DataOut.PutString(role.m_strBirthday);
            DataOut.PutByte(role.m_nConstellation);
            DataOut.PutString(role.m_strSignature);
            DataOut.PutByte(role.m_nSkin);
            DataOut.PutUInt(role.m_nPrestige);
            for (int i = 0; i < 4; ++i)
            {
                DataOut.PutByte(0);                  // bag extensions bought
            }
            DataOut.PutByte(0);                      // badge grids
            DataOut.PutUInt(role.m_nPt);
            DataOut.PutUInt(role.m_nPt);             // M-coins in all
            DataOut.PutUInt(role.m_nPtBind);
            DataOut.PutUInt(role.m_nChange);
            DataOut.PutBool(role.m_bCompleteTeachGuide);
            DataOut.PutByte(role.m_nProcGuide);
            DataOut.PutBool(role.m_bCompleteDanceAni);
            DataOut.PutUInt(role.m_nGuideData);
            DataOut.PutInt(1);                       // the line: this server's only one
            DataOut.PutString("Line 1");
            DataOut.PutBool(false);                  // may listen to live rooms
            DataOut.PutBool(false);                  // has recharged once: nothing is paid here
            DataOut.PutInt(0);                       // no transform
            DataOut.PutBool(false);                  // may not change the sign directly
        }

        /// <summary>
        /// Every item of the role in the item packet's layout (also what a room's player record carries).
        /// </summary>
        public static void WriteItems(NetWriteBuffer DataOut, Role role)
        {
            List<CItemBase> items = new List<CItemBase>();
            foreach (SortedDictionary<ushort, CItemBase> column in role.m_Items.Values)
            {
                items.AddRange(column.Values);
            }
            DataOut.PutUShort((ushort)items.Count);
            foreach (CItemBase item in items)
            {
                DataOut.PutUShort(item.m_nColumn);
                DataOut.PutUShort(item.m_nIndex);
                DataOut.PutUInt(item.m_ItemInfo.m_nType);
                ItemWire.EncodeBody(DataOut, item);
            }
        }
    }
}

// The item bag opened from the personal board: a cloth the role can't wear is refused, and the game says why.
using System;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Network.Item;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class ItemBagTests
    {
        // A cloth of the other sex in the bag (as a gift of another role might bring it), chosen and used: the server
        // refuses it and the game shows its equip failure tip; the role wears nothing new.
        [Fact]
        public void AClothOfTheOtherSexIsRefusedWithTheEquipFailureTip()
        {
            EnterWorld("Bag" + Environment.ProcessId);
            int nLog = Log.Count;
            NewPlayer player = NewPlayer.MainPlayer;
            Sex_Type other = player.RoleAttr.IsBoy ? Sex_Type.Female : Sex_Type.Male;
            GameServer.Role role = Server.World.FindRole(player.RoleAttr.RoleID);
            CItemInfo cloth = Server.World.Items.List.Find(i => i.IsCloth() && i.m_SexNeed == other);
            lock (Server.Lock)
            {
                CItemBase given = Server.World.GiveItem(role, cloth.m_nType, 1, -1);
                GameServer.Areas.ItemsArea.SendSlot(Server.SessionOf(role.m_nRoleID), (Item_Column)given.m_nColumn, given.m_nIndex, given, 0);
            }
            CItemBase item = null;
            Until(() => (item = player.RoleItem.GetItemByType(cloth.m_nType)) != null, "the cloth not in the bag");

            RunOk("click UI_World/m_PersonalBoard/m_BoardBtn");
            RunOk("click UI_World/m_PersonalBoard/m_Infomation/m_BtnBag");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_ItemBag), "no bag");
            string tile = null;
            Until(() => (tile = TileOf(cloth.m_strName)) != null, "no tile of the cloth");
            RunOk("click " + tile);
            Assert.Contains("m_ItemName label=\"" + cloth.m_strName + "\"", Run("tree UI_ItemBag"));
            RunOk("click UI_ItemBag/m_BtnUse");
            Until(() => Run("tree TipsBoxControl").Contains(PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Item_EquipFail_2")), "no equip failure tip");
            Assert.False(((CEquipItem)item).IsEquiped);
            RunOk("click TipsBoxControl/m_OkButton");
            RunOk("click UI_ItemBag/m_BtnClose");
            NoExceptionSince(nLog);
        }

        // The path of the bag's tile that names the item (the tile holds its name label).
        static string TileOf(string name)
        {
            string[] lines = Run("tree UI_ItemBag/m_ItemGrid").Split('\n');
            string[] path = new string[32];
            foreach (string line in lines)
            {
                string trimmed = line.TrimStart(' ');
                int depth = (line.Length - trimmed.Length) / 2;
                string node = trimmed.Split(' ')[0];
                path[depth] = node;
                if (trimmed.Contains("label=\"" + name + "\""))
                {
                    return "UI_ItemBag/" + string.Join("/", path, 0, depth);
                }
            }
            return null;
        }
    }
}

// The item bag opened from the personal board: a cloth the role can't wear is refused, and the game says why; potions
// used from it put buffs on the role, which the board and its buff window show.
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

        // An experience potion and a cat potion used from the bag put their buffs on the role: the board's card shows
        // the experience and the transform icons, and its buff button lists both rows (the percent and the time left;
        // only the transform has a remove button). A request for the experience buff, which has no button, is refused
        // with the server's word. The transform's button asks first and takes it off: the role's transform ends, its
        // icon and row go.
        [Fact]
        public void TwoPotionsUsedFromTheBagShowTheirBuffsAndTheTransformIsTakenOffByItsButton()
        {
            EnterWorld("Bag" + Environment.ProcessId);
            int nLog = Log.Count;
            NewPlayer player = NewPlayer.MainPlayer;
            GameServer.Role role = Server.World.FindRole(player.RoleAttr.RoleID);
            CItemInfo[] potions = { Server.World.Items.Get(31031), Server.World.Items.Get(31032) };
            foreach (CItemInfo potion in potions)
            {
                lock (Server.Lock)
                {
                    CItemBase given = Server.World.GiveItem(role, potion.m_nType, 1, -1);
                    GameServer.Areas.ItemsArea.SendSlot(Server.SessionOf(role.m_nRoleID), (Item_Column)given.m_nColumn, given.m_nIndex, given, 0);
                }
            }
            Until(() => player.RoleItem.GetItemByType(potions[1].m_nType) != null, "the potions not in the bag");
            OpenBoard();
            RunOk("click UI_World/m_PersonalBoard/m_Infomation/m_BtnBag");
            Until(() => UIMgr.IsUIShowing(UIFlag.UI_ItemBag), "no bag");
            // The props tab: the first page of all the role's items holds only eight, which earlier gifts may fill.
            RunOk("click UI_ItemBag/m_Filters/PROPS");
            foreach (CItemInfo potion in potions)
            {
                string tile = null;
                Until(() => (tile = TileOf(potion.m_strName)) != null, "no tile of " + potion.m_strName);
                RunOk("click " + tile);
                RunOk("click UI_ItemBag/m_BtnUse");
                Until(() => player.RoleItem.GetItemByType(potion.m_nType) == null && player.RoleGene.AllGene.Count == Array.IndexOf(potions, potion) + 1, potion.m_strName + " not used");
                // Its last piece gone, the bag no longer names it.
                Assert.Contains("m_ItemName label=\"\"", Run("tree UI_ItemBag"));
            }
            Assert.Equal(1, player.RoleAttr.TransformID);
            // Each gene's effect is on the standing body (hidden or not while a window is open), and the transform's goes with it.
            Func<string, bool> onBody = part => { foreach (UnityEngine.Transform t in player.RoleBody.transform) if (t.name == part) return true; return false; };
            Until(() => onBody("gene1001") && onBody("gene7002"), "the genes not on the body");
            RunOk("click UI_ItemBag/m_BtnClose");
            OpenBoard();
            string board = Run("tree UI_World/m_PersonalBoard");
            Assert.Contains("m_BuffIcon sprite=buff_exp", board);
            Assert.Contains("m_BuffIcon0 sprite=buff_exp", board);
            Assert.Contains("m_BuffIcon1 sprite=buff_transform", board);

            RunOk("click UI_World/m_PersonalBoard/m_Infomation/m_BtnBuff");
            string row = "UI_PlayerBuff/m_Grid/m_ItemPrefab(Clone)";
            Until(() => Run("tree " + row + "[1]").Contains("m_LabelTime label=\"23:59:"), "no transform row");
            Assert.Contains("m_LabelExpPercent label=\"50%\"", Run("tree " + row));
            Assert.Contains("m_LabelTime label=\"59:", Run("tree " + row));
            Assert.DoesNotContain("m_BtnUnapply", Run("tree " + row));
            MainLogic.SendMsg(new GameMsg_C2S_UnApplyBuff { m_GeneId = 1001 });
            Until(() => Run("tree TipsBoxControl").Contains("This buff can't be taken off."), "no refusal");
            RunOk("click TipsBoxControl/m_OkButton");
            RunOk("click " + row + "[1]/m_BtnUnapply");
            Until(() => Run("tree TipsBoxControl").Contains(PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Transform_UnapplyBuffTips")), "no question");
            RunOk("click TipsBoxControl/m_YesButton");
            Until(() => player.RoleAttr.TransformID == 0 && Player.Find(row + "[1]") == null, "the transform not taken off");
            Assert.NotNull(Player.Find(row));
            Assert.DoesNotContain("m_BuffIcon1", Run("tree UI_World/m_PersonalBoard"));
            Until(() => !onBody("gene7002") && onBody("gene1001"), "the transform's gene left on the body");
            RunOk("click UI_PlayerBuff/m_BtnClose");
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

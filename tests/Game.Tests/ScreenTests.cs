// The screens' own jobs that build so far: the special mall's auction page as the server's reply
// brings it, and the mall's goods tabs.
using System.Collections.Generic;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Mall;
using Xunit;

namespace Game.Tests
{
    public class ScreenTests
    {
        // An item record of that class, kind and sub-kind (a cloth's sub-kind is its slot).
        static CItemInfo Item(ItemClass_Type itemClass, byte kind, byte subKind)
        {
            CItemInfo info = new CItemInfo();
            info.m_anType[0] = (byte)itemClass;
            info.m_anType[1] = kind;
            info.m_anType[2] = subKind;
            return info;
        }

        [Fact]
        public void TheAuctionPageGetsEachLotWithItsNextBid()
        {
            GameMsg_S2C_RequestAuctionListRes sent = new GameMsg_S2C_RequestAuctionListRes();
            sent.m_AuctionState = (byte)GroupBuyingState.OnSale;
            sent.m_CurPage = 1;
            sent.m_TotalCount = 3;
            AuctionItem lot = new AuctionItem();
            lot.m_Index = 7;
            lot.m_Item.m_nItemID = 11701;
            lot.m_Item.m_nCount = 1;
            lot.m_CurPrice = 500;
            lot.m_MinAddPrice = 50;
            lot.m_PayType = (byte)GBPayType.PayType_Glod;
            lot.m_TopBidderName = "Rival";
            sent.m_AuctionList.Add(lot);

            NetWriteBuffer w = new NetWriteBuffer();
            sent.doEncode(w);
            GameMsg_S2C_RequestAuctionListRes got = new GameMsg_S2C_RequestAuctionListRes();
            got.doDecode(new NetReadBuffer(w.GetBytes()));

            Assert.Equal((ushort)3, got.m_TotalCount);
            AuctionItem gotLot = Assert.Single(got.m_AuctionList);
            Assert.Equal((ushort)7, gotLot.m_Index);
            Assert.Equal(11701u, gotLot.m_Item.m_nItemID);
            Assert.Equal("Rival", gotLot.m_TopBidderName);
            Assert.False(gotLot.m_IsMyBid);
            Assert.Equal(550u, gotLot.NextBidPrice);
        }

        [Fact]
        public void TheMallListsEachGoodUnderItsKindAndItsMarks()
        {
            MallGood suit = new MallGood();
            suit.m_ItemInfo = Item(ItemClass_Type.ItemClassType_Equip, (byte)ItemEquip_Type.ItemEquipType_Cloth, (byte)ItemCloth_Type.ItemCloth_Type_Suit);
            suit.m_nHot = 1;
            suit.m_nDiscount = 80;
            MallGood ring = new MallGood();
            ring.m_ItemInfo = Item(ItemClass_Type.ItemClassType_Equip, (byte)ItemEquip_Type.ItemEquipType_Badge, (byte)ItemBadge_Type.ItemBadge_Type_WeddingRing);

            List<GoodsType> suitTypes = GoodsCategory.GetGoodsTypeList(suit);
            Assert.Equal(new[] { GoodsType.JACKET, GoodsType.HOT, GoodsType.REBATE }, suitTypes);
            Assert.Equal(new[] { GoodsType.WEDDINGRING }, GoodsCategory.GetGoodsTypeList(ring));

            // The tabs that gather kinds list each good once: only its kind is among them.
            foreach (GoodsCategory tab in new[] { GoodsCategory.All, GoodsCategory.Cloths, GoodsCategory.Decs, GoodsCategory.Props })
            {
                Assert.DoesNotContain(GoodsType.HOT, tab.GoodsTypes);
                Assert.DoesNotContain(GoodsType.REBATE, tab.GoodsTypes);
            }
            Assert.Contains(GoodsType.JACKET, GoodsCategory.Cloths.GoodsTypes);
            Assert.Contains(GoodsType.WEDDINGRING, GoodsCategory.Decs.GoodsTypes);
        }
    }
}

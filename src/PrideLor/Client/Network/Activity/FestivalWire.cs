/*
 * Encoders for the festival panel records, each writing fields in the exact order that the
 * matching doDecode in FestivalInfo.cs reads them. Nulls are written as defaults: a null record as
 * a fresh instance, a null list as count 0 and a null entry as a default entry. This keeps the
 * count sent equal to the number of entries that follow.
 */
namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// The write side of the festival records (FestivalInfo.cs reads them): the layouts their
    /// doDecode methods read, for the messages that carry them.
    /// </summary>
    public static class FestivalWire
    {
        public static void EncodeFreeGiftInfo(NetWriteBuffer DataOut, FestivalFreeGiftInfo info)
        {
            info = info ?? new FestivalFreeGiftInfo();
            DataOut.PutBool(info.m_ActivityOpen);
            // The count is taken once and used for both the header and the loop, so the two cannot
            // disagree.
            int n = info.m_FreeGiftIndex == null ? 0 : info.m_FreeGiftIndex.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; i++)
            {
                FestivalFreeGift gift = info.m_FreeGiftIndex[i] ?? new FestivalFreeGift();
                DataOut.PutByte(gift.m_Index);
                DataOut.PutByte(gift.m_State);
            }
        }

        public static void EncodeWishInfo(NetWriteBuffer DataOut, FestivalWishInfo info)
        {
            info = info ?? new FestivalWishInfo();
            DataOut.PutBool(info.m_ActivityOpen);
            DataOut.PutInt(info.m_WishCount);
            DataOut.PutInt(info.m_WishCard);
            RewardWire.EncodeList(DataOut, info.m_WishItemList);
            DataOut.PutInt(info.m_WishMoney);
            DataOut.PutBool(info.m_MysteriousGift);
        }

        public static void EncodeBlessInfo(NetWriteBuffer DataOut, FestivalBlessInfo info)
        {
            info = info ?? new FestivalBlessInfo();
            DataOut.PutBool(info.m_ActivityOpen);
            DataOut.PutInt(info.m_BeBlessed);
            int n = info.m_BlessGiftItemList == null ? 0 : info.m_BlessGiftItemList.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; i++)
            {
                // FestivalBlessGiftItem has no doEncode, so its fields are written here in the
                // order its doDecode reads them: index, threshold, claimed flag, reward list,
                // money.
                FestivalBlessGiftItem gift = info.m_BlessGiftItemList[i] ?? new FestivalBlessGiftItem();
                DataOut.PutByte(gift.m_Index);
                DataOut.PutInt(gift.m_BeBlessed);
                DataOut.PutBool(gift.m_AlreadyGet);
                RewardWire.EncodeList(DataOut, gift.m_GiftList);
                DataOut.PutInt(gift.m_Money);
            }
            n = info.m_BlessItemList == null ? 0 : info.m_BlessItemList.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; i++)
            {
                (info.m_BlessItemList[i] ?? new FestivalBlessItem()).doEncode(DataOut);
            }
            // n is reset for each list, and the three lists come in the same order that
            // FestivalBlessInfo.doDecode reads them.
            n = info.m_BlessWordList == null ? 0 : info.m_BlessWordList.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; i++)
            {
                (info.m_BlessWordList[i] ?? new FestivalBlessWord()).doEncode(DataOut);
            }
        }
    }
}

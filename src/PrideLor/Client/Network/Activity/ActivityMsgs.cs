/*
 * Holds the request and reply messages for a set of activity features, plus two activity data
 * records, and turns each into bytes on a NetWriteBuffer and back from a NetReadBuffer. Requests
 * pass a literal numeric id to GameMsgBase, while replies pass a value cast from GameMsgType or
 * CMD, and every reply also has a static CreateMsg that returns a blank instance for doDecode to
 * fill. Within a message, doEncode and doDecode walk the same fields in the same order, and
 * variable-length data is a ushort count followed by that many elements. The medal activity
 * records extend CActivityCommonInfo: they handle the common part first and add their own fields
 * only when CheckSelfActivityType matches. Every doEncode and doDecode here returns true without
 * checking anything, so a short or malformed payload is not reported through the return value.
 */
using System.Collections.Generic;
using PrideLor.Client.Network.Amusement;

namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// Request whose payload is one level byte; like every request class in this file, its id is
    /// given to the base constructor as a literal number, so changing the id means editing that
    /// literal.
    /// </summary>
    public class GameMsg_C2S_ExchangeItem : GameMsgBase
    {
        public byte m_nLevel;
        /// <summary>
        /// Encode and decode each touch exactly one byte, so the whole payload is one byte long.
        /// </summary>
        public GameMsg_C2S_ExchangeItem() : base(6690) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nLevel);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nLevel = DataIn.GetByte();
            return true;
        }
    }

    /// <summary>
    /// Reply whose payload is a single byte, the same layout as the request; the field is spelled
    /// n_nLevel and must be used under that name.
    /// </summary>
    public class GameMsg_S2C_ExchangeItemSuc : GameMsgBase
    {
        public byte n_nLevel;
        public GameMsg_S2C_ExchangeItemSuc() : base((ushort)GameMsgType.MSG_S2C_ExchangeItemSuc) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            n_nLevel = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(n_nLevel);
            return true;
        }

        /// <summary>
        /// Factory that takes no arguments and returns an empty reply whose fields keep their
        /// defaults until doDecode runs on it; every reply class in this file has one of these.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ExchangeItemSuc();
        }
    }

    //获取元旦登录领取界面信息
    public class GameMsg_C2S_GetFestivalFreeGiftInfo : GameMsgBase
    {
        /// <summary>
        /// Request with an empty payload: both methods write and read nothing, so the id alone
        /// tells the server what is asked.
        /// </summary>
        public GameMsg_C2S_GetFestivalFreeGiftInfo() : base(6693) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    public class GameMsg_S2C_GetFestivalFreeGiftInfoSuc : GameMsgBase
    {
        /// <summary>
        /// Created together with the reply and filled in place by doDecode, so it is never null
        /// after construction; the reply itself adds no bytes around it.
        /// </summary>
        public FestivalFreeGiftInfo m_FreeGift = new FestivalFreeGiftInfo();
        public GameMsg_S2C_GetFestivalFreeGiftInfoSuc() : base((ushort)CMD.CMD_GET_FESTIVAL_FREE_GIFT) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_FreeGift.doDecode(DataIn);
            return true;
        }
        /// <summary>
        /// Encoding goes through FestivalWire rather than through the info object, so that helper
        /// has to write exactly the layout m_FreeGift.doDecode reads, or a round trip would
        /// misalign every later read.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            FestivalWire.EncodeFreeGiftInfo(DataOut, m_FreeGift);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetFestivalFreeGiftInfoSuc();
        }
    }
    
    //获取新年祝福界面信息
    public class GameMsg_C2S_GetFestivalWishInfo : GameMsgBase
    {
        /// <summary>
        /// Empty-payload request, handled the same way as the free-gift info request above.
        /// </summary>
        public GameMsg_C2S_GetFestivalWishInfo() : base(6695) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    public class GameMsg_S2C_GetFestivalWishInfoSuc : GameMsgBase
    {
        /// <summary>
        /// Filled in place by doDecode; encoding goes through FestivalWire.EncodeWishInfo, which
        /// has to mirror m_Wish.doDecode for the bytes to line up.
        /// </summary>
        public FestivalWishInfo m_Wish = new FestivalWishInfo();
        public GameMsg_S2C_GetFestivalWishInfoSuc() : base((ushort)CMD.CMD_GET_FESTIVAL_WISH) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Wish.doDecode(DataIn);
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            FestivalWire.EncodeWishInfo(DataOut, m_Wish);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetFestivalWishInfoSuc();
        }
    }
    
    //获取新春许福界面信息
    public class GameMsg_C2S_GetFestivalBlessInfo : GameMsgBase
    {
        /// <summary>
        /// Empty-payload request; the reply below carries all the data.
        /// </summary>
        public GameMsg_C2S_GetFestivalBlessInfo() : base(6697) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    public class GameMsg_S2C_GetFestivalBlessInfoSuc : GameMsgBase
    {
        /// <summary>
        /// Filled in place by doDecode, while FestivalWire.EncodeBlessInfo writes it, so the two
        /// must keep one layout.
        /// </summary>
        public FestivalBlessInfo m_Bless = new FestivalBlessInfo();
        public GameMsg_S2C_GetFestivalBlessInfoSuc() : base((ushort)GameMsgType.MSG_S2C_GetFestivalBlessInfoSuc) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Bless.doDecode(DataIn);
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            FestivalWire.EncodeBlessInfo(DataOut, m_Bless);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetFestivalBlessInfoSuc();
        }
    }
    
    //点击领取过年免费送奖励
    public class GameMsg_C2S_GetFestivalGift : GameMsgBase
    {
        /// <summary>
        /// Index byte echoed back by the success reply, which lets the reply be matched to this
        /// request.
        /// </summary>
        public byte m_Index;
        public GameMsg_C2S_GetFestivalGift() : base(6699) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_Index);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Index = DataIn.GetByte();
            return true;
        }
    }

    /// <summary>
    /// Wire layout: index byte, ushort count, that many RewardItemElem encodings, then an int
    /// amount. For example, index 2 with two rewards and 500 goes out as byte 2, ushort 2, two
    /// element encodings, int 500.
    /// </summary>
    public class GameMsg_S2C_GetFestivalGiftSuc : GameMsgBase
    {
        public byte m_Index;
        public List<RewardItemElem> m_GiftList = new List<RewardItemElem>();
        public int m_GiftMoney;
        public GameMsg_S2C_GetFestivalGiftSuc() : base((ushort)GameMsgType.MSG_S2C_GetFestivalGiftSuc) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Index = DataIn.GetByte();
            // The count is read as a ushort, so there are at most 65535 entries; entries are
            // appended to whatever the list already holds, so decoding twice into one instance
            // keeps both sets.
            ushort i_size = DataIn.GetUShort();
            for (int i = 0; i < i_size; i++)
            {
                RewardItemElem Reward = new RewardItemElem();
                Reward.doDecode(DataIn);
                m_GiftList.Add(Reward);
            }
            // The amount comes after the list, so it can only be read once every reward entry has
            // been consumed.
            m_GiftMoney = DataIn.GetInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_Index);
            // The cast to ushort is unchecked by default in C#, so the header only matches the
            // loop below while the list holds fewer than 65536 entries; 70000 entries would write
            // a header of 4464.
            DataOut.PutUShort((ushort)m_GiftList.Count);
            for (int i = 0; i < m_GiftList.Count; ++i)
            {
                m_GiftList[i].doEncode(DataOut);
            }
            DataOut.PutInt(m_GiftMoney);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetFestivalGiftSuc();
        }
    }

    /// <summary>
    /// Failure reply carrying a single error byte; the meaning of its values is not defined in this
    /// file.
    /// </summary>
    public class GameMsg_S2C_GetFestivalGiftFail : GameMsgBase
    {
        public byte m_ErrorType;
        public GameMsg_S2C_GetFestivalGiftFail() : base((ushort)GameMsgType.MSG_S2C_GetFestivalGiftFail) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ErrorType = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ErrorType);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetFestivalGiftFail();
        }
    }
    
    //点击许下新年祝福
    public class GameMsg_C2S_FestivalWish : GameMsgBase
    {
        /// <summary>
        /// Empty-payload request; its success reply carries two reward groups.
        /// </summary>
        public GameMsg_C2S_FestivalWish() : base(6702) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    public class GameMsg_S2C_FestivalWishSuc : GameMsgBase
    {
        /// <summary>
        /// First group of rewards, decoded before m_GiftMoney; the second group, m_NextGiftList,
        /// follows the first amount on the wire.
        /// </summary>
        public List<RewardItemElem> m_GiftList = new List<RewardItemElem>();
        public int m_GiftMoney;
        public List<RewardItemElem> m_NextGiftList = new List<RewardItemElem>();
        public int m_NextGiftMoney;
        public bool m_NextMysterious;
        public ushort m_NextCount;
        public ushort m_NextCard;
        public GameMsg_S2C_FestivalWishSuc() : base((ushort)GameMsgType.MSG_S2C_FestivalWishSuc) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Layout: count and rewards, int amount, count and rewards, int amount, bool, ushort,
            // ushort; any change to one field shifts every read after it.
            ushort i_size = DataIn.GetUShort();
            for (int i = 0; i < i_size; i++)
            {
                RewardItemElem Reward = new RewardItemElem();
                Reward.doDecode(DataIn);
                m_GiftList.Add(Reward);
            }
            m_GiftMoney = DataIn.GetInt();

            // i_size is reused for the second count, which has its own ushort prefix on the wire.
            i_size = DataIn.GetUShort();
            for (int i = 0; i < i_size; i++)
            {
                RewardItemElem Reward = new RewardItemElem();
                Reward.doDecode(DataIn);
                m_NextGiftList.Add(Reward);
            }
            m_NextGiftMoney = DataIn.GetInt();
            // The three trailing scalars are read as bool, then ushort, then ushort, in that
            // order.
            m_NextMysterious = DataIn.GetBool();
            m_NextCount = DataIn.GetUShort();
            m_NextCard = DataIn.GetUShort();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_FestivalWishSuc();
        }

        /// <summary>
        /// The write order mirrors doDecode field by field; RewardWire.EncodeList has to produce
        /// the ushort count and elements that doDecode reads for each list.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            RewardWire.EncodeList(DataOut, m_GiftList);
            DataOut.PutInt(m_GiftMoney);
            RewardWire.EncodeList(DataOut, m_NextGiftList);
            DataOut.PutInt(m_NextGiftMoney);
            DataOut.PutBool(m_NextMysterious);
            DataOut.PutUShort(m_NextCount);
            DataOut.PutUShort(m_NextCard);
            return true;
        }
    }

    public class GameMsg_S2C_FestivalWishFail : GameMsgBase
    {
        public byte m_ErrorType;
        /// <summary>
        /// Failure reply with one error byte, the same shape as the other failure replies here.
        /// </summary>
        public GameMsg_S2C_FestivalWishFail() : base((ushort)GameMsgType.MSG_S2C_FestivalWishFail) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ErrorType = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ErrorType);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_FestivalWishFail();
        }
    }
    
    //点击领取新春许福奖励
    public class GameMsg_C2S_GetFestivalBlessReward : GameMsgBase
    {
        /// <summary>
        /// Index byte sent to the server and echoed by the success reply.
        /// </summary>
        public byte m_Index;
        public GameMsg_C2S_GetFestivalBlessReward() : base(6705) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_Index);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Index = DataIn.GetByte();
            return true;
        }
    }

    public class GameMsg_S2C_GetFestivalBlessRewardSuc : GameMsgBase
    {
        public byte m_Index;
        /// <summary>
        /// Success reply carrying only the index that was asked for.
        /// </summary>
        public GameMsg_S2C_GetFestivalBlessRewardSuc() : base((ushort)GameMsgType.MSG_S2C_GetFestivalBlessRewardSuc) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Index = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_Index);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetFestivalBlessRewardSuc();
        }
    }

    public class GameMsg_S2C_GetFestivalBlessRewardFail : GameMsgBase
    {
        public byte m_ErrorType;
        /// <summary>
        /// Failure reply with a single error byte.
        /// </summary>
        public GameMsg_S2C_GetFestivalBlessRewardFail() : base((ushort)GameMsgType.MSG_S2C_GetFestivalBlessRewardFail) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ErrorType = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ErrorType);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetFestivalBlessRewardFail();
        }
    }

    public class GameMsg_C2S_GetExtraActivityInfo : GameMsgBase
    {
        /// <summary>
        /// Empty-payload request; the success reply returns one byte.
        /// </summary>
        public GameMsg_C2S_GetExtraActivityInfo() : base(6729) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    public class GameMsg_S2C_GetExtraActivityInfoSuc : GameMsgBase
    {
        /// <summary>
        /// Single byte and the whole payload of this reply.
        /// </summary>
        public byte	m_AmuseSceneID;
        public GameMsg_S2C_GetExtraActivityInfoSuc() : base((ushort)CMD.CMD_GET_ACTIVITY_EXTRA_DATA_SUC) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_AmuseSceneID = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_AmuseSceneID);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetExtraActivityInfoSuc();
        }
    }
    
    //为好友许福
    public class GameMsg_C2S_BlessFriend : GameMsgBase
    {
        /// <summary>
        /// Payload is 5 bytes: the uint m_FriendId first, then the m_BlessWord byte; the order has
        /// to match on both ends.
        /// </summary>
        public uint m_FriendId;
        public byte m_BlessWord;
        public GameMsg_C2S_BlessFriend() : base(6708) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_FriendId);
            DataOut.PutByte(m_BlessWord);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_FriendId = DataIn.GetUInt();
            m_BlessWord = DataIn.GetByte();
            return true;
        }
    }

    public class GameMsg_S2C_BlessFriendSuc : GameMsgBase
    {
        /// <summary>
        /// Reward entries are decoded into this list by appending, after a ushort count.
        /// </summary>
        public List<RewardItemElem> m_RewardList = new List<RewardItemElem>();
        public int m_RewardMoney; 
        public GameMsg_S2C_BlessFriendSuc() : base((ushort)GameMsgType.MSG_S2C_BlessFriendSuc) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort i_size = DataIn.GetUShort();
            for (int i = 0; i < i_size; i++)
            {
                RewardItemElem Reward = new RewardItemElem();
                Reward.doDecode(DataIn);
                m_RewardList.Add(Reward);
            }
            // The amount is read after the list, the same tail order as
            // GameMsg_S2C_GetFestivalGiftSuc but without a leading index byte.
            m_RewardMoney = DataIn.GetInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The count is cast to ushort, so the list has to stay below 65536 entries for the
            // header to match the loop.
            DataOut.PutUShort((ushort)m_RewardList.Count);
            for (int i = 0; i < m_RewardList.Count; ++i)
            {
                m_RewardList[i].doEncode(DataOut);
            }
            DataOut.PutInt(m_RewardMoney);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_BlessFriendSuc();
        }
    }

    public class GameMsg_S2C_BlessFriendFail : GameMsgBase
    {
        public byte m_ErrorType;
        public GameMsg_S2C_BlessFriendFail() : base((ushort)GameMsgType.MSG_S2C_BlessFriendFail) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ErrorType = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ErrorType);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_BlessFriendFail();
        }
    }
    
    /// <summary>
    /// Reply holding a name string followed by a type byte; both directions keep the string first.
    /// </summary>
    public class GameMsg_S2C_GetBlessFromFriend : GameMsgBase
    {
        public byte m_BlessType;
        public string m_FriendName = string.Empty;
        public GameMsg_S2C_GetBlessFromFriend() : base((ushort)CMD.CMD_GET_BLESS_FROM_FRIEND) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_FriendName = DataIn.GetPerfixString();
            m_BlessType = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_FriendName);
            DataOut.PutByte(m_BlessType);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetBlessFromFriend();
        }
    }
    //===============新手落地弹窗活动================

    public class GameMsg_C2S_BindInvitationCode : GameMsgBase
    {
        /// <summary>
        /// Starts as an empty string, so encoding a request with no code set writes an empty string
        /// rather than null.
        /// </summary>
        public string m_strInvitationCode = string.Empty;
        public GameMsg_C2S_BindInvitationCode() : base(6716) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strInvitationCode);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strInvitationCode = DataIn.GetPerfixString();
            return true;
        }
    }

    public class GameMsg_S2C_BindInvitationCodeSuc : GameMsgBase
    {
        /// <summary>
        /// Reply with an empty payload: its arrival alone signals success.
        /// </summary>
        public GameMsg_S2C_BindInvitationCodeSuc() : base((ushort)CMD.CMD_BIND_INVITATION_INFO_SUC) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_BindInvitationCodeSuc();
        }
    }

    public class GameMsg_C2S_GetInvitationInviterInfo : GameMsgBase
    {
        /// <summary>
        /// Empty-payload request; the reply carries the inviter data.
        /// </summary>
        public GameMsg_C2S_GetInvitationInviterInfo() : base(6719) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    public class GameMsg_S2C_GetInvitationInviterInfoSuc : GameMsgBase
    {
        /// <summary>
        /// The fields are declared in a different order than they travel; the wire order is set by
        /// doDecode and doEncode, not by this list.
        /// </summary>
        public int m_nCumulation;
        public string m_strInvitationCode = string.Empty;
        public string m_strInviteRule = string.Empty;
        public List<BindInvCodeRewardInfo> m_AccumulateRewardList = new List<BindInvCodeRewardInfo>();
        public string m_AniName = string.Empty;

        public GameMsg_S2C_GetInvitationInviterInfoSuc() : base((ushort)CMD.CMD_GET_INVITATION_INFO_SUC) 
        {
            m_AccumulateRewardList.Clear();
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Wire order: code string, int m_nCumulation, rule string, ushort count with reward
            // entries, then animation name string.
            m_strInvitationCode = DataIn.GetPerfixString();
            m_nCumulation = DataIn.GetInt();
            m_strInviteRule = DataIn.GetPerfixString();
            //奖励
            m_AccumulateRewardList.Clear();
            ushort iSize = DataIn.GetUShort();
            for (int i = 0; i < iSize; i++)
            {
                BindInvCodeRewardInfo reward = new BindInvCodeRewardInfo();
                reward.doDecode(DataIn);
                m_AccumulateRewardList.Add(reward);
            }
            // The trailing string can only be read after every reward entry has been consumed, so
            // a BindInvCodeRewardInfo whose layout changes shifts this read too.
            m_AniName = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strInvitationCode);
            DataOut.PutInt(m_nCumulation);
            DataOut.PutString(m_strInviteRule);
            // The count is cast to ushort, so the list has to stay under 65536 entries for the
            // header to agree with the loop.
            DataOut.PutUShort((ushort)m_AccumulateRewardList.Count);
            for (int i = 0; i < m_AccumulateRewardList.Count; ++i)
            {
                m_AccumulateRewardList[i].doEncode(DataOut);
            }
            DataOut.PutString(m_AniName);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetInvitationInviterInfoSuc();
        }
    }

    public class GameMsg_C2S_GetInvitationInviterReward : GameMsgBase
    {
        /// <summary>
        /// Two bytes, type then level, in that order on the wire.
        /// </summary>
        public byte m_nType;
        public byte m_nLevel;
        public GameMsg_C2S_GetInvitationInviterReward() : base(6722) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nType);
            DataOut.PutByte(m_nLevel);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nType = DataIn.GetByte();
            m_nLevel = DataIn.GetByte();
            return true;
        }
    }

    public class GameMsg_S2C_GetInvitationInviterRewardSuc : GameMsgBase
    {
        public byte m_nType;
        public byte m_nLevel;
        /// <summary>
        /// Int read after the two echoed bytes, giving a 6-byte payload.
        /// </summary>
        public int m_Cmulation;

        public GameMsg_S2C_GetInvitationInviterRewardSuc() : base((ushort)CMD.CMD_GET_INVITATION_REWARD_SUC) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nType = DataIn.GetByte();
            m_nLevel = DataIn.GetByte();
            m_Cmulation = DataIn.GetInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nType);
            DataOut.PutByte(m_nLevel);
            DataOut.PutInt(m_Cmulation);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetInvitationInviterRewardSuc();
        }
    }

    public class GameMsg_C2S_GetFresherReward : GameMsgBase
    {
        /// <summary>
        /// Single id byte; the success reply echoes it.
        /// </summary>
        public byte m_nID;

        public GameMsg_C2S_GetFresherReward() : base(6725) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nID);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nID = DataIn.GetByte();
            return true;
        }
    }

    public class GameMsg_S2C_GetFresherRewardSuc : GameMsgBase
    {
        public byte m_nID;

        public GameMsg_S2C_GetFresherRewardSuc() : base((ushort)CMD.CMD_GET_FRESHER_SINGLE_REWARD_SUC) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nID = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nID);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetFresherRewardSuc();
        }
    }

    public class GameMsg_S2C_GetFresherAllSignReward : GameMsgBase
    {
        /// <summary>
        /// Empty-payload reply: decoding reads nothing, so only its id matters.
        /// </summary>
        public GameMsg_S2C_GetFresherAllSignReward() : base((ushort)CMD.CMD_FRESHER_ALL_SIGN_REWARD) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetFresherAllSignReward();
        }
    }

    public class GameMsg_S2C_SyncRecompenstateData : GameMsgBase
    {
        /// <summary>
        /// Empty-payload reply; like the one above, it signals by arriving.
        /// </summary>
        public GameMsg_S2C_SyncRecompenstateData() : base((ushort)CMD.CMD_SYNC_RECOMPENSTATE_DATA) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncRecompenstateData();
        }
    }
    
    public class GameMsg_C2S_GetRecompenstate : GameMsgBase
    {
        /// <summary>
        /// Empty-payload request; GameMsg_S2C_GetRecompenstateSuc carries the answer.
        /// </summary>
        public GameMsg_C2S_GetRecompenstate() : base(6732) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    public class GameMsg_S2C_GetRecompenstateSuc : GameMsgBase
    {
        public string m_strTitle = string.Empty;
        public string m_strContent = string.Empty;
        public List<RewardItemElem> mListReward = new List<RewardItemElem>();
        public int m_nMoney;

        public GameMsg_S2C_GetRecompenstateSuc() : base((ushort)CMD.CMD_GET_RECOMPENSTATE_RES) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Two strings, then the int amount, then the count-prefixed reward list.
            m_strTitle       = DataIn.GetPerfixString();
            m_strContent     = DataIn.GetPerfixString();
            // Here the amount comes before the list, the reverse of the festival and bless
            // replies, so code copied from those would misread this message.
            m_nMoney         = DataIn.GetInt();
            ushort iSize = DataIn.GetUShort();
            for (int i = 0; i < iSize; i++)
            {
                RewardItemElem reward = new RewardItemElem();
                reward.doDecode(DataIn);
                mListReward.Add(reward);
            }
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strTitle);
            DataOut.PutString(m_strContent);
            DataOut.PutInt(m_nMoney);
            // The cast to ushort limits the list to 65535 entries for the header to match the
            // entries written.
            DataOut.PutUShort((ushort)mListReward.Count);
            for (int i = 0; i < mListReward.Count; ++i)
            {
                mListReward[i].doEncode(DataOut);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetRecompenstateSuc();
        }
    }


    // VIP补领
    public class GameMsg_C2S_RequestVipExtraReward : GameMsgBase
    {
        /// <summary>
        /// One byte selecting the reward type; the reply echoes it after its error byte.
        /// </summary>
        public byte m_nVipRewardType;
        public GameMsg_C2S_RequestVipExtraReward() : base(6751) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nVipRewardType);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nVipRewardType = DataIn.GetByte();
            return true;
        }
    }

    public class GameMsg_S2C_RequestVipExtraRewardRes : GameMsgBase
    {
        public byte m_nErrorType;

        public byte m_nVipRewardType;

        public List<RewardItemAndMoney> m_ListStudioReward = new List<RewardItemAndMoney>();

        public GameMsg_S2C_RequestVipExtraRewardRes() : base((ushort)CMD.CMD_GET_VIP_EXTRA_REWARD) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Layout: error byte, type byte, ushort count, then that many RewardItemAndMoney
            // entries.
            m_nErrorType = DataIn.GetByte();
            m_nVipRewardType = DataIn.GetByte();
            ushort iSize = DataIn.GetUShort();
            for (int i = 0; i < iSize; i++)
            {
                RewardItemAndMoney reward = new RewardItemAndMoney();
                reward.doDecode(DataIn);
                // Entries are appended; decoding reads each entry with its own doDecode while
                // encoding uses RewardWire.EncodeItemAndMoney, so both have to agree on the
                // layout.
                m_ListStudioReward.Add(reward);
            }
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nErrorType);
            DataOut.PutByte(m_nVipRewardType);
            DataOut.PutUShort((ushort)m_ListStudioReward.Count);
            for (int i = 0; i < m_ListStudioReward.Count; ++i)
            {
                RewardWire.EncodeItemAndMoney(DataOut, m_ListStudioReward[i]);
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestVipExtraRewardRes();
        }
    }


    //累计消费领勋章
    public class CumulativeSpendForMedalRewardData
    {
        /// <summary>
        /// A plain record, not a message: its doDecode and doEncode are called by
        /// CumulativeSpendForMedalActivityData for each entry of its list.
        /// </summary>
        public byte m_nLevel;
        public int m_nRequiredNum;
        public List<int> m_listReward = new List<int>();
        public bool m_bHasReceived;

        public CumulativeSpendForMedalRewardData() { }
        public bool doDecode(NetReadBuffer DataIn)
        {
            // Layout: byte, int, ushort count with that many ints, then bool. For example, two
            // rewards take 1 + 4 + 2 + 8 + 1 = 16 bytes.
            m_nLevel = DataIn.GetByte();
            m_nRequiredNum = DataIn.GetInt();
            ushort size = DataIn.GetUShort();
            for (int i = 0; i < size; ++i)
            {
                int itemType    = DataIn.GetInt();
                // Entries are appended to the list created with the record, which is not cleared
                // first.
                m_listReward.Add(itemType);
            }
            m_bHasReceived = DataIn.GetBool();
            return true;
        }
        public bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nLevel);
            DataOut.PutInt(m_nRequiredNum);
            // The count is cast to ushort, so more than 65535 rewards would write a header that
            // disagrees with the ints that follow.
            DataOut.PutUShort((ushort)m_listReward.Count);
            for (int i = 0; i < m_listReward.Count; ++i)
            {
                DataOut.PutInt(m_listReward[i]);
            }
            DataOut.PutBool(m_bHasReceived);
            return true;
        }
    }

    /// <summary>
    /// Activity record whose specific fields travel after the common CActivityCommonInfo part, and
    /// only when m_ActivityType names this activity.
    /// </summary>
    public class CumulativeSpendForMedalActivityData : CActivityCommonInfo
    {
        public uint m_nOpenTime;
        public uint m_nCloseTime;
        public string m_strTitle = string.Empty;
        public string m_strContent = string.Empty;
        public byte m_nCumulativeType;
        public int m_nCumulativeAmount;

        public List<CumulativeSpendForMedalRewardData> m_listReward = new List<CumulativeSpendForMedalRewardData>();

        public CumulativeSpendForMedalActivityData() { }
        public override void doDecode(NetReadBuffer DataIn)
        {
            // The common part is read first, because the type check below reads m_ActivityType and
            // the specific fields come after the common part on the wire.
            base.doDecode(DataIn);

            // For any other activity type, decoding stops after the common part and the fields
            // below keep their defaults.
            if (CheckSelfActivityType())
            {
                m_nOpenTime = DataIn.GetUInt();
                m_nCloseTime = DataIn.GetUInt();
                m_strTitle = DataIn.GetPerfixString();
                m_strContent = DataIn.GetPerfixString();
                m_nCumulativeType = DataIn.GetByte();
                // Read after the two strings, as the int that follows m_nCumulativeType.
                m_nCumulativeAmount = DataIn.GetInt();
                ushort size = DataIn.GetUShort();
                for (int i = 0; i < size; ++i)
                {
                    CumulativeSpendForMedalRewardData reward = new CumulativeSpendForMedalRewardData();
                    reward.doDecode(DataIn);
                    m_listReward.Add(reward);
                }
            }
        }

        /// <summary>
        /// Selects this record's fields by comparing m_ActivityType with Activity_SpendMedalReward;
        /// both doDecode and doEncode branch on it, so the two directions agree.
        /// </summary>
        public override bool CheckSelfActivityType()
        {
            return m_ActivityType == (byte)PrideLor.Client.Common.ActivityType.Activity_SpendMedalReward;
        }

        public override void doEncode(NetWriteBuffer DataOut)
        {
            // Mirrors doDecode: common part, then the specific fields only when the type matches.
            base.doEncode(DataOut);
            if (CheckSelfActivityType())
            {
                DataOut.PutUInt(m_nOpenTime);
                DataOut.PutUInt(m_nCloseTime);
                DataOut.PutString(m_strTitle);
                DataOut.PutString(m_strContent);
                DataOut.PutByte(m_nCumulativeType);
                DataOut.PutInt(m_nCumulativeAmount);
                // A null list is written as count 0, and a null entry is written as a default
                // record so the header still matches. For example, three entries with the middle
                // one null write count 3, entry 0, then byte 0, int 0, ushort 0, bool false, then
                // entry 2.
                int n = m_listReward == null ? 0 : m_listReward.Count;
                DataOut.PutUShort((ushort)n);
                for (int i = 0; i < n; ++i)
                {
                    (m_listReward[i] ?? new CumulativeSpendForMedalRewardData()).doEncode(DataOut);
                }
            }
        }
    }

    //购买道具获得勋章
    public class BuyItemGotMedalRewardData
    {
        /// <summary>
        /// A plain record read and written by BuyItemGotMedalActivityData for each entry of its
        /// list.
        /// </summary>
        public byte m_nLevel;
        public uint m_nItemType;
        public ushort m_nItemCount;
        public ushort m_nCurrentCount;
        public List<int> m_listReward = new List<int>();
        public bool m_bHasReceived;

        public BuyItemGotMedalRewardData() { }
        public bool doDecode(NetReadBuffer DataIn)
        {
            // Layout: byte, uint, ushort, ushort, ushort count with that many ints, then bool. For
            // example, one reward takes 1 + 4 + 2 + 2 + 2 + 4 + 1 = 16 bytes.
            m_nLevel = DataIn.GetByte();
            m_nItemType = DataIn.GetUInt();
            m_nItemCount = DataIn.GetUShort();
            m_nCurrentCount = DataIn.GetUShort();

            ushort size = DataIn.GetUShort();
            for (int i = 0; i < size; ++i)
            {
                int itemType = DataIn.GetInt();
                m_listReward.Add(itemType);
            }
 
            m_bHasReceived = DataIn.GetBool();
            return true;
        }
        public bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nLevel);
            DataOut.PutUInt(m_nItemType);
            DataOut.PutUShort(m_nItemCount);
            DataOut.PutUShort(m_nCurrentCount);
            // The ushort cast limits the reward list to 65535 entries for the header to match.
            DataOut.PutUShort((ushort)m_listReward.Count);
            for (int i = 0; i < m_listReward.Count; ++i)
            {
                DataOut.PutInt(m_listReward[i]);
            }
            DataOut.PutBool(m_bHasReceived);
            return true;
        }
    }
    /// <summary>
    /// Activity record that adds its fields after the common part only when CheckSelfActivityType
    /// matches Activity_MedalBuyPackage.
    /// </summary>
    public class BuyItemGotMedalActivityData : CActivityCommonInfo
    {
        public uint m_nOpenTime;
        public uint m_nCloseTime;
        public string m_strTitle;
        public string m_strContent;

        public List<BuyItemGotMedalRewardData> m_listReward = new List<BuyItemGotMedalRewardData>();

        public BuyItemGotMedalActivityData() { }
        public override void doDecode(NetReadBuffer DataIn)
        {
            // The common part is read first so that the type check sees m_ActivityType; the
            // specific fields follow it on the wire.
            base.doDecode(DataIn);

            if (CheckSelfActivityType())
            {
                m_nOpenTime = DataIn.GetUInt();
                m_nCloseTime = DataIn.GetUInt();
                m_strTitle = DataIn.GetPerfixString();
                // Unlike CumulativeSpendForMedalActivityData, there is no cumulative type or
                // amount here: the count-prefixed list follows the two strings directly.
                m_strContent = DataIn.GetPerfixString();

                ushort size = DataIn.GetUShort();
                for (int i = 0; i < size; ++i)
                {
                    BuyItemGotMedalRewardData reward = new BuyItemGotMedalRewardData();
                    reward.doDecode(DataIn);
                    m_listReward.Add(reward);
                }
            }
        }

        public override bool CheckSelfActivityType()
        {
            return m_ActivityType == (byte)PrideLor.Client.Common.ActivityType.Activity_MedalBuyPackage;
        }

        public override void doEncode(NetWriteBuffer DataOut)
        {
            // The same order as doDecode: common part first, then the type-gated fields.
            base.doEncode(DataOut);
            if (CheckSelfActivityType())
            {
                DataOut.PutUInt(m_nOpenTime);
                DataOut.PutUInt(m_nCloseTime);
                DataOut.PutString(m_strTitle);
                DataOut.PutString(m_strContent);
                // A null list writes count 0, and each null entry is written as a default record
                // (zeros, an empty list and false) so the count stays accurate.
                int n = m_listReward == null ? 0 : m_listReward.Count;
                DataOut.PutUShort((ushort)n);
                for (int i = 0; i < n; ++i)
                {
                    (m_listReward[i] ?? new BuyItemGotMedalRewardData()).doEncode(DataOut);
                }
            }
        }
    }

    public class GameMsg_C2S_RequestBuyItemGotMedalReward : GameMsgBase
    {
        /// <summary>
        /// Index byte naming the medal entry asked for; the success reply echoes it.
        /// </summary>
        public byte m_nIndex;
        public GameMsg_C2S_RequestBuyItemGotMedalReward() : base(6760) { }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nIndex);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nIndex = DataIn.GetByte();
            return true;
        }
    }

    public class GameMsg_S2C_RequestBuyItemGotMedalRewardSuc : GameMsgBase
    {
        public byte m_nIndex;

        /// <summary>
        /// Success reply carrying only the echoed index byte.
        /// </summary>
        public GameMsg_S2C_RequestBuyItemGotMedalRewardSuc() : base((ushort)GameMsgType.MSG_S2C_RequestBuyItemGotMedalRewardSuc) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nIndex = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nIndex);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestBuyItemGotMedalRewardSuc();
        }
    }

    public class GameMsg_S2C_UpdateBuyItemGotMedalCurrentCount : GameMsgBase
    {
        /// <summary>
        /// Index byte, followed by a ushort count of the same width as m_nCurrentCount in
        /// BuyItemGotMedalRewardData, for a 3-byte payload.
        /// </summary>
        public byte m_nIndex;
        public ushort m_nCurrentCount;

        public GameMsg_S2C_UpdateBuyItemGotMedalCurrentCount() : base((ushort)CMD.CMD_UPDATE_BUY_ITEM_GOT_MEDAL_NMSC) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nIndex = DataIn.GetByte();
            m_nCurrentCount = DataIn.GetUShort();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nIndex);
            DataOut.PutUShort(m_nCurrentCount);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateBuyItemGotMedalCurrentCount();
        }
    }
}

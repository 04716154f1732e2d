/*
 * Declares the binary layouts used by the lantern stage mode: stage, zone, target, story, reward,
 * piece, room, friend ranking and crystal trade records, plus the piece exchange and star reward
 * messages. Each record class has DoDecode and DoEncode (or doDecode and doEncode) methods that
 * read and write its fields in one fixed order, and larger records nest smaller ones as
 * ushort-counted lists, decoding each element with its own method. Some declared fields are never
 * put on the wire and keep their defaults after decoding. The four message classes pass their ids
 * to GameMsgBase; only the server-to-client ones provide CreateMsg factories.
 */
using UnityEngine;
using PrideLor.Client.Network.Room;

namespace PrideLor.Client.Network.Lantern
{
    /// <summary>
    /// A stage's full detail: scalar header fields, then three ushort-counted lists for target
    /// strings, reward elements and piece rewards.
    /// </summary>
    public class LanternZoneStageCompleteInfo
    {
        public byte m_StageIndex = 0;
        public bool m_IsBossStage = false;
        public byte m_StarGained = 0;
        public short m_CrystalNeed = 0;
        public byte m_SceneID = 0;
        public ushort m_SongID = 0;
        public string m_SongName = string.Empty;
        public byte m_SongMode = 0;
        public byte m_SongLevel = 0;
        public System.Collections.Generic.List<string> m_TargetInfo = new System.Collections.Generic.List<string>();
        public uint m_SkipItemID = 0;
        public ushort m_SkipItemNeed = 0;
        public System.Collections.Generic.List<RewardItemElem> m_RewardList = new System.Collections.Generic.List<RewardItemElem>();
        public System.Collections.Generic.List<LanternPieceRewardInfo> m_PieceRewardList = new System.Collections.Generic.List<LanternPieceRewardInfo>();
        /// <summary>
        /// Not read by DoDecode nor written by DoEncode, so it keeps whatever the caller sets.
        /// </summary>
        public int m_Money = 0;

        public LanternZoneStageCompleteInfo()
        {
        }

        /// <summary>
        /// Reads the scalar header in declared order, then the target, reward and piece lists,
        /// appending each decoded element to the existing list.
        /// </summary>
        public void DoDecode(NetReadBuffer DataIn)
        {
            m_StageIndex = DataIn.GetByte();
            m_IsBossStage = DataIn.GetBool();
            m_StarGained = DataIn.GetByte();
            m_CrystalNeed = DataIn.GetShort();
            m_SceneID = DataIn.GetByte();
            m_SongID = DataIn.GetUShort();
            m_SongName = DataIn.GetPerfixString();
            m_SongMode = DataIn.GetByte();
            m_SongLevel = DataIn.GetByte();

            // One counter variable is reused for all three lists; each count is read only after
            // the previous list has been fully consumed.
            ushort count = DataIn.GetUShort();
            for (ushort i = 0; i < count; i++)
            {
                System.String str = DataIn.GetPerfixString();
                m_TargetInfo.Add(str);
            }
            // The skip item id and amount sit between the target list and the reward list on the
            // wire.
            m_SkipItemID = DataIn.GetUInt();
            m_SkipItemNeed = DataIn.GetUShort();
            count = DataIn.GetUShort();
            for (ushort i = 0; i < count; i++)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_RewardList.Add(item);
            }

            count = DataIn.GetUShort();
            for (ushort i = 0; i < count; i++)
            {
                LanternPieceRewardInfo info = new LanternPieceRewardInfo();
                info.DoDecode(DataIn);
                m_PieceRewardList.Add(info);
            }
        }

        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_StageIndex);
            DataOut.PutBool(m_IsBossStage);
            DataOut.PutByte(m_StarGained);
            DataOut.PutShort(m_CrystalNeed);
            DataOut.PutByte(m_SceneID);
            DataOut.PutUShort(m_SongID);
            DataOut.PutString(m_SongName);
            DataOut.PutByte(m_SongMode);
            DataOut.PutByte(m_SongLevel);
            // A null target list is written as count 0.
            int n = m_TargetInfo == null ? 0 : m_TargetInfo.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; i++)
            {
                DataOut.PutString(m_TargetInfo[i]);
            }
            DataOut.PutUInt(m_SkipItemID);
            DataOut.PutUShort(m_SkipItemNeed);
            // The reward list is written through the shared reward helper; since DoDecode reads a
            // ushort count followed by that many reward elements, the helper must produce that
            // layout.
            RewardWire.EncodeList(DataOut, m_RewardList);
            // A null piece list writes count 0 and null pieces are written as default ones,
            // keeping the count in step with the entries.
            n = m_PieceRewardList == null ? 0 : m_PieceRewardList.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; i++)
            {
                (m_PieceRewardList[i] ?? new LanternPieceRewardInfo()).DoEncode(DataOut);
            }
        }
    }

    /// <summary>
    /// Layout is an achieved flag followed by three prefixed strings: description, achieved score,
    /// required score.
    /// </summary>
    public class LanternTargetInfo
    {
        public bool m_IsAchieve = false;
        public string m_TargetDes = string.Empty;
        public string m_ScoreAchieve = string.Empty;
        public string m_ScoreRequest = string.Empty;

        public LanternTargetInfo()
        {
        }

        public void DoDecode(NetReadBuffer DataIn)
        {
            m_IsAchieve = DataIn.GetBool();
            m_TargetDes = DataIn.GetPerfixString();
            m_ScoreAchieve = DataIn.GetPerfixString();
            m_ScoreRequest = DataIn.GetPerfixString();
        }
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_IsAchieve);
            DataOut.PutString(m_TargetDes);
            DataOut.PutString(m_ScoreAchieve);
            DataOut.PutString(m_ScoreRequest);
        }
    }

    /// <summary>
    /// Layout is one byte id followed by a prefixed string.
    /// </summary>
    public class LanternStroyInfo
    {
        public byte m_NpcID = 0;
        public string m_StroyLine = string.Empty;
        public LanternStroyInfo()
        {
        }

        public void DoDecode(NetReadBuffer DataIn)
        {
            m_NpcID = DataIn.GetByte();
            m_StroyLine = DataIn.GetPerfixString();
        }
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_NpcID);
            DataOut.PutString(m_StroyLine);
        }
    }

    public class LanternStarRewardInfo
    {
        public byte m_RewardIndex = 0;//奖励领取ID，对应第几宝箱
        public bool m_HasGained = false;//是否已经领取
        public ushort m_StarDemanded = 0;//领取条件，星数
        /// <summary>
        /// Read from its own ushort count between the required star count and the money value.
        /// </summary>
        public System.Collections.Generic.List<RewardItemElem> m_Reward = new System.Collections.Generic.List<RewardItemElem>();
        public int m_Money = 0;

        public LanternStarRewardInfo()
        {
        }

        public void DoDecode(NetReadBuffer DataIn)
        {
            m_RewardIndex = DataIn.GetByte();
            m_HasGained = DataIn.GetBool();
            m_StarDemanded = DataIn.GetUShort();

            ushort count = DataIn.GetUShort();
            for (ushort i = 0; i < count; i++)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_Reward.Add(item);
            }
            // The money int comes after the reward list, so it is only read once every reward
            // element has been consumed.
            m_Money = DataIn.GetInt();
        }
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_RewardIndex);
            DataOut.PutBool(m_HasGained);
            DataOut.PutUShort(m_StarDemanded);
            // Writes the list count and elements directly, so the list must stay within 65,535
            // entries to match the count.
            DataOut.PutUShort((ushort)m_Reward.Count);
            for (int i = 0; i < m_Reward.Count; ++i)
            {
                m_Reward[i].doEncode(DataOut);
            }
            DataOut.PutInt(m_Money);
        }
    }

    public class LanternStageEndInfo
    {
        /// <summary>
        /// Layout is signed int position, uint score, then a prefixed name.
        /// </summary>
        public int m_Pos = 0;
        public uint m_Score = 0;
        public string m_Name = string.Empty;

        public LanternStageEndInfo()
        {
        }

        public void DoDecode(NetReadBuffer DataIn)
        {
            m_Pos = DataIn.GetInt();
            m_Score = DataIn.GetUInt();
            m_Name = DataIn.GetPerfixString();
        }
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_Pos);
            DataOut.PutUInt(m_Score);
            DataOut.PutString(m_Name);
        }
    }

    //碎片信息
    public class LanternPieceRewardInfo
    {
        /// <summary>
        /// Layout is two uints: index then count; this record is the element type of the stage
        /// detail's piece list.
        /// </summary>
        public uint m_PieceIndex = 0;
        public uint m_PieceCount = 0;

        public LanternPieceRewardInfo()
        {
        }

        public void DoDecode(NetReadBuffer DataIn)
        {
            m_PieceIndex = DataIn.GetUInt();
            m_PieceCount = DataIn.GetUInt();
        }
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_PieceIndex);
            DataOut.PutUInt(m_PieceCount);
        }
    }

    public class LanternRoomInfo
    {
        /// <summary>
        /// This default stands only until doDecode, which overwrites it with the received byte.
        /// </summary>
        public byte m_RoomType = (byte)EMROOMTYPE.EMROOMTYPE_LANTERN;
        public byte m_SceneID = 0;
        public short m_SongID = 0;
        public byte m_Mode = 0;
        public byte m_Level = 0;
        public byte m_SelfRoomType = 0;
        public byte m_DanceModeType = 0;
        public bool m_IsHost = false;

        public System.Collections.Generic.List<RoomPlayerInfo> m_Dancer = new System.Collections.Generic.List<RoomPlayerInfo>();

        public LanternRoomInfo()
        {

        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_RoomType = DataIn.GetByte();
            m_SceneID = DataIn.GetByte();
            m_SongID = DataIn.GetShort();
            m_Mode = DataIn.GetByte();
            m_Level = DataIn.GetByte();
            m_SelfRoomType = DataIn.GetByte();
            // On the wire the host flag precedes the dance mode byte, although the fields are
            // declared the other way round; encode follows the same order.
            m_IsHost = DataIn.GetBool();
            m_DanceModeType = DataIn.GetByte();
            ushort count = DataIn.GetUShort();
            for (ushort i = 0; i < count; i++)
            {
                RoomPlayerInfo info = new RoomPlayerInfo();
                // Players are decoded with the lantern-specific variant, and doEncode uses the
                // matching lantern encoder, so both sides use the same player layout.
                info.doDecode_Lantern(DataIn);
                m_Dancer.Add(info);
            }
        }
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_RoomType);
            DataOut.PutByte(m_SceneID);
            DataOut.PutShort(m_SongID);
            DataOut.PutByte(m_Mode);
            DataOut.PutByte(m_Level);
            DataOut.PutByte(m_SelfRoomType);
            DataOut.PutBool(m_IsHost);
            DataOut.PutByte(m_DanceModeType);
            // Writes the player count as a ushort; the list must stay within 65,535 players to
            // match the entries written.
            DataOut.PutUShort((ushort)m_Dancer.Count);
            for (int i = 0; i < m_Dancer.Count; ++i)
            {
                m_Dancer[i].doEncode_Lantern(DataOut);
            }
        }
    }



    public class LanternPictureInfo
    {
        //此奖励图片的显示
        public string m_PictureAtlasName = string.Empty;
        /// <summary>
        /// Declared after the atlas name but sent before it.
        /// </summary>
        public string m_PictureSpriteName = string.Empty;

        public LanternPictureInfo()
        {

        }

        public void DoDecode(NetReadBuffer DataIn)
        {
            // Sprite name is read first and atlas name second, matching DoEncode rather than the
            // field declaration order.
            m_PictureSpriteName = DataIn.GetPerfixString();
            m_PictureAtlasName = DataIn.GetPerfixString();
        }
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_PictureSpriteName);
            DataOut.PutString(m_PictureAtlasName);
        }
    }

    public class LanternPieceInfo
    {
        public uint m_PieceIndex = 0;
        public string m_PieceName = string.Empty;
        public string m_PieceIconName = string.Empty;
        public string m_PieceAtlasName = string.Empty;
        public uint m_PieceDemanded = 0;
        public uint m_PieceCount = 0;
        public byte m_MoneyType = 0;
        public int m_MoneyCount = 0;
        /// <summary>
        /// Sent last, behind a ushort count, after the money type and amount.
        /// </summary>
        public System.Collections.Generic.List<RewardItemElem> m_ListRewardItem = new System.Collections.Generic.List<RewardItemElem>();

        public LanternPieceInfo()
        {

        }

        public void DoDecode(NetReadBuffer DataIn)
        {
            m_PieceIndex = DataIn.GetUInt();
            m_PieceName = DataIn.GetPerfixString();
            m_PieceIconName = DataIn.GetPerfixString();
            m_PieceAtlasName = DataIn.GetPerfixString();
            m_PieceDemanded = DataIn.GetUInt();
            m_PieceCount = DataIn.GetUInt();
            m_MoneyType = DataIn.GetByte();
            m_MoneyCount = DataIn.GetInt();

            // One variable is reused, but a new element is created on each pass, so every list
            // entry is a distinct object.
            RewardItemElem rewarditem = null;
            ushort listcount = DataIn.GetUShort();
            for (int i = 0; i < listcount; ++i)
            {
                rewarditem = new RewardItemElem();
                rewarditem.doDecode(DataIn);

                m_ListRewardItem.Add(rewarditem);
            }
        }

        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_PieceIndex);
            DataOut.PutString(m_PieceName);
            DataOut.PutString(m_PieceIconName);
            DataOut.PutString(m_PieceAtlasName);
            DataOut.PutUInt(m_PieceDemanded);
            DataOut.PutUInt(m_PieceCount);
            DataOut.PutByte(m_MoneyType);
            DataOut.PutInt(m_MoneyCount);
            // The reward list is written through the shared reward helper, which must emit the
            // ushort count and elements that DoDecode reads.
            RewardWire.EncodeList(DataOut, m_ListRewardItem);
        }
    }

    public class LanternInstanceZoneCompleteInfo
    {
        public byte m_ZoneIndex = 0;
        public string m_ZoneName = string.Empty;
        public string m_ZoneMapName = string.Empty;
        public string m_ZoneMapAtlas = string.Empty;
        /// <summary>
        /// After decoding this is never 0, because a received 0 is stored as 1.
        /// </summary>
        public byte m_CurStageIndex = 0;
        public System.Collections.Generic.List<LanternZoneStageBriefInfo> m_StageList = new System.Collections.Generic.List<LanternZoneStageBriefInfo>();

        public LanternInstanceZoneCompleteInfo()
        {
        }

        public void DoDecode(NetReadBuffer DataIn)
        {
            m_ZoneIndex = DataIn.GetByte();
            m_ZoneName = DataIn.GetPerfixString();
            m_ZoneMapName = DataIn.GetPerfixString();
            m_ZoneMapAtlas = DataIn.GetPerfixString();
            m_CurStageIndex = DataIn.GetByte();
            // A received stage index of 0 becomes 1, e.g. bytes giving 0 decode to 1, and a later
            // DoEncode then writes 1 instead of 0.
            if (m_CurStageIndex == 0)
            {
                m_CurStageIndex = 1;
            }
            ushort count = DataIn.GetUShort();
            for (ushort i = 0; i < count; ++i)
            {
                LanternZoneStageBriefInfo info = new LanternZoneStageBriefInfo();
                info.DoDecode(DataIn);
                m_StageList.Add(info);
            }

        }

        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ZoneIndex);
            DataOut.PutString(m_ZoneName);
            DataOut.PutString(m_ZoneMapName);
            DataOut.PutString(m_ZoneMapAtlas);
            DataOut.PutByte(m_CurStageIndex);
            // A null stage list writes count 0 and null entries are written as default ones, so
            // the count matches the entries.
            int n = m_StageList == null ? 0 : m_StageList.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; i++)
            {
                (m_StageList[i] ?? new LanternZoneStageBriefInfo()).DoEncode(DataOut);
            }
        }
    }

    public class LanternZoneStageBriefInfo
    {
        public byte m_StageIndex = 0;
        public string m_StageName = string.Empty;
        public bool m_IsBossStage = false;
        public bool m_IsActived = false;
        public byte m_StarGained = 0;
        public float m_Pos_x = 0f;
        public float m_Pos_y = 0f;
        public bool m_HasStory = false;
        /// <summary>
        /// Not part of the wire layout; DoDecode and DoEncode leave it unchanged.
        /// </summary>
        public int m_Page = 0;

        public LanternZoneStageBriefInfo()
        {
        }

        /// <summary>
        /// Reads index, name, two flags, star byte, two floats and the story flag, in that order.
        /// </summary>
        public void DoDecode(NetReadBuffer DataIn)
        {
            m_StageIndex = DataIn.GetByte();
            m_StageName = DataIn.GetPerfixString();
            m_IsBossStage = DataIn.GetBool();
            m_IsActived = DataIn.GetBool();
            m_StarGained = DataIn.GetByte();
            m_Pos_x = DataIn.GetFloat();
            m_Pos_y = DataIn.GetFloat();
            m_HasStory = DataIn.GetBool();
        }
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_StageIndex);
            DataOut.PutString(m_StageName);
            DataOut.PutBool(m_IsBossStage);
            DataOut.PutBool(m_IsActived);
            DataOut.PutByte(m_StarGained);
            DataOut.PutFloat(m_Pos_x);
            DataOut.PutFloat(m_Pos_y);
            DataOut.PutBool(m_HasStory);
        }
    }

    public class LanternInstanceZoneBriefInfo
    {
        public byte m_ZoneIndex = 0;
        public string m_ZoneName = string.Empty;
        public string m_ZonePicName = string.Empty;
        public string m_ZonePicAtlas = string.Empty;
        public byte m_ZoneState = 0;
        /// <summary>
        /// Carried as a float between the state byte and the activated flag.
        /// </summary>
        public float m_ZoneRemindTime = 0;
        public bool m_HasActivated = false;
        public bool m_HasStory = false;

        public LanternInstanceZoneBriefInfo()
        {
        }

        public void DoDecode(NetReadBuffer DataIn)
        {
            m_ZoneIndex = DataIn.GetByte();
            m_ZoneName = DataIn.GetPerfixString();
            m_ZonePicName = DataIn.GetPerfixString();
            m_ZonePicAtlas = DataIn.GetPerfixString();
            m_ZoneState = DataIn.GetByte();
            m_ZoneRemindTime = DataIn.GetFloat();
            m_HasActivated = DataIn.GetBool();
            m_HasStory = DataIn.GetBool();
        }
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ZoneIndex);
            DataOut.PutString(m_ZoneName);
            DataOut.PutString(m_ZonePicName);
            DataOut.PutString(m_ZonePicAtlas);
            DataOut.PutByte(m_ZoneState);
            DataOut.PutFloat(m_ZoneRemindTime);
            DataOut.PutBool(m_HasActivated);
            DataOut.PutBool(m_HasStory);
        }
    }

    public class LanternFriendRank
    {
        /// <summary>
        /// Layout is uint id, prefixed name, ushort rank, ushort stars, then two prefixed strings.
        /// </summary>
        public uint m_FriendID = 0;
        public string m_FriendName = string.Empty;
        public ushort m_FriendRank = 0;
        public ushort m_FriendStar = 0;
        public string m_FriendBestZone = string.Empty;
        public string m_FriendBestStage = string.Empty;

        public LanternFriendRank()
        {

        }

        public void DoDecode(NetReadBuffer DataIn)
        {
            m_FriendID = DataIn.GetUInt();
            m_FriendName = DataIn.GetPerfixString();
            m_FriendRank = DataIn.GetUShort();
            m_FriendStar = DataIn.GetUShort();
            m_FriendBestZone = DataIn.GetPerfixString();
            m_FriendBestStage = DataIn.GetPerfixString();
        }
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_FriendID);
            DataOut.PutString(m_FriendName);
            DataOut.PutUShort(m_FriendRank);
            DataOut.PutUShort(m_FriendStar);
            DataOut.PutString(m_FriendBestZone);
            DataOut.PutString(m_FriendBestStage);
        }
    }

    public class LanternCrystalTradeInfo
    {
        public byte m_TradeIndex = 0;
        public short m_CrystalCount = 0;
        public uint m_Price = 0;
        public string m_IconName = string.Empty;

        public LanternCrystalTradeInfo()
        {

        }

        public void DoDecode(NetReadBuffer DataIn)
        {
            m_TradeIndex = DataIn.GetByte();
            // The icon name is sent right after the index, before the crystal count and price,
            // although it is declared last.
            m_IconName = DataIn.GetPerfixString();
            m_CrystalCount = DataIn.GetShort();
            m_Price = DataIn.GetUInt();
        }
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_TradeIndex);
            DataOut.PutString(m_IconName);
            DataOut.PutShort(m_CrystalCount);
            DataOut.PutUInt(m_Price);
        }
    }

    /// <summary>
    /// 兑换碎片对应的奖励
    /// </summary>
    public class GameMsg_C2S_ExchangePieceReward : GameMsgBase
    {
        /// <summary>
        /// The request body is this one uint; there is no initializer, so it starts at 0.
        /// </summary>
        public uint m_RewardIndex;

        public GameMsg_C2S_ExchangePieceReward()
            : base((ushort)MSGID_GAMESERVER.MSGID_REQUEST_EXCHANGES_PIECE_REWARD)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RewardIndex);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RewardIndex = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 兑换碎片奖励成功
    /// </summary>
    public class GameMsg_S2C_ExchangePieceRewardSuc : GameMsgBase
    {
        public uint m_RewardIndex = 0;//奖励领取ID，对应第几个碎片
        public uint m_PieceCount = 0;//已有碎片数量

        public System.Collections.Generic.List<RewardItemElem> m_RewardList = new System.Collections.Generic.List<RewardItemElem>();

        public GameMsg_S2C_ExchangePieceRewardSuc() : base((ushort)MSGID_GAMESERVER.MSGID_RETURN_EXCHANGE_PIECE_REWARD_SUC)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RewardIndex = DataIn.GetUInt();
            m_PieceCount = DataIn.GetUInt();
            // The reward list follows the two uints behind its own ushort count, and decoded
            // elements are appended to the existing list.
            ushort count = DataIn.GetUShort();
            for (ushort i = 0; i < count; i++)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_RewardList.Add(item);
            }
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RewardIndex);
            DataOut.PutUInt(m_PieceCount);
            // Writes the list count and elements directly, so the list must stay within 65,535
            // entries to match the count.
            DataOut.PutUShort((ushort)m_RewardList.Count);
            for (int i = 0; i < m_RewardList.Count; ++i)
            {
                m_RewardList[i].doEncode(DataOut);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ExchangePieceRewardSuc();
        }
    }

    /// <summary>
    /// 兑换碎片奖励失败
    /// </summary>
    public class GameMsg_S2C_ExchangePieceRewardFail : GameMsgBase
    {
        public byte m_nErrorType = 0;//失败原因：碎片数量不够、背包不够。

        public GameMsg_S2C_ExchangePieceRewardFail() : base((ushort)MSGID_GAMESERVER.MSGID_RETURN_EXCHANGE_PIECE_REWARD_FAIL)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The whole body is this one byte.
            m_nErrorType = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nErrorType);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ExchangePieceRewardFail();
        }
    }

    public class GameMsg_C2S_RequestStarReward : GameMsgBase
    {
        //请求星数奖励
        public byte m_RewardIndex = 0;

        public GameMsg_C2S_RequestStarReward()
            : base((ushort)MSGID_GAMESERVER.MSGID_REQUEST_STAR_REWARD)
        {

        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The request body is this one byte.
            DataOut.PutByte(m_RewardIndex);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RewardIndex = DataIn.GetByte();
            return true;
        }
    }
}

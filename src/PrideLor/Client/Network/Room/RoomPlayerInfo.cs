/*
 * Holds the per-character records a room carries and moves them to and from the network buffers.
 * RoomPlayerInfo writes its fields in one fixed order and reads them back in the same order. It
 * ends with two optional byte blobs that are wrapped as readable buffers again on decode.
 * RoomAudienceInfo carries a smaller subset of those fields and can be widened into a
 * RoomPlayerInfo. It can also write a RoomPlayerInfo in audience layout, so both kinds of entry
 * are read by the audience decoder. Encoders and decoders must change together, because each read
 * takes the next value in sequence.
 */
namespace PrideLor.Client.Network.Room
{
    /// <summary>
    /// 房间里的一个角色：位置、状态、外观，以及给角色模型读的道具包和基因包
    /// </summary>
    public class RoomPlayerInfo
    {
        public uint m_nRoleID = 0;
        public string m_strRoleName = string.Empty;
        public byte m_nRoleType = 0;
        public byte m_nRolePos = 0;
        public byte m_nRoleState = 0;
        public bool m_bIsHost = false;
        public byte m_nColor = 0;
        public byte m_nSex = 0;
        public byte m_nSkin = 0;
        public ushort m_nLevel = 0;
        public bool m_bIsVIP = false;
        public ushort m_nVIPLevel = 0;
        public byte m_nDanceGroupPos = 0;
        public string m_strDanceGroupName = string.Empty;
        public ushort m_nDanceGroupBadgeId = 0;
        public ushort m_nDanceGroupEffectId = 0;
        public ushort m_nTransformId = 0;
        /// <summary>
        /// Item bytes kept as a read buffer for the role model to parse later; it is null whenever
        /// the decoded blob came back null.
        /// </summary>
        public NetReadBuffer m_ItemPacket = null;
        public NetReadBuffer m_GenePacket = null;

        /// <summary>
        /// Fields go out in exactly the order doDecode reads them. Adding, removing or swapping a
        /// field on one side only shifts every later read on the other side.
        /// </summary>
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutString(m_strRoleName);
            DataOut.PutByte(m_nRoleType);
            DataOut.PutByte(m_nRolePos);
            DataOut.PutByte(m_nRoleState);
            DataOut.PutBool(m_bIsHost);
            DataOut.PutByte(m_nColor);
            DataOut.PutByte(m_nSex);
            DataOut.PutByte(m_nSkin);
            DataOut.PutUShort(m_nLevel);
            DataOut.PutBool(m_bIsVIP);
            DataOut.PutUShort(m_nVIPLevel);
            DataOut.PutByte(m_nDanceGroupPos);
            DataOut.PutString(m_strDanceGroupName);
            DataOut.PutUShort(m_nDanceGroupBadgeId);
            DataOut.PutUShort(m_nDanceGroupEffectId);
            DataOut.PutUShort(m_nTransformId);
            // A missing packet is passed on as null rather than dereferenced, so an unset item or
            // gene buffer does not throw here; what gets written for null is left to
            // PutFixLenBytes.
            DataOut.PutFixLenBytes(m_ItemPacket == null ? null : m_ItemPacket.getBuffer());
            DataOut.PutFixLenBytes(m_GenePacket == null ? null : m_GenePacket.getBuffer());
        }

        /// <summary>
        /// Every field is overwritten, so a reused instance keeps nothing from an earlier decode.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_strRoleName = DataIn.GetPerfixString();
            m_nRoleType = DataIn.GetByte();
            m_nRolePos = DataIn.GetByte();
            m_nRoleState = DataIn.GetByte();
            m_bIsHost = DataIn.GetBool();
            m_nColor = DataIn.GetByte();
            m_nSex = DataIn.GetByte();
            m_nSkin = DataIn.GetByte();
            m_nLevel = DataIn.GetUShort();
            m_bIsVIP = DataIn.GetBool();
            m_nVIPLevel = DataIn.GetUShort();
            m_nDanceGroupPos = DataIn.GetByte();
            m_strDanceGroupName = DataIn.GetPerfixString();
            m_nDanceGroupBadgeId = DataIn.GetUShort();
            m_nDanceGroupEffectId = DataIn.GetUShort();
            m_nTransformId = DataIn.GetUShort();
            byte[] itemPacketRaw = DataIn.GetFixLenBytes();
            // Each decode wraps the raw bytes in a new buffer, replacing the previous packet
            // object rather than adding to it.
            m_ItemPacket = itemPacketRaw == null ? null : new NetReadBuffer(itemPacketRaw);
            byte[] genePacketRaw = DataIn.GetFixLenBytes();
            m_GenePacket = genePacketRaw == null ? null : new NetReadBuffer(genePacketRaw);
        }

        /// <summary>
        /// The lantern room sends its dancers in the same layout.
        /// </summary>
        public void doDecode_Lantern(NetReadBuffer DataIn)
        {
            // Any change to doDecode's field order changes this path too.
            doDecode(DataIn);
        }

        /// <summary>
        /// The lantern room's layout is the same as every room's.
        /// </summary>
        public void doEncode_Lantern(NetWriteBuffer DataOut)
        {
            doEncode(DataOut);
        }
    }

    /// <summary>
    /// 直播间里的一个观众
    /// </summary>
    public class RoomAudienceInfo
    {
        public uint m_nRoleID = 0;
        public string m_strRoleName = string.Empty;
        public byte m_nSex = 0;
        public bool m_bIsVIP = false;
        public ushort m_nVIPLevel = 0;

        /// <summary>
        /// Uses the same layout as EncodeFrom, so entries written by either method decode with
        /// doDecode below.
        /// </summary>
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutString(m_strRoleName);
            DataOut.PutByte(m_nSex);
            DataOut.PutBool(m_bIsVIP);
            DataOut.PutUShort(m_nVIPLevel);
        }

        /// <summary>
        /// Reads the five fields in the order that doEncode and EncodeFrom write them.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_strRoleName = DataIn.GetPerfixString();
            m_nSex = DataIn.GetByte();
            m_bIsVIP = DataIn.GetBool();
            m_nVIPLevel = DataIn.GetUShort();
        }

        /// <summary>
        /// The audience as a room player (no position, state or look beyond its sex).
        /// </summary>
        public RoomPlayerInfo Clone()
        {
            // The new player has null item and gene packets, is not host and has level 0. Callers
            // that show it as a full room player must fill these in.
            RoomPlayerInfo info = new RoomPlayerInfo();
            info.m_nRoleID = m_nRoleID;
            info.m_strRoleName = m_strRoleName;
            info.m_nSex = m_nSex;
            info.m_bIsVIP = m_bIsVIP;
            info.m_nVIPLevel = m_nVIPLevel;
            return info;
        }

        /// <summary>
        /// Writes a room player as an audience entry (the fields an audience carries).
        /// </summary>
        public static void EncodeFrom(NetWriteBuffer DataOut, RoomPlayerInfo player)
        {
            // A null player is replaced by a default one, so the entry is written as role 0 with
            // an empty name, sex 0, not VIP and VIP level 0, instead of throwing.
            player = player ?? new RoomPlayerInfo();
            DataOut.PutUInt(player.m_nRoleID);
            DataOut.PutString(player.m_strRoleName);
            DataOut.PutByte(player.m_nSex);
            DataOut.PutBool(player.m_bIsVIP);
            DataOut.PutUShort(player.m_nVIPLevel);
        }
    }
}

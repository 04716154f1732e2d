/*
 * Holds the records nested inside the wedding messages: a record-list entry, a room-list entry, a
 * couple's bless card and a role's looks. Each has doEncode and doDecode that write and read its
 * fields in one fixed order. The message classes call these in place, so the order here is part of
 * each message's layout. Strings start empty rather than null. PersonInfo also keeps its raw item
 * and gene bytes and wraps them in read buffers for later parsing, and it carries a pet only
 * behind a flag.
 */
using System.Collections.Generic;
using PrideLor.Client.Network.Pet;

namespace PrideLor.Client.Network.Wedding
{
    /// <summary>
    /// One wedding of the hall's record list: the couple and whether it is going on now.
    /// </summary>
    public class WeddingStatusItemInfo
    {
        /// <summary>
        /// Numbers default to 0 and the flag to false until doDecode fills them.
        /// </summary>
        public uint m_nPairId;
        public uint m_nRoomId;
        public string m_strGroomName = string.Empty;
        public string m_strBrideName = string.Empty;
        public bool m_bIsRunning;

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nPairId);
            DataOut.PutUInt(m_nRoomId);
            DataOut.PutString(m_strGroomName);
            DataOut.PutString(m_strBrideName);
            DataOut.PutBool(m_bIsRunning);
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nPairId = DataIn.GetUInt();
            m_nRoomId = DataIn.GetUInt();
            m_strGroomName = DataIn.GetPerfixString();
            m_strBrideName = DataIn.GetPerfixString();
            m_bIsRunning = DataIn.GetBool();
        }
    }

    /// <summary>
    /// One wedding room of the hall's room list: its number, name, lock, the couple, and the sex of
    /// each guest seat (1 male, 2 female, else empty).
    /// </summary>
    public class WeddingRoomBriefInfo
    {
        public uint m_nRoomID;
        public string m_strRoomName = string.Empty;
        public bool m_bHasPwd;
        public string m_strGroomName = string.Empty;
        public string m_strBrideName = string.Empty;
        /// <summary>
        /// Starts as an empty array, so encoding before any decode writes a length of 0 and nothing
        /// else.
        /// </summary>
        public byte[] m_szPlayerSex = new byte[0];

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoomID);
            DataOut.PutString(m_strRoomName);
            DataOut.PutBool(m_bHasPwd);
            DataOut.PutString(m_strGroomName);
            DataOut.PutString(m_strBrideName);
            // The length goes out as one byte, so the array must hold at most 255 entries. With
            // 256 entries the length byte would be 0 while all 256 bytes still follow.
            DataOut.PutByte((byte)m_szPlayerSex.Length);
            for (int i = 0; i < m_szPlayerSex.Length; i++)
            {
                DataOut.PutByte(m_szPlayerSex[i]);
            }
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRoomID = DataIn.GetUInt();
            m_strRoomName = DataIn.GetPerfixString();
            m_bHasPwd = DataIn.GetBool();
            m_strGroomName = DataIn.GetPerfixString();
            m_strBrideName = DataIn.GetPerfixString();
            // Allocates exactly the length byte that was read (0 to 255), then reads that many
            // bytes. A length of 0 gives an empty array.
            m_szPlayerSex = new byte[DataIn.GetByte()];
            for (int i = 0; i < m_szPlayerSex.Length; i++)
            {
                m_szPlayerSex[i] = DataIn.GetByte();
            }
        }
    }

    /// <summary>
    /// A married couple's bless card: the two roles, their dates (seconds since 1970), blessing
    /// value and rank, intimacy and love words. m_nSmallRoleId, when set, is the role shown as
    /// the bride.
    /// </summary>
    public class WeddingBlessCardInfo
    {
        public uint m_coupleId;
        public uint m_maleRoleId;
        public string m_maleRoleName = string.Empty;
        public uint m_femaleRoleId;
        public string m_femaleRoleName = string.Empty;
        /// <summary>
        /// Sent between the female role and the dates, whether it is set or 0.
        /// </summary>
        public uint m_nSmallRoleId;
        public uint m_coupleData;
        public uint m_marriageData;
        public uint m_blessingValue;
        public int m_rankId;
        public uint m_intimacy;
        public string m_loveDeclaration = string.Empty;

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_coupleId);
            DataOut.PutUInt(m_maleRoleId);
            DataOut.PutString(m_maleRoleName);
            DataOut.PutUInt(m_femaleRoleId);
            DataOut.PutString(m_femaleRoleName);
            DataOut.PutUInt(m_nSmallRoleId);
            DataOut.PutUInt(m_coupleData);
            DataOut.PutUInt(m_marriageData);
            DataOut.PutUInt(m_blessingValue);
            // m_rankId is the one signed field here; the Int/UInt choice must match in both
            // methods.
            DataOut.PutInt(m_rankId);
            DataOut.PutUInt(m_intimacy);
            DataOut.PutString(m_loveDeclaration);
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_coupleId = DataIn.GetUInt();
            m_maleRoleId = DataIn.GetUInt();
            m_maleRoleName = DataIn.GetPerfixString();
            m_femaleRoleId = DataIn.GetUInt();
            m_femaleRoleName = DataIn.GetPerfixString();
            m_nSmallRoleId = DataIn.GetUInt();
            m_coupleData = DataIn.GetUInt();
            m_marriageData = DataIn.GetUInt();
            m_blessingValue = DataIn.GetUInt();
            m_rankId = DataIn.GetInt();
            m_intimacy = DataIn.GetUInt();
            m_loveDeclaration = DataIn.GetPerfixString();
        }
    }

    /// <summary>
    /// A role's looks: name, sex and skin, the item and gene packets its model is dressed from,
    /// and its pet with the pet's skills when it has one.
    /// </summary>
    public class PersonInfo
    {
        public uint m_nRoleId;
        public string m_roleName = string.Empty;
        public byte m_cSex;
        public byte m_cSkin;
        /// <summary>
        /// The raw bytes are kept alongside the read buffers that doDecode builds over them.
        /// </summary>
        public byte[] m_ItemBytes;
        public byte[] m_GeneBytes;
        /// <summary>
        /// Each buffer is built only when its matching bytes were non-null. Otherwise it keeps its
        /// previous value, which is null on a fresh instance.
        /// </summary>
        public NetReadBuffer m_ItemPacket;
        public NetReadBuffer m_GenePacket;
        public bool m_bHasPet;
        public PlayerPet m_PlayerPet;
        public PlayerPetSkill m_PlayerPetSkill;

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleId);
            DataOut.PutString(m_roleName);
            DataOut.PutByte(m_cSex);
            DataOut.PutByte(m_cSkin);
            // Null arrays go out as empty ones, so each bytes field is always present on the wire.
            DataOut.PutFixLenBytes(m_ItemBytes != null ? m_ItemBytes : new byte[0]);
            DataOut.PutFixLenBytes(m_GeneBytes != null ? m_GeneBytes : new byte[0]);
            // The flag is sent as true only when the pet and its skills are both set, so m_bHasPet
            // alone cannot make doEncode write a pet. The receiver reads the pet records only when
            // this flag is true.
            bool hasPet = m_bHasPet && m_PlayerPet != null && m_PlayerPetSkill != null;
            DataOut.PutBool(hasPet);
            if (hasPet)
            {
                m_PlayerPet.DoEncode(DataOut);
                m_PlayerPetSkill.DoEncode(DataOut);
            }
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRoleId = DataIn.GetUInt();
            m_roleName = DataIn.GetPerfixString();
            m_cSex = DataIn.GetByte();
            m_cSkin = DataIn.GetByte();
            m_ItemBytes = DataIn.GetFixLenBytes();
            if (m_ItemBytes != null)
            {
                m_ItemPacket = new NetReadBuffer(m_ItemBytes);
            }
            m_GeneBytes = DataIn.GetFixLenBytes();
            if (m_GeneBytes != null)
            {
                m_GenePacket = new NetReadBuffer(m_GeneBytes);
            }
            // When the flag is false the pet fields are left untouched, so on a reused instance
            // they keep whatever an earlier decode left.
            m_bHasPet = DataIn.GetBool();
            if (m_bHasPet)
            {
                // Pet first, then skills, the same order doEncode writes them.
                m_PlayerPet = new PlayerPet();
                m_PlayerPet.DoDecode(DataIn);
                m_PlayerPetSkill = new PlayerPetSkill();
                m_PlayerPetSkill.DoDecode(DataIn);
            }
        }
    }
}

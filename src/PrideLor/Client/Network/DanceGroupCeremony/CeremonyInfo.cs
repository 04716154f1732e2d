/*
 * Holds the ceremony room data exchanged with the server and turns it to and from the byte stream.
 * CeremonyRoomInfo writes the room state and countdown, then a ushort player count, then each
 * CeremonyPlayerShowInfo in turn. CeremonyRookieInfo is written the same way on its own and is
 * used in the start reply. Every doDecode reads fields in exactly the order its doEncode writes
 * them. Adding, removing or reordering a field therefore means changing both methods together,
 * along with whatever reads or writes the same stream on the other end.
 */
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Pet;
using UnityEngine;

namespace PrideLor.Client.Network.DanceGroupCeremony
{
    /// <summary>
    /// One role in the dance group ceremony room: who, as what (eCeremonyPlayerType), rookie
    /// number, group membership (DanceGroupDef member type), where it stands and how it looks.
    /// m_Player is the NewPlayer made for it once the room shows it.
    /// </summary>
    public class CeremonyPlayerShowInfo
    {
        public uint m_nPlayerID;
        public string m_strPlayerName = string.Empty;
        public byte m_nPlayerType;
        public int m_nRookieIndex;
        public byte m_nDanceGroupProperty;
        public byte m_nSex;
        public byte m_nSkin;
        public bool m_bIsVIP;
        public ushort m_nVIPLevel;
        public byte m_nMoveType;
        public float m_fPosX;
        public float m_fPosY;
        public float m_fPosZ;
        public float m_fOrient;
        public byte[] m_ItemBytes;
        public byte[] m_GeneBytes;
        /// <summary>
        /// These readers are built by doDecode over the raw item and gene blocks. Each block can
        /// then be parsed on its own later without moving the position of the outer stream.
        /// </summary>
        public NetReadBuffer m_ItemPacket;
        public NetReadBuffer m_GenePacket;
        public PlayerPet m_PlayerPet;
        /// <summary>
        /// Not part of the wire format. doEncode and doDecode never touch it, so it holds only
        /// local state.
        /// </summary>
        public MonoBehaviour m_Player;

        /// <summary>
        /// Copies identity, skin and VIP fields into a new BriefAttr. Position, move type, items,
        /// genes, pet, rookie index and group property are not carried over.
        /// </summary>
        public BriefAttr GetBriefAttr()
        {
            BriefAttr attr = new BriefAttr();
            attr.m_nRoleID = m_nPlayerID;
            attr.m_strRoleName = m_strPlayerName;
            // Sex becomes a flag. An m_nSex equal to Sex_Type.Male gives m_bIsBoy true, and any
            // other byte value gives false.
            attr.m_bIsBoy = m_nSex == (byte)Sex_Type.Male;
            attr.m_nSkinColor = m_nSkin;
            attr.m_bIsVIP = m_bIsVIP;
            attr.m_nVIPLevel = m_nVIPLevel;
            return attr;
        }

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nPlayerID);
            DataOut.PutString(m_strPlayerName);
            DataOut.PutByte(m_nPlayerType);
            DataOut.PutInt(m_nRookieIndex);
            DataOut.PutByte(m_nDanceGroupProperty);
            DataOut.PutByte(m_nSex);
            DataOut.PutByte(m_nSkin);
            DataOut.PutBool(m_bIsVIP);
            DataOut.PutUShort(m_nVIPLevel);
            DataOut.PutByte(m_nMoveType);
            DataOut.PutFloat(m_fPosX);
            DataOut.PutFloat(m_fPosY);
            DataOut.PutFloat(m_fPosZ);
            DataOut.PutFloat(m_fOrient);
            // A null block is written as an empty array, so both blocks always take their place in
            // the stream and the reader stays aligned with the pet flag that follows.
            DataOut.PutFixLenBytes(m_ItemBytes != null ? m_ItemBytes : new byte[0]);
            DataOut.PutFixLenBytes(m_GeneBytes != null ? m_GeneBytes : new byte[0]);
            // A presence flag comes before the pet. True is followed by the pet's own encoding and
            // false by nothing, and doDecode reads the flag to know which case it has.
            DataOut.PutBool(m_PlayerPet != null);
            if (m_PlayerPet != null)
            {
                m_PlayerPet.DoEncode(DataOut);
            }
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nPlayerID = DataIn.GetUInt();
            m_strPlayerName = DataIn.GetPerfixString();
            m_nPlayerType = DataIn.GetByte();
            m_nRookieIndex = DataIn.GetInt();
            m_nDanceGroupProperty = DataIn.GetByte();
            m_nSex = DataIn.GetByte();
            m_nSkin = DataIn.GetByte();
            m_bIsVIP = DataIn.GetBool();
            m_nVIPLevel = DataIn.GetUShort();
            m_nMoveType = DataIn.GetByte();
            m_fPosX = DataIn.GetFloat();
            m_fPosY = DataIn.GetFloat();
            m_fPosZ = DataIn.GetFloat();
            m_fOrient = DataIn.GetFloat();
            // A wrapper reader is built only when a block comes back non-null. Otherwise
            // m_ItemPacket and m_GenePacket are not assigned by this call.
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
            if (DataIn.GetBool())
            {
                m_PlayerPet = new PlayerPet();
                m_PlayerPet.DoDecode(DataIn);
            }
        }
    }

    /// <summary>
    /// The ceremony room: its state (eDanceGroupCeremonyState), the seconds left before it
    /// starts, and the roles in it.
    /// </summary>
    public class CeremonyRoomInfo
    {
        public byte m_nCeremonyState;
        public float m_nCeremontyCD;
        public List<CeremonyPlayerShowInfo> m_ListCeremonyPlayers = new List<CeremonyPlayerShowInfo>();

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nCeremonyState);
            DataOut.PutFloat(m_nCeremontyCD);
            // The count goes out as a ushort, so the list must stay under 65536 entries for the
            // count to match the number of players written after it.
            DataOut.PutUShort((ushort)m_ListCeremonyPlayers.Count);
            for (int i = 0; i < m_ListCeremonyPlayers.Count; i++)
            {
                m_ListCeremonyPlayers[i].doEncode(DataOut);
            }
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nCeremonyState = DataIn.GetByte();
            m_nCeremontyCD = DataIn.GetFloat();
            // Clearing first means a reused instance holds only the players of this message, never
            // leftovers from an earlier decode.
            m_ListCeremonyPlayers.Clear();
            ushort count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                CeremonyPlayerShowInfo info = new CeremonyPlayerShowInfo();
                info.doDecode(DataIn);
                m_ListCeremonyPlayers.Add(info);
            }
        }
    }

    /// <summary>
    /// The praise a rookie of the ceremony got: the rookie's number and name and the praise
    /// count.
    /// </summary>
    public class CeremonyRookieInfo
    {
        public int m_nRookieIndex;
        public uint m_nRoleID;
        public string m_strRoleName = string.Empty;
        public uint m_nPraiseCount;

        /// <summary>
        /// Writes index, role id, name and praise count. doDecode reads them back in that same
        /// order.
        /// </summary>
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nRookieIndex);
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutString(m_strRoleName);
            DataOut.PutUInt(m_nPraiseCount);
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRookieIndex = DataIn.GetInt();
            m_nRoleID = DataIn.GetUInt();
            m_strRoleName = DataIn.GetPerfixString();
            m_nPraiseCount = DataIn.GetUInt();
        }
    }
}

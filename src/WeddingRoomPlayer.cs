/*
 * Holds one room member as it is carried in a message. DoDecode and DoEncode read and write the
 * same fields in the same order, so a change to one must be made in the other as well. The item
 * and gene blocks are kept as their own read buffers for decoding later, and the pet data follows
 * a presence flag. GetBriefAttr copies the display fields into a new BriefAttr.
 */
using System;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Pet;

/// <summary>
/// One role in a wedding room as the server sends it (its part in the wedding, its looks, its item
/// and gene packets and the pet it carries) and the player made for it.
/// </summary>
public class WeddingRoomPlayer
{
    public uint m_RoleId;
    public string m_RoleName = String.Empty;
    public byte m_PlayerType;
    public byte m_RoleSex;
    public byte m_RoleSkin;
    public byte m_DanceGroupPos;
    public string m_DanceGroupName = String.Empty;
    public ushort m_DanceGroupBadgeId;
    public ushort m_DanceGroupEffectId;
    public bool m_IsVIP;
    public ushort m_VIPLevel;
    public ushort m_nTransformId;
    public byte m_nMoveType;
    public NetReadBuffer m_ItemPacket;
    public NetReadBuffer m_GenePacket;
    public PlayerPet m_PlayerPet;

    /// <summary>
    /// The NewPlayer made for this role, once the room shows it.
    /// </summary>
    public MonoBehaviour m_Player;

    public void DoDecode(NetReadBuffer DataIn)
    {
        m_RoleId = DataIn.GetUInt();
        m_RoleName = DataIn.GetPerfixString();
        m_PlayerType = DataIn.GetByte();
        m_RoleSex = DataIn.GetByte();
        m_RoleSkin = DataIn.GetByte();
        m_DanceGroupPos = DataIn.GetByte();
        m_DanceGroupName = DataIn.GetPerfixString();
        m_DanceGroupBadgeId = DataIn.GetUShort();
        m_DanceGroupEffectId = DataIn.GetUShort();
        m_IsVIP = DataIn.GetBool();
        m_VIPLevel = DataIn.GetUShort();
        // Move type is read before the transform id, which is the reverse of the field
        // declarations; DoEncode writes them in this same order.
        m_nMoveType = DataIn.GetByte();
        m_nTransformId = DataIn.GetUShort();

        byte[] itemRaw = DataIn.GetFixLenBytes();
        // When the block comes back null the field keeps its earlier value, which is null on a
        // fresh object.
        if (itemRaw != null)
        {
            m_ItemPacket = new NetReadBuffer(itemRaw);
        }
        byte[] geneRaw = DataIn.GetFixLenBytes();
        if (geneRaw != null)
        {
            m_GenePacket = new NetReadBuffer(geneRaw);
        }
        // A flag tells whether pet data follows. When the flag is false nothing more is read, and
        // m_PlayerPet keeps its earlier value.
        if (DataIn.GetBool())
        {
            m_PlayerPet = new PlayerPet();
            m_PlayerPet.DoDecode(DataIn);
        }
    }

    public void DoEncode(NetWriteBuffer DataOut)
    {
        DataOut.PutUInt(m_RoleId);
        DataOut.PutString(m_RoleName);
        DataOut.PutByte(m_PlayerType);
        DataOut.PutByte(m_RoleSex);
        DataOut.PutByte(m_RoleSkin);
        DataOut.PutByte(m_DanceGroupPos);
        DataOut.PutString(m_DanceGroupName);
        DataOut.PutUShort(m_DanceGroupBadgeId);
        DataOut.PutUShort(m_DanceGroupEffectId);
        DataOut.PutBool(m_IsVIP);
        DataOut.PutUShort(m_VIPLevel);
        DataOut.PutByte(m_nMoveType);
        DataOut.PutUShort(m_nTransformId);
        // A missing packet is passed to PutFixLenBytes as null. It decodes back to null only if
        // GetFixLenBytes returns null for what that call writes.
        DataOut.PutFixLenBytes(m_ItemPacket != null ? m_ItemPacket.getBuffer() : null);
        DataOut.PutFixLenBytes(m_GenePacket != null ? m_GenePacket.getBuffer() : null);
        // The flag and the pet body come from the same null test, matching the read order in
        // DoDecode.
        DataOut.PutBool(m_PlayerPet != null);
        if (m_PlayerPet != null)
        {
            m_PlayerPet.DoEncode(DataOut);
        }
    }

    public BriefAttr GetBriefAttr()
    {
        BriefAttr attr = new BriefAttr();
        attr.m_nRoleID = m_RoleId;
        attr.m_strRoleName = m_RoleName;
        // Any sex value other than the Male value makes the brief attribute a girl.
        attr.m_bIsBoy = m_RoleSex == (byte)Sex_Type.Male;
        attr.m_nSkinColor = m_RoleSkin;
        attr.m_strDanceGroup = m_DanceGroupName;
        attr.m_nDanceGroupPos = m_DanceGroupPos;
        // These casts keep only the low eight bits of the ushort ids; for example, an id of 300
        // becomes 44.
        attr.m_nBadgeId = (byte)m_DanceGroupBadgeId;
        attr.m_nEffectId = (byte)m_DanceGroupEffectId;
        attr.m_bIsVIP = m_IsVIP;
        attr.m_nVIPLevel = m_VIPLevel;
        attr.m_nTransformId = m_nTransformId;
        return attr;
    }
}

/*
 * Server reply carrying one player's card. doDecode fills pPlayerCardInfo field by field from the
 * stream, and doEncode writes the same sequence back, so both must change together. The layout is
 * profile scalars, then line and room, then UShort-counted uint lists for equipment, wishes and
 * achievements, with VIP level and integral placed before the achievement list. After these come
 * two nested packets, an optional pet block, dance group and couple data, and two medal lists.
 */
using System;
using PrideLor.Client.Network.Medal;
using PrideLor.Client.Network.Pet;

namespace PrideLor.Client.Network.Friend
{
    /// <summary>
    /// S2C,返回玩家信息
    /// </summary>
    public class GameMsg_S2C_AskPlayInfo : GameMsgBase
    {
        // 玩家信息
        public PlayerCardInfo pPlayerCardInfo = new PlayerCardInfo();

        public GameMsg_S2C_AskPlayInfo() :
            base((ushort)PrideLor_MsgId.ID_LD_S2C_ASK_PLAYINFO)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // With a null buffer or card nothing is read, yet the method still returns true.
            if (DataIn != null && pPlayerCardInfo != null)
            {
                pPlayerCardInfo.m_nRoleID = DataIn.GetUInt();
                pPlayerCardInfo.m_strName = DataIn.GetPerfixString();
                pPlayerCardInfo.m_nSex = DataIn.GetByte();
                pPlayerCardInfo.m_strBirthDay = DataIn.GetPerfixString();
                pPlayerCardInfo.m_nConstellation = DataIn.GetByte();

                pPlayerCardInfo.m_strSign = DataIn.GetPerfixString();

                pPlayerCardInfo.m_bSkin = DataIn.GetByte();

                pPlayerCardInfo.m_bVip = DataIn.GetByte();
                pPlayerCardInfo.m_nLev = DataIn.GetUShort();
                pPlayerCardInfo.m_nTitle = DataIn.GetUShort();
                pPlayerCardInfo.m_nRenQi = DataIn.GetUInt();
                pPlayerCardInfo.m_nSocial = DataIn.GetUInt();

                pPlayerCardInfo.m_nExp = DataIn.GetUInt();

                pPlayerCardInfo.m_nLineId = DataIn.GetInt();
                pPlayerCardInfo.m_strLineName = DataIn.GetPerfixString();
                // The room ID takes two bytes in this message: it is read with GetUShort and
                // written with PutUShort.
                pPlayerCardInfo.m_nRoomId = DataIn.GetUShort();
                
                pPlayerCardInfo.m_nState = DataIn.GetByte();

                // Each counted list is appended to, not replaced, so entries add to whatever the
                // card already holds.
                UInt16 nCount = DataIn.GetUShort();
                if (nCount > 0)
                {
                    for (ushort i = 0; i < nCount; i++)
                    {
                        UInt32 nItemID = DataIn.GetUInt();
                        pPlayerCardInfo.m_ListEquip.Add(nItemID);
                    }
                }

                ushort count = DataIn.GetUShort();
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        UInt32 nItemID = DataIn.GetUInt();
                        pPlayerCardInfo.m_ListDesire.Add(nItemID);
                    }
                }

                // VIP level and integral sit between the wish list and the achievement list, so
                // they are read after both earlier lists.
                pPlayerCardInfo.m_nVipLev = DataIn.GetByte();
                pPlayerCardInfo.m_nIntegral = DataIn.GetUInt();

                UInt16 nAchCount = DataIn.GetUShort();
                if (nAchCount > 0)
                {
                    for (int i = 0; i < nAchCount; i++)
                    {
                        UInt32 nAchID = DataIn.GetUInt();
                        pPlayerCardInfo.m_ListAch.Add(nAchID);
                    }
                }

                // Each packet arrives as a length-prefixed block. A new reader over that block
                // supplies the inner block, which becomes m_ItemPacket. If either read returns
                // null, the packet field keeps its previous value.
                byte[] bufferItmePack = DataIn.GetFixLenBytes();
                if (bufferItmePack != null)
                {
                    NetReadBuffer readBuffer = new NetReadBuffer(bufferItmePack);
                    // setMaxDataPostion is given the full buffer length before the inner block is
                    // read from the new reader.
                    readBuffer.setMaxDataPostion(readBuffer.getMaxBufferLen());
                    byte[] itempacketBuffer = readBuffer.GetFixLenBytes();
                    if (itempacketBuffer != null)
                    {
                        pPlayerCardInfo.m_ItemPacket = new NetReadBuffer(itempacketBuffer);
                    }
                }

                // The gene packet uses the same two-level unwrapping as the item packet and goes
                // to m_GenePacket.
                byte[] bufferGenePack = DataIn.GetFixLenBytes();
                if (bufferGenePack != null)
                {

                    NetReadBuffer readBuffer = new NetReadBuffer(bufferGenePack);
                    readBuffer.setMaxDataPostion(readBuffer.getMaxBufferLen());
                    byte[] itempacketBuffer = readBuffer.GetFixLenBytes();
                    if (itempacketBuffer != null)
                    {
                        pPlayerCardInfo.m_GenePacket = new NetReadBuffer(itempacketBuffer);
                    }
                }
                // The pet and its skill are present only when this flag is true. Both decode from
                // the same stream, pet first.
                pPlayerCardInfo.m_bHasPet = DataIn.GetBool();
                if (pPlayerCardInfo.m_bHasPet)
                {
                    pPlayerCardInfo.m_PlayerPet = new PlayerPet();
                    pPlayerCardInfo.m_PlayerPet.DoDecode(DataIn);

                    pPlayerCardInfo.m_PlayerPetSkill = new PlayerPetSkill();
                    pPlayerCardInfo.m_PlayerPetSkill.DoDecode(DataIn);

                }

                pPlayerCardInfo.m_nDanceGroupId = DataIn.GetUInt();
                pPlayerCardInfo.m_strDanceGroup = DataIn.GetPerfixString();
                pPlayerCardInfo.m_nCoupleRoleId = DataIn.GetUInt();
                pPlayerCardInfo.m_strCoupleRoleName = DataIn.GetPerfixString();
                pPlayerCardInfo.m_nCoupleDate = DataIn.GetUInt();
                pPlayerCardInfo.m_nWeddingDate = DataIn.GetUInt();
                pPlayerCardInfo.m_nSmallRoleId = DataIn.GetUInt();

                //获取已激活勋章信息
                UInt16 nActiveMedalCount = DataIn.GetUShort();
                // Loops over the active-medal count read just above; each MedalInfoCardKeys
                // decodes itself from DataIn.
                for (int i = 0; i < nActiveMedalCount; i++)
                {
                    MedalInfoCardKeys medalInfo = new MedalInfoCardKeys();
                    medalInfo.doDecode(DataIn);
                    pPlayerCardInfo.m_listActiveMedals.Add(medalInfo);
                }

                //获取正在展示的勋章信息
                nActiveMedalCount = DataIn.GetUShort();
                // nActiveMedalCount now holds the shown-medal count read just before, so this loop
                // fills m_listShowMedals.
                for (int i = 0; i < nActiveMedalCount; i++)
                {
                    MedalInfoCardKeys medalInfo = new MedalInfoCardKeys();
                    medalInfo.doDecode(DataIn);
                    pPlayerCardInfo.m_listShowMedals.Add(medalInfo);
                }
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AskPlayInfo();
        }

        /// <summary>
        /// The card as doDecode reads it; the item and gene packets each go inside a length-prefixed
        /// block that holds the length-prefixed packet.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // A null card is encoded as a default PlayerCardInfo, so the full layout is always
            // written.
            PlayerCardInfo card = pPlayerCardInfo ?? new PlayerCardInfo();
            DataOut.PutUInt(card.m_nRoleID);
            DataOut.PutString(card.m_strName);
            DataOut.PutByte(card.m_nSex);
            DataOut.PutString(card.m_strBirthDay);
            DataOut.PutByte(card.m_nConstellation);
            DataOut.PutString(card.m_strSign);
            DataOut.PutByte(card.m_bSkin);
            DataOut.PutByte(card.m_bVip);
            DataOut.PutUShort(card.m_nLev);
            DataOut.PutUShort(card.m_nTitle);
            DataOut.PutUInt(card.m_nRenQi);
            DataOut.PutUInt(card.m_nSocial);
            DataOut.PutUInt(card.m_nExp);
            DataOut.PutInt(card.m_nLineId);
            DataOut.PutString(card.m_strLineName);
            DataOut.PutUShort(card.m_nRoomId);
            DataOut.PutByte(card.m_nState);
            // Equipment and wish lists share one loop, and a null list writes a count of 0. Counts
            // are cast to UInt16, so only lists of at most 65535 entries round-trip.
            System.Collections.Generic.List<UInt32>[] lists = { card.m_ListEquip, card.m_ListDesire };
            foreach (System.Collections.Generic.List<UInt32> list in lists)
            {
                int n = list == null ? 0 : list.Count;
                DataOut.PutUShort((UInt16)n);
                for (int i = 0; i < n; i++)
                {
                    DataOut.PutUInt(list[i]);
                }
            }
            DataOut.PutByte(card.m_nVipLev);
            DataOut.PutUInt(card.m_nIntegral);
            int ach = card.m_ListAch == null ? 0 : card.m_ListAch.Count;
            DataOut.PutUShort((UInt16)ach);
            for (int i = 0; i < ach; i++)
            {
                DataOut.PutUInt(card.m_ListAch[i]);
            }
            EncodeNestedPacket(DataOut, card.m_ItemPacket);
            EncodeNestedPacket(DataOut, card.m_GenePacket);
            // Pet presence comes from m_PlayerPet being non-null, not from m_bHasPet. When a pet
            // is present, a missing skill is written as a default PlayerPetSkill, because doDecode
            // reads a skill after every pet.
            bool hasPet = card.m_PlayerPet != null;
            DataOut.PutBool(hasPet);
            if (hasPet)
            {
                card.m_PlayerPet.DoEncode(DataOut);
                (card.m_PlayerPetSkill ?? new PlayerPetSkill()).DoEncode(DataOut);
            }
            DataOut.PutUInt(card.m_nDanceGroupId);
            DataOut.PutString(card.m_strDanceGroup);
            DataOut.PutUInt(card.m_nCoupleRoleId);
            DataOut.PutString(card.m_strCoupleRoleName);
            DataOut.PutUInt(card.m_nCoupleDate);
            DataOut.PutUInt(card.m_nWeddingDate);
            DataOut.PutUInt(card.m_nSmallRoleId);
            // Active medals, then shown medals, each as a UShort count followed by entries. A null
            // entry is written as a default MedalInfoCardKeys so the count still matches.
            System.Collections.Generic.List<MedalInfoCardKeys>[] medals = { card.m_listActiveMedals, card.m_listShowMedals };
            foreach (System.Collections.Generic.List<MedalInfoCardKeys> list in medals)
            {
                int n = list == null ? 0 : list.Count;
                DataOut.PutUShort((UInt16)n);
                for (int i = 0; i < n; i++)
                {
                    (list[i] ?? new MedalInfoCardKeys()).doEncode(DataOut);
                }
            }
            return true;
        }

        /// <summary>
        /// A null packet passes null to PutFixLenBytes. Otherwise packet.getBuffer() goes into an
        /// inner writer, and that writer's bytes are written as DataOut's block, giving the two
        /// levels doDecode unwraps.
        /// </summary>
        static void EncodeNestedPacket(NetWriteBuffer DataOut, NetReadBuffer packet)
        {
            if (packet == null)
            {
                DataOut.PutFixLenBytes(null);
                return;
            }
            NetWriteBuffer inner = new NetWriteBuffer();
            inner.PutFixLenBytes(packet.getBuffer());
            DataOut.PutFixLenBytes(inner.GetBytes());
        }
    }
}

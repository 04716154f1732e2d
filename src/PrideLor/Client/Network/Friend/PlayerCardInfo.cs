/*
 * Plain data holder for another player's card, with no encoding or decoding of its own. Every
 * field starts at zero, an empty string, an empty list or null until something assigns it.
 */
using System;
using System.Collections.Generic;
using PrideLor.Client.Network.Medal;
using PrideLor.Client.Network.Pet;

namespace PrideLor.Client.Network.Friend
{
    /// <summary>
    /// Another player's card as the server answers a look at it (GameMsg_S2C_AskPlayInfo fills it).
    /// </summary>
    public class PlayerCardInfo
    {
        public UInt32 m_nRoleID = 0;
        public string m_strName = string.Empty;
        public byte m_nSex = 0;
        public string m_strBirthDay = string.Empty;
        public byte m_nConstellation = 0;
        public string m_strSign = string.Empty;
        public byte m_bSkin = 0;
        public byte m_bVip = 0;
        public UInt16 m_nLev = 0;
        public UInt16 m_nTitle = 0;
        public UInt32 m_nRenQi = 0;
        public UInt32 m_nSocial = 0;
        public UInt32 m_nExp = 0;
        public int m_nLineId = 0;
        public string m_strLineName = string.Empty;
        public UInt16 m_nRoomId = 0;
        public byte m_nState = 0;
        public List<UInt32> m_ListEquip = new List<UInt32>();
        public List<UInt32> m_ListDesire = new List<UInt32>();
        public byte m_nVipLev = 0;
        public UInt32 m_nIntegral = 0;
        public List<UInt32> m_ListAch = new List<UInt32>();
        /// <summary>
        /// Kept as NetReadBuffer objects rather than decoded fields. Both are null by default, so
        /// any reader has to handle null.
        /// </summary>
        public NetReadBuffer m_ItemPacket = null;
        public NetReadBuffer m_GenePacket = null;
        /// <summary>
        /// Nothing in this class ties this flag to m_PlayerPet or m_PlayerPetSkill; both references
        /// stay null until assigned, whatever the flag says.
        /// </summary>
        public bool m_bHasPet = false;
        public PlayerPet m_PlayerPet = null;
        public PlayerPetSkill m_PlayerPetSkill = null;
        public UInt32 m_nDanceGroupId = 0;
        public string m_strDanceGroup = string.Empty;
        public UInt32 m_nCoupleRoleId = 0;
        public string m_strCoupleRoleName = string.Empty;
        public UInt32 m_nCoupleDate = 0;
        public UInt32 m_nWeddingDate = 0;
        public UInt32 m_nSmallRoleId = 0;
        /// <summary>
        /// Two separate medal lists, empty rather than null by default, so they can be iterated
        /// without a null check.
        /// </summary>
        public List<MedalInfoCardKeys> m_listActiveMedals = new List<MedalInfoCardKeys>();
        public List<MedalInfoCardKeys> m_listShowMedals = new List<MedalInfoCardKeys>();
    }
}

/*
 * Keeps the lucky draw state the server last sent in static fields that any screen can read.
 * SerializeLuckDraw replaces the draw fields and the prize list from a sync message.
 * SerializeLuckExchange does the same for the exchange list and marks the exchange as synced.
 * GetByType, GetColorByType and ShowVip work out display facts from the stored state, so their
 * results follow each new sync.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Network.LuckDraw;

namespace PrideLor.Client.Logic.LuckDraw
{
    /// <summary>
    /// The lucky draw as the server last synced it: its version, prizes, free draws, the card and
    /// coin it costs, the time to its reset, and the exchange list of its coins.
    /// </summary>
    public class LuckDrawData
    {
        /// <summary>
        /// Starts at -1 until SerializeLuckDraw stores the server's version on the first sync.
        /// </summary>
        public static short m_LuckDrawVersion = -1;
        public static byte m_FreeChance = 0;
        public static uint m_CardId = 0;
        public static ushort m_CardCount = 0;
        public static uint m_CoinId = 0;
        public static ushort m_CoinCount = 0;
        public static int m_LuckDrawResetTime = 0;
        public static string m_strLuckDrawIntro = string.Empty;
        public static List<LuckDrawPrizeBase> m_LuckDrawItemList = new List<LuckDrawPrizeBase>();
        private static bool s_bShowVip = false;
        private static byte s_nVipItemType = 0;

        /// <summary>
        /// Stays false until SerializeLuckExchange has stored the exchange list.
        /// </summary>
        public static bool m_AlreadySyncExchange = false;
        public static uint m_ExchangeId = 0;
        public static List<LuckExchangeItem> m_LuckExchangeItemList = new List<LuckExchangeItem>();

        // The colour of each rarity, White to Orange.
        private static readonly Color[] s_Colors = new Color[] {
            Color.white, new Color(0.2f, 0.8f, 0.2f), new Color(0.2f, 0.5f, 1f), new Color(0.7f, 0.3f, 1f), new Color(1f, 0.6f, 0.1f) };

        public static void SerializeLuckDraw(GameMsg_S2C_SyncLuckDrawRes msg)
        {
            m_LuckDrawVersion = msg.m_LuckDrawVer;
            m_FreeChance = msg.m_FreeChance;
            m_CardId = msg.m_CardId;
            m_CardCount = msg.m_CardCount;
            m_CoinId = msg.m_CoinId;
            m_CoinCount = msg.m_CoinCount;
            m_LuckDrawResetTime = msg.m_LuckDrawResetTime;
            s_bShowVip = msg.m_IsShowVip;
            s_nVipItemType = msg.m_VipItemType;
            // The message's list takes the place of the old prizes rather than being added to
            // them.
            m_LuckDrawItemList = msg.m_LuckDrawList;
            m_strLuckDrawIntro = msg.m_strIntro;
        }

        public static void SerializeLuckExchange(GameMsg_S2C_SyncLuckExchangeRes msg)
        {
            m_ExchangeId = msg.m_ExchangeId;
            m_LuckExchangeItemList = msg.m_LuckExchangeList;
            m_AlreadySyncExchange = true;
        }

        public static List<LuckDrawPrizeBase> GetByType(ELuckDrawItemType type)
        {
            List<LuckDrawPrizeBase> list = new List<LuckDrawPrizeBase>();
            for (int i = 0; i < m_LuckDrawItemList.Count; i++)
            {
                // Null entries are skipped. The result is a new list, which is empty when no prize
                // has the type.
                if (m_LuckDrawItemList[i] != null && m_LuckDrawItemList[i].m_DrawItemType == type)
                {
                    list.Add(m_LuckDrawItemList[i]);
                }
            }
            return list;
        }

        public static Color GetColorByType(ELuckDrawItemType type)
        {
            // Types outside the five colours fall back to white. For example, index 2 gives the
            // blue entry, while index 5 or a negative index gives Color.white.
            int index = (int)type;
            return index >= 0 && index < s_Colors.Length ? s_Colors[index] : Color.white;
        }

        /// <summary>
        /// Prizes of the VIP rarity show the VIP mark while the server asks for it.
        /// </summary>
        public static bool ShowVip(ELuckDrawItemType type)
        {
            // Both must hold: while the server's flag is false, no type shows the mark, whatever
            // its byte.
            return s_bShowVip && (byte)type == s_nVipItemType;
        }
    }
}

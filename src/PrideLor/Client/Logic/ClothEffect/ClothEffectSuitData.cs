/*
 * Display data for one suit, built by ClothEffectData.GetSuitData. It holds the static suit info,
 * a progress percent capped at 100 by GetSuitProgress, and seven per-color progress slots.
 */
using PrideLor.Client.Data.ClothEffect;
using PrideLor.Client.Data;
using System;
using PrideLor.Client.Network.Player;
using PrideLor.Client.Common;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Item;

namespace PrideLor.Client.Logic.ClothEffect
{
    public class ClothEffectSuitData
    {
        private ClothEffectSuitInfo m_SuitInfo = null;
        public uint m_Progress = 0;
        public UInt16[] m_RainbowProcess = new UInt16[7];

        public ClothEffectSuitData() { }

        public ClothEffectSuitInfo SuitInfo
        {
            get
            { return m_SuitInfo; }
            set
            { m_SuitInfo = value; }
        }
    }
}

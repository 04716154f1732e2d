/*
 * Server reply describing the draw setup: a signed version and a free-chance byte, then, only when
 * the version is 0 or above, card and coin ids with their counts, a typed prize list, reset time,
 * VIP display flag, VIP item type and intro text. Each prize is a type byte followed by its body;
 * decode maps the type through LuckDrawPrizeFactory, and encode writes it back through
 * LuckDrawPrizeBase.EncodeTyped. Encoding follows the decode order field for field, including the
 * same version test.
 */
using System.Collections.Generic;

namespace PrideLor.Client.Network.LuckDraw
{
    public class GameMsg_S2C_SyncLuckDrawRes : GameMsgBase
    {
        public GameMsg_S2C_SyncLuckDrawRes()
            : base((ushort)NetMsgType.ESyncLuckDrawRes)
        {
        }



        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_LuckDrawVer = DataIn.GetShort();
            m_FreeChance = DataIn.GetByte();
            // A negative version ends the message after the free-chance byte and leaves every
            // later field at its default; version 0 still reads the full body.
            if (m_LuckDrawVer >= 0)
            {
                m_CardId = DataIn.GetUInt();
                m_CardCount = DataIn.GetUShort();
                m_CoinId = DataIn.GetUInt();
                m_CoinCount = DataIn.GetUShort();
                LuckDrawPrizeFactory factory = new LuckDrawPrizeFactory();
                // Unlike RewardItem, prizes here have no presence flag: the count alone says how
                // many type-and-body pairs follow.
                ushort nItemCount = DataIn.GetUShort();
                for (int i = 0; i < nItemCount; ++i)
                {
                    PrideLor.Client.Common.ELuckDrawPrizeType eType =
                        (PrideLor.Client.Common.ELuckDrawPrizeType)DataIn.GetByte();
                    LuckDrawPrizeBase prizeBase = factory.Create(eType);
                    prizeBase.doDecode(DataIn);
                    m_LuckDrawList.Add(prizeBase);
                }
                m_LuckDrawResetTime = DataIn.GetInt();
                m_IsShowVip = DataIn.GetBool();
                m_VipItemType = DataIn.GetByte();
                m_strIntro = DataIn.GetPerfixString();               
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncLuckDrawRes();
        }

        public short m_LuckDrawVer;
        public byte m_FreeChance;
        public uint m_CardId;
        public ushort m_CardCount;
        public uint m_CoinId;
        public ushort m_CoinCount;
        public int m_LuckDrawResetTime;
        public bool m_IsShowVip;
        public byte m_VipItemType;

        public List<LuckDrawPrizeBase> m_LuckDrawList = new List<LuckDrawPrizeBase>();
        public string m_strIntro = string.Empty;

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutShort(m_LuckDrawVer);
            DataOut.PutByte(m_FreeChance);
            if (m_LuckDrawVer >= 0)
            {
                DataOut.PutUInt(m_CardId);
                DataOut.PutUShort(m_CardCount);
                DataOut.PutUInt(m_CoinId);
                DataOut.PutUShort(m_CoinCount);
                // Nulls are filtered into a separate list first so the count written matches the
                // prizes actually encoded; a list of three with one null writes count 2 and two
                // prizes.
                List<LuckDrawPrizeBase> prizes = new List<LuckDrawPrizeBase>();
                if (m_LuckDrawList != null)
                {
                    foreach (LuckDrawPrizeBase p in m_LuckDrawList)
                    {
                        if (p != null) prizes.Add(p);
                    }
                }
                DataOut.PutUShort((ushort)prizes.Count);
                foreach (LuckDrawPrizeBase p in prizes)
                {
                    LuckDrawPrizeBase.EncodeTyped(DataOut, p);
                }
                DataOut.PutInt(m_LuckDrawResetTime);
                DataOut.PutBool(m_IsShowVip);
                DataOut.PutByte(m_VipItemType);
                DataOut.PutString(m_strIntro);
            }
            return true;
        }
    }
}

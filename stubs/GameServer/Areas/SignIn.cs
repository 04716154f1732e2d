// Stand-in for the game server, sign-in area: seven daily awards of one kind each (gold, bound M-coins or one item
// of the item table: the expendables in turn, a timed cloth on the seventh day); a role signs once a day, for the
// next award of its round of seven, and is given it. The window is told today's day of the round (the one signed
// today, else the one to sign) and when the role last signed; the game counts the days signed from those.
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.SignIn;

namespace GameServer.Areas
{
    /// <summary>
    /// A role's signing: the awards taken in this round and when it last signed (seconds from 1970).
    /// </summary>
    public sealed class SignInLog
    {
        public ushort m_nDays;
        public uint m_nLastTime;
    }

    public sealed class SignInArea : IArea
    {
        const int Days = 7;

        // CheckInFail codes.
        const uint ErrSignedToday = 1;
        const uint ErrWrongDay = 2;

        Server m_Server;
        readonly List<SigninParam> m_Awards = new List<SigninParam>();

        public void Register(Server server)
        {
            m_Server = server;
            List<CItemInfo> expendables = new List<CItemInfo>();
            CItemInfo cloth = null;
            foreach (CItemInfo info in server.World.Items.List)
            {
                if (info.IsExpandable())
                {
                    expendables.Add(info);
                }
                else if (cloth == null && info.IsCloth() && info.m_nMatune > 0 && info.m_SexNeed == Sex_Type.None)
                {
                    cloth = info;
                }
            }
            for (uint nDay = 1; nDay <= Days; nDay++)
            {
                // One kind a day (the sign-in window shows one): an item every third day and on the last, else gold
                // or bound M-coins in turn.
                SigninParam award = new SigninParam();
                award.m_nDayId = nDay;
                CItemInfo item = nDay == Days && cloth != null ? cloth : nDay % 3 == 2 && expendables.Count > 0 ? expendables[(int)(nDay / 3) % expendables.Count] : null;
                award.m_Item = new RewardItemElem { m_nItemID = item != null ? item.m_nType : 0, m_nCount = (ushort)(item != null ? 1 : 0), m_nMatune = item != null && item.IsCloth() ? item.m_nMatune : -1 };
                award.m_nMoney = item == null && nDay % 3 == 1 ? 100 * nDay : 0;
                award.m_nBindCoin = item == null && nDay % 3 == 0 ? 5 * nDay : 0;
                m_Awards.Add(award);
            }
            server.On<GameMsg_C2S_GetCheckInfo>((session, msg) =>
            {
                SignInLog log = session.Role.Get<SignInLog>();
                GameMsg_S2C_GetCheckInInfoResult res = new GameMsg_S2C_GetCheckInInfoResult();
                res.m_strHelp = "Sign in once a day to take that day's award. A round has seven days; after the seventh, a new round begins.";
                res.m_nNowTime = WorldArea.Seconds(DateTime.UtcNow);
                res.m_nDayID = m_Awards[SignedToday(log) ? log.m_nDays - 1 : log.m_nDays % Days].m_nDayId;
                res.m_nCheckInTime = log.m_nLastTime;
                res.m_DailyAwards = m_Awards;
                session.Send(res);
            });
            server.On<GameMsg_C2S_Check>(OnCheck);
        }

        static bool SignedToday(SignInLog log)
        {
            return log.m_nLastTime != 0 && new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(log.m_nLastTime).Date == DateTime.UtcNow.Date;
        }

        void OnCheck(Session session, GameMsg_C2S_Check msg)
        {
            Role role = session.Role;
            SignInLog log = role.Get<SignInLog>();
            if (SignedToday(log))
            {
                session.Send(new GameMsg_S2C_CheckInFail { m_ErrorId = ErrSignedToday });
                return;
            }
            SigninParam award = m_Awards[log.m_nDays % Days];
            if (msg.m_nDayId != award.m_nDayId)
            {
                session.Send(new GameMsg_S2C_CheckInFail { m_ErrorId = ErrWrongDay });
                return;
            }
            log.m_nDays = (ushort)(log.m_nDays % Days + 1);
            log.m_nLastTime = WorldArea.Seconds(DateTime.UtcNow);
            if (award.m_nMoney > 0)
            {
                role.m_nMoney += award.m_nMoney;
                session.Send(new GameMsg_S2C_RefreshMoney { nMoney = role.m_nMoney });
            }
            if (award.m_nBindCoin > 0)
            {
                role.m_nPtBind += award.m_nBindCoin;
                session.Send(new GameMsg_S2C_RefreshPtBind { nPtBind = role.m_nPtBind });
            }
            CItemBase item = award.m_Item.m_nItemID != 0 ? m_Server.World.GiveItem(role, award.m_Item.m_nItemID, award.m_Item.m_nCount, award.m_Item.m_nMatune) : null;
            if (item != null)
            {
                ItemsArea.SendSlot(session, (Item_Column)item.m_nColumn, item.m_nIndex, item, 0);
            }
            session.Send(new GameMsg_S2C_CheckInSuc { m_nDayId = award.m_nDayId, m_Item = award.m_Item, m_nMoney = award.m_nMoney, m_nBindCoin = award.m_nBindCoin });
        }
    }
}

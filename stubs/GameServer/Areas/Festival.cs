// Stand-in for the game server, festival area: the Christmas festival of the season (its days from the data folder's
// config/Festival.ini, First and Days; the login's "AllActivitiesConfig" packet tells them) and its rules, written here as only the server holds them:
// three free gifts taken once each, five wishes (each costs a Wish Star and gives the next gift of the list, the last
// a mysterious one drawn from a pool), and blessings: a Bless Card blesses a friend once a day with one of the
// words, the blesser is thanked with gold, and the blessed one takes the rewards of the counts it reached.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;

namespace GameServer.Areas
{
    /// <summary>
    /// A role's festival: the free gifts taken, the wishes made, the blessings it got and the rewards taken for
    /// them, and the friends it blessed on which day.
    /// </summary>
    public sealed class FestivalLog
    {
        public readonly HashSet<byte> m_GiftsTaken = new HashSet<byte>();
        public int m_nWishes;
        public int m_nMysterious = -1;
        public readonly List<FestivalBlessItem> m_Blessings = new List<FestivalBlessItem>();
        public readonly HashSet<byte> m_BlessRewardsTaken = new HashSet<byte>();
        public readonly Dictionary<uint, DateTime> m_Blessed = new Dictionary<uint, DateTime>();
    }

    public sealed class FestivalArea : IArea
    {
        public const uint BlessCard = 31025;
        public const byte AmuseScene = 1;
        const int Wishes = 5;
        const int BlessThanks = 50;

        // Error types of the fail answers (the game's tips are "Festival_..._Error_N").
        const byte ErrClosed = 1;
        const byte ErrTaken = 2;
        const byte ErrNoWishes = 2;
        const byte ErrNoWishCard = 3;
        const byte ErrNotReached = 2;
        const byte ErrRewardTaken = 3;
        const byte ErrNotFriend = 2;
        const byte ErrBlessedToday = 3;
        const byte ErrNoBlessCard = 4;
        const byte ErrNoSuch = 5;

        // The festival's days; a test may move them.
        public DateTime m_Start;
        public DateTime m_End;

        Server m_Server;
        readonly Random m_Random = new Random();
        readonly List<FestivalBlessGiftItem> m_FreeGifts = new List<FestivalBlessGiftItem>();
        readonly List<FestivalBlessGiftItem> m_WishGifts = new List<FestivalBlessGiftItem>();
        readonly List<FestivalBlessGiftItem> m_Mysteries = new List<FestivalBlessGiftItem>();
        readonly List<FestivalBlessGiftItem> m_BlessRewards = new List<FestivalBlessGiftItem>();
        readonly List<FestivalBlessWord> m_Words = new List<FestivalBlessWord>();

        static FestivalBlessGiftItem Gift(byte nIndex, int nNeed, uint nItem, ushort nCount, int nValid, int nMoney)
        {
            FestivalBlessGiftItem gift = new FestivalBlessGiftItem { m_Index = nIndex, m_BeBlessed = nNeed, m_Money = nMoney };
            if (nItem != 0)
            {
                gift.m_GiftList.Add(new RewardItemElem { m_nItemID = nItem, m_nCount = nCount, m_nMatune = nValid });
            }
            return gift;
        }

        public void Register(Server server)
        {
            m_Server = server;
            XQIni season = new XQIni();
            season.LoadIni(Path.Combine(server.World.DataFolder, "config", "Festival.ini"), false, false);
            string strFirst = season.GetString("Festival", "First", "today");
            DateTime first;
            m_Start = DateTime.TryParseExact(strFirst, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out first)
                ? first : DateTime.UtcNow.Date;
            m_End = m_Start.AddDays(season.GetInt("Festival", "Days", 14));
            m_FreeGifts.Add(Gift(1, 0, 0, 0, 0, 200));
            m_FreeGifts.Add(Gift(2, 0, ActivitiesArea.WishStar, 2, 0, 0));
            m_FreeGifts.Add(Gift(3, 0, BlessCard, 2, 0, 0));
            m_WishGifts.Add(Gift(1, 0, 0, 0, 0, 300));
            m_WishGifts.Add(Gift(2, 0, 32001, 2, 0, 0));
            m_WishGifts.Add(Gift(3, 0, BlessCard, 1, 0, 200));
            m_WishGifts.Add(Gift(4, 0, 32002, 1, 0, 0));
            m_Mysteries.Add(Gift(5, 0, 11701, 1, 2592000, 0));
            m_Mysteries.Add(Gift(5, 0, 32003, 1, 0, 500));
            m_BlessRewards.Add(Gift(1, 1, 0, 0, 0, 100));
            m_BlessRewards.Add(Gift(2, 3, ActivitiesArea.WishStar, 2, 0, 0));
            m_BlessRewards.Add(Gift(3, 5, 11701, 1, 2592000, 200));
            string[] words = { "Merry Christmas!", "Happy New Year!", "May all your songs be perfect!" };
            for (int i = 0; i < words.Length; i++)
            {
                m_Words.Add(new FestivalBlessWord { m_WordIndex = (byte)(i + 1), m_WordContent = words[i] });
            }

            server.On<GameMsg_C2S_GetFestivalFreeGiftInfo>((session, msg) => session.Send(new GameMsg_S2C_GetFestivalFreeGiftInfoSuc { m_FreeGift = FreeGiftInfo(session.Role) }));
            server.On<GameMsg_C2S_GetFestivalWishInfo>((session, msg) => session.Send(new GameMsg_S2C_GetFestivalWishInfoSuc { m_Wish = WishInfo(session.Role) }));
            server.On<GameMsg_C2S_GetFestivalBlessInfo>((session, msg) => session.Send(new GameMsg_S2C_GetFestivalBlessInfoSuc { m_Bless = BlessInfo(session.Role) }));
            server.On<GameMsg_C2S_GetExtraActivityInfo>((session, msg) => session.Send(new GameMsg_S2C_GetExtraActivityInfoSuc { m_AmuseSceneID = AmuseScene }));
            server.On<GameMsg_C2S_GetFestivalGift>(OnFreeGift);
            server.On<GameMsg_C2S_FestivalWish>(OnWish);
            server.On<GameMsg_C2S_BlessFriend>(OnBless);
            server.On<GameMsg_C2S_GetFestivalBlessReward>(OnBlessReward);
        }

        public bool Open
        {
            get { return DateTime.UtcNow >= m_Start && DateTime.UtcNow < m_End; }
        }

        FestivalFreeGiftInfo FreeGiftInfo(Role role)
        {
            FestivalFreeGiftInfo info = new FestivalFreeGiftInfo { m_ActivityOpen = Open };
            foreach (FestivalBlessGiftItem gift in m_FreeGifts)
            {
                info.m_FreeGiftIndex.Add(new FestivalFreeGift { m_Index = gift.m_Index, m_State = (byte)(role.Get<FestivalLog>().m_GiftsTaken.Contains(gift.m_Index) ? 1 : 0) });
            }
            return info;
        }

        /// <summary>
        /// What the role's next wish gives (the last one a mystery, drawn once), or null when none is left.
        /// </summary>
        FestivalBlessGiftItem NextWish(FestivalLog log)
        {
            if (log.m_nWishes >= Wishes)
            {
                return null;
            }
            if (log.m_nWishes < m_WishGifts.Count)
            {
                return m_WishGifts[log.m_nWishes];
            }
            if (log.m_nMysterious < 0)
            {
                log.m_nMysterious = m_Random.Next(m_Mysteries.Count);
            }
            return m_Mysteries[log.m_nMysterious];
        }

        FestivalWishInfo WishInfo(Role role)
        {
            FestivalLog log = role.Get<FestivalLog>();
            FestivalBlessGiftItem next = NextWish(log);
            FestivalWishInfo info = new FestivalWishInfo { m_ActivityOpen = Open, m_WishCount = Wishes - log.m_nWishes, m_WishCard = ActivitiesArea.Held(role, ActivitiesArea.WishStar) };
            if (next != null && log.m_nWishes < m_WishGifts.Count)
            {
                info.m_WishItemList = next.m_GiftList;
                info.m_WishMoney = next.m_Money;
            }
            info.m_MysteriousGift = next != null && log.m_nWishes >= m_WishGifts.Count;
            return info;
        }

        FestivalBlessInfo BlessInfo(Role role)
        {
            FestivalLog log = role.Get<FestivalLog>();
            FestivalBlessInfo info = new FestivalBlessInfo { m_ActivityOpen = Open, m_BeBlessed = log.m_Blessings.Count };
            foreach (FestivalBlessGiftItem reward in m_BlessRewards)
            {
                info.m_BlessGiftItemList.Add(new FestivalBlessGiftItem { m_Index = reward.m_Index, m_BeBlessed = reward.m_BeBlessed, m_AlreadyGet = log.m_BlessRewardsTaken.Contains(reward.m_Index), m_GiftList = reward.m_GiftList, m_Money = reward.m_Money });
            }
            info.m_BlessItemList = log.m_Blessings;
            info.m_BlessWordList = m_Words;
            return info;
        }

        void OnFreeGift(Session session, GameMsg_C2S_GetFestivalGift msg)
        {
            FestivalLog log = session.Role.Get<FestivalLog>();
            FestivalBlessGiftItem gift = m_FreeGifts.Find(g => g.m_Index == msg.m_Index);
            byte nError = !Open ? ErrClosed : gift == null ? ErrNoSuch : log.m_GiftsTaken.Contains(gift.m_Index) ? ErrTaken : (byte)0;
            if (nError != 0)
            {
                session.Send(new GameMsg_S2C_GetFestivalGiftFail { m_ErrorType = nError });
                return;
            }
            log.m_GiftsTaken.Add(gift.m_Index);
            ActivitiesArea.Give(session, gift.m_GiftList, gift.m_Money, 0);
            session.Send(new GameMsg_S2C_GetFestivalGiftSuc { m_Index = gift.m_Index, m_GiftList = gift.m_GiftList, m_GiftMoney = gift.m_Money });
        }

        void OnWish(Session session, GameMsg_C2S_FestivalWish msg)
        {
            Role role = session.Role;
            FestivalLog log = role.Get<FestivalLog>();
            FestivalBlessGiftItem gift = NextWish(log);
            byte nError = !Open ? ErrClosed : gift == null ? ErrNoWishes : ActivitiesArea.Held(role, ActivitiesArea.WishStar) == 0 ? ErrNoWishCard : (byte)0;
            if (nError != 0)
            {
                session.Send(new GameMsg_S2C_FestivalWishFail { m_ErrorType = nError });
                return;
            }
            ActivitiesArea.Take(session, ActivitiesArea.WishStar, 1);
            log.m_nWishes++;
            ActivitiesArea.Give(session, gift.m_GiftList, gift.m_Money, 0);
            FestivalWishInfo next = WishInfo(role);
            session.Send(new GameMsg_S2C_FestivalWishSuc
            {
                m_GiftList = gift.m_GiftList,
                m_GiftMoney = gift.m_Money,
                m_NextGiftList = next.m_WishItemList,
                m_NextGiftMoney = next.m_WishMoney,
                m_NextMysterious = next.m_MysteriousGift,
                m_NextCount = (ushort)next.m_WishCount,
                m_NextCard = (ushort)next.m_WishCard,
            });
        }

        void OnBless(Session session, GameMsg_C2S_BlessFriend msg)
        {
            Role role = session.Role;
            FestivalLog log = role.Get<FestivalLog>();
            Role friend = m_Server.World.FindRole(msg.m_FriendId);
            DateTime day;
            byte nError = !Open ? ErrClosed
                : friend == null || !role.Get<FriendBook>().m_Friends.ContainsKey(msg.m_FriendId) ? ErrNotFriend
                : log.m_Blessed.TryGetValue(msg.m_FriendId, out day) && day == DateTime.UtcNow.Date ? ErrBlessedToday
                : ActivitiesArea.Held(role, BlessCard) == 0 ? ErrNoBlessCard
                : !m_Words.Exists(w => w.m_WordIndex == msg.m_BlessWord) ? ErrNoSuch : (byte)0;
            if (nError != 0)
            {
                session.Send(new GameMsg_S2C_BlessFriendFail { m_ErrorType = nError });
                return;
            }
            ActivitiesArea.Take(session, BlessCard, 1);
            log.m_Blessed[msg.m_FriendId] = DateTime.UtcNow.Date;
            friend.Get<FestivalLog>().m_Blessings.Add(new FestivalBlessItem { m_RoleName = role.m_strRoleName, m_BlessWord = msg.m_BlessWord });
            ActivitiesArea.Give(session, new List<RewardItemElem>(), BlessThanks, 0);
            session.Send(new GameMsg_S2C_BlessFriendSuc { m_RewardMoney = BlessThanks });
            Session other = m_Server.SessionOf(friend.m_nRoleID);
            if (other != null)
            {
                other.Send(new GameMsg_S2C_GetBlessFromFriend { m_FriendName = role.m_strRoleName, m_BlessType = msg.m_BlessWord });
                other.Send(new GameMsg_S2C_GetFestivalBlessInfoSuc { m_Bless = BlessInfo(friend) });
            }
        }

        void OnBlessReward(Session session, GameMsg_C2S_GetFestivalBlessReward msg)
        {
            FestivalLog log = session.Role.Get<FestivalLog>();
            FestivalBlessGiftItem reward = m_BlessRewards.Find(r => r.m_Index == msg.m_Index);
            byte nError = !Open ? ErrClosed : reward == null ? ErrNoSuch : log.m_BlessRewardsTaken.Contains(reward.m_Index) ? ErrRewardTaken : log.m_Blessings.Count < reward.m_BeBlessed ? ErrNotReached : (byte)0;
            if (nError != 0)
            {
                session.Send(new GameMsg_S2C_GetFestivalBlessRewardFail { m_ErrorType = nError });
                return;
            }
            log.m_BlessRewardsTaken.Add(reward.m_Index);
            ActivitiesArea.Give(session, reward.m_GiftList, reward.m_Money, 0);
            session.Send(new GameMsg_S2C_GetFestivalBlessRewardSuc { m_Index = reward.m_Index });
        }
    }
}

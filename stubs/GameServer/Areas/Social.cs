// Stand-in for the game server, social and other requests: shares (a role's first share of each kind earns bound
// M-coins, and it is told which first shares it has left), the info center's news and friends' notice (the
// invitation codes', below; listed at login, their texts sent on request), compensations (none are held in this
// world), the platform's own VIP and event (outside services: no role here is such a VIP), the welcome gift of the
// activity center's proprietary activity (once a role), and invitation codes (each role's code is made from
// its id; a new role binds another's code once, and the inviter takes a reward for each count of roles it
// brought in).
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.MsgBox;
using PrideLor.Client.Network.Share;
using PrideLor.Client.Network.VIP;

namespace GameServer.Areas
{
    /// <summary>
    /// Register must run first: it stores the server, fills the three news entries that
    /// WriteInfoKeys later writes, and hooks every handler, each of which reads or changes the
    /// per-role Social record that role.Get&lt;Social&gt;() returns. Share, used by both share
    /// requests, adds the kind to m_Shared, and only a kind not already there raises m_nPtBind by
    /// ShareReward and sends the refreshed total. A code is the prefix followed by the decimal role
    /// id, so binding trims it, matches the prefix ignoring case, parses the rest and looks the
    /// role up in the world; the binder then records its inviter, and the inviter appends the
    /// binder to m_Invited. Each tier's flag reads as taken if its level is in m_TakenTiers, else
    /// claimable once m_Invited.Count reaches its count (three bound roles for level 2, for
    /// example), else not reached; claiming adds the tier's money and, if set, its item.
    /// </summary>
    public sealed class SocialArea : IArea
    {
        // Bound M-coins a first share earns (the world's settings tell the client the same).
        public const int ShareReward = 10;

        const string CodePrefix = "INV";

        sealed class Social
        {
            public readonly HashSet<byte> m_Shared = new HashSet<byte>();
            public uint m_nInviter;
            public readonly List<uint> m_Invited = new List<uint>();
            public readonly HashSet<byte> m_TakenTiers = new HashSet<byte>();
            public bool m_bWelcomeTaken;
        }

        // The inviter's rewards by the count of roles it brought in.
        sealed class Tier
        {
            public byte m_Level;
            public int m_Count;
            public int m_Money;
            public uint m_Item;
        }

        static readonly Tier[] s_Tiers =
        {
            new Tier { m_Level = 1, m_Count = 1, m_Money = 500 },
            new Tier { m_Level = 2, m_Count = 3, m_Money = 1000, m_Item = 31003 },
            new Tier { m_Level = 3, m_Count = 5, m_Money = 2000, m_Item = 32002 },
        };

        Server m_Server;
        readonly List<InfoCenterTranFull> m_News = new List<InfoCenterTranFull>();

        public void Register(Server server)
        {
            m_Server = server;
            uint nNow = WorldArea.Seconds(DateTime.UtcNow);
            m_News.Add(new InfoCenterTranFull { m_nID = 1, m_nType = (byte)MsgInfoType.News, m_nTime = nNow, m_strTitle = "The special mall is open", m_strContent = "Group buying, limited editions and an auction are on for a week.", m_strUrl = "http://example.org/mall" });
            m_News.Add(new InfoCenterTranFull { m_nID = 2, m_nType = (byte)MsgInfoType.News, m_nTime = nNow, m_strTitle = "Puzzles", m_strContent = "Fill a puzzle piece by piece with Wish Stars to win its reward." });
            m_News.Add(new InfoCenterTranFull { m_nID = 3, m_nType = (byte)MsgInfoType.Sns, m_nTime = nNow, m_strContent = "Bring your friends in: each friend who binds your invitation code earns you a reward.", m_strUrl = "http://example.org/invite" });

            server.RoleEntered += session =>
            {
                Social social = session.Role.Get<Social>();
                for (byte nFlag = 0; nFlag < (byte)ShareUIFlag.Max; nFlag++)
                {
                    session.Send(new GameMsg_S2C_CanSocialShareFirst { m_nUIFlag = nFlag, m_bCanDoFirstShare = !social.m_Shared.Contains(nFlag) });
                }
            };
            server.On<GameMsg_C2S_SocialShare>((session, msg) =>
            {
                bool bFirst = Share(session, (byte)ShareUIFlag.None);
                session.Send(new GameMsg_S2C_SocialShare { m_strTip = bFirst ? "Thanks for sharing! " + ShareReward + " bound M-coins are yours." : "Thanks for sharing!" });
            });
            server.On<GameMsg_C2S_ActivitySocialShare>((session, msg) =>
            {
                if ((msg.m_nUIFlag == (byte)ShareUIFlag.Mall || msg.m_nUIFlag == (byte)ShareUIFlag.Studio) && Share(session, msg.m_nUIFlag))
                {
                    GameMsg_S2C_ActivitySocialShare res = new GameMsg_S2C_ActivitySocialShare { m_nUIFlag = msg.m_nUIFlag };
                    res.m_ListStudioReward.Add(new RewardItemAndMoney { m_nBindMoney = ShareReward });
                    session.Send(res);
                }
            });
            server.On<GameMsg_C2S_InfoCenterGetIDRes>((session, msg) =>
            {
                GameMsg_S2C_InfoCenterGetIDRes res = new GameMsg_S2C_InfoCenterGetIDRes();
                foreach (uint nID in msg.m_listIDs)
                {
                    InfoCenterTranFull info = m_News.Find(n => n.m_nID == nID);
                    if (info == null)
                    {
                        res.m_nError = (int)EInfoCenterErr.EInfoCenter_MissID;
                    }
                    else
                    {
                        res.m_listInfos.Add(info);
                    }
                }
                session.Send(res);
            });
            server.On<GameMsg_C2S_GetRecompenstate>((session, msg) => session.Send(new GameMsg_S2C_GetRecompenstateFail { m_strError = "Recompenstate_None" }));
            server.On<GameMsg_C2S_GetProprietaryReward>(OnWelcomeGift);
            server.On<GameMsg_C2S_GetUCVIPStatue>((session, msg) => session.Send(new GameMsg_S2C_UCVIPStateFail { errorStr = "UCVIP_NotVIP" }));
            server.On<GameMsg_C2S_GetUCVIPReward>((session, msg) => session.Send(new GameMsg_S2C_GetUCVIPRewardFail { errorStr = "UCVIP_NotVIP" }));
            server.On<GameMsg_C2S_GetUCVIPRewardDetail>((session, msg) => session.Send(new GameMsg_S2C_GetUCVIPRewardDetailFail { errorStr = "UCVIP_NotVIP" }));
            server.On<GameMsg_C2S_BindInvitationCode>(OnBindCode);
            server.On<GameMsg_C2S_GetInvitationInviterInfo>((session, msg) => session.Send(InviterInfo(session.Role)));
            server.On<GameMsg_C2S_GetInvitationInviterReward>(OnInviterReward);
        }

        /// <summary>
        /// The news keys of the login's "Notification" packet (count, then each key).
        /// </summary>
        public void WriteInfoKeys(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)m_News.Count);
            foreach (InfoCenterTranFull info in m_News)
            {
                info.doEncode(DataOut);
            }
        }

        /// <summary>
        /// A share of that kind: the first one earns the reward, and the role hears it has no first share left there.
        /// </summary>
        bool Share(Session session, byte nFlag)
        {
            Role role = session.Role;
            if (role == null || !role.Get<Social>().m_Shared.Add(nFlag))
            {
                return false;
            }
            role.m_nPtBind += ShareReward;
            session.Send(new GameMsg_S2C_RefreshPtBind { nPtBind = role.m_nPtBind });
            session.Send(new GameMsg_S2C_CanSocialShareFirst { m_nUIFlag = nFlag, m_bCanDoFirstShare = false });
            return true;
        }

        /// <summary>
        /// Whether the role's first share of that kind (and its reward) is still to come.
        /// </summary>
        public bool CanShareFirst(Role role, byte nFlag)
        {
            return !role.Get<Social>().m_Shared.Contains(nFlag);
        }

        // The proprietary activity's welcome gift: 500 gold and a rename card, once; an empty error is success.
        void OnWelcomeGift(Session session, GameMsg_C2S_GetProprietaryReward msg)
        {
            Social social = session.Role.Get<Social>();
            if (social.m_bWelcomeTaken)
            {
                session.Send(new GameMsg_S2C_GetProprietaryRewardResult { strError = "Proprietary_Taken" });
                return;
            }
            social.m_bWelcomeTaken = true;
            ActivitiesArea.Give(session, new List<RewardItemElem> { new RewardItemElem { m_nItemID = 31003, m_nCount = 1 } }, 500, 0);
            session.Send(new GameMsg_S2C_GetProprietaryRewardResult());
        }

        static string CodeOf(Role role)
        {
            return CodePrefix + role.m_nRoleID;
        }

        void OnBindCode(Session session, GameMsg_C2S_BindInvitationCode msg)
        {
            Role role = session.Role;
            string strCode = msg.m_strInvitationCode.Trim();
            uint nInviterID;
            Role inviter = null;
            if (strCode.StartsWith(CodePrefix, StringComparison.OrdinalIgnoreCase) && uint.TryParse(strCode.Substring(CodePrefix.Length), out nInviterID))
            {
                inviter = m_Server.World.FindRole(nInviterID);
            }
            string strError = null;
            if (role == null || inviter == null)
            {
                strError = "BindInvitation_NoSuchCode";
            }
            else if (inviter == role)
            {
                strError = "BindInvitation_OwnCode";
            }
            else if (role.Get<Social>().m_nInviter != 0)
            {
                strError = "BindInvitation_AlreadyBound";
            }
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_BindInvitationCodeFail { m_strError = strError });
                return;
            }
            role.Get<Social>().m_nInviter = inviter.m_nRoleID;
            inviter.Get<Social>().m_Invited.Add(role.m_nRoleID);
            session.Send(new GameMsg_S2C_BindInvitationCodeSuc());
        }

        GameMsg_S2C_GetInvitationInviterInfoSuc InviterInfo(Role role)
        {
            Social social = role.Get<Social>();
            GameMsg_S2C_GetInvitationInviterInfoSuc res = new GameMsg_S2C_GetInvitationInviterInfoSuc { m_strInvitationCode = CodeOf(role), m_nCumulation = social.m_Invited.Count, m_strInviteRule = "Give your code to a friend; when the friend binds it, you take the rewards for each count of friends." };
            foreach (Tier tier in s_Tiers)
            {
                BindInvCodeRewardInfo info = new BindInvCodeRewardInfo { m_nLevel = tier.m_Level, m_nCumulation = tier.m_Count, m_nMoney = tier.m_Money };
                info.m_nReceivedFlag = (byte)(social.m_TakenTiers.Contains(tier.m_Level) ? RecruitRewardFlag.HaveReward : social.m_Invited.Count >= tier.m_Count ? RecruitRewardFlag.UnRecivied : RecruitRewardFlag.UnReward);
                if (tier.m_Item != 0)
                {
                    info.m_listItem.Add(new RewardItemElem { m_nItemID = tier.m_Item, m_nCount = 1, m_nMatune = -1 });
                }
                res.m_AccumulateRewardList.Add(info);
            }
            return res;
        }

        void OnInviterReward(Session session, GameMsg_C2S_GetInvitationInviterReward msg)
        {
            Role role = session.Role;
            Social social = role.Get<Social>();
            Tier tier = msg.m_nType == (byte)RecruitRewardType.Acclumulate ? Array.Find(s_Tiers, t => t.m_Level == msg.m_nLevel) : null;
            string strError = null;
            if (tier == null || social.m_Invited.Count < tier.m_Count)
            {
                strError = "Recruit_Reward_NotReached";
            }
            else if (social.m_TakenTiers.Contains(tier.m_Level))
            {
                strError = "Recruit_Reward_Taken";
            }
            if (strError != null)
            {
                session.Send(new GameMsg_S2C_GetInvitationInviterRewardFail { m_strError = strError });
                return;
            }
            social.m_TakenTiers.Add(tier.m_Level);
            role.m_nMoney += (uint)tier.m_Money;
            session.Send(new GameMsg_S2C_RefreshMoney { nMoney = role.m_nMoney });
            if (tier.m_Item != 0)
            {
                CItemBase item = m_Server.World.GiveItem(role, tier.m_Item, 1, -1);
                ItemsArea.SendSlot(session, (Item_Column)item.m_nColumn, item.m_nIndex, item, 0);
            }
            session.Send(new GameMsg_S2C_GetInvitationInviterRewardSuc { m_nType = msg.m_nType, m_nLevel = tier.m_Level, m_Cmulation = social.m_Invited.Count });
        }
    }
}

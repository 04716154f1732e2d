// Stand-in for the game server, mail area: a role's mailbox (the game's own MailInfo records). Sending mail puts
// it in the receiver's box (a receiver in the world hears of it at once, and every login tells the unread count);
// reading marks it read; taking its items puts them (and its money) in the bag, once; deleting removes it.
using System;
using System.Collections.Generic;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Mail;

namespace GameServer.Areas
{
    public sealed class MailBox
    {
        public readonly List<MailInfo> m_Mails = new List<MailInfo>();

        public MailInfo Find(long nMailID)
        {
            return m_Mails.Find(mail => mail.m_nMailID == nMailID);
        }
    }

    public sealed class MailArea : IArea
    {
        const int PageSize = 8;
        const byte ResultOk = 0;
        const byte ResultNoReceiver = 1;
        const byte ResultEmpty = 2;
        const byte ResultNoMail = 1;
        const byte ResultTaken = 2;
        const byte ItemSent = 2;
        // A mail is kept for thirty days.
        const uint KeepSeconds = 30 * 24 * 3600;

        Server m_Server;
        long m_nNextMailID = 1;

        public void Register(Server server)
        {
            m_Server = server;
            server.On<GameMsg_C2S_GetMailBox>(OnGetMailBox);
            server.On<GameMsg_C2S_GetMailInfo>(OnGetMailInfo);
            server.On<GameMsg_C2S_SendMail>(OnSendMail);
            server.On<GameMsg_C2S_DeleteMail>(OnDeleteMail);
            server.On<GameMsg_C2S_GetMailItem>(OnGetMailItem);
            server.RoleEntered += session => session.Send(new GameMsg_S2C_UnReadMail { m_nMailCount = Unread(session.Role) });
        }

        static ushort Unread(Role role)
        {
            return (ushort)role.Get<MailBox>().m_Mails.FindAll(mail => mail.m_bRead == 0).Count;
        }

        /// <summary>
        /// Puts a mail in the role's box (what other areas send too: rewards, gifts); a role in the world hears of it.
        /// </summary>
        public MailInfo Deliver(Role to, Role from, string strTitle, string strContent, uint nMoney, IEnumerable<MailItem> items)
        {
            MailInfo mail = new MailInfo();
            mail.m_nMailID = m_nNextMailID++;
            mail.m_nSenderID = from != null ? from.m_nRoleID : 0;
            mail.m_strSenderName = from != null ? from.m_strRoleName : string.Empty;
            mail.m_strTitle = strTitle;
            mail.m_strContent = strContent;
            mail.m_nSendTime = WorldArea.Seconds(DateTime.UtcNow);
            mail.m_nExpTime = mail.m_nSendTime + KeepSeconds;
            mail.m_nMoney = nMoney;
            if (items != null)
            {
                foreach (MailItem item in items)
                {
                    mail.m_mapItems[item.m_nType] = item;
                }
            }
            mail.m_nHasItem = (byte)(mail.m_mapItems.Count > 0 ? 1 : 0);
            to.Get<MailBox>().m_Mails.Insert(0, mail);
            Session session = m_Server.SessionOf(to.m_nRoleID);
            if (session != null)
            {
                session.Send(new GameMsg_S2C_ReceiveMail { nMailID = mail.m_nMailID });
            }
            return mail;
        }

        void OnGetMailBox(Session session, GameMsg_C2S_GetMailBox msg)
        {
            if (session.Role == null)
            {
                return;
            }
            List<MailInfo> mails = session.Role.Get<MailBox>().m_Mails;
            GameMsg_S2C_GetMailBox box = new GameMsg_S2C_GetMailBox();
            for (int i = msg.nPage * PageSize; i < mails.Count && i < (msg.nPage + 1) * PageSize; i++)
            {
                box.aMailMap[mails[i].m_nMailID] = mails[i];
                if (box.aFirstMail == null)
                {
                    box.aFirstMail = mails[i];
                }
            }
            session.Send(box);
        }

        void OnGetMailInfo(Session session, GameMsg_C2S_GetMailInfo msg)
        {
            MailInfo mail = session.Role != null ? session.Role.Get<MailBox>().Find(msg.nMailID) : null;
            GameMsg_S2C_GetMailInfo info = new GameMsg_S2C_GetMailInfo();
            if (mail == null)
            {
                info.nResult = ResultNoMail;
            }
            else
            {
                mail.m_bRead = 1;
                info.aMailInfo = mail;
            }
            session.Send(info);
        }

        void OnSendMail(Session session, GameMsg_C2S_SendMail msg)
        {
            Role role = session.Role;
            if (role == null)
            {
                return;
            }
            Role to = msg.nReceiverID != 0 ? m_Server.World.FindRole(msg.nReceiverID) : m_Server.World.FindRole(msg.strReceiverName);
            byte nResult = ResultOk;
            if (to == null || to.Get<FriendBook>().m_Black.Contains(role.m_nRoleID))
            {
                nResult = ResultNoReceiver;
            }
            else if (msg.strTitle.Length == 0 && msg.strContent.Length == 0)
            {
                nResult = ResultEmpty;
            }
            else
            {
                Deliver(to, role, msg.strTitle, msg.strContent, 0, null);
            }
            session.Send(new GameMsg_S2C_SendMail { nResult = nResult });
        }

        void OnDeleteMail(Session session, GameMsg_C2S_DeleteMail msg)
        {
            if (session.Role == null)
            {
                return;
            }
            MailBox box = session.Role.Get<MailBox>();
            byte nResult = ResultOk;
            foreach (long nMailID in msg.aListMailID)
            {
                if (box.m_Mails.RemoveAll(mail => mail.m_nMailID == nMailID) == 0)
                {
                    nResult = ResultNoMail;
                }
            }
            session.Send(new GameMsg_S2C_DeleteMail { nResult = nResult });
        }

        void OnGetMailItem(Session session, GameMsg_C2S_GetMailItem msg)
        {
            Role role = session.Role;
            MailInfo mail = role != null ? role.Get<MailBox>().Find(msg.nMailID) : null;
            if (mail == null)
            {
                session.Send(new GameMsg_S2C_GetMailItem { nResult = ResultNoMail, strErr = "Mail_NoMail" });
                return;
            }
            bool bLeft = mail.m_nMoney > 0;
            foreach (object value in mail.m_mapItems.Values)
            {
                bLeft |= ((MailItem)value).m_nState != ItemSent;
            }
            if (!bLeft)
            {
                session.Send(new GameMsg_S2C_GetMailItem { nResult = ResultTaken, strErr = "Mail_ItemTaken" });
                return;
            }
            foreach (object value in mail.m_mapItems.Values)
            {
                MailItem item = (MailItem)value;
                if (item.m_nState == ItemSent)
                {
                    continue;
                }
                CItemBase held = m_Server.World.GiveItem(role, item.m_nType, item.m_nCount, item.m_nValiodTime);
                if (held != null)
                {
                    ItemsArea.SendSlot(session, (PrideLor.Client.Common.Item_Column)held.m_nColumn, held.m_nIndex, held, 0);
                }
                item.m_nState = ItemSent;
            }
            if (mail.m_nMoney > 0)
            {
                role.m_nMoney += mail.m_nMoney;
                mail.m_nMoney = 0;
                session.Send(new GameMsg_S2C_RefreshMoney { nMoney = role.m_nMoney });
            }
            session.Send(new GameMsg_S2C_GetMailItem { nResult = ResultOk, strErr = string.Empty });
        }
    }
}

using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Mail;

namespace PrideLor.Client.Logic.Mail
{
    /// <summary>
    /// Routes the server's mail notices into MailData: the unread count it sends, and one more for
    /// each mail that arrives.
    /// </summary>
    public class MailLogic : BaseLogic
    {
        public MailLogic(NetMsgObserver netObserver) : base(netObserver)
        {
        }

        public override void RegistNetMessage()
        {
            base.RegistNetMessage();
            NetObserver.AddNetMsgProcessor((int)NetMsgType.EUnReadMail, OnUnReadMail);
            NetObserver.AddNetMsgProcessor((int)NetMsgType.EReceiveMailFromServer, OnReceiveMail);
        }

        public static MailLogic CreateLogic(NetMsgObserver netObserver)
        {
            return new MailLogic(netObserver);
        }

        private void OnUnReadMail(GameMsgBase msg)
        {
            GameMsg_S2C_UnReadMail unRead = (GameMsg_S2C_UnReadMail)msg;
            MailData.UpdateNewMailCount(unRead.m_nMailCount);
        }

        private void OnReceiveMail(GameMsgBase msg)
        {
            MailData.UpdateNewMailCount(MailData.NewMailCount + 1);
        }
    }
}

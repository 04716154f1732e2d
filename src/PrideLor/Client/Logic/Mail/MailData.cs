using PrideLor.Client.Common.Messenger;

namespace PrideLor.Client.Logic.Mail
{
    /// <summary>
    /// The count of mails not yet read; every change is told through "UpdateNewMailCount".
    /// </summary>
    public class MailData
    {
        private static int s_nNewMailCount = 0;

        public static int NewMailCount
        {
            get { return s_nNewMailCount; }
        }

        public static void UpdateNewMailCount(int count)
        {
            s_nNewMailCount = count;
            Messenger.Broadcast("UpdateNewMailCount", MessengerMode.DONT_REQUIRE_LISTENER);
        }

        public static bool HasUnReadMail()
        {
            return s_nNewMailCount > 0;
        }
    }
}

/*
 * Feeds update-announcement messages into AnnouncementData. After RegistNetMessage, each such
 * message is cast to its concrete type and passed to SerializeAnnounce, which replaces the cached
 * version and lists.
 */
using PrideLor.Client.Network;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Activity;

namespace PrideLor.Client.Logic.Announcement
{
	public class AnnouncementLogic :BaseLogic
	{
        public AnnouncementLogic(NetMsgObserver netObserver):base(netObserver)
        {
            
        }

		public override void RegistNetMessage ()
		{
			base.RegistNetMessage ();
			NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_UpdateAnnouncement, OnGetNewAnnounce);
		}

		public static AnnouncementLogic CreateLogic(NetMsgObserver netObserver)
		{
			return new AnnouncementLogic(netObserver);
		}

		void OnGetNewAnnounce(GameMsgBase pMsgBase)
		{
			// A message of another type under this id makes the cast throw.
			GameMsg_S2C_UpdateAnnouncement msg = (GameMsg_S2C_UpdateAnnouncement)pMsgBase;

			AnnouncementData.SerializeAnnounce(msg);
		}
	}
}

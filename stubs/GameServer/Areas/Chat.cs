// Stand-in for the game server, chat area: a line said in a channel reaches those the channel names: a whisper
// its one receiver (and comes back to the sender as GameMsg_S2C_Chat_Private2Self), the current channel those in
// the same place, the global and world channels everyone in the world (a speaker item is used up, as the game's
// chat window asks for one: the small speaker for the global channel, for the world channel the item of the horn
// style chosen, from EffectInfo.bytes' horn table, or the big speaker for the classic horn), the dance group
// channel the group's members. A role coming in is told the horn repeat's spaces (no table holds them): a line every
// AutoSendSpace seconds, a run done after AutoDoneSpace; each repeated line is a world line that takes a big speaker
// (whose holding the game checks before each, whatever horn style it names), answered (GameMsg_S2C_AutoSpeechResponse)
// by whether it had one, and said only if it had.
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.ClothEffect;
using PrideLor.Client.Data.GeneEffect;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network.Chat;

namespace GameServer.Areas
{
    public sealed class ChatArea : IArea
    {
        // ChatChannel.
        const byte Private = 1;
        const byte Current = 2;
        const byte Global = 3;
        const byte World = 4;
        const byte DanceGroup = 5;

        const uint SmallSpeaker = 32001;
        const uint BigSpeaker = 32002;
        const float AutoSendSpace = 2;
        const float AutoDoneSpace = 3600;

        Server m_Server;
        readonly StaticDataTable<ChatHornInfo> m_Horns = new StaticDataTable<ChatHornInfo>();

        public void Register(Server server)
        {
            m_Server = server;
            XQFileStream file = new XQFileStream();
            // The horn styles follow the badges, the dance group effects, the ring effects and the cloth effects.
            if (file.Open(server.World.StaticDir + "EffectInfo.bytes"))
            {
                new StaticDataTable<CTuanhuiBadgeInfo>().Load(file, "GameServer badges");
                new StaticDataTable<CTuanhuiEffectInfo>().Load(file, "GameServer group effects");
                new StaticDataTable<CWeddingRingEffectInfo>().Load(file, "GameServer rings");
                new ClothEffectStaticDataMgr().Load(file);
                m_Horns.Load(file, "GameServer horns");
                file.Close();
            }
            server.On<GameMsg_C2S_Chat>(OnChat);
            server.RoleEntered += session => session.Send(new GameMsg_S2C_SyncAutoChatInfo { m_nAutoSpeechSendSpace = AutoSendSpace, m_nAutoSpeechDoneSpace = AutoDoneSpace });
        }

        const int ChatMate = 1;

        void OnChat(Session session, GameMsg_C2S_Chat msg)
        {
            Role role = session.Role;
            if (role == null || msg.m_strText.Length == 0)
            {
                return;
            }
            GameMsg_S2C_Chat chat = new GameMsg_S2C_Chat();
            chat.m_nSenderRoleID = role.m_nRoleID;
            chat.m_strSenderName = role.m_strRoleName;
            chat.m_nChannel = msg.m_nChannel;
            chat.m_nColor = msg.m_nColor;
            chat.m_strText = msg.m_strText;
            chat.m_nClickSex = (byte)role.m_Sex;
            chat.m_bIsVIP = role.m_nVIPLevel > 0;
            chat.m_nVIPLevel = (ushort)role.m_nVIPLevel;
            chat.m_bIsVoice = msg.m_bIsVoice;
            chat.m_nHornType = msg.m_nHornType;
            List<Session> to = new List<Session>();
            switch (msg.m_nChannel)
            {
                case Private:
                    {
                        Session receiver = m_Server.SessionOf(msg.m_nReceiverRoleID);
                        Role other = m_Server.World.FindRole(msg.m_nReceiverRoleID);
                        if (receiver == null || other.Get<FriendBook>().m_Black.Contains(role.m_nRoleID))
                        {
                            return;
                        }
                        to.Add(receiver);
                        role.Get<FriendBook>().Met(ChatMate, other.m_nRoleID);
                        other.Get<FriendBook>().Met(ChatMate, role.m_nRoleID);
                        GameMsg_S2C_Chat_Private2Self self = new GameMsg_S2C_Chat_Private2Self();
                        self.m_nRoleID = other.m_nRoleID;
                        self.m_strName = other.m_strRoleName;
                        self.m_nColor = msg.m_nColor;
                        self.m_strTxt = msg.m_strText;
                        self.m_nClickSex = (byte)other.m_Sex;
                        self.m_bIsVoice = msg.m_bIsVoice;
                        self.m_nHornType = msg.m_nHornType;
                        self.m_bIsVip = other.m_nVIPLevel > 0;
                        self.m_nVipLev = (ushort)other.m_nVIPLevel;
                        session.Send(self);
                        break;
                    }
                case Current:
                    {
                        object place = m_Server.PlaceOf(session);
                        foreach (Session other in m_Server.InWorld())
                        {
                            if (m_Server.PlaceOf(other) == place)
                            {
                                to.Add(other);
                            }
                        }
                        break;
                    }
                case Global:
                    UseSpeaker(session, SmallSpeaker);
                    to.AddRange(m_Server.InWorld());
                    break;
                case World:
                    {
                        ChatHornInfo horn = m_Horns.Get(msg.m_nHornType);
                        bool bUsed = UseSpeaker(session, horn != null && !msg.m_bIsAutoSpeech ? horn.m_HornItemID : BigSpeaker);
                        if (msg.m_bIsAutoSpeech)
                        {
                            session.Send(new GameMsg_S2C_AutoSpeechResponse { m_bSendSuc = bUsed });
                            if (!bUsed) return;
                        }
                        to.AddRange(m_Server.InWorld());
                        break;
                    }
                case DanceGroup:
                    {
                        uint nGroupID = role.Get<GroupMembership>().m_nGroupID;
                        if (nGroupID == 0)
                        {
                            return;
                        }
                        foreach (Session other in m_Server.InWorld())
                        {
                            if (other.Role.Get<GroupMembership>().m_nGroupID == nGroupID)
                            {
                                to.Add(other);
                            }
                        }
                        break;
                    }
                default:
                    return;
            }
            foreach (Session other in to)
            {
                if (other == session || !other.Role.Get<FriendBook>().m_Black.Contains(role.m_nRoleID))
                {
                    other.Send(chat);
                }
            }
        }

        bool UseSpeaker(Session session, uint nType)
        {
            foreach (KeyValuePair<PrideLor.Client.Common.Item_Column, SortedDictionary<ushort, PrideLor.Client.Network.Item.CItemBase>> column in session.Role.m_Items)
            {
                foreach (KeyValuePair<ushort, PrideLor.Client.Network.Item.CItemBase> slot in column.Value)
                {
                    if (slot.Value.m_ItemInfo.m_nType == nType)
                    {
                        slot.Value.m_nCount--;
                        if (slot.Value.m_nCount == 0)
                        {
                            column.Value.Remove(slot.Key);
                            ItemsArea.SendSlot(session, column.Key, slot.Key, null, nType);
                        }
                        else
                        {
                            ItemsArea.SendSlot(session, column.Key, slot.Key, slot.Value, 0);
                        }
                        return true;
                    }
                }
            }
            return false;
        }
    }
}

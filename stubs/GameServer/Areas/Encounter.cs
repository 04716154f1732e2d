// Stand-in for the game server, encounter area: a boy and a girl asking for an encounter are matched (one alone
// waits a while, then hears that nobody came) and put on a photo stage together; each photo one takes is answered
// to the one who took it, and once both took it, each one is answered for it again; at the end each gets gold and a
// Studio Card for every photo both took, and a Love Letter once they took one together; then the pair may go on talking in an amusement room, or leave.
using System;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Encounter;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Network.Room;

namespace GameServer.Areas
{
    public sealed class EncounterStage
    {
        public uint m_nID;
        public string m_strName = string.Empty;
        public readonly List<Session> m_Pair = new List<Session>();
        // The photo indexes each one took.
        public readonly Dictionary<Session, HashSet<int>> m_Photos = new Dictionary<Session, HashSet<int>>();
        public readonly HashSet<Session> m_Ended = new HashSet<Session>();
        // Those who asked to go on talking.
        public readonly List<Session> m_Going = new List<Session>();

        public Session Other(Session session)
        {
            return m_Pair.Find(s => s != session);
        }
    }

    public sealed class EncounterArea : IArea
    {
        public static double WaitSeconds = 60;
        // Gold and a Studio Card for each photo both took, a Love Letter for any.
        const int PhotoGold = 100;
        const uint StudioCard = 31020;
        const uint LoveLetter = 31017;
        // The amusement scene where the pair goes on.
        const byte ChatScene = 1;

        Server m_Server;
        uint m_nNextID = 1;
        readonly List<Session> m_Waiting = new List<Session>();
        readonly Dictionary<Session, EncounterStage> m_StageOf = new Dictionary<Session, EncounterStage>();

        public void Register(Server server)
        {
            m_Server = server;
            server.On<GameMsg_C2S_RequestEncounterMatch>(OnRequestMatch);
            server.On<GameMsg_C2S_CancelEncounterMatch>((session, msg) => m_Waiting.Remove(session));
            server.On<GameMsg_C2S_SendEncounterTakePhoto>(OnTakePhoto);
            server.On<GameMsg_C2S_EndEncounter>(OnEnd);
            server.On<GameMsg_C2S_EnterEncounterRoom>(OnEnterRoom);
            server.On<GameMsg_C2S_LeaveEncounterRoom>((session, msg) => Leave(session));
            server.RoleLeft += session =>
            {
                m_Waiting.Remove(session);
                Leave(session);
            };
            server.Places.Add(session => StageOf(session));
        }

        public EncounterStage StageOf(Session session)
        {
            EncounterStage stage;
            m_StageOf.TryGetValue(session, out stage);
            return stage;
        }

        void OnRequestMatch(Session session, GameMsg_C2S_RequestEncounterMatch msg)
        {
            if (m_Server.PlaceOf(session) != null || m_Waiting.Contains(session))
            {
                session.Send(new GameMsg_S2C_RequestEncounterMatchFail { m_strError = "Encounter_InOtherPlace" });
                return;
            }
            Session other = m_Waiting.Find(s => s.Role.m_Sex != session.Role.m_Sex);
            if (other == null)
            {
                m_Waiting.Add(session);
                m_Server.After(WaitSeconds, () =>
                {
                    if (m_Waiting.Remove(session))
                    {
                        session.Send(new GameMsg_S2C_RequestEncounterMatchFail { m_strError = "Encounter_NoMatch" });
                    }
                });
                return;
            }
            m_Waiting.Remove(other);
            EncounterStage stage = new EncounterStage();
            stage.m_nID = m_nNextID++;
            stage.m_strName = other.Role.m_strRoleName + " & " + session.Role.m_strRoleName;
            stage.m_Pair.Add(other);
            stage.m_Pair.Add(session);
            foreach (Session one in stage.m_Pair)
            {
                stage.m_Photos[one] = new HashSet<int>();
                m_StageOf[one] = stage;
            }
            foreach (Session one in stage.m_Pair)
            {
                one.Send(new GameMsg_S2C_RequestEncounterMatchSuc { m_RoomInfo = WholeInfo(stage, one) });
            }
        }

        static RoomWholeInfo WholeInfo(EncounterStage stage, Session self)
        {
            RoomWholeInfo info = new RoomWholeInfo();
            info.m_nRoomID = stage.m_nID;
            info.m_strRoomName = stage.m_strName;
            info.m_nSelfRoomType = (byte)RoleRoomType.Dancer;
            info.m_nSelfRoomPos = (byte)stage.m_Pair.IndexOf(self);
            info.m_bIsHost = stage.m_Pair[0] == self;
            for (int i = 0; i < stage.m_Pair.Count; i++)
            {
                Role role = stage.m_Pair[i].Role;
                RoomPlayerInfo player = new RoomPlayerInfo();
                player.m_nRoleID = role.m_nRoleID;
                player.m_strRoleName = role.m_strRoleName;
                player.m_nRoleType = (byte)RoleRoomType.Dancer;
                player.m_nRolePos = (byte)i;
                player.m_bIsHost = i == 0;
                player.m_nSex = (byte)role.m_Sex;
                player.m_nSkin = role.m_nSkin;
                player.m_nLevel = role.m_nLevel;
                player.m_bIsVIP = role.m_nVIPLevel > 0;
                player.m_nVIPLevel = (ushort)role.m_nVIPLevel;
                player.m_ItemPacket = new NetReadBuffer(RoleArea.Packet(DataOut => RoleArea.WriteItems(DataOut, role)));
                player.m_GenePacket = new NetReadBuffer(RoleArea.Packet(DataOut => ItemsArea.WriteGenes(DataOut, role)));
                info.m_Dancers.Add(player);
            }
            return info;
        }

        void OnTakePhoto(Session session, GameMsg_C2S_SendEncounterTakePhoto msg)
        {
            EncounterStage stage = StageOf(session);
            if (stage == null || stage.m_Ended.Contains(session))
            {
                session.Send(new GameMsg_S2C_SendEncounterTakePhotoFail { m_strError = "Encounter_NotInStage" });
                return;
            }
            if (!stage.m_Photos[session].Add(msg.m_PhotoIndex))
            {
                return;
            }
            session.Send(new GameMsg_S2C_SendEncounterTakePhotoSuc { m_PhotoIndex = msg.m_PhotoIndex });
            // The other took it already: the photo is both's, which each one is told by a second answer for it.
            Session other = stage.Other(session);
            if (other != null && stage.m_Photos[other].Contains(msg.m_PhotoIndex))
            {
                session.Send(new GameMsg_S2C_SendEncounterTakePhotoSuc { m_PhotoIndex = msg.m_PhotoIndex });
                other.Send(new GameMsg_S2C_SendEncounterTakePhotoSuc { m_PhotoIndex = msg.m_PhotoIndex });
            }
        }

        /// <summary>
        /// The stage is over for the role: gold and a Studio Card for each photo both took, a Love Letter for any.
        /// </summary>
        void OnEnd(Session session, GameMsg_C2S_EndEncounter msg)
        {
            EncounterStage stage = StageOf(session);
            if (stage == null || !stage.m_Ended.Add(session))
            {
                return;
            }
            int nTogether = 0;
            Session other = stage.Other(session);
            foreach (int nIndex in stage.m_Photos[session])
            {
                nTogether += other != null && stage.m_Photos[other].Contains(nIndex) ? 1 : 0;
            }
            int nMoney = nTogether * PhotoGold;
            List<RewardItemElem> items = new List<RewardItemElem>();
            if (nTogether > 0)
            {
                items.Add(new RewardItemElem { m_nItemID = StudioCard, m_nCount = (ushort)nTogether });
                items.Add(new RewardItemElem { m_nItemID = LoveLetter, m_nCount = 1 });
            }
            ActivitiesArea.Give(session, items, nMoney, 0);
            session.Send(new GameMsg_S2C_GetEncounterReward { m_Money = nMoney, m_RewardList = items });
        }

        /// <summary>
        /// After its end, the pair goes on in an amusement room of the two, once both ask (or the other has gone).
        /// </summary>
        void OnEnterRoom(Session session, GameMsg_C2S_EnterEncounterRoom msg)
        {
            EncounterStage stage = StageOf(session);
            if (stage == null || !stage.m_Ended.Contains(session) || stage.m_Going.Contains(session))
            {
                return;
            }
            stage.m_Going.Add(session);
            GoOn(stage);
        }

        void GoOn(EncounterStage stage)
        {
            if (stage.m_Going.Count == 0 || stage.m_Going.Count < stage.m_Pair.Count)
            {
                return;
            }
            foreach (Session one in stage.m_Going)
            {
                m_StageOf.Remove(one);
            }
            stage.m_Pair.Clear();
            m_Server.Area<AmusementArea>().Open(ChatScene, stage.m_strName, stage.m_Going.ToArray());
        }

        void Leave(Session session)
        {
            EncounterStage stage = StageOf(session);
            if (stage == null)
            {
                return;
            }
            m_StageOf.Remove(session);
            stage.m_Pair.Remove(session);
            stage.m_Going.Remove(session);
            GoOn(stage);
        }
    }
}

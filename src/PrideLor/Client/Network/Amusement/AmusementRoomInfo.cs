/*
 * Full state of one amusement room: header fields, players, per-device invite types, actions under
 * way and running events. DoDecode reads these in a fixed order and builds the concrete action and
 * event params from the type byte in front of each entry. DoEncode writes the same layout back,
 * using each action's DoEncodeResult and each event's DoEncode, the forms that pair with their
 * DoDecode.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Amusement
{
    /// <summary>
    /// 娱乐房间详细信息
    /// </summary>
    public class AmusementRoomInfo
    {
        /// <summary>
        /// 娱乐房间ID
        /// </summary>
        public uint m_RoomID;

        /// <summary>
        /// 场景ID
        /// </summary>
        public byte m_SceneID;

        /// <summary>
        /// 称号
        /// </summary>
        public byte m_TitelID;

        /// <summary>
        /// 是不是有密码
        /// </summary>
        public bool m_HasPwd;

        /// <summary>
        /// 是不是房主
        /// </summary>
        public bool m_IsHost;

        /// <summary>
        /// 房间容量
        /// </summary>
        public byte m_RoomCapacity;

        /// <summary>
        /// 娱乐房间类型
        /// </summary>
        public byte m_RoomType;

        /// <summary>
        /// 娱乐房间名
        /// </summary>
        public string m_RoomName = String.Empty;

        /// <summary>
        /// 房间密码
        /// </summary>
        public string m_RoomPwd = String.Empty;

        /// <summary>
        /// 玩家列表
        /// </summary>
        public List<AmusementPlayer> m_PlayerList
            = new List<AmusementPlayer>();

        /// <summary>
        /// 历史动作记录
        /// </summary>
        public List<AmusementActionParam> m_ActionList
            = new List<AmusementActionParam>();

        /// <summary>
        /// 历史事件记录
        /// </summary>
        public List<AmusementEventParam> m_EventList
            = new List<AmusementEventParam>();

        /// <summary>
        /// 设备邀请类型
        /// key = AMUSEMENT_DEVICE_TYPE, value = DEVICE_INVITE_TYPE
        /// </summary>
        public Dictionary<byte, byte> m_DeviceInviteType
            = new Dictionary<byte, byte>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public AmusementRoomInfo()
        {
        }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn">输入包</param>
        public void DoDecode(NetReadBuffer DataIn)
        {
            // Header order is id, name, password, has-password flag, host flag, title, scene,
            // capacity and room type; four ushort-counted sections then follow: players, invite
            // types, actions and events.
            m_RoomID = DataIn.GetUInt();
            m_RoomName = DataIn.GetPerfixString();
            m_RoomPwd = DataIn.GetPerfixString();
            m_HasPwd = DataIn.GetBool();
            m_IsHost = DataIn.GetBool();
            m_TitelID = DataIn.GetByte();
            m_SceneID = DataIn.GetByte();
            m_RoomCapacity = DataIn.GetByte();
            m_RoomType = DataIn.GetByte();

            // Each player takes its own variable-length block through AmusementPlayer.DoDecode, so
            // players can only be read one after another.
            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; ++i)
            {
                AmusementPlayer player = new AmusementPlayer();
                player.DoDecode(DataIn);
                m_PlayerList.Add(player);
            }
    
            // Invite types come as byte pairs, device type then invite type; Dictionary.Add throws
            // if a device type repeats in the packet or is already in the dictionary.
            nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; ++i)
            {
                byte nDeviceType = DataIn.GetByte();
                byte nInviteType = DataIn.GetByte();
                m_DeviceInviteType.Add(nDeviceType, nInviteType);
            }

            // Each action entry starts with a content-type byte. Pose builds an
            // AmusementActionParam_Pose and UseDevice builds an AmusementActionParam_UseItem, and
            // only these two have a body read here.
            nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; ++i)
            {
                byte nContentType = DataIn.GetByte();
                if (nContentType == (byte)PrideLor.Client.Common.AmusementActionType.Pose)
                {
                    AmusementActionParam_Pose actionPose = new AmusementActionParam_Pose();
                    actionPose.DoDecode(DataIn);
                    m_ActionList.Add(actionPose);
                }
                else if (nContentType == (byte)PrideLor.Client.Common.AmusementActionType.UseDevice)
                {
                    AmusementActionParam_UseItem actionUse = new AmusementActionParam_UseItem();
                    actionUse.DoDecode(DataIn);
                    m_ActionList.Add(actionUse);
                }
            }

            // Event entries also start with a type byte. Merry-go-round, extra exp and undersea
            // boat are decoded here, and PushSwing has no branch.
            nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; ++i)
            {
                byte nEventType = DataIn.GetByte();
                if (nEventType == (byte)PrideLor.Client.Common.AmusementEvent.MerryGoRound)
                {
                    AmusementEventParam_MerryGoRound eventMerry = new AmusementEventParam_MerryGoRound();
                    eventMerry.DoDecode(DataIn);
                    m_EventList.Add(eventMerry);
                }
                else if (nEventType == (byte)PrideLor.Client.Common.AmusementEvent.ExtraExp)
                {
                    AmusementEventParam_ExtraExp eventExp = new AmusementEventParam_ExtraExp();
                    eventExp.DoDecode(DataIn);
                    m_EventList.Add(eventExp);
                }
                else if (nEventType == (byte)PrideLor.Client.Common.AmusementEvent.UnderseaBoat)
                {
                    AmusementEventParam_UnderseaBoat eventBoat = new AmusementEventParam_UnderseaBoat();
                    eventBoat.DoDecode(DataIn);
                    m_EventList.Add(eventBoat);
                }
            }
        }

        /// <summary>
        /// The room as DoDecode reads it. Of the actions under way only poses and device uses go out,
        /// of the events the merry-go-round, extra exp and undersea boat: the kinds the reader knows.
        /// </summary>
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoomID);
            DataOut.PutString(m_RoomName);
            DataOut.PutString(m_RoomPwd);
            DataOut.PutBool(m_HasPwd);
            DataOut.PutBool(m_IsHost);
            DataOut.PutByte(m_TitelID);
            DataOut.PutByte(m_SceneID);
            DataOut.PutByte(m_RoomCapacity);
            DataOut.PutByte(m_RoomType);
            // A null player list is written as count 0. A null player is encoded as a default
            // AmusementPlayer, so the count still matches the blocks that follow.
            int n = m_PlayerList == null ? 0 : m_PlayerList.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; ++i)
            {
                (m_PlayerList[i] ?? new AmusementPlayer()).DoEncode(DataOut);
            }
            // Pairs are written key then value, the order DoDecode reads them; their order among
            // themselves does not matter because the reader rebuilds a dictionary.
            n = m_DeviceInviteType == null ? 0 : m_DeviceInviteType.Count;
            DataOut.PutUShort((ushort)n);
            if (m_DeviceInviteType != null)
            {
                foreach (KeyValuePair<byte, byte> pair in m_DeviceInviteType)
                {
                    DataOut.PutByte(pair.Key);
                    DataOut.PutByte(pair.Value);
                }
            }
            // Filtering into a separate list first makes the count written below equal the number
            // of entries actually encoded.
            List<AmusementActionParam> actions = new List<AmusementActionParam>();
            if (m_ActionList != null)
            {
                foreach (AmusementActionParam action in m_ActionList)
                {
                    if (action is AmusementActionParam_Pose || action is AmusementActionParam_UseItem)
                    {
                        actions.Add(action);
                    }
                }
            }
            DataOut.PutUShort((ushort)actions.Count);
            foreach (AmusementActionParam action in actions)
            {
                // The type byte comes from the param's own ActionType, so it must equal the Pose
                // or UseDevice byte that DoDecode compares against.
                DataOut.PutByte(action.ActionType);
                // DoEncodeResult is the form that pairs with the param's DoDecode, which is the
                // call DoDecode above makes.
                action.DoEncodeResult(DataOut);
            }
            List<AmusementEventParam> events = new List<AmusementEventParam>();
            if (m_EventList != null)
            {
                foreach (AmusementEventParam ev in m_EventList)
                {
                    if (ev is AmusementEventParam_MerryGoRound || ev is AmusementEventParam_ExtraExp || ev is AmusementEventParam_UnderseaBoat)
                    {
                        events.Add(ev);
                    }
                }
            }
            // Events use the same count-then-entries form, with the count taken after filtering.
            DataOut.PutUShort((ushort)events.Count);
            foreach (AmusementEventParam ev in events)
            {
                // EventID must match the byte DoDecode compares against, or the entry is not read
                // back.
                DataOut.PutByte(ev.EventID);
                ev.DoEncode(DataOut);
            }
        }
    }
}

/*
 * Wire messages for encounter matching, the room that follows, photo taking and the end reward.
 * Server-to-client classes decode their payload from a NetReadBuffer and offer a static CreateMsg
 * factory. Client-to-server classes only fix their message id, and the photo request also writes
 * one index. Every doEncode writes its fields in exactly the order its doDecode reads them, so the
 * two must change together. Lists go out as a ushort count followed by the elements, and decoding
 * clears the list first so a reused instance never keeps old entries.
 */
using System.Collections.Generic;
using PrideLor.Client.Network.Lantern;

namespace PrideLor.Client.Network.Encounter
{
    /// <summary>
    /// 邂逅的奖励
    /// </summary>
    public class GameMsg_S2C_GetEncounterReward : GameMsgBase
    {
        /// <summary>
        /// Money granted with the reward, read before the item list.
        /// </summary>
        public int m_Money = 0;
        public List<RewardItemElem> m_RewardList = new List<RewardItemElem>();

        public GameMsg_S2C_GetEncounterReward() : base((ushort)CMD.CMD_GET_ENCOUNTER_REWARD)
        {
        }

        /// <summary>
        /// Writes an int money value, a ushort count, then each RewardItemElem in list order. For
        /// 500 money and two items that is the int 500, the count 2 and two item records. The count
        /// is cast to ushort, so the list must stay at or below 65535 entries for the count to
        /// match the records written.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_Money);
            DataOut.PutUShort((ushort)m_RewardList.Count);
            for (int i = 0; i < m_RewardList.Count; ++i)
            {
                m_RewardList[i].doEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Money = DataIn.GetInt();
            // The count comes from the wire and bounds the loop; zero leaves the list empty and
            // ends the body.
            ushort nRewardListCount = DataIn.GetUShort();
            m_RewardList.Clear();
            for (int i = 0; i < nRewardListCount; ++i)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_RewardList.Add(item);
            }
            return true;
        }

        /// <summary>
        /// Returns a fresh instance on each call, so no decoded state carries from one message to
        /// the next.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetEncounterReward();
        }
    }

    /// <summary>
    /// Failure reply carrying only an error text, with its id given as a number in the base call.
    /// </summary>
    public class GameMsg_S2C_RequestEncounterMatchFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_RequestEncounterMatchFail() : base(6737)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strError);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strError = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestEncounterMatchFail();
        }
    }

    /// <summary>
    /// 邂逅匹配成功：房间
    /// </summary>
    public class GameMsg_S2C_RequestEncounterMatchSuc : GameMsgBase
    {
        /// <summary>
        /// Whole room state, preallocated so RoomWholeInfo.doDecode can fill it in place.
        /// </summary>
        public RoomWholeInfo m_RoomInfo = new RoomWholeInfo();

        public GameMsg_S2C_RequestEncounterMatchSuc() : base((ushort)CMD.CMD_ENTER_ENCOUNTER_SUC)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_RoomInfo.doEncode(DataOut);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoomInfo.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestEncounterMatchSuc();
        }
    }

    public class GameMsg_S2C_SendEncounterTakePhotoFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_SendEncounterTakePhotoFail() : base(6742)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strError);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strError = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SendEncounterTakePhotoFail();
        }
    }

    /// <summary>
    /// 拍照成功
    /// </summary>
    public class GameMsg_S2C_SendEncounterTakePhotoSuc : GameMsgBase
    {
        /// <summary>
        /// Photo index as a four-byte int, the same layout the client request writes.
        /// </summary>
        public int m_PhotoIndex = 0;

        public GameMsg_S2C_SendEncounterTakePhotoSuc() : base((ushort)CMD.CMD_ENCOUNTER_TAKE_PHOTO_SUC)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_PhotoIndex);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_PhotoIndex = DataIn.GetInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SendEncounterTakePhotoSuc();
        }
    }

    /// <summary>
    /// Request with no fields that overrides neither doEncode nor doDecode, so its body is whatever
    /// GameMsgBase produces and only its id tells it apart.
    /// </summary>
    public class GameMsg_C2S_RequestEncounterMatch : GameMsgBase
    {
        public GameMsg_C2S_RequestEncounterMatch() : base(6735)
        {
        }
    }

    public class GameMsg_C2S_CancelEncounterMatch : GameMsgBase
    {
        public GameMsg_C2S_CancelEncounterMatch() : base(6738)
        {
        }
    }

    public class GameMsg_C2S_EnterEncounterRoom : GameMsgBase
    {
        public GameMsg_C2S_EnterEncounterRoom() : base(6739)
        {
        }
    }

    /// <summary>
    /// 拍照
    /// </summary>
    public class GameMsg_C2S_SendEncounterTakePhoto : GameMsgBase
    {
        public int m_PhotoIndex = 0;

        public GameMsg_C2S_SendEncounterTakePhoto() : base(6740)
        {
        }

        /// <summary>
        /// Writes only the index as an int, the same four bytes the success reply decodes.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_PhotoIndex);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_PhotoIndex = DataIn.GetInt();
            return true;
        }
    }

    public class GameMsg_C2S_EndEncounter : GameMsgBase
    {
        public GameMsg_C2S_EndEncounter() : base(6743)
        {
        }
    }

    public class GameMsg_C2S_LeaveEncounterRoom : GameMsgBase
    {
        public GameMsg_C2S_LeaveEncounterRoom() : base(6745)
        {
        }
    }
}

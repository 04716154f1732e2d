/*
 * Client-to-server request bodies for matchmaking, rooms and the Lantern stage flow. Each class is
 * a GameMsgBase subclass that fixes its message id in the constructor and overrides doEncode and
 * doDecode to write and read the same fields in the same order. A caller fills the public fields,
 * and the send path calls doEncode. doDecode reads the fields back in exactly that order, so a
 * field added, removed or reordered on one side must change identically on the other and on the
 * server. Several requests share one stage address layout: a main-stage flag, a zone index and a
 * stage index.
 */
namespace PrideLor.Client.Network.Lantern
{
    /// <summary>
    /// 报名自动匹配
    /// </summary>
    public class GameMsg_C2S_ApplyMatch : GameMsgBase
    {
        /// <summary>
        /// Both fields are bytes, so each carries a value from 0 to 255 and nothing wider fits.
        /// </summary>
        public byte m_nMode = 0;
        public byte m_nPhoneOS = 0;

        /// <summary>
        /// The number handed to the base constructor is this request's message id, and the body
        /// that follows it is laid out by doEncode below.
        /// </summary>
        public GameMsg_C2S_ApplyMatch() : base(5132)
        {
        }

        /// <summary>
        /// The mode byte goes first, then the phone OS byte. A mode of 1 with an OS of 2 goes out
        /// as 1 then 2, and doDecode reads them in that order.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nMode);
            DataOut.PutByte(m_nPhoneOS);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMode = DataIn.GetByte();
            m_nPhoneOS = DataIn.GetByte();
            return true;
        }
    }

    /// <summary>
    /// 创建房间
    /// </summary>
    public class GameMsg_C2S_CreateRoom : GameMsgBase
    {
        public string m_strRoomName = string.Empty;
        public string m_strRoomPwd = string.Empty;
        public byte m_nRoomType = 0;
        public byte m_nPhoneOS = 0;

        public GameMsg_C2S_CreateRoom() : base(5125)
        {
        }

        /// <summary>
        /// Both strings come before both bytes. An empty room name or password is still written as
        /// a string, so the reader always finds four fields in this order.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strRoomName);
            DataOut.PutString(m_strRoomPwd);
            DataOut.PutByte(m_nRoomType);
            DataOut.PutByte(m_nPhoneOS);
            return true;
        }

        /// <summary>
        /// Each string written with PutString is read back with GetPerfixString, in the same
        /// position it was written.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strRoomName = DataIn.GetPerfixString();
            m_strRoomPwd = DataIn.GetPerfixString();
            m_nRoomType = DataIn.GetByte();
            m_nPhoneOS = DataIn.GetByte();
            return true;
        }
    }

    /// <summary>
    /// 试着进入房间（有密码时服务器回 GameMsg_S2C_RoomRequriePwd）
    /// </summary>
    public class GameMsg_C2S_TryEnterRoom : GameMsgBase
    {
        /// <summary>
        /// The room id is an unsigned 32-bit value, so it ranges from 0 to 4294967295 and can't be
        /// negative.
        /// </summary>
        public uint m_nRoomID = 0;
        public bool m_bAudience = false;
        public byte m_nPhoneOS = 0;

        public GameMsg_C2S_TryEnterRoom() : base(5128)
        {
        }

        /// <summary>
        /// The room id, the audience flag, then the phone OS. Unlike GameMsg_C2S_EnterRoom, the
        /// third field is the phone OS byte rather than a password string.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoomID);
            DataOut.PutBool(m_bAudience);
            DataOut.PutByte(m_nPhoneOS);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoomID = DataIn.GetUInt();
            m_bAudience = DataIn.GetBool();
            m_nPhoneOS = DataIn.GetByte();
            return true;
        }
    }

    /// <summary>
    /// 带密码进入房间
    /// </summary>
    public class GameMsg_C2S_EnterRoom : GameMsgBase
    {
        public uint m_nRoomID = 0;
        public bool m_bAudience = false;
        public string m_strRoomPwd = string.Empty;

        public GameMsg_C2S_EnterRoom() : base(5130)
        {
        }

        /// <summary>
        /// The first two fields match GameMsg_C2S_TryEnterRoom, so the room id and audience flag
        /// line up in both requests. The password string takes the place of the phone OS byte as
        /// the last field.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoomID);
            DataOut.PutBool(m_bAudience);
            DataOut.PutString(m_strRoomPwd);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoomID = DataIn.GetUInt();
            m_bAudience = DataIn.GetBool();
            m_strRoomPwd = DataIn.GetPerfixString();
            return true;
        }
    }

    /// <summary>
    /// 请求星光之旅基础信息
    /// </summary>
    public class GameMsg_C2S_RequestLanternBaseInfo : GameMsgBase
    {
        public byte m_nPhoneOS = 0;

        public GameMsg_C2S_RequestLanternBaseInfo() : base(8193)
        {
        }

        /// <summary>
        /// The whole body is the single phone OS byte.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nPhoneOS);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nPhoneOS = DataIn.GetByte();
            return true;
        }
    }

    /// <summary>
    /// 请求剧情
    /// </summary>
    public class GameMsg_C2S_RequestLanternStory : GameMsgBase
    {
        public byte m_StoryType = 0;
        public bool m_IsMainStage = false;
        public byte m_ZoneID = 0;
        public byte m_ZoneIndex = 0;
        public byte m_StageID = 0;

        public GameMsg_C2S_RequestLanternStory() : base(8195)
        {
        }

        /// <summary>
        /// Five fields go out in a fixed order: story type, main-stage flag, zone id, zone index
        /// and stage id. m_ZoneID and m_ZoneIndex are separate bytes, and both are always written
        /// even when one is zero.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_StoryType);
            DataOut.PutBool(m_IsMainStage);
            DataOut.PutByte(m_ZoneID);
            DataOut.PutByte(m_ZoneIndex);
            DataOut.PutByte(m_StageID);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_StoryType = DataIn.GetByte();
            m_IsMainStage = DataIn.GetBool();
            m_ZoneID = DataIn.GetByte();
            m_ZoneIndex = DataIn.GetByte();
            m_StageID = DataIn.GetByte();
            return true;
        }
    }

    /// <summary>
    /// 请求区域信息
    /// </summary>
    public class GameMsg_C2S_RequestInstanceZoneInfo : GameMsgBase
    {
        public bool m_IsMainStage = false;
        public byte m_ZoneIndex = 0;

        public GameMsg_C2S_RequestInstanceZoneInfo() : base(8198)
        {
        }

        /// <summary>
        /// A two-field body of the main-stage flag and then the zone index. It is the stage address
        /// layout without the stage index.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_IsMainStage);
            DataOut.PutByte(m_ZoneIndex);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_IsMainStage = DataIn.GetBool();
            m_ZoneIndex = DataIn.GetByte();
            return true;
        }
    }

    /// <summary>
    /// 请求关卡信息
    /// </summary>
    public class GameMsg_C2S_RequestZoneStageInfo : GameMsgBase
    {
        public bool m_IsMainStage = false;
        public byte m_ZoneIndex = 0;
        public byte m_StageIndex = 0;

        public GameMsg_C2S_RequestZoneStageInfo() : base(8201)
        {
        }

        /// <summary>
        /// The stage address layout is flag, zone index, stage index. GameMsg_C2S_RequestSkipStage
        /// and GameMsg_C2S_RequestEnterStage write the same three fields in the same order, so a
        /// change here should be weighed against both.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_IsMainStage);
            DataOut.PutByte(m_ZoneIndex);
            DataOut.PutByte(m_StageIndex);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_IsMainStage = DataIn.GetBool();
            m_ZoneIndex = DataIn.GetByte();
            m_StageIndex = DataIn.GetByte();
            return true;
        }
    }

    /// <summary>
    /// 擦灯
    /// </summary>
    public class GameMsg_C2S_RequestRubLantern : GameMsgBase
    {
        /// <summary>
        /// Overrides neither doEncode nor doDecode, so the request is described by its message id
        /// and whatever GameMsgBase itself writes.
        /// </summary>
        public GameMsg_C2S_RequestRubLantern() : base(8207)
        {
        }
    }

    /// <summary>
    /// 购买水晶：水晶交易的序号
    /// </summary>
    public class GameMsg_C2S_RequestBuyCrystal : GameMsgBase
    {
        /// <summary>
        /// The position of the crystal trade being bought, sent as one byte, so positions run from
        /// 0 to 255.
        /// </summary>
        public byte m_TradeIndex = 0;

        public GameMsg_C2S_RequestBuyCrystal() : base(8216)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_TradeIndex);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_TradeIndex = DataIn.GetByte();
            return true;
        }
    }

    /// <summary>
    /// 一键过关
    /// </summary>
    public class GameMsg_C2S_RequestSkipStage : GameMsgBase
    {
        public bool m_IsMainStage = false;
        public byte m_ZoneIndex = 0;
        public byte m_StageIndex = 0;

        public GameMsg_C2S_RequestSkipStage() : base(8220)
        {
        }

        /// <summary>
        /// Same three-field layout as GameMsg_C2S_RequestZoneStageInfo; only the message id passed
        /// to the base differs.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_IsMainStage);
            DataOut.PutByte(m_ZoneIndex);
            DataOut.PutByte(m_StageIndex);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_IsMainStage = DataIn.GetBool();
            m_ZoneIndex = DataIn.GetByte();
            m_StageIndex = DataIn.GetByte();
            return true;
        }
    }

    /// <summary>
    /// 进入关卡
    /// </summary>
    public class GameMsg_C2S_RequestEnterStage : GameMsgBase
    {
        public bool m_IsMainStage = false;
        public byte m_ZoneIndex = 0;
        public byte m_StageIndex = 0;

        public GameMsg_C2S_RequestEnterStage() : base(8223)
        {
        }

        /// <summary>
        /// Same flag, zone index and stage index layout as the skip and stage-info requests, again
        /// told apart only by the message id.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_IsMainStage);
            DataOut.PutByte(m_ZoneIndex);
            DataOut.PutByte(m_StageIndex);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_IsMainStage = DataIn.GetBool();
            m_ZoneIndex = DataIn.GetByte();
            m_StageIndex = DataIn.GetByte();
            return true;
        }
    }

    /// <summary>
    /// 请求主线区域列表
    /// </summary>
    public class GameMsg_C2S_RequestMainStageList : GameMsgBase
    {
        /// <summary>
        /// Carries no fields of its own, like GameMsg_C2S_RequestThemedStageList. The two requests
        /// differ only in the id passed to the base.
        /// </summary>
        public GameMsg_C2S_RequestMainStageList() : base(8227)
        {
        }
    }

    /// <summary>
    /// 请求主题区域列表
    /// </summary>
    public class GameMsg_C2S_RequestThemedStageList : GameMsgBase
    {
        public GameMsg_C2S_RequestThemedStageList() : base(8229)
        {
        }
    }
}

/*
 * Defines the server-to-client messages for a player's settings, name, signature, constellation,
 * movement and clothing effects, plus the nested records some of them carry. Each message class
 * passes its id to GameMsgBase, writes and reads its fields in one fixed order, and offers a
 * static CreateMsg that returns a blank instance for decoding. The nested records
 * PlayerSettingInfo, ClothEffectHandbookProgress and ClothEffectSevenColorProgress encode and
 * decode themselves, so a message that holds one simply delegates to it at its place in the field
 * order. Every doDecode reads from the current buffer position and returns true without checking
 * anything, so the field order here must match the sender's exactly.
 */
using PrideLor.Client.Common;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Player
{
    /// <summary>
    /// Adds no fields and overrides neither codec method, so only its id sets it apart from the
    /// other messages.
    /// </summary>
    public class GameMSG_S2C_OptionSettingFail : GameMsgBase
    {
        public GameMSG_S2C_OptionSettingFail() : base(1374)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMSG_S2C_OptionSettingFail();
        }
    }

    /// <summary>
    /// 某个设置项改变成功
    /// </summary>
    public class GameMSG_S2C_OptionSettingSuc : GameMsgBase
    {
        public byte m_nOption = 0;
        /// <summary>
        /// Despite the b prefix this is an int on the wire, written with PutInt and read with
        /// GetInt, not a single byte.
        /// </summary>
        public int m_bState = 0;

        /// <summary>
        /// Unlike the fail message, which passes a literal id, this one casts a CMD constant to
        /// ushort; either way the base class receives the message id.
        /// </summary>
        public GameMSG_S2C_OptionSettingSuc() : base((ushort)CMD.CMD_OPTION_SETTING_SUC)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nOption);
            DataOut.PutInt(m_bState);
            return true;
        }

        /// <summary>
        /// Reads the option byte before the state int; swapping the two would misalign every byte
        /// that follows.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nOption = DataIn.GetByte();
            m_bState = DataIn.GetInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMSG_S2C_OptionSettingSuc();
        }
    }

    /// <summary>
    /// 玩家的设置
    /// </summary>
    public class GameMSG_S2C_SendPlayerSetting : GameMsgBase
    {
        /// <summary>
        /// Created once with the message and refilled in place by doDecode, so a handler that keeps
        /// this reference sees it overwritten if the same instance is decoded again.
        /// </summary>
        public PlayerSettingInfo m_data = new PlayerSettingInfo();

        public GameMSG_S2C_SendPlayerSetting() : base((ushort)CMD.CMD_GET_PLAYER_SETTING_SUC)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_data.doEncode(DataOut);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Delegates the whole payload to PlayerSettingInfo, which reads its own count and
            // pairs.
            m_data.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMSG_S2C_SendPlayerSetting();
        }
    }

    /// <summary>
    /// 改星座的结果：成功时带新的星座和生日
    /// </summary>
    public class GameMsg_S2C_ChangeConstellationRes : GameMsgBase
    {
        public int m_nRes = 0;
        /// <summary>
        /// m_constellation and m_birthday are always read, whatever m_nRes holds; nothing here ties
        /// their meaning to the result.
        /// </summary>
        public byte m_constellation = 0;
        public string m_birthday = string.Empty;

        public GameMsg_S2C_ChangeConstellationRes() : base((ushort)GameMsgType.MSG_S2C_ChangeConstellationRes)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nRes);
            DataOut.PutByte(m_constellation);
            DataOut.PutString(m_birthday);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRes = DataIn.GetInt();
            m_constellation = DataIn.GetByte();
            m_birthday = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeConstellationRes();
        }
    }

    /// <summary>
    /// 改名结果：m_nRes 为 0 成功
    /// </summary>
    public class GameMsg_S2C_ChangeRoleName : GameMsgBase
    {
        /// <summary>
        /// Shares its layout with GameMsg_S2C_ChangeSignature: a result int, a role id, then a
        /// prefixed string. Only the message id tells the two apart.
        /// </summary>
        public int m_nRes = 0;
        public uint m_nRoleId = 0;
        public string m_str = string.Empty;

        public GameMsg_S2C_ChangeRoleName() : base((ushort)GameMsgType.MSG_S2C_RefreshChangeRoleName)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nRes);
            DataOut.PutUInt(m_nRoleId);
            DataOut.PutString(m_str);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRes = DataIn.GetInt();
            m_nRoleId = DataIn.GetUInt();
            m_str = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeRoleName();
        }
    }

    /// <summary>
    /// 改签名结果：m_nRes 为 0 成功
    /// </summary>
    public class GameMsg_S2C_ChangeSignature : GameMsgBase
    {
        public int m_nRes = 0;
        public uint m_nRoleId = 0;
        public string m_str = string.Empty;

        public GameMsg_S2C_ChangeSignature() : base((ushort)GameMsgType.MSG_S2C_ChangeSignature)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nRes);
            DataOut.PutUInt(m_nRoleId);
            DataOut.PutString(m_str);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRes = DataIn.GetInt();
            m_nRoleId = DataIn.GetUInt();
            m_str = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeSignature();
        }
    }

    /// <summary>
    /// 套装特效升级失败
    /// </summary>
    public class GameMsg_S2C_LevelUpEffectFail : GameMsgBase
    {
        public int m_nError = 0;

        public GameMsg_S2C_LevelUpEffectFail() : base(1436)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nError);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nError = DataIn.GetInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_LevelUpEffectFail();
        }
    }

    /// <summary>
    /// 套装特效升级成功
    /// </summary>
    public class GameMsg_S2C_LevelUpEffectResult : GameMsgBase
    {
        public byte m_ItemType = 0;
        public uint m_EffectId = 0;

        public GameMsg_S2C_LevelUpEffectResult() : base((ushort)CMD.CMD_CLOTH_EFFECT_LEVEL_UP_RESULT)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ItemType);
            DataOut.PutUInt(m_EffectId);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ItemType = DataIn.GetByte();
            m_EffectId = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_LevelUpEffectResult();
        }
    }

    /// <summary>
    /// 某角色做动作或变身
    /// </summary>
    public class GameMsg_S2C_PlayerMotion : GameMsgBase
    {
        /// <summary>
        /// These fields drop the m_ prefix used elsewhere, but the wire order is still the uint
        /// role id, then the ushort transform id.
        /// </summary>
        public uint RoleId = 0;
        public ushort TransformId = 0;

        public GameMsg_S2C_PlayerMotion() : base((ushort)NetMessages.MSG_PLAYER_MOTION_RESULT)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(RoleId);
            DataOut.PutUShort(TransformId);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            RoleId = DataIn.GetUInt();
            TransformId = DataIn.GetUShort();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PlayerMotion();
        }
    }

    /// <summary>
    /// 场景中角色移动到某处
    /// </summary>
    public class GameMsg_S2C_PlayerMoveTo : GameMsgBase
    {
        /// <summary>
        /// Compared with the client's GameMsg_C2S_PlayerMoveTo, this adds m_nRoleID after the scene
        /// byte to identify the mover; the five floats follow in the same order.
        /// </summary>
        public byte m_nSceneID = 0;
        public uint m_nRoleID = 0;
        public float m_fPosX = 0f;
        public float m_fPosY = 0f;
        public float m_fPosZ = 0f;
        /// <summary>
        /// The direction has only X and Z components; no Y is sent.
        /// </summary>
        public float m_fDirectionX = 0f;
        public float m_fDirectionZ = 0f;

        public GameMsg_S2C_PlayerMoveTo() : base((ushort)CMD.CMD_PLAYER_MOVE_RESULT)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nSceneID);
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutFloat(m_fPosX);
            DataOut.PutFloat(m_fPosY);
            DataOut.PutFloat(m_fPosZ);
            DataOut.PutFloat(m_fDirectionX);
            DataOut.PutFloat(m_fDirectionZ);
            return true;
        }

        /// <summary>
        /// For role 7 in scene 2 at (1, 0, 5) facing (0, 1), the reader takes byte 2, uint 7, then
        /// the floats 1, 0, 5, 0 and 1 in that order.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nSceneID = DataIn.GetByte();
            m_nRoleID = DataIn.GetUInt();
            m_fPosX = DataIn.GetFloat();
            m_fPosY = DataIn.GetFloat();
            m_fPosZ = DataIn.GetFloat();
            m_fDirectionX = DataIn.GetFloat();
            m_fDirectionZ = DataIn.GetFloat();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PlayerMoveTo();
        }
    }

    /// <summary>
    /// 场景中角色移动方式改变
    /// </summary>
    public class GameMsg_S2C_PlayerMoveType : GameMsgBase
    {
        public byte m_nSceneID = 0;
        public uint m_nRoleID = 0;
        /// <summary>
        /// The move type stays a raw byte; this class maps none of its values to named move types.
        /// </summary>
        public byte m_nMoveType = 0;

        public GameMsg_S2C_PlayerMoveType() : base((ushort)CMD.CMD_PLAYER_MOVE_TYPE_RESULT)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nSceneID);
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutByte(m_nMoveType);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nSceneID = DataIn.GetByte();
            m_nRoleID = DataIn.GetUInt();
            m_nMoveType = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PlayerMoveType();
        }
    }

    public class GameMsg_S2C_RefreshClothEffectHandbookProgress : GameMsgBase
    {
        /// <summary>
        /// Allocated with the message and decoded in place, so it is never null after construction.
        /// </summary>
        public ClothEffectHandbookProgress m_Progress = new ClothEffectHandbookProgress();

        public GameMsg_S2C_RefreshClothEffectHandbookProgress() : base(1439)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_Progress.doEncode(DataOut);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Progress.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefreshClothEffectHandbookProgress();
        }
    }

    public class GameMsg_S2C_RefreshEffectChangeToOther : GameMsgBase
    {
        /// <summary>
        /// The column and index are the same ushort pair that GameMsg_S2C_ReplaceClothEffectResult
        /// carries, with a role id in front to name the role the change belongs to.
        /// </summary>
        public uint m_nRoleID = 0;
        public ushort m_nColumn = 0;
        public ushort m_nIndex = 0;
        public uint m_nEffectID = 0;

        public GameMsg_S2C_RefreshEffectChangeToOther() : base(1438)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutUShort(m_nColumn);
            DataOut.PutUShort(m_nIndex);
            DataOut.PutUInt(m_nEffectID);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_nColumn = DataIn.GetUShort();
            m_nIndex = DataIn.GetUShort();
            m_nEffectID = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefreshEffectChangeToOther();
        }
    }

    public class GameMsg_S2C_RefreshSevenColorProgress : GameMsgBase
    {
        public ClothEffectSevenColorProgress m_Progress = new ClothEffectSevenColorProgress();

        public GameMsg_S2C_RefreshSevenColorProgress() : base(1440)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_Progress.doEncode(DataOut);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Progress.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefreshSevenColorProgress();
        }
    }

    public class GameMsg_S2C_RefreshSevenColorProgressForOther : GameMsgBase
    {
        public uint m_nRoleID = 0;
        /// <summary>
        /// The layout is the role id followed by exactly the bytes ClothEffectSevenColorProgress
        /// writes, which is GameMsg_S2C_RefreshSevenColorProgress with a uint in front.
        /// </summary>
        public ClothEffectSevenColorProgress m_Progress = new ClothEffectSevenColorProgress();

        public GameMsg_S2C_RefreshSevenColorProgressForOther() : base(1441)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            m_Progress.doEncode(DataOut);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_Progress.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefreshSevenColorProgressForOther();
        }
    }

    public class GameMsg_S2C_ReplaceClothEffectFail : GameMsgBase
    {
        public int m_nError = 0;

        public GameMsg_S2C_ReplaceClothEffectFail() : base(1433)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nError);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nError = DataIn.GetInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ReplaceClothEffectFail();
        }
    }

    public class GameMsg_S2C_ReplaceClothEffectResult : GameMsgBase
    {
        /// <summary>
        /// Reports the column, index and effect id but no role id, unlike
        /// GameMsg_S2C_RefreshEffectChangeToOther.
        /// </summary>
        public ushort m_nColumn = 0;
        public ushort m_nIndex = 0;
        public uint m_nEffectID = 0;

        public GameMsg_S2C_ReplaceClothEffectResult() : base(1434)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nColumn);
            DataOut.PutUShort(m_nIndex);
            DataOut.PutUInt(m_nEffectID);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nColumn = DataIn.GetUShort();
            m_nIndex = DataIn.GetUShort();
            m_nEffectID = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ReplaceClothEffectResult();
        }
    }

    /// <summary>
    /// 玩家设置：每个设置项的开关
    /// </summary>
    public class PlayerSettingInfo
    {
        /// <summary>
        /// Maps a setting byte to its int value. Dictionary keys are unique, so each option appears
        /// at most once on the wire.
        /// </summary>
        public Dictionary<byte,int> m_SomePlayerSetting = new Dictionary<byte,int>();

        public void doEncode(NetWriteBuffer DataOut)
        {
            // The count goes out as a ushort, so the dictionary must hold at most 65535 entries
            // for the count to match the pairs that follow. The pairs are written in the
            // dictionary's enumeration order, which doDecode does not rely on.
            DataOut.PutUShort((ushort)m_SomePlayerSetting.Count);
            foreach (KeyValuePair<byte, int> pair in m_SomePlayerSetting)
            {
                DataOut.PutByte(pair.Key);
                DataOut.PutInt(pair.Value);
            }
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            // Clearing first makes the result reflect only this message and drops options left by
            // an earlier decode. A key repeated in the data is overwritten by the indexer, so the
            // last value wins: count 2 with pairs (3, 1) and (3, 0) leaves {3: 0}.
            m_SomePlayerSetting.Clear();
            ushort nSomePlayerSettingCount = DataIn.GetUShort();
            for (int i = 0; i < nSomePlayerSettingCount; ++i)
            {
                byte key = DataIn.GetByte();
                m_SomePlayerSetting[key] = DataIn.GetInt();
            }
        }
    }

    /// <summary>
    /// 一个套装的图鉴进度：已收集的件数
    /// </summary>
    public class ClothEffectHandbookProgress
    {
        public uint m_SuitID = 0;
        public uint m_CompleteCount = 0;

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_SuitID);
            DataOut.PutUInt(m_CompleteCount);
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_SuitID = DataIn.GetUInt();
            m_CompleteCount = DataIn.GetUInt();
        }
    }

    /// <summary>
    /// 一个套装的七色进度：每种颜色的进度
    /// </summary>
    public class ClothEffectSevenColorProgress
    {
        public uint m_SuitID = 0;
        /// <summary>
        /// Keys are held as the enum but sent as one byte each, so every ClothEffectSevenColorType
        /// value must fit in a byte.
        /// </summary>
        public Dictionary<ClothEffectSevenColorType, ushort> mDicColorProcess = new Dictionary<ClothEffectSevenColorType, ushort>();

        // A colour the server has not sent has made no progress.
        public ushort GetProgress(ClothEffectSevenColorType type)
        {
            ushort progress = 0;
            // TryGetValue writes zero into progress on a miss, so the result needs no separate
            // check.
            mDicColorProcess.TryGetValue(type, out progress);
            return progress;
        }

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_SuitID);
            // The count goes out as a ushort ahead of the pairs, and each pair is a colour byte
            // followed by a ushort progress.
            DataOut.PutUShort((ushort)mDicColorProcess.Count);
            foreach (KeyValuePair<ClothEffectSevenColorType, ushort> color in mDicColorProcess)
            {
                DataOut.PutByte((byte)color.Key);
                DataOut.PutUShort(color.Value);
            }
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_SuitID = DataIn.GetUInt();
            // Clears before reading so that colours absent from this message read as zero
            // afterwards instead of keeping old values. For example, suit 5 with count 2 and pairs
            // (1, 3) and (4, 10) gives GetProgress 3 for the colour whose byte is 1, 10 for byte
            // 4, and 0 for any other colour.
            mDicColorProcess.Clear();
            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; ++i)
            {
                ClothEffectSevenColorType color = (ClothEffectSevenColorType)DataIn.GetByte();
                mDicColorProcess[color] = DataIn.GetUShort();
            }
        }
    }
}

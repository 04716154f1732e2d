/*
 * Defines the client-to-server requests for renaming, changing the signature or birthday, moving
 * or changing the move type in a scene, and replacing or levelling up clothing effects. Each class
 * hands its id to GameMsgBase and writes its fields in a fixed order in doEncode; doDecode reads
 * them back in that same order. The caller fills the public fields before the message is sent,
 * because doEncode writes them exactly as they stand.
 */
namespace PrideLor.Client.Network.Player
{
    /// <summary>
    /// 改名
    /// </summary>
    public class GameMsg_C2S_ChangeRoleName : GameMsgBase
    {
        public string m_strRoleName = string.Empty;

        public GameMsg_C2S_ChangeRoleName() : base(1349)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strRoleName);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strRoleName = DataIn.GetPerfixString();
            return true;
        }
    }

    /// <summary>
    /// 改签名
    /// </summary>
    public class GameMsg_C2S_ChangeSignature : GameMsgBase
    {
        public string m_strChangeSignature = string.Empty;

        public GameMsg_C2S_ChangeSignature() : base(1351)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strChangeSignature);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strChangeSignature = DataIn.GetPerfixString();
            return true;
        }
    }

    /// <summary>
    /// 改生日（星座随之改变）
    /// </summary>
    public class GameMsg_C2S_ChangeConstellation : GameMsgBase
    {
        /// <summary>
        /// Year, month and day travel as three separate prefixed strings, not as numbers, in that
        /// order. The server's GameMsg_S2C_ChangeConstellationRes returns the birthday as a single
        /// string.
        /// </summary>
        public string m_szYear = string.Empty;
        public string m_szMonth = string.Empty;
        public string m_szDay = string.Empty;

        public GameMsg_C2S_ChangeConstellation() : base(1428)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_szYear);
            DataOut.PutString(m_szMonth);
            DataOut.PutString(m_szDay);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_szYear = DataIn.GetPerfixString();
            m_szMonth = DataIn.GetPerfixString();
            m_szDay = DataIn.GetPerfixString();
            return true;
        }
    }

    /// <summary>
    /// 主角在行走场景里开始走、转向或停下：场景、位置和朝向（服务器转给同场景的其他人，GameMsg_S2C_PlayerMoveTo 1377）
    /// </summary>
    public class GameMsg_C2S_PlayerMoveTo : GameMsgBase
    {
        /// <summary>
        /// No role id is sent; the forwarded GameMsg_S2C_PlayerMoveTo carries one after the scene
        /// byte.
        /// </summary>
        public byte m_nSceneID = 0;
        public float m_fPosX = 0f;
        public float m_fPosY = 0f;
        public float m_fPosZ = 0f;
        public float m_fDirectionX = 0f;
        public float m_fDirectionZ = 0f;

        public GameMsg_C2S_PlayerMoveTo() : base(1376)
        {
        }

        /// <summary>
        /// The order is the scene byte, the position floats X, Y and Z, then the direction floats X
        /// and Z. For example, scene 1 at (2, 0, 4) facing (0, 1) writes byte 1, then the floats 2,
        /// 0, 4, 0 and 1.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nSceneID);
            DataOut.PutFloat(m_fPosX);
            DataOut.PutFloat(m_fPosY);
            DataOut.PutFloat(m_fPosZ);
            DataOut.PutFloat(m_fDirectionX);
            DataOut.PutFloat(m_fDirectionZ);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nSceneID = DataIn.GetByte();
            m_fPosX = DataIn.GetFloat();
            m_fPosY = DataIn.GetFloat();
            m_fPosZ = DataIn.GetFloat();
            m_fDirectionX = DataIn.GetFloat();
            m_fDirectionZ = DataIn.GetFloat();
            return true;
        }
    }

    /// <summary>
    /// 把封印的特效换到某件衣服上
    /// </summary>
    public class GameMsg_C2S_ReplaceClothEffect : GameMsgBase
    {
        /// <summary>
        /// The equip column and slot address the garment that receives the effect, and the seal
        /// column and slot address where the sealed effect sits. All four are ushorts, with the
        /// equip pair first.
        /// </summary>
        public ushort m_nEquipColumn = 0;
        public ushort m_nEquipSlot = 0;
        public ushort m_nSealColumn = 0;
        public ushort m_nSealSlot = 0;

        public GameMsg_C2S_ReplaceClothEffect() : base(1432)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nEquipColumn);
            DataOut.PutUShort(m_nEquipSlot);
            DataOut.PutUShort(m_nSealColumn);
            DataOut.PutUShort(m_nSealSlot);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nEquipColumn = DataIn.GetUShort();
            m_nEquipSlot = DataIn.GetUShort();
            m_nSealColumn = DataIn.GetUShort();
            m_nSealSlot = DataIn.GetUShort();
            return true;
        }
    }

    /// <summary>
    /// 升级某件衣服的套装特效
    /// </summary>
    public class GameMsg_C2S_LevelUpEffect : GameMsgBase
    {
        /// <summary>
        /// The column and slot together address the garment whose effect is raised, sent as two
        /// ushorts in that order.
        /// </summary>
        public ushort m_nColumn = 0;
        public ushort m_nSlot = 0;

        public GameMsg_C2S_LevelUpEffect() : base(1435)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nColumn);
            DataOut.PutUShort(m_nSlot);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nColumn = DataIn.GetUShort();
            m_nSlot = DataIn.GetUShort();
            return true;
        }
    }

    /// <summary>
    /// 改变在场景中的移动方式
    /// </summary>
    public class GameMsg_C2S_PlayerMoveType : GameMsgBase
    {
        /// <summary>
        /// Written as the scene id, then the move type; the move type is a raw byte with no named
        /// values in this file.
        /// </summary>
        public ushort m_nSceneID = 0;
        public byte m_nMoveType = 0;

        public GameMsg_C2S_PlayerMoveType() : base(1378)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nSceneID);
            DataOut.PutByte(m_nMoveType);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nSceneID = DataIn.GetUShort();
            m_nMoveType = DataIn.GetByte();
            return true;
        }
    }
}

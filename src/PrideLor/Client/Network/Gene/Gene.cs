/*
 * Declares the gene payload and the server messages that add, delete or reset a gene for a role.
 * GeneData holds one gene's fields and is embedded whole in the add message after the role ID.
 * Delete and reset carry only the role ID and the gene ID, and reset adds one int. The decoders
 * skip every read when given a null buffer and still return true, which leaves the fields at their
 * earlier values.
 */
namespace PrideLor.Client.Network.Gene
{
    public class GeneData
    {
        //需要传递的Gene消息数据
        public ushort nGeneID;
        public byte nType;
        public int nParam1;
        public int nParam2;
        public string strCmdParam = string.Empty;

        public GeneData()
        { }

        /// <summary>
        /// Order: ushort ID, byte type, two ints, then the command string; doEncode writes the same
        /// sequence.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            nGeneID = DataIn.GetUShort();
            nType = DataIn.GetByte();
            nParam1 = DataIn.GetInt();
            nParam2 = DataIn.GetInt();
            strCmdParam = DataIn.GetPerfixString();
        }
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(nGeneID);
            DataOut.PutByte(nType);
            DataOut.PutInt(nParam1);
            DataOut.PutInt(nParam2);
            DataOut.PutString(strCmdParam);
        }
    }

    //有加gene请求
    public class GameMsg_S2C_AddGene : GameMsgBase
    {
        //需要传递的Gene消息数据
        public uint m_nRoleID;
        /// <summary>
        /// Created up front so doDecode can fill it in place with no null check.
        /// </summary>
        public GeneData m_GeneData = new GeneData();

        public GameMsg_S2C_AddGene()
            : base((ushort)MsgID.MSG_S2C_ADDGENE)
        { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                this.m_nRoleID = DataIn.GetUInt();
                this.m_GeneData.doDecode(DataIn);
            }
            return true;
        }
        /// <summary>
        /// Writes the role ID and then delegates to GeneData, the reverse of nothing: the same
        /// order doDecode reads.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(this.m_nRoleID);
            this.m_GeneData.doEncode(DataOut);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AddGene();
        }
    }

    //有删Gene请求
    public class GameMsg_S2C_DelGene : GameMsgBase
    {
        //需要传递的Gene消息数据
        public uint m_nRoleID;
        public ushort m_nGeneID;

        public GameMsg_S2C_DelGene()
            : base((ushort)MsgID.MSG_S2C_DELGENE)
        { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                m_nRoleID = DataIn.GetUInt();
                m_nGeneID = DataIn.GetUShort();
            }
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutUShort(m_nGeneID);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DelGene();
        }
    }

    //有Reset Gene 请求
    public class GameMsg_S2C_ResetGene : GameMsgBase
    {
        //需要传递的Gene消息数据

        public uint m_nRoleID;
        public ushort m_nGeneID;
        /// <summary>
        /// A reset carries only the second parameter, as an int after the gene ID.
        /// </summary>
        public int m_nParam2;

        public GameMsg_S2C_ResetGene()
            : base((ushort)MsgID.MSG_S2C_RESETGENE)
        { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                this.m_nRoleID = DataIn.GetUInt();
                this.m_nGeneID = DataIn.GetUShort();
                this.m_nParam2 = DataIn.GetInt();
            }
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(this.m_nRoleID);
            DataOut.PutUShort(this.m_nGeneID);
            DataOut.PutInt(this.m_nParam2);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ResetGene();
        }
    }
}

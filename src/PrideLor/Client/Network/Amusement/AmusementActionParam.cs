using System.Collections.Generic;

namespace PrideLor.Client.Network.Amusement
{
    //动作参数的基类
    public class AmusementActionParam
    {
        /// <summary>
        /// Base for scene actions; subclasses override ActionType and the directions they use, and
        /// the base versions read and write nothing.
        /// </summary>
        public AmusementActionParam() { }
        /// <summary>
        /// The base setter is private and never called, so the base always reports 0; subclasses
        /// return a fixed type.
        /// </summary>
        public virtual byte ActionType { get; private set; }
        public virtual void DoDecode(NetReadBuffer DataIn) { }
        public virtual void DoEncode(NetWriteBuffer DataOut) { }
    }

    //动作参数-----摆pose
    public class AmusementActionParam_Pose : AmusementActionParam
    {
        public AmusementActionParam_Pose() { }
        public override byte ActionType  		        { get { return (byte)AmusementActionType.POSE; } }
        /// <summary>
        /// The server prefixes the role ID, but the client sends only the pose, since the server
        /// knows the sender.
        /// </summary>
        public override void DoDecode(NetReadBuffer DataIn)
        {
            m_RoleID        = DataIn.GetUInt();
            m_PoseAniID     = DataIn.GetByte();
        }
        public override void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_PoseAniID);
        }
        
        public uint m_RoleID;
        public byte m_PoseAniID;
    }
    
    //动作参数-----停止pose
    public class AmusementActionParam_StopPose : AmusementActionParam
    {
        public AmusementActionParam_StopPose() { }
        public override byte ActionType  		        { get { return (byte)AmusementActionType.STOP_POSE; } }
        public override void DoDecode(NetReadBuffer DataIn)
        {
            m_RoleID        = DataIn.GetUInt();
        }
        /// <summary>
        /// Stopping a pose sends nothing beyond the action type itself.
        /// </summary>
        public override void DoEncode(NetWriteBuffer DataOut)
        {
        }
        public uint m_RoleID;
    }

    //动作参数-----使用道具
    public class AmusementActionParam_UseItem : AmusementActionParam
    {
        public AmusementActionParam_UseItem() { }
        public override byte ActionType  		        { get { return (byte)AmusementActionType.USE_ITEM; } }
        public override void DoDecode(NetReadBuffer DataIn)
        {
            m_RoleID        = DataIn.GetUInt();
            m_ItemIndex     = DataIn.GetByte();
            m_PartnerType   = DataIn.GetByte();
            // An int on the wire, stored as a float.
            int Duration    = DataIn.GetInt();
            m_Duration      = Duration;
            m_bIsInviter    = DataIn.GetBool();		 
			// Costs are a count-prefixed list at the end; zero entries leaves the list empty.
			ushort size     = DataIn.GetUShort();
			for (int i = 0; i < size; ++i)
			{
				RewardItemElem Cost = new RewardItemElem();
				Cost.doDecode(DataIn);
				mListCost.Add(Cost);
			}
        }
        /// <summary>
        /// Only the item index is sent; the other fields exist only in the server's broadcast.
        /// </summary>
        public override void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ItemIndex);
        }
        public uint     m_RoleID;
        public byte     m_ItemIndex;
        public byte     m_PartnerType;
        public float   m_Duration;
        public bool     m_bIsInviter;
        public List<RewardItemElem> mListCost = new List<RewardItemElem>();
    }
    
    //动作参数-----停止使用道具
    public class AmusementActionParam_StopUseItem : AmusementActionParam
    {
        public AmusementActionParam_StopUseItem() { }
        public override byte ActionType  		        { get { return (byte)AmusementActionType.STOP_USE_ITEM; } }
        public override void DoDecode(NetReadBuffer DataIn)
        {
            m_RoleID        = DataIn.GetUInt();
        }
        public override void DoEncode(NetWriteBuffer DataOut)
        {
        }
        public uint     m_RoleID;
    }
    
    //动作参数-----发送请求
    public class AmusementActionParam_Invite : AmusementActionParam
    {
        public AmusementActionParam_Invite() { }
        public override byte ActionType  		        { get { return (byte)AmusementActionType.INVITE; } }
        /// <summary>
        /// Invite is outbound only; nothing is read for it.
        /// </summary>
        public override void DoDecode(NetReadBuffer DataIn)
        {
        }
        public override void DoEncode(NetWriteBuffer DataOut)
        {
            // The target's role ID is the entire payload.
            DataOut.PutUInt(m_RoleID);
        }
        public uint     m_RoleID;
    }

    //动作参数-----收到请求
    public class AmusementActionParam_GetRequest : AmusementActionParam
    {
        public AmusementActionParam_GetRequest() { }
        public override byte ActionType  		        { get { return (byte)AmusementActionType.GET_REQUEST; } }
        /// <summary>
        /// Fields must be read in this exact order: ID, name, sex, VIP flag, VIP level, item,
        /// notice.
        /// </summary>
        public override void DoDecode(NetReadBuffer DataIn)
        {
            m_RoleID    = DataIn.GetUInt();
            m_RoleName  = DataIn.GetPerfixString();
            m_RoleSex   = DataIn.GetByte();
            m_bIsVIP    = DataIn.GetBool();
            m_nVIPLevel    = DataIn.GetUShort();
            m_ItemIndex = DataIn.GetByte();
            m_Notice    = DataIn.GetPerfixString();
        }
        public override void DoEncode(NetWriteBuffer DataOut)
        {
        }

        public uint m_RoleID;
        public string m_RoleName = string.Empty;
        public byte m_RoleSex;
        public bool m_bIsVIP;
        public ushort m_nVIPLevel;
        public byte m_ItemIndex;
        public string m_Notice = string.Empty;
    }
}

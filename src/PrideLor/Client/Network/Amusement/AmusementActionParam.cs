/*
 * Defines the parameter objects for amusement actions, each subclass fixing one action type and
 * the bytes it carries. Every subclass handles four directions: DoEncode writes what the client
 * sends, DoDecode reads what the server answers, and DoDecodeRequest and DoEncodeResult reverse
 * those two. Create maps an action type byte to a blank parameter object, and ForType keeps a
 * given object only when its exact runtime type is the one Create would make. A subclass that
 * leaves one of the four methods as the base no-op writes or reads nothing in that direction, so
 * its payload there is empty.
 */
using System.Collections.Generic;

namespace PrideLor.Client.Network.Amusement
{
    //动作参数的基类
    public class AmusementActionParam
    {
        public AmusementActionParam() { }
        /// <summary>
        /// Subclasses override the getter with a constant of the matching action type.
        /// </summary>
        public virtual byte ActionType { get; private set; }
        /// <summary>
        /// The base versions of all four codec methods do nothing; a subclass overrides only the
        /// directions that carry bytes.
        /// </summary>
        public virtual void DoDecode(NetReadBuffer DataIn) { }
        public virtual void DoEncode(NetWriteBuffer DataOut) { }

        /// <summary>
        /// DoEncode writes a param as the client's request carries it (GameMsg_C2S_DoAmusementAction)
        /// and DoDecode reads it as the server's answer carries it (GameMsg_S2C_DoAmusementActionSuc);
        /// these two are the other halves: the request read back, the answer written.
        /// </summary>
        public virtual void DoDecodeRequest(NetReadBuffer DataIn) { }

        /// <summary>
        /// Base no-op, kept by subclasses whose answer carries nothing, such as
        /// AmusementActionParam_Invite.
        /// </summary>
        public virtual void DoEncodeResult(NetWriteBuffer DataOut) { }

        /// <summary>
        /// The param of an action type (PrideLor.Client.Common.AmusementActionType); null for a type
        /// that carries none.
        /// </summary>
        public static AmusementActionParam Create(byte actionType)
        {
            // The byte is cast to the enum, and any value not listed, including one outside the
            // enum, falls through to default and yields null.
            switch ((PrideLor.Client.Common.AmusementActionType)actionType)
            {
                case PrideLor.Client.Common.AmusementActionType.UseDevice: return new AmusementActionParam_UseItem();
                case PrideLor.Client.Common.AmusementActionType.LeaveDevice: return new AmusementActionParam_StopUseItem();
                case PrideLor.Client.Common.AmusementActionType.InviteDevice: return new AmusementActionParam_Invite();
                case PrideLor.Client.Common.AmusementActionType.RequestDevice: return new AmusementActionParam_GetRequest();
                case PrideLor.Client.Common.AmusementActionType.ResponseDevice: return new AmusementActionParam_Response();
                case PrideLor.Client.Common.AmusementActionType.Pose: return new AmusementActionParam_Pose();
                case PrideLor.Client.Common.AmusementActionType.StopPose: return new AmusementActionParam_StopPose();
                case PrideLor.Client.Common.AmusementActionType.GetTimeEggGiftList: return new AmusementActionParam_GetTimeEggGiftList();
                case PrideLor.Client.Common.AmusementActionType.CommitTimeEggInfo: return new AmusementActionParam_CommitTimeEggInfo();
                case PrideLor.Client.Common.AmusementActionType.CreateTimeEgg: return new AmusementActionParam_CreateEgg();
                case PrideLor.Client.Common.AmusementActionType.OpenTimeEgg: return new AmusementActionParam_OpenTimeEgg();
                default: return null;
            }
        }

        /// <summary>
        /// The given param when it is the one the type names, else a fresh one of that type (null when
        /// the type carries none), so what is written is what the reader of that type reads.
        /// </summary>
        public static AmusementActionParam ForType(byte actionType, AmusementActionParam param)
        {
            AmusementActionParam fresh = Create(actionType);
            // The runtime types are compared exactly. For example, a Pose type with an
            // AmusementActionParam_UseItem param returns a new AmusementActionParam_Pose, and a
            // null param or an unknown type returns whatever Create made.
            if (fresh != null && param != null && param.GetType() == fresh.GetType())
            {
                return param;
            }
            return fresh;
        }
    }

    //动作参数-----摆pose
    public class AmusementActionParam_Pose : AmusementActionParam
    {
        public AmusementActionParam_Pose() { }
        /// <summary>
        /// Pose: the request is 1 byte (the pose id), and the answer is 5 bytes (uint role id, then
        /// the pose byte).
        /// </summary>
        public override byte ActionType  		        { get { return (byte)PrideLor.Client.Common.AmusementActionType.Pose; } }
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

        /// <summary>
        /// Mirrors DoEncode, reading only the pose byte, because the request carries no role id.
        /// </summary>
        public override void DoDecodeRequest(NetReadBuffer DataIn)
        {
            m_PoseAniID = DataIn.GetByte();
        }
        public override void DoEncodeResult(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleID);
            DataOut.PutByte(m_PoseAniID);
        }
    }
    
    //动作参数-----停止pose
    public class AmusementActionParam_StopPose : AmusementActionParam
    {
        public AmusementActionParam_StopPose() { }
        public override byte ActionType  		        { get { return (byte)PrideLor.Client.Common.AmusementActionType.StopPose; } }
        /// <summary>
        /// StopPose: the request is empty and the answer is a single uint. DoDecodeRequest is not
        /// overridden, and the base no-op matches the empty request.
        /// </summary>
        public override void DoDecode(NetReadBuffer DataIn)
        {
            m_RoleID        = DataIn.GetUInt();
        }
        public override void DoEncode(NetWriteBuffer DataOut)
        {
        }
        public uint m_RoleID;

        public override void DoEncodeResult(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleID);
        }
    }

    //动作参数-----使用道具
    public class AmusementActionParam_UseItem : AmusementActionParam
    {
        public AmusementActionParam_UseItem() { }
        public override byte ActionType  		        { get { return (byte)PrideLor.Client.Common.AmusementActionType.UseDevice; } }
        public override void DoDecode(NetReadBuffer DataIn)
        {
            m_RoleID        = DataIn.GetUInt();
            m_ItemIndex     = DataIn.GetByte();
            m_PartnerType   = DataIn.GetByte();
            // The duration travels as an int but is kept as a float. DoEncodeResult casts it back
            // with (int), which truncates toward zero: 2.9f is written as 2. Ints above 16777216
            // may not survive the float, so 16777217 is stored as 16777216.
            int Duration    = DataIn.GetInt();
            m_Duration      = Duration;
            m_bIsInviter    = DataIn.GetBool();		 
			// The cost list is count-prefixed and appended to mListCost without clearing it first.
			ushort size     = DataIn.GetUShort();
			for (int i = 0; i < size; ++i)
			{
				RewardItemElem Cost = new RewardItemElem();
				Cost.doDecode(DataIn);
				mListCost.Add(Cost);
			}
        }
        public override void DoEncode(NetWriteBuffer DataOut)
        {
            // The request carries only the item index; every other field arrives in the answer.
            DataOut.PutByte(m_ItemIndex);
        }
        public uint     m_RoleID;
        public byte     m_ItemIndex;
        public byte     m_PartnerType;
        public float   m_Duration;
        public bool     m_bIsInviter;
        public List<RewardItemElem> mListCost = new List<RewardItemElem>();

        public override void DoDecodeRequest(NetReadBuffer DataIn)
        {
            m_ItemIndex = DataIn.GetByte();
        }
        public override void DoEncodeResult(NetWriteBuffer DataOut)
        {
            // Answer order: uint role id, item index byte, partner type byte, int duration, bool,
            // then the cost list; it has to match DoDecode.
            DataOut.PutUInt(m_RoleID);
            DataOut.PutByte(m_ItemIndex);
            DataOut.PutByte(m_PartnerType);
            DataOut.PutInt((int)m_Duration);
            DataOut.PutBool(m_bIsInviter);
            // RewardWire.EncodeList has to write the ushort count and elements that DoDecode reads
            // back.
            RewardWire.EncodeList(DataOut, mListCost);
        }
    }
    
    //动作参数-----停止使用道具
    public class AmusementActionParam_StopUseItem : AmusementActionParam
    {
        public AmusementActionParam_StopUseItem() { }
        public override byte ActionType  		        { get { return (byte)PrideLor.Client.Common.AmusementActionType.LeaveDevice; } }
        /// <summary>
        /// LeaveDevice: the request is empty and the answer is a single uint role id.
        /// </summary>
        public override void DoDecode(NetReadBuffer DataIn)
        {
            m_RoleID        = DataIn.GetUInt();
        }
        public override void DoEncode(NetWriteBuffer DataOut)
        {
        }
        public uint     m_RoleID;

        public override void DoEncodeResult(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleID);
        }
    }
    
    //动作参数-----发送请求
    public class AmusementActionParam_Invite : AmusementActionParam
    {
        public AmusementActionParam_Invite() { }
        public override byte ActionType  		        { get { return (byte)PrideLor.Client.Common.AmusementActionType.InviteDevice; } }
        /// <summary>
        /// Invite runs the other way: the request carries the invited role id and the answer
        /// carries nothing, so DoDecode and DoEncodeResult stay empty.
        /// </summary>
        public override void DoDecode(NetReadBuffer DataIn)
        {
        }
        public override void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleID);
        }
        public uint     m_RoleID;

        public override void DoDecodeRequest(NetReadBuffer DataIn)
        {
            m_RoleID = DataIn.GetUInt();
        }
    }

    //动作参数-----收到请求
    public class AmusementActionParam_GetRequest : AmusementActionParam
    {
        public AmusementActionParam_GetRequest() { }
        public override byte ActionType  		        { get { return (byte)PrideLor.Client.Common.AmusementActionType.RequestDevice; } }
        /// <summary>
        /// Answer order: uint id, name string, sex byte, VIP bool, ushort VIP level, item index
        /// byte, notice string. The request side is empty.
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

        /// <summary>
        /// Writes the fields in the same order DoDecode reads them; reordering either one breaks
        /// the other.
        /// </summary>
        public override void DoEncodeResult(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleID);
            DataOut.PutString(m_RoleName);
            DataOut.PutByte(m_RoleSex);
            DataOut.PutBool(m_bIsVIP);
            DataOut.PutUShort(m_nVIPLevel);
            DataOut.PutByte(m_ItemIndex);
            DataOut.PutString(m_Notice);
        }
    }
}

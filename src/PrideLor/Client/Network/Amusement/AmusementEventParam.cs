using System;

namespace PrideLor.Client.Network.Amusement
{
    /// <summary>
    /// 娱乐房间事件的基类
    /// </summary>
    public class AmusementEventParam
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AmusementEventParam()
        {
        }

        /// <summary>
        /// 事件ID
        /// </summary>
        public virtual byte EventID
        {
            // Nothing sets this, so the base class reports 0. Each subclass overrides it with its
            // own event type.
            get; private set;
        }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn">输入包</param>
        public virtual void DoDecode(NetReadBuffer DataIn)
        {
        }
        public virtual void DoEncode(NetWriteBuffer DataOut)
        {
        }

        /// <summary>
        /// The param of an event (PrideLor.Client.Common.AmusementEvent); null for an unknown one.
        /// </summary>
        public static AmusementEventParam Create(byte eventID)
        {
            switch ((PrideLor.Client.Common.AmusementEvent)eventID)
            {
                case PrideLor.Client.Common.AmusementEvent.MerryGoRound: return new AmusementEventParam_MerryGoRound();
                case PrideLor.Client.Common.AmusementEvent.ExtraExp: return new AmusementEventParam_ExtraExp();
                case PrideLor.Client.Common.AmusementEvent.PushSwing: return new AmusementEventParam_PushSwing();
                case PrideLor.Client.Common.AmusementEvent.UnderseaBoat: return new AmusementEventParam_UnderseaBoat();
                default: return null;
            }
        }

        /// <summary>
        /// The given param when it is the one the event names, else a fresh one (null for none).
        /// </summary>
        public static AmusementEventParam ForEvent(byte eventID, AmusementEventParam param)
        {
            AmusementEventParam fresh = Create(eventID);
            if (fresh != null && param != null && param.GetType() == fresh.GetType())
            {
                return param;
            }
            return fresh;
        }
    }

    /// <summary>
    /// 玩家使用旋转木马事件
    /// </summary>
    public class AmusementEventParam_MerryGoRound : AmusementEventParam
    {
        /// <summary>
        /// 总时长，以秒为单位
        /// </summary>
        public float m_Duration;

        /// <summary>
        /// 音乐播放名
        /// </summary>
        public string m_MusicName = String.Empty;

        /// <summary>
        /// 构造函数
        /// </summary>
        public AmusementEventParam_MerryGoRound()
        {
        }

        /// <summary>
        /// 事件ID
        /// </summary>
        public override byte EventID
        {
            // The enum value is a constant converted to byte here, so it must fit in 0..255 or
            // this line will not compile.
            get { return (int)PrideLor.Client.Common.AmusementEvent.MerryGoRound; }
        }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn">输入包</param>
        public override void DoDecode(NetReadBuffer DataIn)
        {
            // The duration arrives as a whole number of seconds in an int, so fractions cannot be
            // carried. For example, 45 becomes 45.0f.
            int tmp = DataIn.GetInt();
            m_Duration = tmp;
            // The music name follows the duration.
            m_MusicName = DataIn.GetPerfixString();
        }

        public override void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt((int)m_Duration);
            DataOut.PutString(m_MusicName);
        }
    }

    /// <summary>
    /// 玩家使用经验加成
    /// </summary>
    public class AmusementEventParam_ExtraExp : AmusementEventParam
    {
        /// <summary>
        /// 玩家角色ID
        /// </summary>
        public uint m_RoleID;

        /// <summary>
        /// 获得的额外经验
        /// </summary>
        public int m_Exp;

        /// <summary>
        /// 构造函数
        /// </summary>
        public AmusementEventParam_ExtraExp()
        {
        }

        /// <summary>
        /// 事件ID
        /// </summary>
        public override byte EventID
        {
            get { return (int)PrideLor.Client.Common.AmusementEvent.ExtraExp; }
        }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn">输入包</param>
        public override void DoDecode(NetReadBuffer DataIn)
        {
            // The role ID comes before the experience, and the experience is signed.
            m_RoleID = DataIn.GetUInt();
            m_Exp = DataIn.GetInt();
        }

        public override void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleID);
            DataOut.PutInt(m_Exp);
        }
    }

    /// <summary>
    /// 玩家使用秋千
    /// </summary>
    public class AmusementEventParam_PushSwing : AmusementEventParam
    {
        /// <summary>
        /// 玩家使用的秋千卡级别
        /// </summary>
        public byte m_PowerLev;

        /// <summary>
        /// 总时长，以秒为单位
        /// </summary>
        public float m_Duration;

        /// <summary>
        /// 音乐播放名
        /// </summary>
        public string m_MusicName = String.Empty;

        /// <summary>
        /// 构造函数
        /// </summary>
        public AmusementEventParam_PushSwing()
        {
        }

        /// <summary>
        /// 事件ID
        /// </summary>
        public override byte EventID
        {
            get { return (int)PrideLor.Client.Common.AmusementEvent.PushSwing; }
        }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn">输入包</param>
        public override void DoDecode(NetReadBuffer DataIn)
        {
            // The power level byte comes before the duration, which is the same whole-second int
            // as in the other events.
            m_PowerLev = DataIn.GetByte();
            int tmp = DataIn.GetInt();
            m_Duration = tmp;
        }

        public override void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_PowerLev);
            DataOut.PutInt((int)m_Duration);
        }
    }

    /// <summary>
    /// 玩家使用海底漫游船
    /// </summary>
    public class AmusementEventParam_UnderseaBoat : AmusementEventParam
    {
        /// <summary>
        /// 选择的目的地码头
        /// </summary>
        public byte m_DesDock;

        /// <summary>
        /// 总时长，以秒为单位
        /// </summary>
        public float m_Duration;

        /// <summary>
        /// 构造函数
        /// </summary>
        public AmusementEventParam_UnderseaBoat()
        {
        }

        /// <summary>
        /// 事件ID
        /// </summary>
        public override byte EventID
        {
            get { return (int)PrideLor.Client.Common.AmusementEvent.UnderseaBoat; }
        }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="DataIn">输入包</param>
        public override void DoDecode(NetReadBuffer DataIn)
        {
            // The dock byte comes before the duration, which is again whole seconds in an int.
            m_DesDock = DataIn.GetByte();
            int tmp = DataIn.GetInt();
            m_Duration = tmp;
        }

        public override void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_DesDock);
            DataOut.PutInt((int)m_Duration);
        }
    }
}

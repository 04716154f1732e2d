/*
 * Holds one activeness entry and moves it to and from the network buffers. doDecode reads a
 * condition byte, three unsigned 32-bit values and a string, in that order. doEncode writes the
 * same fields in the same order, so the two methods must change together.
 */
using PrideLor.Client.Common;
using System;

namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// 活跃度项
    /// </summary>
    public class ActivenessItemInfo
    {
        public ActivenessItemInfo()
        {
            // Starts as None until doDecode overwrites it. The other numeric properties start at
            // zero and Detail starts at null.
            Condition = EActivenessCondition.None;
        }

        /// <summary>
        /// 活跃度条件
        /// </summary>
        public EActivenessCondition Condition { get; private set; }

        /// <summary>
        /// 累加的情况下是累加的最小值，否则是其条件要求的最小值
        /// </summary>
        public UInt32 MinValue { get; private set; }

        /// <summary>
        /// 客户端是要显示此值，如果是累加条件，则自己加上MinValue，否则就是服务器发送给客户端的值  
        /// </summary>
        public UInt32 CurrentValue { get; private set; }

        /// <summary>
        /// 活跃度
        /// </summary>
        public UInt32 ActivenessValue { get; private set; }

        /// <summary>
        /// 活跃度描述
        /// </summary>
        public String Detail { get; private set; }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="dataIn"></param>
        public void doDecode(NetReadBuffer dataIn)
        {
            // The condition is one byte on the wire and is cast straight to the enum without a
            // range check, so an unknown byte becomes an unnamed enum value.
            Condition = (EActivenessCondition)dataIn.GetByte();
            MinValue = dataIn.GetUInt();
            CurrentValue = dataIn.GetUInt();
            ActivenessValue = dataIn.GetUInt();
            Detail = dataIn.GetPerfixString();
        }
        /// <summary>
        /// Writes the fields in the order doDecode reads them. Detail goes out through PutString,
        /// while doDecode reads it with GetPerfixString.
        /// </summary>
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte((byte)Condition);
            DataOut.PutUInt(MinValue);
            DataOut.PutUInt(CurrentValue);
            DataOut.PutUInt(ActivenessValue);
            DataOut.PutString(Detail);
        }
    }
}

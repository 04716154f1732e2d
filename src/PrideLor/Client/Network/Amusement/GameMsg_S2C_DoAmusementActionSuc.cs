/*
 * Carries the server's answer to a client amusement action: an action type byte followed by a
 * parameter block whose class is chosen from AmusementActionType. Decoding checks ten action kinds
 * in turn: pose, stop pose, use and leave device, request and response device, and four time-egg
 * steps. It creates the matching parameter class and lets that class read the rest of the payload.
 * Encoding writes the type byte and passes the parameter picked by AmusementActionParam.ForType to
 * its DoEncodeResult.
 */
using System;

namespace PrideLor.Client.Network.Amusement
{
    /// <summary>
    /// 响应客户端动作
    /// </summary>
    public class GameMsg_S2C_DoAmusementActionSuc : GameMsgBase
    {
        public byte                     m_ActionType;  // 类型
        /// <summary>
        /// After decode this holds the subclass matching m_ActionType; for a type outside the ten
        /// handled ones it keeps its previous value, which is null on a message from CreateMsg.
        /// </summary>
        public AmusementActionParam     m_Param;       // 参数

        public GameMsg_S2C_DoAmusementActionSuc()
            : base((Int32)Protocol.GAMEMSG_S2C_DO_AMUSEMENT_ACTION_SUC)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The type byte is read first because every later branch depends on it; the chosen
            // parameter class then reads its fields straight after it in the same buffer.
            m_ActionType = DataIn.GetByte();
            if (m_ActionType == (byte)PrideLor.Client.Common.AmusementActionType.Pose )
            {
                AmusementActionParam_Pose p = new AmusementActionParam_Pose();
                p.DoDecode(DataIn);
                m_Param = p;
            }
            else if (m_ActionType == (byte)PrideLor.Client.Common.AmusementActionType.StopPose)
            {
                AmusementActionParam_StopPose p = new AmusementActionParam_StopPose();
                p.DoDecode(DataIn);
                m_Param = p;
            }
            else if (m_ActionType == (byte)PrideLor.Client.Common.AmusementActionType.UseDevice)
            {
                // UseDevice and LeaveDevice map to the UseItem and StopUseItem parameter classes,
                // so the enum names and the class names differ here.
                AmusementActionParam_UseItem p = new AmusementActionParam_UseItem();
                p.DoDecode(DataIn);
                m_Param = p;
            }
            else if( m_ActionType == (byte)PrideLor.Client.Common.AmusementActionType.LeaveDevice )
            {
                AmusementActionParam_StopUseItem p = new AmusementActionParam_StopUseItem();
                p.DoDecode(DataIn);
                m_Param = p;
            }
            else if (m_ActionType == (byte)PrideLor.Client.Common.AmusementActionType.RequestDevice)
            {
                // RequestDevice decodes into AmusementActionParam_GetRequest, while
                // ResponseDevice, the last branch, uses AmusementActionParam_Response.
                AmusementActionParam_GetRequest p = new AmusementActionParam_GetRequest();
                p.DoDecode(DataIn);
                m_Param = p;
            }
            else if (m_ActionType == (byte)PrideLor.Client.Common.AmusementActionType.GetTimeEggGiftList)
            {
                AmusementActionParam_GetTimeEggGiftList p = new AmusementActionParam_GetTimeEggGiftList();
                p.DoDecode(DataIn);
                m_Param = p;
            }
            else if (m_ActionType == (byte)PrideLor.Client.Common.AmusementActionType.CommitTimeEggInfo)
            {
                AmusementActionParam_CommitTimeEggInfo p = new AmusementActionParam_CommitTimeEggInfo();
                p.DoDecode(DataIn);
                m_Param = p;
            }
            else if (m_ActionType == (byte)PrideLor.Client.Common.AmusementActionType.CreateTimeEgg)
            {
                AmusementActionParam_CreateEgg p = new AmusementActionParam_CreateEgg();
                p.DoDecode(DataIn);
                m_Param = p;
            }
            else if (m_ActionType == (byte)PrideLor.Client.Common.AmusementActionType.OpenTimeEgg)
            {
                AmusementActionParam_OpenTimeEgg p = new AmusementActionParam_OpenTimeEgg();
                p.DoDecode(DataIn);
                m_Param = p;
            }
            else if (m_ActionType == (byte)PrideLor.Client.Common.AmusementActionType.ResponseDevice)
            {
                AmusementActionParam_Response p = new AmusementActionParam_Response();
                p.DoDecode(DataIn);
                m_Param = p;
            }
            // Returns true even when no branch matched, so the result alone does not tell an
            // unknown type from a handled one.
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DoAmusementActionSuc();
        }

        /// <summary>
        /// The type byte, then the param the type names in the answer's layout (an invitation carries
        /// none).
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ActionType);
            AmusementActionParam param = AmusementActionParam.ForType(m_ActionType, m_Param);
            // When ForType returns null, only the type byte goes out.
            if (param != null)
            {
                param.DoEncodeResult(DataOut);
            }
            return true;
        }
    }
}

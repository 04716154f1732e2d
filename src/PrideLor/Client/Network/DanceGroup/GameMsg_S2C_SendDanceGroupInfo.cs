/*
 * Server message with a group's full details. It reads the group data with the All variant, then
 * the applicant list and the member list, each prefixed by an unsigned short count, and last the
 * activity base info. Unlike the player-state message, there is no header or gate, so the body is
 * always present.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.DanceGroup
{

	/// <summary>
	/// 属    性:发送舞团详细信息；
	/// </summary>
	public class GameMsg_S2C_SendDanceGroupInfo : GameMsgBase
	{
		public MyDanceGroupInfo m_GroupInfo = new MyDanceGroupInfo();
		public List<DanceGroupMember> m_DanceGroupMemberList = new List<DanceGroupMember>();
		public List<ApplyMemberInfo> m_ApplyMemberList = new List<ApplyMemberInfo>();	//请求加入舞团的玩家列表

		public DanceGroupActivityInfo m_DGAcitivtyInfo = new DanceGroupActivityInfo();	//“星球”信息
		public GameMsg_S2C_SendDanceGroupInfo()
			: base((int)MsgId.MSGID_S2C_SEND_GROUP_INFO)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			// Entries are appended to the lists, so decoding expects a fresh instance such as
			// CreateMsg returns.
			m_GroupInfo.doDecodeAll(DataIn);
			//申请加入舞团的成员列表；
			UInt16 uSize1 = DataIn.GetUShort();
			for (int i = 0; i < uSize1; i++)
			{
				ApplyMemberInfo applyInfo = new ApplyMemberInfo();
				applyInfo.doDecode(DataIn);
				m_ApplyMemberList.Add(applyInfo);
			}

			//舞团成员列表；
			UInt16 uSize = DataIn.GetUShort();
			for (int i = 0; i < uSize; i++)
			{
				DanceGroupMember member = new DanceGroupMember();
				member.doDecode(DataIn);
				m_DanceGroupMemberList.Add(member);
			}
		
			
			//舞力活动星球信息
			m_DGAcitivtyInfo.doDecodeBaseInfo(DataIn);

			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			m_GroupInfo.doEncodeAll(DataOut);
			// The applicant count is written before the member count, matching decode. Each list
			// must stay within 65535 entries because its count is cast to ushort.
			DataOut.PutUShort((ushort)m_ApplyMemberList.Count);
			for (int i = 0; i < m_ApplyMemberList.Count; ++i)
			{
			    m_ApplyMemberList[i].doEncode(DataOut);
			}
			DataOut.PutUShort((ushort)m_DanceGroupMemberList.Count);
			for (int i = 0; i < m_DanceGroupMemberList.Count; ++i)
			{
			    m_DanceGroupMemberList[i].doEncode(DataOut);
			}
			m_DGAcitivtyInfo.doEncodeBaseInfo(DataOut);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_SendDanceGroupInfo();
		}
	}
}

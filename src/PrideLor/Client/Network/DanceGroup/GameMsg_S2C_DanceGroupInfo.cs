/*
 * Server message with the player's group state. A header of group id, validity flag, click source
 * and has-group flag comes first. The full group body follows only when all three gates pass. That
 * body is the group data, then the applicant list, then the member list, each list prefixed by an
 * unsigned short count, and last the activity base info. doEncode mirrors doDecode field for
 * field.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.DanceGroup
{
	/// <summary>
	/// 属    性:获取舞团相关信息；
	/// </summary>
	public class GameMsg_S2C_DanceGroupInfo : GameMsgBase
	{
		public UInt32 m_nGroupID;		//舞团ID, 【0】表示玩家没有相关的舞团
		public Boolean m_bIsValid;		//UIFromGroup；【1】从GroupInfoManager中获取，【0】从服务器获取；
		public UInt16 m_ClickPlace;		//标记从哪个入口点击的舞团按钮（0为默认）
		public Boolean m_HasDanceGroup;
		public MyDanceGroupInfo m_MyGroupInfo = new MyDanceGroupInfo();
		public List<ApplyMemberInfo> m_ApplyMemberList = new List<ApplyMemberInfo>();
		public List<DanceGroupMember> m_DanceGroupMemberList = new List<DanceGroupMember>();

		public DanceGroupActivityInfo m_DGActivityInfo = new DanceGroupActivityInfo();	// 舞团活动星球信息
		
		public GameMsg_S2C_DanceGroupInfo()
			: base((int)MsgId.MSGID_S2C_DANCE_GROUP_INFO)
		{
		}

		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nGroupID = DataIn.GetUInt();
			m_bIsValid = DataIn.GetBool();
			m_ClickPlace = DataIn.GetUShort();
			m_HasDanceGroup = DataIn.GetBool();
			// Worked case: id 5, valid true, has-group false reads only the header, leaving both
			// lists empty and the nested objects at their defaults.
			if( m_nGroupID != 0 && m_bIsValid && m_HasDanceGroup)
			{
				m_MyGroupInfo.doDecodeAll(DataIn);
				//申请加入舞团的成员列表；
				UInt16 uSize1 = DataIn.GetUShort();
				// Entries are appended rather than replaced, so each decode expects a fresh
				// instance like the one CreateMsg returns; a count of 0 skips the loop.
				for (int i = 0; i < uSize1; i++)
				{
					ApplyMemberInfo applyInfo = new ApplyMemberInfo();
					applyInfo.doDecode(DataIn);
					m_ApplyMemberList.Add(applyInfo);
				}

				//舞团成员列表；
				UInt16 uSize = DataIn.GetUShort();	//长度
				for (int i = 0; i < uSize; i++)
				{
					DanceGroupMember member = new DanceGroupMember();
					member.doDecode(DataIn);
					m_DanceGroupMemberList.Add(member);
				}
		
				// The activity info follows both lists in the stream, so it must be read after
				// them.
				m_DGActivityInfo.doDecodeBaseInfo(DataIn);
			}
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_DanceGroupInfo();
		}

	    /// <summary>
	    /// The header; the group's data follows only when the id is nonzero and both flags are set.
	    /// </summary>
	    public override bool doEncode(NetWriteBuffer DataOut)
	    {
	        DataOut.PutUInt(m_nGroupID);
	        DataOut.PutBool(m_bIsValid);
	        DataOut.PutUShort(m_ClickPlace);
	        DataOut.PutBool(m_HasDanceGroup);
	        if (m_nGroupID != 0 && m_bIsValid && m_HasDanceGroup)
	        {
	            (m_MyGroupInfo ?? new MyDanceGroupInfo()).doEncodeAll(DataOut);
	            // A null list is written as count 0, and a null entry is encoded as a default
	            // object, so the count still matches the entries written. Lists must stay within
	            // 65535 entries because the count is cast to an unsigned short.
	            int n = m_ApplyMemberList == null ? 0 : m_ApplyMemberList.Count;
	            DataOut.PutUShort((UInt16)n);
	            for (int i = 0; i < n; i++)
	            {
	                (m_ApplyMemberList[i] ?? new ApplyMemberInfo()).doEncode(DataOut);
	            }
	            n = m_DanceGroupMemberList == null ? 0 : m_DanceGroupMemberList.Count;
	            DataOut.PutUShort((UInt16)n);
	            for (int i = 0; i < n; i++)
	            {
	                (m_DanceGroupMemberList[i] ?? new DanceGroupMember()).doEncode(DataOut);
	            }
	            (m_DGActivityInfo ?? new DanceGroupActivityInfo()).doEncodeBaseInfo(DataOut);
	        }
	        return true;
	    }
	}
}

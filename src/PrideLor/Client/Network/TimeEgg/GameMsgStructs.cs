/*
 * Time-egg messages. An empty client request asks for the egg reward. The reply carries two reward
 * lists and two money amounts. A separate sync message delivers the role's eggs, each as a
 * TimeEggInfo, plus a title and content string. Each decode reads in the same order its encode
 * writes, and the decoders append to lists without clearing them first.
 */
using System;
using System.Collections.Generic;
using PrideLor.Client.Network;


namespace PrideLor.Client.Network.TimeEgg
{
	//时光蛋信息
	public class TimeEggInfo
	{
		public int                  	m_bEggID;
		public int                  	m_AmusementSceneID;
		/// <summary>
		/// Held as a float but carried as an int. Decoding 3600 gives 3600f, and encoding 3600.9f
		/// sends 3600 because the cast drops the fraction.
		/// </summary>
		public float                 	m_EndTime;
		public UInt32                  	m_CoupleRoleID;		//异性ID
		public string           		m_CoupleRoleName = string.Empty; //异性名字
		/// <summary>
		/// Local callback that is never written to or read from the buffer; it stays null after
		/// decode until a caller assigns it.
		/// </summary>
		public TimeEggCallBK		OnFinish;

		public TimeEggInfo()
		{}

		/// <summary>
		/// Reads egg ID, scene ID, end time, partner role ID and partner name, in the same order
		/// doEncode writes them.
		/// </summary>
		public void doDecode(NetReadBuffer DataIn)
		{
			m_bEggID = DataIn.GetInt();
			m_AmusementSceneID = DataIn.GetInt();
			m_EndTime = DataIn.GetInt();
			m_CoupleRoleID = DataIn.GetUInt();
			m_CoupleRoleName = DataIn.GetPerfixString();
		}
		public void doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutInt(m_bEggID);
			DataOut.PutInt(m_AmusementSceneID);
			DataOut.PutInt((int)m_EndTime);
			DataOut.PutUInt(m_CoupleRoleID);
			DataOut.PutString(m_CoupleRoleName);
		}
	};

	// 领取时光蛋奖励 C-S
	public class GameMsg_C2S_QueryTimeEggReward : GameMsgBase
	{
		public GameMsg_C2S_QueryTimeEggReward() : base((ushort)GameMsgI.C2S_QueryTimeEggReward)
		{}

		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			return true;
		}
	}

	// 时光蛋奖励同步 S-C
	public class GameMsg_S2C_QueryTimeEggReward : GameMsgBase
	{
		public int                          m_nMoney;
		public int                          m_nExtraMoney;
		public List<RewardItemElem>         mListReward = new List<RewardItemElem>();
		public List<RewardItemElem>			mExtraListReward = new List<RewardItemElem>();

		public GameMsg_S2C_QueryTimeEggReward() : base((ushort)GameMsgI.S2C_QueryTimeEggReward)
		{}

		/// <summary>
		/// Both lists are read first, each preceded by a ushort count, and the two int money values
		/// come last. Entries are appended, so decoding into an instance that already holds items
		/// extends the lists.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			UInt16 mUShort = DataIn.GetUShort();
			for (int i = 0; i < mUShort; i++)
			{
				RewardItemElem rewardItem = new RewardItemElem();
				rewardItem.doDecode(DataIn);
				mListReward.Add(rewardItem);
			}

			mUShort = DataIn.GetUShort();
			for (int i = 0; i < mUShort; i++)
			{
				RewardItemElem rewardItem = new RewardItemElem();
				rewardItem.doDecode(DataIn);
				mExtraListReward.Add(rewardItem);
			}

			m_nMoney = DataIn.GetInt();
			m_nExtraMoney = DataIn.GetInt();
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_QueryTimeEggReward();
		}

	    /// <summary>
	    /// Writes the two lists through RewardWire.EncodeList, then the two ints, keeping the order
	    /// doDecode expects.
	    /// </summary>
	    public override bool doEncode(NetWriteBuffer DataOut)
	    {
	        RewardWire.EncodeList(DataOut, mListReward);
	        RewardWire.EncodeList(DataOut, mExtraListReward);
	        DataOut.PutInt(m_nMoney);
	        DataOut.PutInt(m_nExtraMoney);
	        return true;
	    }
	}

	// 时光蛋同步 S-C
	public class GameMsg_S2C_SyncRoleTimeEggInfo : GameMsgBase
	{
		public UInt16                  	m_nCount;
		public List<TimeEggInfo>     	m_TimeEggList = new List<TimeEggInfo>();
		public string                 	m_strEggTitle = string.Empty;
		public string                 	m_strEggContent = string.Empty;

		public GameMsg_S2C_SyncRoleTimeEggInfo() : base((ushort)GameMsgI.S2C_SyncRoleTimeEggInfo)
		{}

		/// <summary>
		/// The count comes first, then that many TimeEggInfo bodies, then the title and content
		/// strings. A count of 0 goes directly to the two strings.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nCount = DataIn.GetUShort();

			for (int i = 0; i < m_nCount; i ++)
			{
				TimeEggInfo info = new TimeEggInfo();
				info.doDecode(DataIn);

				m_TimeEggList.Add(info);
			}
			m_strEggTitle = DataIn.GetPerfixString();
			m_strEggContent = DataIn.GetPerfixString();

			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_SyncRoleTimeEggInfo();
		}

	    public override bool doEncode(NetWriteBuffer DataOut)
	    {
	        // A null list encodes as a zero count; the count is cast to UInt16 to match the
	        // GetUShort read in doDecode.
	        int n = m_TimeEggList == null ? 0 : m_TimeEggList.Count;
	        DataOut.PutUShort((UInt16)n);
	        // A null entry is replaced by a blank TimeEggInfo, so its zero fields still fill the
	        // slot the count promised.
	        for (int i = 0; i < n; i++)
	        {
	            (m_TimeEggList[i] ?? new TimeEggInfo()).doEncode(DataOut);
	        }
	        DataOut.PutString(m_strEggTitle);
	        DataOut.PutString(m_strEggContent);
	        return true;
	    }
	}
}

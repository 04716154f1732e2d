/*
 * Defines the wire layouts for the live-room lobby, room list, hot-value and audition-ranking
 * messages, plus a few general lobby requests. Each type pairs a doEncode and a doDecode that
 * write and read the same fields in the same order through NetWriteBuffer and NetReadBuffer.
 * Fields carry no tags, so the two methods must stay in step. Three row types (brief room info,
 * hot row, audition score row) sit inside the paged list replies, which send the current page, a
 * total count and a 16-bit row count ahead of the rows. Server replies expose a static CreateMsg
 * that returns an empty instance for doDecode to fill. The two ranking replies sort their rows by
 * place after decoding and write them out in place order.
 */
using System.Collections.Generic;
using PrideLor.Client.Common;

namespace PrideLor.Client.Network.Lantern
{
	/// <summary>
	/// One entry of the room list reply; GetLiveRoomListRes builds a new instance for each counted
	/// row and has it decode itself from the shared buffer.
	/// </summary>
	public class LiveRoomBriefInfo
	{
		public uint m_nRoomID = 0u;
		public string m_nRoomName = string.Empty;
		public byte m_RoomStatus = 0;
		/// <summary>
		/// Defaults to 3, the same default as mLiveMode in GameMsg_C2S_CreateLiveRoom. A default
		/// instance that stands in for a null list entry on encode therefore goes out with mode 3.
		/// </summary>
		public byte m_nModeID = 3;
		public ushort m_nAudienceCount = 0;
		public string m_strOtherContent = string.Empty;
		public List<string> m_szPlayerName = new List<string>();

		
		public LiveRoomBriefInfo()
		{
		}
		
		/// <summary>
		/// Reads room id, name, status, mode, audience count and extra text, then the counted
		/// names, in the exact order doEncode writes them. A mismatch would shift every later read,
		/// including the rows that follow this one in the list.
		/// </summary>
		public void doDecode(NetReadBuffer DataIn)
		{
			this.m_nRoomID = DataIn.GetUInt();
			this.m_nRoomName = DataIn.GetPerfixString();
			this.m_RoomStatus = DataIn.GetByte();
			this.m_nModeID = DataIn.GetByte();
			this.m_nAudienceCount = DataIn.GetUShort();
			this.m_strOtherContent = DataIn.GetPerfixString();
			// Names arrive behind a 16-bit count, and a count of 0 leaves the list as it was.
			// Names are appended to the existing list, which is why callers give each decode a new
			// instance.
			ushort num = DataIn.GetUShort();
			for (int i = 0; i < num; i++)
			{
				this.m_szPlayerName.Add(DataIn.GetPerfixString());
			}
		}

	    public void doEncode(NetWriteBuffer DataOut)
	    {
	        DataOut.PutUInt(this.m_nRoomID);
	        DataOut.PutString(this.m_nRoomName);
	        DataOut.PutByte(this.m_RoomStatus);
	        DataOut.PutByte(this.m_nModeID);
	        DataOut.PutUShort(this.m_nAudienceCount);
	        DataOut.PutString(this.m_strOtherContent);
	        // A null name list goes out as count 0 with no names, and the reader then decodes it
	        // as an empty list.
	        int n = this.m_szPlayerName == null ? 0 : this.m_szPlayerName.Count;
	        DataOut.PutUShort((ushort)n);
	        for (int i = 0; i < n; i++)
	        {
	            DataOut.PutString(this.m_szPlayerName[i]);
	        }
	    }
	}

	/// <summary>
	/// One row of the hot-value ranking. Apart from the prefixed name, all of its fields have a
	/// fixed size.
	/// </summary>
	public class LiveRoomHotInfo
	{
		public uint m_RoleID = 0u;
		public string m_RoleName = string.Empty;
		public ushort m_Place = 0;
		public uint m_Hot = 0u;

		public LiveRoomHotInfo()
		{
		}
		
		/// <summary>
		/// Returns true in every case. The list reply that calls it ignores the return value, so it
		/// signals nothing.
		/// </summary>
		public bool doDecode(NetReadBuffer DataIn)
		{
			this.m_RoleID = DataIn.GetUInt();
			this.m_RoleName = DataIn.GetPerfixString();
			this.m_Place = DataIn.GetUShort();
			this.m_Hot = DataIn.GetUInt();
			return true;
		}
		public bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(this.m_RoleID);
			DataOut.PutString(this.m_RoleName);
			DataOut.PutUShort(this.m_Place);
			DataOut.PutUInt(this.m_Hot);
			return true;
		}
	}

	public class LiveRoomAuditionScoreInfo
	{
		public uint m_RoleID = 0u;
		public string m_RoleName = string.Empty;
		public ushort m_Place = 0;
		public uint m_Score = 0u;
		/// <summary>
		/// Sent as a single byte. Decode casts that byte straight to LiveRoomAuditionScoreTide
		/// without a range check, so a value with no named member is kept as the raw number.
		/// </summary>
		public LiveRoomAuditionScoreTide m_bTide;
		
		public LiveRoomAuditionScoreInfo()
		{
		}
		
		public void doDecode(NetReadBuffer DataIn)
		{
			this.m_RoleID = DataIn.GetUInt();
			this.m_RoleName = DataIn.GetPerfixString();
			this.m_Place = DataIn.GetUShort();
			this.m_Score = DataIn.GetUInt();
			this.m_bTide = (LiveRoomAuditionScoreTide)DataIn.GetByte();
		}
		public void doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(this.m_RoleID);
			DataOut.PutString(this.m_RoleName);
			DataOut.PutUShort(this.m_Place);
			DataOut.PutUInt(this.m_Score);
			DataOut.PutByte((byte)this.m_bTide);
		}
	}

	// 进入紫灯房
	public class GameMsg_C2S_EnterLiveLobby : GameMsgBase
	{
        /// <summary>
        /// The body is empty: both codec methods write and read nothing, so the opcode alone
        /// carries the request.
        /// </summary>
        public GameMsg_C2S_EnterLiveLobby(): base(7681)
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
            return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			return true;
		}
	}

    // 成功进入紫灯房
    public class GameMsg_S2C_EnterLiveLobbyRes : GameMsgBase
    {
        public bool m_bIsGM;
        public string mLiveRoomTitle = string.Empty;
        public string mLiveRoomRule = string.Empty;
        public List<uint> m_MaleDefaultCloth = new List<uint>();
        public List<uint> m_FemaleDefaultCloth = new List<uint>();
        public string m_strError = string.Empty;
        /// <summary>
        /// The opcode comes from the CMD enum here rather than from a literal number.
        /// </summary>
        public GameMsg_S2C_EnterLiveLobbyRes(): base((ushort)CMD.CMD_ENTER_LIVE_LOBBY_SUC)
        {
        }
        /// <summary>
        /// Wire order: GM flag, title, rule, male cloth ids, female cloth ids, error text. Each id
        /// list is a ushort count followed by that many uints.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            this.m_bIsGM = DataIn.GetBool();
            this.mLiveRoomTitle = DataIn.GetPerfixString();
            this.mLiveRoomRule = DataIn.GetPerfixString();
            ushort num = DataIn.GetUShort();
            int i = 0;
            while (i < num)
            {
                this.m_MaleDefaultCloth.Add(DataIn.GetUInt());
                i++;
            }
            // Reuses num for the second list's count. The male loop has consumed all its ids by
            // this point, so this read lands on the female count.
            num = DataIn.GetUShort();
            int j = 0;
            while (j < num)
            {
                this.m_FemaleDefaultCloth.Add(DataIn.GetUInt());
                j++;
            }
            this.m_strError = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_EnterLiveLobbyRes();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(this.m_bIsGM);
            DataOut.PutString(this.mLiveRoomTitle);
            DataOut.PutString(this.mLiveRoomRule);
            // Both lists go through one loop in this order, so male ids always come before female
            // ids, matching the two back-to-back read loops in doDecode. A null list is written as
            // count 0.
            List<uint>[] lists = { this.m_MaleDefaultCloth, this.m_FemaleDefaultCloth };
            foreach (List<uint> list in lists)
            {
                int n = list == null ? 0 : list.Count;
                DataOut.PutUShort((ushort)n);
                for (int i = 0; i < n; i++)
                {
                    DataOut.PutUInt(list[i]);
                }
            }
            DataOut.PutString(this.m_strError);
            return true;
        }
    }

    //离开紫灯房
    public class GameMsg_C2S_ExitLiveLobby : GameMsgBase
    {
        public GameMsg_C2S_ExitLiveLobby(): base(7683)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    //获取房间列表
    public class GameMsg_C2S_GetLiveRoomList : GameMsgBase
    {
        public ushort m_nPage;
        /// <summary>
        /// The request body is the page number alone.
        /// </summary>
        public GameMsg_C2S_GetLiveRoomList(): base(7684)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(this.m_nPage);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            this.m_nPage = DataIn.GetUShort();
            return true;
        }
    }

    //获取房间列表完成
    public class GameMsg_S2C_GetLiveRoomListRes : GameMsgBase
    {
        public List<LiveRoomBriefInfo> m_RoomInfoList = new List<LiveRoomBriefInfo>();
        public ushort m_nCurPage = 0;
        public ushort m_nTotalCount = 0;
        public GameMsg_S2C_GetLiveRoomListRes(): base(7685)
        {
        }
        /// <summary>
        /// Reads three ushorts in turn: current page, total count, then the number of rows actually
        /// present in this packet. Only the last one drives the loop.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            this.m_nCurPage = DataIn.GetUShort();
            this.m_nTotalCount = DataIn.GetUShort();
            ushort num = DataIn.GetUShort();
            int i = 0;
            while (i < num)
            {
                // Each row gets a new instance because LiveRoomBriefInfo.doDecode appends player
                // names rather than replacing them.
                LiveRoomBriefInfo liveRoomBriefInfo = new LiveRoomBriefInfo();
                liveRoomBriefInfo.doDecode(DataIn);
                this.m_RoomInfoList.Add(liveRoomBriefInfo);
                i++;
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetLiveRoomListRes();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(this.m_nCurPage);
            DataOut.PutUShort(this.m_nTotalCount);
            // A null list is written as zero rows.
            int n = this.m_RoomInfoList == null ? 0 : this.m_RoomInfoList.Count;
            DataOut.PutUShort((ushort)n);
            // A null entry is replaced by a default LiveRoomBriefInfo, so the count already
            // written still matches the number of rows that follow.
            for (int i = 0; i < n; i++)
            {
                (this.m_RoomInfoList[i] ?? new LiveRoomBriefInfo()).doEncode(DataOut);
            }
            return true;
        }
    }

    //创建房间
    public class GameMsg_C2S_CreateLiveRoom : GameMsgBase
    {
        public byte mLiveMode = 3;
        /// <summary>
        /// The array has four fixed slots. doEncode always writes four uints, and doDecode always
        /// allocates a new four-element array before filling it.
        /// </summary>
        public uint[] mPlayerID = new uint[4];
        public string m_strOtherContent = string.Empty;
        public byte m_nPhoneOS = 0;
        public GameMsg_C2S_CreateLiveRoom(): base(7686)
        {
        }
        /// <summary>
        /// Wire order: mode byte, four player ids, extra text, phone OS byte.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(this.mLiveMode);
            // Always writes exactly four ids; slots left unset (or missing) go out as 0.
            for (int i = 0; i < 4; i++)
			{
                DataOut.PutUInt(mPlayerID != null && i < mPlayerID.Length ? mPlayerID[i] : 0u);
			}
            DataOut.PutString(this.m_strOtherContent);
            DataOut.PutByte(this.m_nPhoneOS);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            this.mLiveMode = DataIn.GetByte();
            // Decode allocates a new array, so an array assigned earlier with a different length
            // or null cannot break the indexed writes below.
            this.mPlayerID = new uint[4];
            for (int i = 0; i < 4; i++)
            {
                this.mPlayerID[i] = DataIn.GetUInt();
            }
            this.m_strOtherContent = DataIn.GetPerfixString();
            this.m_nPhoneOS = DataIn.GetByte();
            return true;
        }
    }

    // 创建房间失败
    public class GameMsg_S2C_CreateLiveRoomFail : GameMsgBase
    {
        public string mErrorString = string.Empty;
        /// <summary>
        /// The opcode comes from the EMessage enum. The body holds only the error text.
        /// </summary>
        public GameMsg_S2C_CreateLiveRoomFail(): base((ushort)EMessage.PT_IC_RETURN_CREATE_LIVE_ROOM_FAIL)
        {
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            this.mErrorString = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(this.mErrorString);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CreateLiveRoomFail();
        }
    }

    //进入房间
    public class GameMsg_C2S_EnterLiveRoom : GameMsgBase
    {
        public uint m_nRoomID = 0u;
        public byte m_nPhoneOS = 0;
        public GameMsg_C2S_EnterLiveRoom(): base(7689)
        {
        }
        /// <summary>
        /// Writes the room id before the phone OS byte. GameMsg_C2S_InviteeResponse uses the
        /// opposite order.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(this.m_nRoomID);
            DataOut.PutByte(this.m_nPhoneOS);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            this.m_nRoomID = DataIn.GetUInt();
            this.m_nPhoneOS = DataIn.GetByte();
            return true;
        }
    }

    // 进入房间失败
    public class GameMsg_S2C_EnterLiveRoomFail : GameMsgBase
    {
        public string mErrorString = string.Empty;
        public GameMsg_S2C_EnterLiveRoomFail(): base((ushort)EMessage.PT_MP_FC_RESP_HJOIN_ROOM_FAIL)
        {
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            this.mErrorString = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(this.mErrorString);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_EnterLiveRoomFail();
        }
    }

    //热力值
    public class GameMsg_C2S_GetLiveRoomHotList : GameMsgBase
    {
        /// <summary>
        /// Sent as one byte, so the HotType values in use must fit in 0–255 to survive the cast
        /// both ways.
        /// </summary>
        public HotType m_HotType;
        public ushort m_nPage;
        public GameMsg_C2S_GetLiveRoomHotList(): base(7711)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte((byte)m_HotType);
            DataOut.PutUShort(this.m_nPage);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_HotType = (HotType)DataIn.GetByte();
            this.m_nPage = DataIn.GetUShort();
            return true;
        }
    }
	//获取热力值
	public class GameMsg_S2C_GetLiveRoomHotListRes : GameMsgBase
	{
		public List<LiveRoomHotInfo> mLiveRoomHotList = new List<LiveRoomHotInfo>();
		public ushort m_nCurPage = 0;
		public ushort m_nTotalCount = 0;
		public GameMsg_S2C_GetLiveRoomHotListRes() : base(7712)
		{
		}
		/// <summary>
		/// Reads the page, then the total, then the row count. The list is cleared first, so
		/// decoding into a reused instance replaces its rows instead of adding to them.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			this.m_nCurPage = DataIn.GetUShort();
			this.m_nTotalCount = DataIn.GetUShort();
			mLiveRoomHotList.Clear();
			ushort num = DataIn.GetUShort();
			int i = 0;
			while (i < num)
			{
				LiveRoomHotInfo liveRoomHotInfo = new LiveRoomHotInfo();
				liveRoomHotInfo.doDecode(DataIn);
				this.mLiveRoomHotList.Add(liveRoomHotInfo);
				i++;
			}
			// Orders rows by ascending place, whatever order they arrive in; rows arriving with
			// places 3, 1, 2 end up as 1, 2, 3. List.Sort is not stable, so rows with equal places
			// can come out in any order.
			this.mLiveRoomHotList.Sort(delegate(LiveRoomHotInfo a, LiveRoomHotInfo b)
			{
				return a.m_Place.CompareTo(b.m_Place);
			});
			return true;
		}

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetLiveRoomHotListRes();
        }

        /// <summary>
        /// Rows go out in place order (the order the reader sorts them into).
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(this.m_nCurPage);
            DataOut.PutUShort(this.m_nTotalCount);
            // Works on a copy, so sorting for output leaves the order of mLiveRoomHotList
            // unchanged. A null entry becomes a default row with place 0, which sorts to the
            // front.
            List<LiveRoomHotInfo> rows = new List<LiveRoomHotInfo>();
            if (this.mLiveRoomHotList != null)
            {
                foreach (LiveRoomHotInfo r in this.mLiveRoomHotList)
                {
                    rows.Add(r ?? new LiveRoomHotInfo());
                }
            }
            // OrderBy is stable, so rows with equal places keep their list order on the wire,
            // unlike the Sort in doDecode.
            rows = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(rows, r => r.m_Place));
            // The count is taken from the copied list after null entries were replaced, so it
            // always equals the number of rows written below.
            DataOut.PutUShort((ushort)rows.Count);
            foreach (LiveRoomHotInfo r in rows)
            {
                r.doEncode(DataOut);
            }
            return true;
        }
    }

    /// <summary>
    /// Requests one page of the audition ranking. The first-open flag follows the page number.
    /// </summary>
    public class GameMsg_C2S_GetLiveRoomAuditionScoreList : GameMsgBase
    {
        public ushort m_nPage;
        public bool m_bIsFirstOpen;
        public GameMsg_C2S_GetLiveRoomAuditionScoreList() : base(7713)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(this.m_nPage);
            DataOut.PutBool(m_bIsFirstOpen);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            this.m_nPage = DataIn.GetUShort();
            m_bIsFirstOpen = DataIn.GetBool();
            return true;
        }
    }

	//获取海选结果
	public class GameMsg_S2C_GetLiveRoomAuditionScoreListRes : GameMsgBase
	{
        /// <summary>
        /// Despite the name, this list holds LiveRoomAuditionScoreInfo rows.
        /// </summary>
        public List<LiveRoomAuditionScoreInfo> mLiveRoomHotList = new List<LiveRoomAuditionScoreInfo>();
		public ushort m_nCurPage = 0;
		public ushort m_nTotalCount = 0;
		public GameMsg_S2C_GetLiveRoomAuditionScoreListRes() : base(7714)
		{
		}
		/// <summary>
		/// Same framing as the hot list reply: page, total, row count, then rows. Each row here
		/// ends with the tide byte.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			this.m_nCurPage = DataIn.GetUShort();
			this.m_nTotalCount = DataIn.GetUShort();
			mLiveRoomHotList.Clear();
			ushort num = DataIn.GetUShort();
			int i = 0;
			while (i < num)
			{
				LiveRoomAuditionScoreInfo liveRoomHotInfo = new LiveRoomAuditionScoreInfo();
                liveRoomHotInfo.doDecode(DataIn);
				this.mLiveRoomHotList.Add(liveRoomHotInfo);
				i++;
			}
			// Sorts by ascending place, and, as with the hot list, rows that share a place come
			// out in no fixed order.
			this.mLiveRoomHotList.Sort(delegate (LiveRoomAuditionScoreInfo a, LiveRoomAuditionScoreInfo b)
			{
				return a.m_Place.CompareTo(b.m_Place);
			});
			return true;
		}

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetLiveRoomAuditionScoreListRes();
        }

	    /// <summary>
	    /// Rows go out in place order (the order the reader sorts them into).
	    /// </summary>
	    public override bool doEncode(NetWriteBuffer DataOut)
	    {
	        DataOut.PutUShort(this.m_nCurPage);
	        DataOut.PutUShort(this.m_nTotalCount);
	        // Copies the rows, turning null entries into defaults with place 0 that sort first,
	        // then stable-orders the copy by place. The count written matches the rows sent.
	        List<LiveRoomAuditionScoreInfo> rows = new List<LiveRoomAuditionScoreInfo>();
	        if (this.mLiveRoomHotList != null)
	        {
	            foreach (LiveRoomAuditionScoreInfo r in this.mLiveRoomHotList)
	            {
	                rows.Add(r ?? new LiveRoomAuditionScoreInfo());
	            }
	        }
	        rows = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(rows, r => r.m_Place));
	        DataOut.PutUShort((ushort)rows.Count);
	        foreach (LiveRoomAuditionScoreInfo r in rows)
	        {
	            r.doEncode(DataOut);
	        }
	        return true;
	    }
	}

    // 获取我的名次
    public class GameMsg_C2S_GetMyAuditionScore : GameMsgBase
    {
        public GameMsg_C2S_GetMyAuditionScore(): base(7719)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    // 返回我的名次
    public class GameMsg_S2C_GetMyAuditionScore : GameMsgBase
    {
        public uint m_Score = 0;
        /// <summary>
        /// A signed int, read with GetInt, unlike the ushort place carried in the list rows.
        /// </summary>
        public int m_Place = 0;
        public int m_ScoreRefreshTime = 0;//下次更新时间
        public GameMsg_S2C_GetMyAuditionScore(): base((ushort)CMD.CMD_GET_MY_AUDITIONSCORE)
        {
        }
        /// <summary>
        /// Wire order: score, place, refresh time, mirrored by doEncode.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Score = DataIn.GetUInt();
            m_Place = DataIn.GetInt();
            m_ScoreRefreshTime = DataIn.GetInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_Score);
            DataOut.PutInt(m_Place);
            DataOut.PutInt(m_ScoreRefreshTime);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetMyAuditionScore();
        }
    }

    // 紫灯房海选
    public class GameMsg_C2S_LiveRoomJoinAudition : GameMsgBase
    {
        public byte m_nPhoneOS;
        public GameMsg_C2S_LiveRoomJoinAudition(): base(7721)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The body is the phone OS byte alone.
            DataOut.PutByte(m_nPhoneOS);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nPhoneOS = DataIn.GetByte();
            return true;
        }
    }
    
	// 紫灯房 返回海选失败
	public class GameMsg_S2C_LiveRoomJoinAutitionFail : GameMsgBase
	{
        public string m_strError = string.Empty;
		public uint m_WaitTime = 0;
		public GameMsg_S2C_LiveRoomJoinAutitionFail() : base((ushort)EMessage.PT_MP_ACK_JOIN_AUDITION_FAIL)
		{
		}

		/// <summary>
		/// Reads the error text before the wait time, the same order doEncode writes them.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_strError = DataIn.GetPerfixString();
			m_WaitTime = DataIn.GetUInt();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutString(m_strError);
			DataOut.PutUInt(m_WaitTime);
			return true;
		}

		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_LiveRoomJoinAutitionFail();
		}
	}

	// 退出海选
	public class GameMsg_C2S_LiveRoomCancelAudition : GameMsgBase
	{
		public GameMsg_C2S_LiveRoomCancelAudition(): base(7723)
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
            return true;
        }
		public override bool doDecode(NetReadBuffer DataIn)
		{
			return true;
		}
	}
    
	public class GameMsg_C2S_EnterLobby : GameMsgBase
	{
		/// <summary>
		/// This request and the exit request below both have empty bodies, so only their opcodes
		/// 5121 and 5122 reach the wire.
		/// </summary>
		public GameMsg_C2S_EnterLobby() : base(5121)
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			return true;
		}
	}

	
	public class GameMsg_C2S_ExitLobby : GameMsgBase
	{
		public GameMsg_C2S_ExitLobby() : base(5122)
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			return true;
		}
	}

	//请求room list
	public class GameMsg_C2S_GetRoomList : GameMsgBase
	{
		public bool m_bAll;
		public byte m_nMode;
		public ushort m_nPage;
		public GameMsg_C2S_GetRoomList() : base(5123)
		{
		}
		/// <summary>
		/// Wire order: the all flag, the mode byte, then the page number.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutBool(this.m_bAll);
			DataOut.PutByte(this.m_nMode);
			DataOut.PutUShort(this.m_nPage);
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			this.m_bAll = DataIn.GetBool();
			this.m_nMode = DataIn.GetByte();
			this.m_nPage = DataIn.GetUShort();
			return true;
		}
	}

	//取消匹配
	public class GameMsg_C2S_CancelMatch : GameMsgBase
	{
		public GameMsg_C2S_CancelMatch() : base(5133)
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			return true;
		}
	}

	//同意邀请
	public class GameMsg_C2S_InviteeResponse : GameMsgBase
	{
		public bool m_bAccept;
		public byte m_nPhoneOS = 0;
		public uint m_nRoomID = 0u;
		public GameMsg_C2S_InviteeResponse() : base(5156)
		{
		}
		/// <summary>
		/// Writes the accept flag, then the phone OS byte, then the room id, and doDecode reads
		/// them back in that order.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutBool(this.m_bAccept);
			DataOut.PutByte(m_nPhoneOS);
			DataOut.PutUInt(this.m_nRoomID);
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			this.m_bAccept = DataIn.GetBool();
			m_nPhoneOS = DataIn.GetByte();
			this.m_nRoomID = DataIn.GetUInt();
			return true;
		}
	}
}

/*
 * Studio room messages and the data blocks they carry. StudioMsgPlayer, StudioMsgNPCInfo and
 * StudioMsgInfo each read and write a fixed field sequence. StudioMsgInfo nests the other two as
 * counted lists, placed after its own counted lists of backgrounds and group actions. Requests
 * carry small fields such as a studio type, a role id, an invite list or a state byte, and each
 * server reply has a static CreateMsg returning an empty instance for doDecode. Seat numbers are
 * not on the wire: StudioMsgInfo.DoDecode assigns them from the guest order.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Studio
{
	//玩家信息
	//客户端显示的
	public class StudioMsgPlayer
	{
		//角色ID
		public uint m_nRoleId = 0;
		/// <summary>
		/// Starts empty rather than null, like the other strings here, until DoDecode overwrites
		/// it.
		/// </summary>
		public string m_strRoleName = string.Empty;
		//角色性别
		public byte m_nRoleSex = 0;
		//角色肤色
		public byte m_nRoleSkin = 0;
		//角色舞团名
		public string m_strDanceGroupName = string.Empty;
		public byte m_nDanceGroupPos = 0;
		//角色舞团徽章
		public ushort m_nDanceGroupBadge = 0;
		public ushort m_nDanceGroupEffect = 0;
        //是否所有者(房间所有者)
		public bool m_bHost = false;
		//角色进入位置
		public byte m_nPos = 0;
		//0:在观看
		//1:在表演
		public byte m_State = 0;
		//是否是VIP
		public bool m_bIsVip;
		//VIP等级
		public ushort m_VipLevel;

        /// <summary>
        /// Read right after the VIP level and copied into BriefAttr by GetBriefAttr.
        /// </summary>
        public ushort m_nTransformId;

        //装备包
        public NetReadBuffer m_ItemPacket = null;
        /// <summary>
        /// Raw bytes from the second GetFixLenBytes block, wrapped in their own NetReadBuffer and
        /// left unparsed here. Stays null when that block comes back null.
        /// </summary>
        public NetReadBuffer m_GenePacket = null;

        //宠物
        public PrideLor.Client.Network.Pet.PlayerPet m_PlayerPet = null;

        //勋章信息
        public List<Medal.MedalDisplayInfo> m_listMedalInfo = new List<Medal.MedalDisplayInfo>();
        
        /// <summary>
        /// Reads the fields in the order DoEncode writes them. m_nPos is not among them, so it
        /// keeps its default unless StudioMsgInfo.DoDecode assigns a seat.
        /// </summary>
        public void DoDecode(NetReadBuffer DataIn)
		{
			m_nRoleId = DataIn.GetUInt();
			m_strRoleName = DataIn.GetPerfixString();
			m_nRoleSex = DataIn.GetByte();
			m_nRoleSkin = DataIn.GetByte();
			m_strDanceGroupName = DataIn.GetPerfixString();
			m_nDanceGroupPos = DataIn.GetByte();
			m_nDanceGroupBadge = DataIn.GetUShort();
			m_nDanceGroupEffect = DataIn.GetUShort();
			m_bHost = DataIn.GetBool();
			m_State = DataIn.GetByte();
			m_bIsVip = DataIn.GetBool();
			m_VipLevel = DataIn.GetUShort();
            m_nTransformId = DataIn.GetUShort();

            // The equipment block is kept as bytes inside a NetReadBuffer for later parsing; a
            // null result leaves m_ItemPacket null.
            byte[] vecByte = DataIn.GetFixLenBytes();
            if (vecByte != null)
            {
                m_ItemPacket = new NetReadBuffer(vecByte);
            }

            byte[] vecByte2 = DataIn.GetFixLenBytes();
            if (vecByte2 != null)
            {
                m_GenePacket = new NetReadBuffer(vecByte2);
            }

            // A bool comes before the pet, and the pet body follows only when that bool is true.
            bool bHasPet = DataIn.GetBool();
            if (bHasPet == true)
            {
                m_PlayerPet = new Client.Network.Pet.PlayerPet();
                m_PlayerPet.DoDecode(DataIn);
            }
            // A ushort medal count, then that many MedalDisplayInfo entries.
            ushort nMedalNum = DataIn.GetUShort();
            for (int i = 0; i < nMedalNum; i++)
            {
                Medal.MedalDisplayInfo medalInfo = new Medal.MedalDisplayInfo();
                medalInfo.doDecode(DataIn);
                m_listMedalInfo.Add(medalInfo);
            }
		}

		/// <summary>
		/// Builds a new BriefAttr from the decoded fields. A sex byte of 1 gives m_bIsBoy true; any
		/// other value gives false.
		/// </summary>
		public PrideLor.Client.Common.BriefAttr GetBriefAttr()
		{
			PrideLor.Client.Common.BriefAttr briefAttr = new PrideLor.Client.Common.BriefAttr();
			briefAttr.m_nRoleID = m_nRoleId;
			briefAttr.m_strRoleName = m_strRoleName;
			briefAttr.m_bIsBoy = m_nRoleSex==1?true:false;
			briefAttr.m_nSkinColor = m_nRoleSkin;
			briefAttr.m_strDanceGroup = m_strDanceGroupName;
			briefAttr.m_nDanceGroupPos = m_nDanceGroupPos;
			briefAttr.m_nBadgeId = (byte)m_nDanceGroupBadge;
			briefAttr.m_nEffectId = (byte)m_nDanceGroupEffect;
			briefAttr.m_bIsVIP = m_bIsVip;
			briefAttr.m_nVIPLevel = m_VipLevel;
			briefAttr.m_nTransformId = m_nTransformId;
			return briefAttr;
		}

	    /// <summary>
	    /// Follows DoDecode's order field for field; m_nPos is not written.
	    /// </summary>
	    public void DoEncode(NetWriteBuffer DataOut)
	    {
	        DataOut.PutUInt(m_nRoleId);
	        DataOut.PutString(m_strRoleName);
	        DataOut.PutByte(m_nRoleSex);
	        DataOut.PutByte(m_nRoleSkin);
	        DataOut.PutString(m_strDanceGroupName);
	        DataOut.PutByte(m_nDanceGroupPos);
	        DataOut.PutUShort(m_nDanceGroupBadge);
	        DataOut.PutUShort(m_nDanceGroupEffect);
	        DataOut.PutBool(m_bHost);
	        DataOut.PutByte(m_State);
	        DataOut.PutBool(m_bIsVip);
	        DataOut.PutUShort(m_VipLevel);
	        DataOut.PutUShort(m_nTransformId);
	        // Each packet's buffer is written back as a fixed-length block, and a missing packet
	        // is passed as null.
	        DataOut.PutFixLenBytes(m_ItemPacket == null ? null : m_ItemPacket.getBuffer());
	        DataOut.PutFixLenBytes(m_GenePacket == null ? null : m_GenePacket.getBuffer());
	        // The presence flag comes from the same null test that guards the pet body, so the
	        // flag and the body always agree.
	        DataOut.PutBool(m_PlayerPet != null);
	        if (m_PlayerPet != null)
	        {
	            m_PlayerPet.DoEncode(DataOut);
	        }
	        // A null medal list counts as zero, and a null entry is written as a default one, so
	        // the count matches the entries written.
	        int n = m_listMedalInfo == null ? 0 : m_listMedalInfo.Count;
	        DataOut.PutUShort((ushort)n);
	        for (int i = 0; i < n; i++)
	        {
	            (m_listMedalInfo[i] ?? new Medal.MedalDisplayInfo()).doEncode(DataOut);
	        }
	    }
	}

	//NPC信息
	public class StudioMsgNPCInfo
	{
		public byte m_nSexType = 0;
		public byte m_nSkin = 0;
		public string m_strName = string.Empty;
		public string m_strHeadwear = string.Empty;
		public string m_strHair = string.Empty;
		public string m_strFace = string.Empty;
		public string m_strShoulders = string.Empty;
		public string m_strGloves = string.Empty;
		public string m_strRighthand = string.Empty;
		public string m_strLefthand = string.Empty;
		public string m_strCloth = string.Empty;
		public string m_strShoes = string.Empty;
		public string m_strSuit = string.Empty;
		public string m_strLeg = string.Empty;

		/// <summary>
		/// Two bytes for sex and skin, then twelve strings in a fixed order: the name and eleven
		/// appearance parts.
		/// </summary>
		public void DoDecode(NetReadBuffer DataIn)
		{
			m_nSexType = DataIn.GetByte();
			m_nSkin = DataIn.GetByte();
			m_strName = DataIn.GetPerfixString();
			m_strHeadwear = DataIn.GetPerfixString();
			m_strHair = DataIn.GetPerfixString();
			m_strFace = DataIn.GetPerfixString();
			m_strShoulders = DataIn.GetPerfixString();
			m_strGloves = DataIn.GetPerfixString();
			m_strRighthand = DataIn.GetPerfixString();
			m_strLefthand = DataIn.GetPerfixString();
			m_strCloth = DataIn.GetPerfixString();
			m_strShoes = DataIn.GetPerfixString();
			m_strSuit = DataIn.GetPerfixString();
			m_strLeg = DataIn.GetPerfixString();
        }
		/// <summary>
		/// Same order as DoDecode; swapping any two strings would shift every later field on the
		/// reading side.
		/// </summary>
		public void DoEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_nSexType);
			DataOut.PutByte(m_nSkin);
			DataOut.PutString(m_strName);
			DataOut.PutString(m_strHeadwear);
			DataOut.PutString(m_strHair);
			DataOut.PutString(m_strFace);
			DataOut.PutString(m_strShoulders);
			DataOut.PutString(m_strGloves);
			DataOut.PutString(m_strRighthand);
			DataOut.PutString(m_strLefthand);
			DataOut.PutString(m_strCloth);
			DataOut.PutString(m_strShoes);
			DataOut.PutString(m_strSuit);
			DataOut.PutString(m_strLeg);
		}

		/// <summary>
		/// Sets only name, sex and skin, with sex byte 1 meaning m_bIsBoy true; the rest of
		/// BriefAttr keeps its defaults.
		/// </summary>
		public PrideLor.Client.Common.BriefAttr GetBriefAttr()
		{
			PrideLor.Client.Common.BriefAttr briefAttr = new PrideLor.Client.Common.BriefAttr();
			briefAttr.m_strRoleName = m_strName;
            briefAttr.m_bIsBoy = m_nSexType == 1 ? true : false;
			briefAttr.m_nSkinColor = m_nSkin;
			return briefAttr;
		}
	}

	//房间基本信息
	public class StudioMsgInfo
	{
		public uint m_nStudioId = 0;
		public string m_strStudioName = string.Empty;
		public byte m_nStudioType = 0;
		public int m_nStudioTimeRemain = 0;
		public ushort m_StudioCurtainID = 0;
		public List<ushort> m_OwnedBg = new List<ushort>();
		public List<ushort> m_OwnedGroupAction = new List<ushort>();
		/// <summary>
		/// Guests in wire order; DoDecode numbers their seats from this order.
		/// </summary>
		public List<StudioMsgPlayer> m_GuestList = new List<StudioMsgPlayer>();
		public List<StudioMsgNPCInfo> m_NPCList = new List<StudioMsgNPCInfo>();

		/// <summary>
		/// Reads the header fields, two ushort id lists, the guests, then the NPCs. Each list comes
		/// behind its own ushort count, so the four counts must be read in this order.
		/// </summary>
		public void DoDecode(NetReadBuffer DataIn)
		{
			m_nStudioId = DataIn.GetUInt();
			m_strStudioName = DataIn.GetPerfixString();
			m_nStudioType = DataIn.GetByte();
			m_nStudioTimeRemain = DataIn.GetInt();
			m_StudioCurtainID = DataIn.GetUShort();
			ushort nCount = DataIn.GetUShort();
			for(int i=0;i<nCount;i++)
			{
				ushort nBgId = DataIn.GetUShort();
				m_OwnedBg.Add(nBgId);
			}

			nCount = DataIn.GetUShort();
			for(ushort i=0;i<nCount;i++)
			{
				ushort nActionId = DataIn.GetUShort();
				m_OwnedGroupAction.Add(nActionId);
			}
			nCount = DataIn.GetUShort();
			for(int i = 0; i < nCount; i++)
			{
				StudioMsgPlayer player = new StudioMsgPlayer();
				player.DoDecode(DataIn);
				m_GuestList.Add(player);
			}
			// The first guest sets the seat base. If that guest is the host, seats run from 0 to
			// n-1; otherwise they run from 1 to n. For example, three guests whose first is not
			// the host get seats 1, 2 and 3, and seat 0 is left unused.
			bool bIsHost = m_GuestList.Count > 0 && m_GuestList[0].m_bHost;
			for(int i=0;i<m_GuestList.Count;i++)
			{
				if(bIsHost)
				{
					m_GuestList[i].m_nPos = (byte)i;
				}
				else
				{
					m_GuestList[i].m_nPos = (byte)(i+1);
				}
			}
			// The NPC count comes last, after all guest bodies have been read.
			nCount = DataIn.GetUShort();
			for(int i = 0; i < nCount; i++)
			{
				StudioMsgNPCInfo npc = new StudioMsgNPCInfo();
				npc.DoDecode(DataIn);
				m_NPCList.Add(npc);
			}
        }

        /// <summary>
        /// The studio as DoDecode reads it (the guests' seats are not sent: the reader numbers them).
        /// </summary>
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nStudioId);
            DataOut.PutString(m_strStudioName);
            DataOut.PutByte(m_nStudioType);
            DataOut.PutInt(m_nStudioTimeRemain);
            DataOut.PutUShort(m_StudioCurtainID);
            // Both id lists share one count-then-ids loop; a null list is written as count zero
            // with no ids.
            List<ushort>[] lists = { m_OwnedBg, m_OwnedGroupAction };
            foreach (List<ushort> list in lists)
            {
                int count = list == null ? 0 : list.Count;
                DataOut.PutUShort((ushort)count);
                for (int i = 0; i < count; i++)
                {
                    DataOut.PutUShort(list[i]);
                }
            }
            // A null guest list is written as zero guests, and a null entry as a default
            // StudioMsgPlayer, so the count and the bodies agree.
            int n = m_GuestList == null ? 0 : m_GuestList.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; i++)
            {
                (m_GuestList[i] ?? new StudioMsgPlayer()).DoEncode(DataOut);
            }
            // NPCs follow the same rule: a null list gives count zero and a null entry gives a
            // default body.
            n = m_NPCList == null ? 0 : m_NPCList.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; i++)
            {
                (m_NPCList[i] ?? new StudioMsgNPCInfo()).DoEncode(DataOut);
            }
        }
    }

	//创建房间
	public class GameMsg_C2S_CreateStudio : GameMsgBase {
		/// <summary>
		/// Sends a single studio-type byte, which doDecode reads back.
		/// </summary>
		public GameMsg_C2S_CreateStudio()
            :base(7169)
        { }
			
			public byte m_nStudioType;

        public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_nStudioType);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nStudioType = DataIn.GetByte();
            return true;
        }
    }

	/// <summary>
	/// Failure reply carrying one error byte, read and written the same way.
	/// </summary>
	public class GameMsg_S2C_CreateStudioFail : GameMsgBase {
		public byte m_ErrorType;
        public GameMsg_S2C_CreateStudioFail()
            : base((ushort)GameMsgType.MSG_S2C_CreateStudioFail)
        { }


        public override bool doDecode( NetReadBuffer DataIn )
		{
			m_ErrorType = DataIn.GetByte();
			return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ErrorType);
            return true;
        }

        public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_CreateStudioFail();
        }
    }

    //关闭房间
	public class GameMsg_C2S_CloseStudio : GameMsgBase {
		/// <summary>
		/// No body: both methods write and read nothing and always return true.
		/// </summary>
		public GameMsg_C2S_CloseStudio()
			:base(7171)
        { }

        public override bool doEncode( NetWriteBuffer DataOut )
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

	public class GameMsg_S2C_CloseStudioFail : GameMsgBase {
		public byte m_ErrorType;
        public GameMsg_S2C_CloseStudioFail()
			:base(7172)
        { }

        public override bool doDecode( NetReadBuffer DataIn )
        {
			m_ErrorType = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ErrorType);
            return true;
        }

        public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_CloseStudioFail();
		}
	}

    //尝试进入自己的舞厅
	public class GameMsg_C2S_TryEnterMyStudio : GameMsgBase {
		public GameMsg_C2S_TryEnterMyStudio()
			:base(7173)
        { }


			public byte m_StudioType;
		
		/// <summary>
		/// One studio-type byte, the same layout as the create request.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_StudioType);
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_StudioType = DataIn.GetByte();
			return true;
		}
	}

	public class GameMsg_S2C_TryEnterMyStudioFail : GameMsgBase
	{
		public byte m_ErrorType;
		public GameMsg_S2C_TryEnterMyStudioFail()
			:base((ushort)GameMsgType.MSG_S2C_TryEnterMyStudioFail)
		{ }
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_ErrorType = DataIn.GetByte();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_ErrorType);
			return true;
		}
		
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_TryEnterMyStudioFail();
		}
	}

    //进入工作室
	public class GameMsg_S2C_EnterStudioSuc : GameMsgBase {
		/// <summary>
		/// Created up front so doDecode has a target; the whole room, guests and NPCs included,
		/// arrives in this one block.
		/// </summary>
		public StudioMsgInfo m_StudioMsgInfo = new StudioMsgInfo();
		public GameMsg_S2C_EnterStudioSuc()
			:base((ushort)CMD.CMD_ENTER_STUDIO_SUC)
        { }
			
		public override bool doDecode(NetReadBuffer DataIn)
        {
			m_StudioMsgInfo.DoDecode(DataIn);
			return true;
        }
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			m_StudioMsgInfo.DoEncode(DataOut);
			return true;
		}

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_EnterStudioSuc();
        }
    }

    //有新玩家进入

	public class GameMsg_S2C_EnterStudioPlayer : GameMsgBase {

		/// <summary>
		/// Decoded with the same StudioMsgPlayer layout as the guests in the room block, so m_nPos
		/// stays at its default here.
		/// </summary>
		public StudioMsgPlayer m_PlayerInfo = new StudioMsgPlayer();

		public GameMsg_S2C_EnterStudioPlayer()
			:base((ushort)CMD.CMD_ENTER_STUDIO_PLAYER)
        { }

        public override bool doDecode( NetReadBuffer DataIn )
        {
			m_PlayerInfo.DoDecode(DataIn);
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_PlayerInfo.DoEncode(DataOut);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
			return new GameMsg_S2C_EnterStudioPlayer();
        }
    }

	//退出工作室
	public class GameMsg_C2S_QuitStudio : GameMsgBase
	{
		public GameMsg_C2S_QuitStudio()
			:base(7179)
		{ }

		public override bool doEncode( NetWriteBuffer DataOut )
		{
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			return true;
		}
	}

	public class GameMsg_S2C_QuitStudioSuc : GameMsgBase
	{
		/// <summary>
		/// The role id of the player who left, carried as a single uint.
		/// </summary>
		public uint m_nRoleID;
		public GameMsg_S2C_QuitStudioSuc()
			:base((ushort)CMD.CMD_QUIT_STUDIO_SUC)
		{ }
		
		public override bool doDecode( NetReadBuffer DataIn )
		{
			m_nRoleID = DataIn.GetUInt();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nRoleID);
			return true;
		}
		
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_QuitStudioSuc();
		}
	}

	public class GameMsg_S2C_QuitStudioFail : GameMsgBase
	{
		public byte m_ErrorType;
		public GameMsg_S2C_QuitStudioFail()
			:base(7181)
		{ }
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_ErrorType = DataIn.GetByte();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_ErrorType);
			return true;
		}
		
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_QuitStudioFail();
		}
	}

	//其他玩家退出
	public class GameMsg_S2C_QuitStudioPlayer : GameMsgBase {
		public uint m_QuitPlayerId;
		public GameMsg_S2C_QuitStudioPlayer()
			:base((ushort)CMD.CMD_QUIT_STUDIO_PLAYER)
		{ }
		
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_QuitPlayerId = DataIn.GetUInt();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_QuitPlayerId);
			return true;
		}
		
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_QuitStudioPlayer();
		}
	}

	//邀请玩家
	public class GameMsg_C2S_InviteStudioPlayer : GameMsgBase {
		public List<uint> mInviteList = new List<uint>();
		public byte mInviteType;
		public GameMsg_C2S_InviteStudioPlayer()
			:base(7183)
		{ }
		
		/// <summary>
		/// The count comes first, then each role id, then the invite-type byte; doDecode reads them
		/// back in that order.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUShort((ushort)mInviteList.Count);
			for (int i =0;i<mInviteList.Count;i++)
			{
				DataOut.PutUInt(mInviteList[i]);
			}
			DataOut.PutByte(mInviteType);
			return true;
		}

	    public override bool doDecode(NetReadBuffer DataIn)
	    {
	        ushort n = DataIn.GetUShort();
	        // Replaced with a new list sized to the count, so invitees from an earlier decode are
	        // dropped.
	        mInviteList = new List<uint>(n);
	        for (int i = 0; i < n; i++)
	        {
	            mInviteList.Add(DataIn.GetUInt());
	        }
	        mInviteType = DataIn.GetByte();
	        return true;
	    }
	}

	/// <summary>
	/// Success reply with no body; both methods always return true.
	/// </summary>
	public class GameMsg_S2C_InviteStudioPlayerSuc : GameMsgBase {
		
		public GameMsg_S2C_InviteStudioPlayerSuc()
			:base(7184)
		{ }
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
		
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_InviteStudioPlayerSuc();
		}
		
	}

	public class GameMsg_S2C_InviteStudioPlayerFail : GameMsgBase {
		public byte m_ErrorType;
		public GameMsg_S2C_InviteStudioPlayerFail()
			:base(7185)
		{ }
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_ErrorType = DataIn.GetByte();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_ErrorType);
			return true;
		}
		
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_InviteStudioPlayerFail();
		}
		
	}

	//被邀请到舞厅
	public class GameMsg_S2C_InviteeStudioNotice : GameMsgBase {
		public uint m_nRoomID;
		public byte m_RoomType;
		public uint m_nInviterId;
		public string m_strInviterName = string.Empty;
		public GameMsg_S2C_InviteeStudioNotice()
			:base((ushort)CMD.CMD_INVITEE_STUDIO_NOTICE)
		{ }
		
		
		/// <summary>
		/// Room id, room type, inviter id, then inviter name, in the same order as doEncode.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nRoomID = DataIn.GetUInt();
			m_RoomType = DataIn.GetByte();
			m_nInviterId = DataIn.GetUInt();
			m_strInviterName = DataIn.GetPerfixString();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_nRoomID);
			DataOut.PutByte(m_RoomType);
			DataOut.PutUInt(m_nInviterId);
			DataOut.PutString(m_strInviterName);
			return true;
		}
		
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_InviteeStudioNotice();
		}
	}

	public class GameMsg_C2S_InviteeStudioResponse : GameMsgBase {
		public bool m_bAccept;
		public uint m_nRoomID;
		public GameMsg_C2S_InviteeStudioResponse()
			:base(7187)
		{ }
		
		/// <summary>
		/// The accept flag is written before the room id, and doDecode reads them in that order.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutBool(m_bAccept);
			DataOut.PutUInt(m_nRoomID);
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_bAccept = DataIn.GetBool();
			m_nRoomID = DataIn.GetUInt();
			return true;
		}
	}

	public class GameMsg_S2C_InviteeStudioResponseFail : GameMsgBase {
		public byte m_ErrorType;
		public GameMsg_S2C_InviteeStudioResponseFail()
			:base((ushort)CMD.CMD_INVITEE_RESPONSE_FAIL)
		{ }
		
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_ErrorType = DataIn.GetByte();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_ErrorType);
			return true;
		}
		
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_InviteeStudioResponseFail();
		}
	}

	//舞厅管理器踢人
	public class GameMsg_C2S_StudioKickOutPlayer : GameMsgBase {
		public uint m_PlayerRoleId;
		public GameMsg_C2S_StudioKickOutPlayer()
			:base(7189)
		{ }
		
		
		/// <summary>
		/// The role id to remove, as a single uint.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_PlayerRoleId);
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_PlayerRoleId = DataIn.GetUInt();
			return true;
		}
	}

	/// <summary>
	/// Echoes a role id using the same single-uint layout as the kick request.
	/// </summary>
	public class GameMsg_S2C_StudioKickOutPlayerSuc : GameMsgBase {
		public uint m_PlayerRoleId;
		public GameMsg_S2C_StudioKickOutPlayerSuc()
			:base(7190)
		{ }
		
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_PlayerRoleId = DataIn.GetUInt();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(m_PlayerRoleId);
			return true;
		}
		
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_StudioKickOutPlayerSuc();
		}
		
	}

	/// <summary>
	/// Failure reply with one error byte.
	/// </summary>
	public class GameMsg_S2C_StudioKickOutPlayerFail : GameMsgBase {
		public byte m_ErrorType;
		public GameMsg_S2C_StudioKickOutPlayerFail()
			:base(7191)
		{ }
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_ErrorType = DataIn.GetByte();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_ErrorType);
			return true;
		}
		
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_StudioKickOutPlayerFail();
		}
		
	}

	//玩家状态改变 (观看/表演)
	public class GameMsg_C2S_StudioChangePlayerState : GameMsgBase {
		public byte m_State;
		public GameMsg_C2S_StudioChangePlayerState()
			:base(7192)
		{ }
		
		
		/// <summary>
		/// One state byte; the success reply below carries a byte of the same width.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_State);
			return true;
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_State = DataIn.GetByte();
			return true;
		}
	}

	/// <summary>
	/// Reply holding one state byte, read and written the same way.
	/// </summary>
	public class GameMsg_S2C_StudioChangePlayerStateSuc : GameMsgBase
	{
		public byte m_State;
		public GameMsg_S2C_StudioChangePlayerStateSuc()
			:base(7193)
		{ }
		
		
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_State = DataIn.GetByte();
			return true;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(m_State);
			return true;
		}
		
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_StudioChangePlayerStateSuc();
		}
		
	}
}

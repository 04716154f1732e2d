/*
 * Data holders and client request messages for the dance group feature. The holder classes for
 * own-group details, shop items, records, members, list entries, activity info and applicants are
 * plain classes, not GameMsgBase subclasses. Most of them read and write their fields in a fixed
 * order through methods that take the buffer as an argument. MyDanceGroupInfo knows two layouts, a
 * full one and a short one without profile and announcement, and one private writer produces both.
 * Each GameMsg_C2S class passes a literal to the base and mirrors doEncode with doDecode; three of
 * them carry no payload at all.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Common.Json;
using PrideLor.Client;

namespace PrideLor.Client.Network.DanceGroup
{
    /// <summary>
    /// Holds the player's own group in two wire layouts. The full layout adds m_strProfile and
    /// m_strAnnouncement right after m_nHonor; the short layout leaves them out and is otherwise
    /// identical.
    /// </summary>
    public class MyDanceGroupInfo
    {
        public uint m_nGroupID;
        public string m_strGroupName = string.Empty;
        public uint m_nLeaderRoleID;                    
        public string m_strLeaderRoleName = string.Empty;   
        public ushort m_nLevel;
        public ushort m_nColor;                         //颜色ID
        public ushort m_nBadge;                         //徽章ID
        public ushort m_nEffect;                        //特效ID
        /// <summary>
        /// m_nResA through m_nResCMax travel as six consecutive uints in the order A, B, C, AMax,
        /// BMax, CMax, in both decoders and in the shared writer.
        /// </summary>
        public uint m_nResA;                        	//x度
        public uint m_nResB;                        	//x度
        public uint m_nResC;                        	//x度        
        public uint m_nResAMax;                        	//x度
        public uint m_nResBMax;                        	//x度
        public uint m_nResCMax;                        	//x度
        public uint m_nHonor;                           //荣誉
        public string m_strProfile = string.Empty;          //介绍
        public string m_strAnnouncement = string.Empty;     //公告
        public uint m_nCreateTime;                      //创建时间//yyyy-mm-dd
        public bool m_bCanRequestEnter;                 //允许申请
        /// <summary>
        /// This float is filled from a uint on decode and cast back to uint on encode, so any
        /// fractional part set locally is lost when sent.
        /// </summary>
        public float m_nLastDismissTime;				//上一次解散时间（点击“解散工会”的时间）
        public float m_nLastCancelDismissTime;			//上一次撤销解散时间（点击“撤销解散”的时间）
      
        public uint m_nMaxMemberCount;					//工会成员上限
      
        public string m_nTitleName1 = string.Empty;			//职位名称
        public string m_nTitleName2 = string.Empty;			//职位名称
        public string m_nTitleName3 = string.Empty;			//职位名称
        public string m_nTitleName4 = string.Empty;			//职位名称
        public string m_nTitleName5 = string.Empty;			//职位名称

        public int m_nCeremonyCount;						//入会仪式次数

        /// <summary>
        /// Reads the full layout and belongs with doEncodeAll. A buffer written by doEncodeData
        /// would have its creation time read here as the profile string, and every later field
        /// would be misread.
        /// </summary>
        public void doDecodeAll(NetReadBuffer DataIn)
        {
            m_nGroupID = DataIn.GetUInt();
            m_strGroupName = DataIn.GetPerfixString();
            m_nLeaderRoleID = DataIn.GetUInt();
            m_strLeaderRoleName = DataIn.GetPerfixString();
            m_nLevel = DataIn.GetUShort();
            m_nColor = DataIn.GetUShort();               
            m_nBadge = DataIn.GetUShort();              
            m_nEffect = DataIn.GetUShort();              
            m_nResA = DataIn.GetUInt();              
            m_nResB = DataIn.GetUInt();                    
            m_nResC = DataIn.GetUInt();      
            m_nResAMax = DataIn.GetUInt();              
            m_nResBMax = DataIn.GetUInt();                    
            m_nResCMax = DataIn.GetUInt();
            m_nHonor = DataIn.GetUInt();
            // These two strings are the only difference between this layout and the one
            // doDecodeData reads.
            m_strProfile = DataIn.GetPerfixString();
            m_strAnnouncement = DataIn.GetPerfixString();
            m_nCreateTime = DataIn.GetUInt();
            m_bCanRequestEnter = DataIn.GetBool();

            // Each time value arrives as a uint and is widened to float by the assignment.
            uint time;
            time = DataIn.GetUInt();
			m_nLastDismissTime = time;
            time = DataIn.GetUInt();
            m_nLastCancelDismissTime = time;

            //职位名称
            m_nTitleName1 = DataIn.GetPerfixString();
            m_nTitleName2 = DataIn.GetPerfixString();
            m_nTitleName3 = DataIn.GetPerfixString();
            m_nTitleName4 = DataIn.GetPerfixString();
            m_nTitleName5 = DataIn.GetPerfixString();

            //工会成员上限
            m_nMaxMemberCount = DataIn.GetUInt();
            // The last field, read as a signed int right after the member limit. The writer ends
            // with the same PutInt, so the two stay in step.
            m_nCeremonyCount = DataIn.GetInt();

        }
        /// <summary>
        /// Reads the short layout, which is doDecodeAll's sequence without profile and
        /// announcement. Those two fields keep whatever they held before this call.
        /// </summary>
        public void doDecodeData(NetReadBuffer DataIn)
        {
            m_nGroupID = DataIn.GetUInt();
            m_strGroupName = DataIn.GetPerfixString();
            m_nLeaderRoleID = DataIn.GetUInt();
            m_strLeaderRoleName = DataIn.GetPerfixString();
            m_nLevel = DataIn.GetUShort();
            m_nColor = DataIn.GetUShort();                 
            m_nBadge = DataIn.GetUShort();                 
            m_nEffect = DataIn.GetUShort();                
            m_nResA = DataIn.GetUInt();                 
            m_nResB = DataIn.GetUInt();                       
            m_nResC = DataIn.GetUInt();              
            m_nResAMax = DataIn.GetUInt();                 
            m_nResBMax = DataIn.GetUInt();                       
            m_nResCMax = DataIn.GetUInt();
            m_nHonor = DataIn.GetUInt();
            m_nCreateTime = DataIn.GetUInt();
            m_bCanRequestEnter = DataIn.GetBool();
			uint time;
			time = DataIn.GetUInt();
			m_nLastDismissTime = time;
            time = DataIn.GetUInt();
            m_nLastCancelDismissTime = time;

            //职位名称
            m_nTitleName1 = DataIn.GetPerfixString();
            m_nTitleName2 = DataIn.GetPerfixString();
            m_nTitleName3 = DataIn.GetPerfixString();
            m_nTitleName4 = DataIn.GetPerfixString();
            m_nTitleName5 = DataIn.GetPerfixString();

            //工会成员上限
            m_nMaxMemberCount = DataIn.GetUInt();
            m_nCeremonyCount = DataIn.GetInt();
        }

        /// <summary>
        /// Writes the full layout doDecodeAll reads.
        /// </summary>
        public void doEncodeAll(NetWriteBuffer DataOut)
        {
            doEncodeFields(DataOut, true);
        }

        /// <summary>
        /// Writes the short layout doDecodeData reads (no profile, no announcement).
        /// </summary>
        public void doEncodeData(NetWriteBuffer DataOut)
        {
            doEncodeFields(DataOut, false);
        }

        /// <summary>
        /// Shared writer for both public encoders. bAll only controls whether profile and
        /// announcement are written, so the two layouts cannot drift apart in any other field.
        /// </summary>
        private void doEncodeFields(NetWriteBuffer DataOut, bool bAll)
        {
            DataOut.PutUInt(m_nGroupID);
            DataOut.PutString(m_strGroupName);
            DataOut.PutUInt(m_nLeaderRoleID);
            DataOut.PutString(m_strLeaderRoleName);
            DataOut.PutUShort(m_nLevel);
            DataOut.PutUShort(m_nColor);
            DataOut.PutUShort(m_nBadge);
            DataOut.PutUShort(m_nEffect);
            DataOut.PutUInt(m_nResA);
            DataOut.PutUInt(m_nResB);
            DataOut.PutUInt(m_nResC);
            DataOut.PutUInt(m_nResAMax);
            DataOut.PutUInt(m_nResBMax);
            DataOut.PutUInt(m_nResCMax);
            DataOut.PutUInt(m_nHonor);
            if (bAll)
            {
                DataOut.PutString(m_strProfile);
                DataOut.PutString(m_strAnnouncement);
            }
            DataOut.PutUInt(m_nCreateTime);
            DataOut.PutBool(m_bCanRequestEnter);
            // The uint cast truncates toward zero, so a time held as 1700.9f is sent as 1700.
            DataOut.PutUInt((uint)m_nLastDismissTime);
            DataOut.PutUInt((uint)m_nLastCancelDismissTime);
            DataOut.PutString(m_nTitleName1);
            DataOut.PutString(m_nTitleName2);
            DataOut.PutString(m_nTitleName3);
            DataOut.PutString(m_nTitleName4);
            DataOut.PutString(m_nTitleName5);
            DataOut.PutUInt(m_nMaxMemberCount);
            DataOut.PutInt(m_nCeremonyCount);
        }
    }

    /// <summary>
    /// Shop entry. doDecode and doEncode handle six fields in order: id, item id, count, m_nMatune
    /// as a signed int, exchange count and required contribution.
    /// </summary>
    public class DanceGroupShopItemInfo
    {
        public ushort m_nId;
        public uint m_itemId;
        public ushort m_nCount;
        public int m_nMatune;
        public ushort m_nExchangeCount;
        public ushort m_nNeedContributionValue;

        public ushort m_useCount;
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nId = DataIn.GetUShort();
            m_itemId = DataIn.GetUInt();
            m_nCount = DataIn.GetUShort();
            m_nMatune = DataIn.GetInt();
            m_nExchangeCount = DataIn.GetUShort();
            m_nNeedContributionValue = DataIn.GetUShort();
        }
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nId);
            DataOut.PutUInt(m_itemId);
            DataOut.PutUShort(m_nCount);
            DataOut.PutInt(m_nMatune);
            DataOut.PutUShort(m_nExchangeCount);
            DataOut.PutUShort(m_nNeedContributionValue);
        }
    }

    /// <summary>
    /// Group record entry. m_strContent has no initializer, so it is null until doDecode assigns
    /// it.
    /// </summary>
    public class DanceGroupRecordInfo
    {
        public uint m_nGroupId;
        public uint m_nRoleId;
        public string m_strContent;
        public uint m_nRecordTime;
        public ushort m_nDay;
        /// <summary>
        /// Wire order is group id, role id, content string, record time, then day as a ushort.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nGroupId = DataIn.GetUInt();
            m_nRoleId = DataIn.GetUInt();
            m_strContent = DataIn.GetPerfixString();
            m_nRecordTime = DataIn.GetUInt();
            m_nDay = DataIn.GetUShort();
        }
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nGroupId);
            DataOut.PutUInt(m_nRoleId);
            DataOut.PutString(m_strContent);
            DataOut.PutUInt(m_nRecordTime);
            DataOut.PutUShort(m_nDay);
        }
    }

    //工会成员
    public class DanceGroupMember
    {
        public byte m_nPosition;        //职位                                 
        public uint m_nRoleId;               
        public string m_strRoleName = string.Empty;           
        public byte m_nSex;                  
        public ushort m_nLevel;                  
        public byte m_nState;               //在线状态--0在线 离线时间（时间戳 或者 长整型）
        public uint m_nContribution;        //贡献值度
        public uint m_nTotalContibution;            //总贡献度
        public uint m_nLastOffLineTime;     //掉线时间
        public bool m_bIsVIP;
        public ushort m_nVIPLevel;
        public byte m_nMemProperty;	//蕃茄新增属性    1小魔女; 0无属性; -1蕃茄
        /// <summary>
        /// Reads twelve fields in order: position, role id, name, sex, level, state, contribution,
        /// total contribution, last offline time, VIP flag, VIP level and m_nMemProperty. doEncode
        /// writes the same sequence.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nPosition = DataIn.GetByte();
            m_nRoleId = DataIn.GetUInt();
            m_strRoleName = DataIn.GetPerfixString();
            m_nSex = DataIn.GetByte();
            m_nLevel = DataIn.GetUShort();
            m_nState = DataIn.GetByte();

            m_nContribution = DataIn.GetUInt();
            m_nTotalContibution = DataIn.GetUInt();
            m_nLastOffLineTime= DataIn.GetUInt();
            m_bIsVIP = DataIn.GetBool();
            m_nVIPLevel = DataIn.GetUShort();
	     // Read as a byte, so it holds values 0 to 255.
	     m_nMemProperty = DataIn.GetByte();
        }

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nPosition);
            DataOut.PutUInt(m_nRoleId);
            DataOut.PutString(m_strRoleName);
            DataOut.PutByte(m_nSex);
            DataOut.PutUShort(m_nLevel);
            DataOut.PutByte(m_nState);
            DataOut.PutUInt(m_nContribution);
            DataOut.PutUInt(m_nTotalContibution);
            DataOut.PutUInt(m_nLastOffLineTime);
            DataOut.PutBool(m_bIsVIP);
            DataOut.PutUShort(m_nVIPLevel);
            DataOut.PutByte(m_nMemProperty);
        }
    }

    /// <summary>
    /// Entry in the group list. m_index is not part of the wire layout: doDecode and doEncode never
    /// read or write it, so decoding leaves it at its current value.
    /// </summary>
    public class DanceGroupInfo
    {
        public int m_index;                                     //工会编号
        public uint m_nGroupID;
        public string m_strGroupName = string.Empty;
        public uint m_nLeaderRoleID;                            //会长编号
        public string m_strLeaderRoleName = string.Empty;       //会长名字
        public ushort m_nGroupLevel;
        public ushort m_nGroupLogoID;                           //logo
        public uint m_nHonor;
        public string m_strGroupIntro = string.Empty;           //简介
        public uint m_strCreateDate;                            //建立日期
        public bool m_bCanRequestEnter;                         //允许申请
        public bool m_bHaveRequest;                             //申请过该工会
        public ushort m_nMemberCount;                           //成员
        public ushort m_nMaxMemberCount;                        //成员数量上限
        public bool m_bLeaderIsVIP;                             //会长是否是vip
        public ushort m_nLeaderVIPLevel;                        //会长VIP等级
        public ushort m_nEffectID;                              //特效编号

        /// <summary>
        /// Reads sixteen fields. The group intro string sits between honor and creation date, and
        /// every later read depends on it being consumed here.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nGroupID = DataIn.GetUInt();
            m_strGroupName = DataIn.GetPerfixString();
            m_nLeaderRoleID = DataIn.GetUInt();     
            m_strLeaderRoleName = DataIn.GetPerfixString();
            m_nGroupLevel = DataIn.GetUShort();     
            m_nGroupLogoID = DataIn.GetUShort();    
            m_nHonor = DataIn.GetUInt();            
            m_strGroupIntro = DataIn.GetPerfixString();
            m_strCreateDate = DataIn.GetUInt();     
            // Two bools in a row, can-request then has-requested. Swapping them would not shift
            // later fields but would swap the two flags' values.
            m_bCanRequestEnter = DataIn.GetBool();  
            m_bHaveRequest = DataIn.GetBool();      
            m_nMemberCount = DataIn.GetUShort();    
            m_nMaxMemberCount = DataIn.GetUShort(); 
            m_bLeaderIsVIP = DataIn.GetBool();      
            m_nLeaderVIPLevel = DataIn.GetUShort(); 
            m_nEffectID = DataIn.GetUShort();
        }
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nGroupID);
            DataOut.PutString(m_strGroupName);
            DataOut.PutUInt(m_nLeaderRoleID);
            DataOut.PutString(m_strLeaderRoleName);
            DataOut.PutUShort(m_nGroupLevel);
            DataOut.PutUShort(m_nGroupLogoID);
            DataOut.PutUInt(m_nHonor);
            DataOut.PutString(m_strGroupIntro);
            DataOut.PutUInt(m_strCreateDate);
            DataOut.PutBool(m_bCanRequestEnter);
            DataOut.PutBool(m_bHaveRequest);
            DataOut.PutUShort(m_nMemberCount);
            DataOut.PutUShort(m_nMaxMemberCount);
            DataOut.PutBool(m_bLeaderIsVIP);
            DataOut.PutUShort(m_nLeaderVIPLevel);
            DataOut.PutUShort(m_nEffectID);
        }
    }

    /// <summary>
    /// Only m_nPacketDay, m_nStarLevel and m_nCurrentPowerValue go through the two BaseInfo
    /// methods. The counters, rule text, dictionaries and lists are untouched by them and keep
    /// their initial values until assigned.
    /// </summary>
    public class DanceGroupActivityInfo
    {
        public ushort m_nPacketDay;
        public ushort m_nStarLevel;
        public uint m_nCurrentPowerValue;
        public ushort m_nNormalCount;	//已完成生活舞蹈课的次数
        public ushort m_nTotalNormalCount;	//目标生活舞蹈课的次数
        public ushort m_nMoneyCount;		//已完成挑战钜惠舞蹈课的次数
		public ushort m_nTotalMoneyCount;	//目标挑战钜惠舞蹈课的次数
        public ushort m_nMoneyNum;			//挑战钜惠已使用的喵币数
        public ushort m_nMCoinCount;		//已完成充值舞蹈课的次数
        public ushort m_nMCoinNum;			//已充值的魔币数
        public ushort m_nTotalMCoinCount;	//目标充值舞蹈课的次数
		public string m_strRuleContent;		//星级奖励的规则表
        /// <summary>
        /// Keyed by ushort and created empty by the initializer, so adds and lookups work without a
        /// null check.
        /// </summary>
        public Dictionary<ushort, DanceGroupActivityStarBaseInfo> m_starBaseInfoList = new Dictionary<ushort, DanceGroupActivityStarBaseInfo>();
        public Dictionary<ushort, List<RewardItemElem> > m_packetRewardList = new Dictionary<ushort, List<RewardItemElem>>();
        public List<ushort> m_openPacketList = new List<ushort>();
        public List<RewardItemElem> m_rewardList = new List<RewardItemElem>();
        public void doDecodeBaseInfo(NetReadBuffer DataIn)
        {
            m_nPacketDay = DataIn.GetUShort();
            m_nStarLevel = DataIn.GetUShort();
            m_nCurrentPowerValue = DataIn.GetUInt();
        }
        public void doEncodeBaseInfo(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nPacketDay);
            DataOut.PutUShort(m_nStarLevel);
            DataOut.PutUInt(m_nCurrentPowerValue);
        }
    }

    /// <summary>
    /// Plain holder with no decode or encode of its own; its fields are set directly. m_strName
    /// starts null.
    /// </summary>
    public class DanceGroupActivityStarBaseInfo
    {
        public ushort m_nStarLevel;
        public ushort m_nProgressValue;
        public ushort m_conLow;
        public ushort m_conMid;
        public ushort m_conHigh;
        public string m_strName;
    }

    //申请工会成员
    public class ApplyMemberInfo
    {
        public uint m_nRoleID;
        public string m_strRoleName = string.Empty;
        public byte m_nSex;
        public ushort m_nLevel;
        public uint m_nExpiredTime;
        public bool m_bIsVIP;
        public ushort m_nVIPLevel;

        /// <summary>
        /// Seven fields in order: role id, name, sex byte, level, expiry time, VIP flag and VIP
        /// level. doEncode mirrors this order.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_strRoleName = DataIn.GetPerfixString();
            m_nSex = DataIn.GetByte();
            m_nLevel = DataIn.GetUShort();
            m_nExpiredTime = DataIn.GetUInt();
            m_bIsVIP = DataIn.GetBool();
            m_nVIPLevel = DataIn.GetUShort();
        }
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutString(m_strRoleName);
            DataOut.PutByte(m_nSex);
            DataOut.PutUShort(m_nLevel);
            DataOut.PutUInt(m_nExpiredTime);
            DataOut.PutBool(m_bIsVIP);
            DataOut.PutUShort(m_nVIPLevel);
        }
    }

    //请求自己工会信息
    public class GameMsg_C2S_RequestMyDanceGroup : GameMsgBase
    {
        public ushort m_ClickPlace;
        public GameMsg_C2S_RequestMyDanceGroup()
            : base(6913)
        {
        }
        /// <summary>
        /// The only payload is m_ClickPlace as a ushort.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_ClickPlace);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ClickPlace = DataIn.GetUShort();
            return true;
        }
    }

    //创建工会
    public class GameMsg_C2S_CreateDanceGroup : GameMsgBase
    {
        public ushort m_nGroupLogo;
        public string m_strGroupName = string.Empty;
        public string m_GroupIntro = string.Empty;
        public GameMsg_C2S_CreateDanceGroup()
            : base(6914)
        {
        }
        /// <summary>
        /// Writes the name before the logo, the reverse of the field declaration order. The wire
        /// follows these calls, not the declarations, and doDecode reads in the same call order.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strGroupName);
            DataOut.PutUShort(m_nGroupLogo);
            DataOut.PutString(m_GroupIntro);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strGroupName = DataIn.GetPerfixString();
            m_nGroupLogo = DataIn.GetUShort();
            m_GroupIntro = DataIn.GetPerfixString();
            return true;
        }
    }

    //申请加入工会
    public class GameMsg_C2S_RequestEnterDanceGroup : GameMsgBase
    {
        public uint m_nGroupID;
        /// <summary>
        /// One uint group id, the same layout the cancel message below uses under a different
        /// literal.
        /// </summary>
        public GameMsg_C2S_RequestEnterDanceGroup()
            : base(6915)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nGroupID);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nGroupID = DataIn.GetUInt();
            return true;
        }
    }

    //取消申请加入工会
    public class GameMsg_C2S_CancelRequestEnterDanceGroup : GameMsgBase
    {
        public uint m_nGroupID;
        public GameMsg_C2S_CancelRequestEnterDanceGroup()
            : base(6916)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nGroupID);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nGroupID = DataIn.GetUInt();
            return true;
        }
    }

    //处理工会申请要求
    public class GameMsg_C2S_ReplyRequestEnterDanceGroup : GameMsgBase
    {
        public uint m_nRoleID;                      //申请角色ID
        public bool m_bAllow;
        public GameMsg_C2S_ReplyRequestEnterDanceGroup()
            : base(6917)
        {
        }
        /// <summary>
        /// Role id first, then the allow flag.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutBool(m_bAllow);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_bAllow = DataIn.GetBool();
            return true;
        }
    }

    //批量处理工会申请要求
    public class GameMsg_C2S_ReplyRequestListEnterDanceGroup : GameMsgBase
    {
        /// <summary>
        /// Has no initializer, so it is null until set. doEncode treats null as an empty list.
        /// </summary>
        public List<uint> m_nRoleIDList;       	    	//申请角色ID列表
        public bool m_bAllow;

        public GameMsg_C2S_ReplyRequestListEnterDanceGroup()
            : base(6918)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // A null or empty list writes count 0 and no ids, then the flag. For example, ids {7,
            // 9} with allow true go out as 2, 7, 9, true.
            ushort usSize = (ushort)(m_nRoleIDList == null ? 0 : m_nRoleIDList.Count);
            DataOut.PutUShort(usSize);
            for (ushort i = 0; i < usSize; ++i)
            {
                DataOut.PutUInt(m_nRoleIDList[i]);
            }
            DataOut.PutBool(m_bAllow);
            return true;
        }

        /// <summary>
        /// Builds a new list sized to the count, so after decoding the list is never null, and it
        /// is empty when the count is 0.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort usSize = DataIn.GetUShort();
            m_nRoleIDList = new List<uint>(usSize);
            for (ushort i = 0; i < usSize; ++i)
            {
                m_nRoleIDList.Add(DataIn.GetUInt());
            }
            m_bAllow = DataIn.GetBool();
            return true;
        }
    }

    //获取工会信息（根据工会ID）
    public class GameMsg_C2S_GetDanceGroupInfo : GameMsgBase
    {
        public uint m_nGroupID;
        /// <summary>
        /// Sends one uint group id.
        /// </summary>
        public GameMsg_C2S_GetDanceGroupInfo()
            : base(6919)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nGroupID);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nGroupID = DataIn.GetUInt();
            return true;
        }
    }

    //获取工会列表信息
    public class GameMsg_C2S_GetDanceGroupInfoList : GameMsgBase
    {
        public uint m_nBeginIndex;       	    //开始索引
        public ushort m_nCount;     			//请求数量

        public GameMsg_C2S_GetDanceGroupInfoList()
            : base(6920)
        {
        }
        /// <summary>
        /// Start index as a uint, then the requested count as a ushort. Per the field comments, 20
        /// and 10 ask for ten entries beginning at index 20.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nBeginIndex);
            DataOut.PutUShort(m_nCount);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nBeginIndex = DataIn.GetUInt();
            m_nCount = DataIn.GetUShort();
            return true;
        }
    }

    //退出公会
    public class GameMsg_C2S_ExitDanceGroup : GameMsgBase
    {
        /// <summary>
        /// No payload; both methods leave the buffer untouched and return true.
        /// </summary>
        public GameMsg_C2S_ExitDanceGroup()
            : base(6921)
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


    //转让会长
    public class GameMsg_C2S_ChangeDanceGroupLeader : GameMsgBase
    {
        /// <summary>
        /// The new leader's role id, sent as one uint.
        /// </summary>
        public uint m_nNewLeaderID;
        public GameMsg_C2S_ChangeDanceGroupLeader()
            : base(6922)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nNewLeaderID);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nNewLeaderID = DataIn.GetUInt();
            return true;
        }
    }

    //解散公会
    public class GameMsg_C2S_DismissDanceGroup : GameMsgBase
    {
        /// <summary>
        /// Also empty on the wire, with only the literal passed to the base setting it apart.
        /// </summary>
        public GameMsg_C2S_DismissDanceGroup()
            : base(6923)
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

    //撤销解散公会
    public class GameMsg_C2S_CancelDismissDanceGroup : GameMsgBase
    {
        /// <summary>
        /// Empty like the dismiss message, under the next literal.
        /// </summary>
        public GameMsg_C2S_CancelDismissDanceGroup()
            : base(6924)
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

    //修改工会职位
    public class GameMsg_C2S_ChangeDanceGroupTitle : GameMsgBase
    {
        public uint m_nTargetRoleID;               
        /// <summary>
        /// The new title travels as a uint here, while GameMsg_C2S_UpdateDanceGroupTitleName sends
        /// its title as a ushort.
        /// </summary>
        public uint m_nNewTitle;
        public GameMsg_C2S_ChangeDanceGroupTitle()
            : base(6925)
        {
        }
        /// <summary>
        /// Target role id first, then the title; doDecode reads the two uints in this order.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nTargetRoleID);
            DataOut.PutUInt(m_nNewTitle);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nTargetRoleID = DataIn.GetUInt();
            m_nNewTitle = DataIn.GetUInt();
            return true;
        }
    }

    //踢出工会成员
    public class GameMsg_C2S_KickOutDanceGroupMember : GameMsgBase
    {
        /// <summary>
        /// Target role id as the only uint.
        /// </summary>
        public uint m_nTargetRoleID;
        public GameMsg_C2S_KickOutDanceGroupMember()
            : base(6926)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nTargetRoleID);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nTargetRoleID = DataIn.GetUInt();
            return true;
        }
    }

    //修改工会牌子颜色
    public class GameMsg_C2S_UpdateDanceGroupColor : GameMsgBase
    {
        /// <summary>
        /// Colour sent as a single ushort.
        /// </summary>
        public ushort m_nColor;
        public GameMsg_C2S_UpdateDanceGroupColor()
            : base(6927)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nColor);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nColor = DataIn.GetUShort();
            return true;
        }
    }

    //修改牌子徽章
    public class GameMsg_C2S_UpdateDanceGroupBadge : GameMsgBase
    {
        /// <summary>
        /// Badge sent as a single ushort, with the same layout as the colour message.
        /// </summary>
        public ushort m_nBadge;					//徽章ID
        public GameMsg_C2S_UpdateDanceGroupBadge()
            : base(6928)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nBadge);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nBadge = DataIn.GetUShort();
            return true;
        }
    }

    //修改牌子职位名称
    public class GameMsg_C2S_UpdateDanceGroupTitleName : GameMsgBase
    {
        public ushort m_nTitle;					//职位
        public string m_strTitleName = string.Empty;	//当前职位名称
        public GameMsg_C2S_UpdateDanceGroupTitleName()
            : base(6929)
        {
        }
        /// <summary>
        /// Title number as a ushort first, then the name string; an unset name goes out as the
        /// empty string.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nTitle);
            DataOut.PutString(m_strTitleName);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nTitle = DataIn.GetUShort();
            m_strTitleName = DataIn.GetPerfixString();
            return true;
        }
    }

    //修改简介
    public class GameMsg_C2S_UpdateDanceGroupProfile : GameMsgBase
    {
        /// <summary>
        /// The whole profile text as one string, which is the empty string if never set.
        /// </summary>
        public string m_strProfile = string.Empty;
        public GameMsg_C2S_UpdateDanceGroupProfile()
            : base(6930)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strProfile);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strProfile = DataIn.GetPerfixString();
            return true;
        }
    }
}

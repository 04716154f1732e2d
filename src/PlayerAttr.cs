/*
 * Holds one player's role attributes on the client and keeps them current from server messages.
 * SerializeAttr fills the full set of attributes from a network buffer. Serialize(BriefAttr) fills
 * the smaller public set used when watching other players in a scene. Awake registers the message
 * handlers. Each handler first checks a role ID, either this instance's own or the main player's,
 * and only then changes fields. It then passes visible changes on to the NewPlayer title display,
 * the room data or the PlayerStyle on the same GameObject. A few helpers turn IDs into
 * localization keys or look up experience totals.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Player;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.DanceGroup;
using PrideLor.Client.Network.VIP;
using PrideLor.Client.Common;
using PrideLor.Client.Data;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Medal;

/// <summary>
/// Sits on the same GameObject as NewPlayer and PlayerStyle, which the handlers fetch with
/// GetComponent.
/// </summary>
public class PlayerAttr : NetMonoBehaviour
{
    /// <summary>
    /// Only SerializeAttr and Serialize set this. Every role-specific handler compares incoming IDs
    /// with it, so until one of those two runs it is 0 and only messages for role ID 0 match.
    /// </summary>
    uint m_nRoleID = 0;  // 角色ID
    /// <summary>
    /// 角色ID
    /// </summary>
    public uint RoleID                               // 全员可查看
    {
        get { return m_nRoleID; }
    }

    string m_strRoleName;                            // 角色名，全员可查看
    /// <summary>
    /// 角色名
    /// </summary>
    public string RoleName                           // 全员可查看
    {
        get { return m_strRoleName; }
    }

    bool m_bIsBoy;                                    // 是否男性，全员可查看
    /// <summary>
    /// 是否是男性
    /// </summary>
    public bool IsBoy                                 // 全员可查看
    {
        get { return m_bIsBoy; }
    }

    byte m_nSkinColor;                                  // 肤色，全员可查看
    /// <summary>
    /// 肤色
    /// </summary>
    public byte SkinColor                               // 全员可查看
    {
        get { return m_nSkinColor; }
        set { m_nSkinColor = value; }
    }

    ushort m_nLev;         // 等级，本人查看
    /// <summary>
    /// 等级
    /// </summary>
    public ushort Level                           // 本人查看
    {
        get { return m_nLev; }
        set { m_nLev = value; }
    }

    uint m_nExp = 0;        // 当前经验，本人查看
    /// <summary>
    /// 当前经验
    /// </summary>
    public uint Exp                               // 本人查看
    {
        get { return m_nExp; }
        set { m_nExp = value; }
    }

    /// <summary>
    /// Only OnRefreshLevel writes this. Neither deserialize method sets it, so it stays 0 until the
    /// first level refresh for the main player.
    /// </summary>
    int m_nFunID; //功能解锁，全员可查看
    /// <summary>
    ///  功能解锁ID
    /// </summary>
    public int FunUnLockID
    {
        get { return m_nFunID; }
    }

    string m_strBirthday;          // 生日，本人查看
    /// <summary>
    /// 生日
    /// </summary>
    public string Birthday                       // 本人查看
    {
        get { return m_strBirthday; }
    }

    byte m_nConstellation;                       // 星座, 本人查看
    /// <summary>
    /// 星座
    /// </summary>
    public byte Constellation                 //  本人查看
    {
        get { return m_nConstellation; }
    }

    string m_strSignature;                  // 个性签名，全员可查看
    /// <summary>
    /// 个性签名
    /// </summary>
    public string Signature                 // 全员可查看
    {
        get { return m_strSignature; }
        set { m_strSignature = value; }
    }

    uint m_nHot = 0;     // 魅力，全员可查看
    /// <summary>
    /// 魅力
    /// </summary>
    public uint Hot                         // 本人查看 全员可查看
    {
        get { return m_nHot; }
        set { m_nHot = value; }
    }

    uint m_nTitleID = 0;    // 头衔，全员可查看
    /// <summary>
    /// 正在使用的头衔ID
    /// </summary>
    public uint TitleID                     // 本人查看 全员可查看
    {
        get { return m_nTitleID; }
        set { m_nTitleID = value; }
    }

    uint m_nPrestige = 0;    // 社会声望-头衔获得值，全员可查看
    /// <summary>
    /// 社会声望值
    /// </summary>
    public uint Prestige                    // 本人查看
    {
        get { return m_nPrestige; }
        set { m_nPrestige = value; }
    }

    // 背包扩展位置
    byte[] m_anBeiBaoKuozhan = new byte[4];
    byte m_nBadgeGridNum;        // 物品扩展位上限
    /// <summary>
    /// 物品列表的上限数量
    /// </summary>
    public byte BadgeGridNum
    {
        get { return m_nBadgeGridNum; }
        set { m_nBadgeGridNum = value; }
    }

    uint m_nMoney = 0;       // 金钱，本人查看
    /// <summary>
    /// 金币
    /// </summary>
    public uint Money                            // 本人查看
    {
        get { return m_nMoney; }
        set { m_nMoney = value; }
    }

    uint m_nPt = 0;          // 心动值，本人查看
    /// <summary>
    /// 心动值
    /// </summary>
    public uint Pt                               // 本人查看
    {
        get { return m_nPt; }
        set { m_nPt = value; }
    }

    uint m_nPtTotal = 0;     // 充值心动值
    /// <summary>
    /// 充值心动值
    /// </summary>
    public uint PtTotal
    {
        get { return m_nPtTotal; }
        set { m_nPtTotal = value; }
    }

    uint m_nPtBind = 0;      // 绑定心动值，本人查看
    /// <summary>
    /// 绑定心动值
    /// </summary>
    public uint PtBind                           // 本人查看
    {
        get { return m_nPtBind; }
        set { m_nPtBind = value; }
    }

    uint m_nChange = 0;      // 柔魔币，本人查看
    /// <summary>
    /// 柔魔币
    /// </summary>
    public uint Change                           // 本人查看
    {
        get { return m_nChange; }
        set { m_nChange = value; }
    }

    long m_nRecTag = 0;      // 领取签到奖励tag，本人查看
    /// <summary>
    /// 领取签到奖励tag
    /// </summary>
    public long RecTag                           // 本人查看
    {
        get { return m_nRecTag; }
        set { m_nRecTag = value; }
    }

    bool m_bCompleteTeachGuide = false;            // 教学任务是否完成，本人查看
    /// <summary>
    /// 教学任务是否完成
    /// </summary>
    public bool CompleteTeachGuide                 // 本人查看
    {
        get { return m_bCompleteTeachGuide; }
        set { m_bCompleteTeachGuide = value; }
    }

    ProcGuide m_bCompleteProcGuide;                // 客户端流程指引类型，本人查看
    /// <summary>
    /// 客户端流程指引类型
    /// </summary>
    public ProcGuide CompleteProcGuide                 // 本人查看
    {
        get { return m_bCompleteProcGuide; }
        set { m_bCompleteProcGuide = value; }
    }

    bool m_bCompleteDanceAni = false;              // 是否完成 热舞 动态展示，用于判断是否表情按钮小红点提示，本人查看
    /// <summary>
    /// 是否完成热舞动态展示，用于判断是否表情按钮小红点提示
    /// </summary>
    public bool CompleteDanceAni                   // 本人查看
    {
        get { return m_bCompleteDanceAni; }
        set { m_bCompleteDanceAni = value; }
    }

    bool m_bHasFirstReCharge = false;              // 是否可领取首冲奖励，本人查看
    /// <summary>
    /// 是否可领取首冲奖励，
    /// </summary>
    public bool HasFirstReCharge                 // 本人查看
    {
        get { return m_bHasFirstReCharge; }
        set { m_bHasFirstReCharge = value; }
    }

    int m_nCurLineID = 0;    // 波点，全员可查看
    /// <summary>
    /// 当前服务器ID，全员可查看
    /// </summary>
    public int CurLineID
    {
        get { return m_nCurLineID; }
        set { m_nCurLineID = value; }
    }

    string m_strCurLineName;	// 波点名字，全员可查看
    /// <summary>
    /// 当前服务器名字
    /// </summary>
    public string CurLineName
    {
        get { return m_strCurLineName; }
        set { m_strCurLineName = value; }
    }

    /// <summary>
    /// Only Serialize(BriefAttr) and OnChangeDanceGroup fill this. A null or empty value makes
    /// OnChangeDanceGroup remove the group label from the title.
    /// </summary>
    string m_strDanceGroup;
    /// <summary>
    /// 舞团名称 
    /// </summary>
    public string DanceGroup
    {
        get { return m_strDanceGroup; }
        set { m_strDanceGroup = value; }
    }

    byte m_nDanceGroupPos = 0;
    /// <summary>
    /// 舞团职位
    /// </summary>
    public byte DanceGroupPos
    {
        get { return m_nDanceGroupPos; }
        set { m_nDanceGroupPos = value; }
    }

    byte m_nBadgeId = 0;
    /// <summary>
    /// 徽章
    /// </summary>
    public byte BadgeId
    {
        get { return m_nBadgeId; }
        set { m_nBadgeId = value; }
    }

    byte m_nEffectId = 0;
    /// <summary>
    /// 光效
    /// </summary>
    public byte EffectId
    {
        get { return m_nEffectId; }
        set { m_nEffectId = value; }
    }

    /// <summary>
    /// Neither deserialize method touches position or orientation. They change only through the
    /// property setters.
    /// </summary>
    Vector3 m_RolePosition = Vector3.zero;
    float m_Orient = 0.0f;

    /// <summary>
    /// 角色的绝对坐标
    /// </summary>
    public Vector3 RolePosition
    {
        get { return m_RolePosition; }
        set { m_RolePosition = value; }
    }

    /// <summary>
    /// 角色的绝对旋转方向
    /// </summary>
    public float RoleOrient
    {
        get { return m_Orient; }
        set { m_Orient = value; }
    }

    /// <summary>
    /// 是否是VIP
    /// </summary>
    bool m_bIsVIP;
    public bool IsVIP
    {
        get { return m_bIsVIP; }
        set { m_bIsVIP = value; }
    }

    /// <summary>
    /// VIP等级
    /// </summary>
    ushort m_nVIPLevel;
    public ushort VIPLevel
    {
        get { return m_nVIPLevel; }
        set { m_nVIPLevel = value; }
    }
    /// <summary>
    /// 是否可以改变星座
    /// </summary>
    private bool m_IsCanChangeXingzuo = false;
    public bool IsCanChangeXingzuo
    {
        get { return m_IsCanChangeXingzuo; }
        set { m_IsCanChangeXingzuo = value; }
    }

    /// <summary>
    /// Holds one icon per medal type, keyed by type. Serialize swaps in a copy of the brief data's
    /// medals, and the medal handlers add to or overwrite it in place. Code holding a reference
    /// from the getter sees those in-place edits.
    /// </summary>
    Dictionary<byte, string> m_dicMedalIcon = new Dictionary<byte, string>();
    /// <summary>
    /// 勋章icon
    /// </summary>
    public Dictionary<byte, string> DicMedalIcon
    {
        get { return m_dicMedalIcon; }
        set { m_dicMedalIcon = value; }
    }

    private bool m_bEnableAudition = false;   // 有收听现场权限，本人查看
    /// <summary>
    /// 有收听现场权限
    /// </summary>
    public bool EnableAudition                     // 本人查看
    {
        get { return m_bEnableAudition; }
    }

    /// <summary>
    /// There are four writers: SerializeAttr, Serialize, OnRefreshTransformID and
    /// OnPlayerMotionResult. Only the last one also refreshes the move animation.
    /// </summary>
    private int m_TransformID;
    /// <summary>
    /// 变身的id
    /// </summary>
    public int TransformID
    {
        get
        {
            return m_TransformID;
        }
    }

    /// <summary>
    /// A bit field read from SerializeAttr. HasAskedExperienceCard tests bit 0.
    /// </summary>
    uint m_nGuideData = 0;    // 指引数据

    /// <summary>
    /// 反序列化消息结构体（其它玩家的，主要为了节省流量考虑）
    /// </summary>
    /// <param name="wholeInfo"></param>
    public void SerializeAttr(NetReadBuffer wholeInfo)
    {
        // Each Get call reads the next field, so this sequence must match the sender's field order
        // exactly. Adding, removing or reordering one read misaligns every field after it.
        m_nRoleID = wholeInfo.GetUInt();                 // 角色ID
        m_strRoleName = wholeInfo.GetPerfixString();     // 角色名字

        Sex_Type byOutputByte = (Sex_Type)wholeInfo.GetByte();// 性别
        // Any byte other than Sex_Type.Male gives false, including values with no named Sex_Type
        // member.
        m_bIsBoy = (byOutputByte == Sex_Type.Male ? true : false);

        uint nOutputValue = wholeInfo.GetUInt();
        m_nMoney = nOutputValue;

        nOutputValue = wholeInfo.GetUInt(); //经验
        m_nExp = nOutputValue;

        ushort usOutputValue = wholeInfo.GetUShort(); //等级
        m_nLev = usOutputValue;

        nOutputValue = wholeInfo.GetUInt();
        m_nHot = nOutputValue;

        m_strBirthday = wholeInfo.GetPerfixString();     // 生日

        m_nConstellation = wholeInfo.GetByte();          // 星座

        m_strSignature = wholeInfo.GetPerfixString();    // 个性签名

        m_nSkinColor = wholeInfo.GetByte();              // 肤色ID 	

        m_nPrestige = wholeInfo.GetUInt();              // 社会声望

        // Exactly four bytes are read, matching the fixed length of the expansion array. The
        // sender must write the same count.
        for (int i = 0; i < 4; ++i)
        {
            m_anBeiBaoKuozhan[i] = wholeInfo.GetByte();
        }

        m_nBadgeGridNum = wholeInfo.GetByte();

        m_nPt = wholeInfo.GetUInt();
        m_nPtTotal = wholeInfo.GetUInt();
        m_nPtBind = wholeInfo.GetUInt();
        m_nChange = wholeInfo.GetUInt();
        m_bCompleteTeachGuide = wholeInfo.GetBool();
        // The value comes off the wire as one byte and is cast. A byte with no named ProcGuide
        // member still casts without error, but it equals no named member.
        m_bCompleteProcGuide = (ProcGuide)wholeInfo.GetByte();
        m_bCompleteDanceAni = wholeInfo.GetBool();
        m_nGuideData = wholeInfo.GetUInt();

        // 波点信息
        int nLineID = wholeInfo.GetInt();
        string strLineName = wholeInfo.GetPerfixString();
        m_nCurLineID = nLineID;
        m_strCurLineName = strLineName;

        // 有无收听现场权限
        m_bEnableAudition = wholeInfo.GetBool();
        m_bHasFirstReCharge = wholeInfo.GetBool();

        // 变身的ID
        m_TransformID = wholeInfo.GetInt();

        // This is the last field read. Dance group, badge, effect, VIP and medal data are not in
        // this message; Serialize(BriefAttr) supplies them.
        m_IsCanChangeXingzuo = wholeInfo.GetBool();   // 是否可以直接改变星座
    }

    /// <summary>
    /// （场景观察其他玩家）
    /// </summary>
    /// <param name="attrInfo"></param>
    public void Serialize(PrideLor.Client.Common.BriefAttr attrInfo)
    {
        // A null attrInfo leaves every field as it was. Only public attributes are copied, so
        // level, money, experience, birthday and the other self-only values keep whatever they
        // held before.
        if (attrInfo != null)
        {
            m_nRoleID = attrInfo.m_nRoleID;
            m_strRoleName = attrInfo.m_strRoleName;
            m_bIsBoy = attrInfo.m_bIsBoy;
            m_nSkinColor = attrInfo.m_nSkinColor;
            m_strDanceGroup = attrInfo.m_strDanceGroup;
            m_nDanceGroupPos = attrInfo.m_nDanceGroupPos;
            m_nBadgeId = attrInfo.m_nBadgeId;
            m_nEffectId = attrInfo.m_nEffectId;
            m_nBadgeId = attrInfo.m_nBadgeId;
            m_nEffectId = attrInfo.m_nEffectId;
            m_bIsVIP = attrInfo.m_bIsVIP;
            m_nVIPLevel = attrInfo.m_nVIPLevel;
            m_TransformID = attrInfo.m_nTransformId;
            // Copies into a new dictionary, so later edits by the medal handlers don't write into
            // attrInfo's m_dicMedals, and changes there don't reach this instance.
            this.m_dicMedalIcon = new Dictionary<byte, string>(attrInfo.m_dicMedals);
        }
    }

    // 获得升级所需总经验
    /// <summary>
    /// 获得从0级慢慢升级到指定等级所需总经验
    /// </summary>
    /// <param name="lev"></param>
    /// <returns></returns>
    public float GetTotalExpByLev(ushort lev)
    {
        // Returns exactly what ExpDataMgr.GetExpByLev gives for lev, widened to float. The local's
        // starting value of 0 is always overwritten.
        float nExp = 0;

        nExp = ExpDataMgr.GetExpByLev(lev);

        return nExp;
    }

    // 获得星座String
    public string GetConstellationByID(byte id)
    {
        // These are twelve localization keys, indexed from 0, not translated text. Id 0 gives
        // All_Constell_1 and id 11 gives All_Constell_12. Any id of 12 or more throws
        // IndexOutOfRangeException. The array is rebuilt on every call.
        string[] ConstellationStr = { "All_Constell_1", "All_Constell_2", "All_Constell_3", "All_Constell_4", "All_Constell_5", "All_Constell_6", "All_Constell_7", "All_Constell_8", "All_Constell_9", "All_Constell_10", "All_Constell_11", "All_Constell_12" };

        return ConstellationStr[id];
    }

    /// <summary>
    /// 是否已申请过体验卡
    /// </summary>
    /// <returns></returns>
    public bool HasAskedExperienceCard()
    {
        // Tests bit 0 of the guide data. A value of 5 (binary 101) returns true and 4 (binary 100)
        // returns false.
        return (0 != (m_nGuideData & 1u));
    }

    private void Awake()
    {
        // Every PlayerAttr instance registers this same set of handlers. That is why each handler
        // filters by role ID before it changes any state.
        NetObserver.AddNetMsgProcessor(NetMessages.NM_PLAYER_CHANGE_NAME, OnChangeName);
        NetObserver.AddNetMsgProcessor(NetMessages.NM_PLAYER_CHANGE_SIGNATURE, OnChangeSignature);
        NetObserver.AddNetMsgProcessor(NetMessages.NM_PLAYER_REFRESH_LEVEL_COMPLETED, OnRefreshLevel);
        NetObserver.AddNetMsgProcessor(NetMessages.NM_PLAYER_REFRESH_EXP_COMPLETED, OnRefreshExp);
        NetObserver.AddNetMsgProcessor(NetMessages.NM_PLAYER_REFRESH_HOT_COMPLETED, OnRefreshHot);
        NetObserver.AddNetMsgProcessor(NetMessages.NM_CHANGE_DANCE_GROUP_NAME, OnChangeDanceGroup);
        NetObserver.AddNetMsgProcessor(NetMessages.NM_CHANGE_DANCE_MEMBER_INFO, OnChangeDanceGroupPos);
        NetObserver.AddNetMsgProcessor(NetMessages.NM_VIP_NOTIFY_ROLE_VIP_INFO_CHANGED, OnNotifyRoleVIPInfoChanged);
        NetObserver.AddNetMsgProcessor(NetMessages.MSG_SAVE_DANCEGROUP_TUANHUI_RESULT, OnChangeDanceGroupTuanhuiBadgeAndEffect);
        NetObserver.AddNetMsgProcessor(NetMessages.NM_CHANGE_CONSTELLATION_NOTIFY, OnChangeConstellation);
		NetObserver.AddNetMsgProcessor(NetMessages.MSG_PLAYER_MOTION_RESULT, OnPlayerMotionResult);

        NetObserver.AddNetMsgProcessor(MEDAL_NetMessages.MSG_MEDAL_EXCHANGE, OnMsg_MedalExchange);           // 换取勋章
        NetObserver.AddNetMsgProcessor(MEDAL_NetMessages.MSG_MEDAL_GET_CONDITION_REWARD, OnMsg_MedalGet);    // 领取勋章
        NetObserver.AddNetMsgProcessor(MEDAL_NetMessages.MSG_S2C_SyncMedalInfoToOthers, OnMsg_ChangeMedalToOther); // 广播勋章信息更新
    }

    // 服务器广播 他人勋章
    void OnMsg_ChangeMedalToOther(GameMsgBase msg)
    {
        GameMsg_S2C_SyncMedalInfoToOthers recvMsg = (GameMsg_S2C_SyncMedalInfoToOthers)msg;
        
        // Acts only when the message names this role and this role is not the main player. The
        // main player's own icons are updated by the exchange and condition-reward handlers
        // instead.
        if (RoleID == recvMsg.m_nRoleID
            && RoleID != NewPlayer.MainPlayer.RoleAttr.RoleID)
        {
            // Works as an upsert: a medal type seen for the first time is added, and a known type
            // has its icon replaced.
            if (!m_dicMedalIcon.ContainsKey(recvMsg.m_displayInfo.m_nType))
            {
                m_dicMedalIcon.Add(recvMsg.m_displayInfo.m_nType, recvMsg.m_displayInfo.m_strIcon);
            }
            else
            {
                m_dicMedalIcon[recvMsg.m_displayInfo.m_nType] = recvMsg.m_displayInfo.m_strIcon;
            }

            NewPlayer curPlayer = gameObject.GetComponent<NewPlayer>();
            if (curPlayer != null)
            {
                // The whole dictionary is passed, so the title rebuilds every medal icon, not only
                // the one that changed.
                curPlayer.RoleTitle.StartCreateMedalIcon(m_dicMedalIcon);
            }
            else
            {
                Debug.Log("PlayerAttr OnMsg_ChangeMedalToOther,NewPlayer can not be null.");
            }
        }
    }

    // 换取勋章
    void OnMsg_MedalExchange(GameMsgBase msg)
    {
        GameMsg_S2C_Medal_Exchange recvMsg = (GameMsg_S2C_Medal_Exchange)msg;

        // Only error code 1 goes on. Any other code leaves the icons unchanged.
        if (recvMsg.m_nErrorCode != 1)
        {
            return;
        }

        // 只有自己获得勋章，才需要显示出来
        if (RoleID != NewPlayer.MainPlayer.RoleAttr.RoleID)
        {
            return;
        }

        // A medal ID that MedalData doesn't know is logged and skipped, and the dictionary stays
        // as it was.
        MedalInfo sMedalInfo = MedalData.GetMedalInfo(recvMsg.m_nMedalID);
        if (sMedalInfo == null)
        {
            Debug.Log("PlayerAttr OnMsg_MedalExchange,MedalInfo can not be null：" + recvMsg.m_nMedalID);
            return;
        }

        // The icon path comes from the static entry for m_nMedalID, but it is stored under the
        // message's m_nMedalType. A new medal of the same type therefore replaces the old icon.
        if (!m_dicMedalIcon.ContainsKey(recvMsg.m_nMedalType))
        {
            m_dicMedalIcon.Add(recvMsg.m_nMedalType, sMedalInfo.m_strIcon);
        }
        else
        {
            m_dicMedalIcon[recvMsg.m_nMedalType] = sMedalInfo.m_strIcon;
        }

        NewPlayer curPlayer = gameObject.GetComponent<NewPlayer>();
        if (curPlayer != null)
        {
            curPlayer.RoleTitle.StartCreateMedalIcon(m_dicMedalIcon);
        }
        else
        {
            Debug.Log("PlayerAttr OnMsg_MedalExchange,NewPlayer can not be null.");
        }
    }

    // 领取勋章
    void OnMsg_MedalGet(GameMsgBase msg)
    {
        // Follows the same steps as OnMsg_MedalExchange: the error code must be 1, it runs only on
        // the main player's instance, the icon comes from static data, the dictionary is upserted
        // and the title is rebuilt.
        GameMsg_S2C_Medal_GetConditionReward recvMsg = (GameMsg_S2C_Medal_GetConditionReward)msg;

        if (recvMsg.m_nErrorCode != 1)
        {
            return;
        }

        // 只有自己获得勋章，才需要显示出来
        if (RoleID != NewPlayer.MainPlayer.RoleAttr.RoleID)
        {
            return;
        }

        MedalInfo sMedalInfo = MedalData.GetMedalInfo(recvMsg.m_nMedalID);
        if (sMedalInfo == null)
        {
            Debug.Log("PlayerAttr OnMsg_MedalGet,MedalInfo can not be null：" + recvMsg.m_nMedalID);
            return;
        }

        if (!m_dicMedalIcon.ContainsKey(recvMsg.m_nMedalType))
        {
            m_dicMedalIcon.Add(recvMsg.m_nMedalType, sMedalInfo.m_strIcon);
        }
        else
        {
            m_dicMedalIcon[recvMsg.m_nMedalType] = sMedalInfo.m_strIcon;
        }

        NewPlayer curPlayer = gameObject.GetComponent<NewPlayer>();
        if (curPlayer != null)
        {
            curPlayer.RoleTitle.StartCreateMedalIcon(m_dicMedalIcon);
        }
        else
        {
            Debug.Log("PlayerAttr OnMsg_MedalGet,NewPlayer can not be null.");
        }
    }

    void OnChangeName(GameMsgBase msg)
    {
        GameMsg_S2C_ChangeRoleName res = (GameMsg_S2C_ChangeRoleName)msg;

        // Applies only when the result is 0 and the message is for this role. The new name then
        // goes to the field, to the name above the head, and, if the role is a dancer in the
        // current room, to that room entry.
        if (res.m_nRes == 0 && res.m_nRoleId == this.m_nRoleID)
        {
            this.m_strRoleName = res.m_str;
            NewPlayer curPlayer = gameObject.GetComponent<NewPlayer>();
            if (curPlayer.RoleTitle != null)
            {
                curPlayer.RoleTitle.SetPlayerName(m_strRoleName, curPlayer.IsMainRole);
            }

            // 房间的玩家信息
            RoomPlayer player = RoomData.GetPlayerInfoByID(RoleRoomType.Dancer, res.m_nRoleId);
            if (null != player)
            {
                player.ChangeName(m_strRoleName);
            }
        }
    }

    void OnChangeConstellation(GameMsgBase msg)
    {
        GameMsg_S2C_ChangeConstellationRes res = (GameMsg_S2C_ChangeConstellationRes)msg;

        // Only the main player's instance reacts. Result 0 applies the new constellation and
        // birthday. Result 3 only clears the change-allowed flag. Any other result changes
        // nothing.
        if (RoleID != NewPlayer.MainPlayer.RoleAttr.RoleID)
        {
            return;
        }

        if (res.m_nRes == 0)
        {
            m_IsCanChangeXingzuo = false;
            m_nConstellation = res.m_constellation;
            m_strBirthday = res.m_birthday;
        }
        else if (res.m_nRes == 3)
        {
            m_IsCanChangeXingzuo = false;
        }
    }

    // 创建舞团后第一次改变舞团名字
    void OnChangeDanceGroup(GameMsgBase msg)
    {
        GameMsg_S2C_ChangeDanceGroupName msgChangeDanceGroup = (GameMsg_S2C_ChangeDanceGroupName)msg;

        // The name is stored even when it is empty. The title then shows the group using the
        // stored position, badge and effect, or removes the group label if the name is null or
        // empty.
        if (msgChangeDanceGroup.m_nRoleID == m_nRoleID)
        {
            m_strDanceGroup = msgChangeDanceGroup.m_strDanceGroup;

            NewPlayer curPlayer = gameObject.GetComponent<NewPlayer>();
            if (null != curPlayer && null != curPlayer.RoleTitle)
            {
                if (!string.IsNullOrEmpty(m_strDanceGroup))
                {
                    curPlayer.RoleTitle.SetDanceGroup(m_strDanceGroup, m_nDanceGroupPos, m_nBadgeId, m_nEffectId);
                }
                else
                {
                    curPlayer.RoleTitle.RemoveDanceGroup();
                }
            }
        }
    }

    // 修改舞团职位
    void OnChangeDanceGroupPos(GameMsgBase msg)
    {
        GameMsg_S2C_ChangeDanceGroupMemberInfo msgChangeMemberInfo = (GameMsg_S2C_ChangeDanceGroupMemberInfo)msg;

        if (msgChangeMemberInfo.m_nRoleID == m_nRoleID)
        {
            // Only the position is replaced. The stored group name, badge and effect are kept.
            m_nDanceGroupPos = msgChangeMemberInfo.m_nPosition;

            NewPlayer curPlayer = gameObject.GetComponent<NewPlayer>();
            if (curPlayer.RoleTitle != null)
            {
                curPlayer.RoleTitle.ChangeDanceGroupPos(m_nDanceGroupPos);
            }
        }
    }

    // 修改舞团徽章和光效
    void OnChangeDanceGroupTuanhuiBadgeAndEffect(GameMsgBase msg)
    {
        GameMsg_S2C_SaveDanceGroupTuanhuiResult msgChangeSaveTuanhui = (GameMsg_S2C_SaveDanceGroupTuanhuiResult)msg;

        // Error codes 0 and 9 both apply the change. The new badge and effect go straight to the
        // title, and m_nBadgeId and m_nEffectId keep their stored values.
        if (msgChangeSaveTuanhui.m_nErrorCode == 0
            || msgChangeSaveTuanhui.m_nErrorCode == 9)
        {
            if (msgChangeSaveTuanhui.m_nRoleId == m_nRoleID)
            {
                NewPlayer curPlayer = gameObject.GetComponent<NewPlayer>();
                if (null != curPlayer && null != curPlayer.RoleTitle)
                {
                    curPlayer.RoleTitle.ChangeDanceGroupTuanhuiBadgeAndEffect(msgChangeSaveTuanhui.m_nBadge, msgChangeSaveTuanhui.m_nEffect);
                }
            }
        }
    }

    void OnChangeSignature(GameMsgBase msg)
    {
        GameMsg_S2C_ChangeSignature res = (GameMsg_S2C_ChangeSignature)msg;

        // Ignored unless the result is 0 and this is the main player's instance. Other players'
        // signatures are not refreshed here.
        if (res.m_nRes == 0 && RoleID == NewPlayer.MainPlayer.RoleAttr.RoleID)
        {
            this.m_strSignature = res.m_str;
        }
    }

    void OnRefreshLevel(GameMsgBase msg)
    {
        GameMsg_S2C_RefreshLevel res = (GameMsg_S2C_RefreshLevel)msg;

        // Only the main player's instance updates level data.
        if (RoleID != NewPlayer.MainPlayer.RoleAttr.RoleID)
        {
            return;
        }

        // Level, experience and unlock ID are written before the platform call below. An exception
        // there therefore still leaves them updated.
        m_nLev = res.nLevel;
        m_nExp = res.nExp;
        m_nFunID = res.nFunID;

        NewPlayer curPlayer = gameObject.GetComponent<NewPlayer>();
        if (null != curPlayer && curPlayer.IsMainRole)
        {
            // Uses Unity's Android bridge to call analysisLevelUp(int) on the current activity.
            // The using blocks release both Java references, and any exception is logged as a
            // warning and swallowed.
            try
            {
                using (var ClassPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject obj = ClassPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        obj.Call("analysisLevelUp", new object[] { (int)m_nLev});
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogWarning("Analysis level up error," + e);
            }
        }
    }

    void OnRefreshExp(GameMsgBase msg)
    {
        GameMsg_S2C_RefreshExp res = (GameMsg_S2C_RefreshExp)msg;

        // Like OnRefreshHot, this updates only the main player's instance, and nothing is redrawn
        // here.
        if (RoleID == NewPlayer.MainPlayer.RoleAttr.RoleID)
        {
            m_nExp = res.nExp;
        }
    }

    void OnRefreshHot(GameMsgBase msg)
    {
        GameMsg_S2C_RefreshHot res = (GameMsg_S2C_RefreshHot)msg;

        if (RoleID == NewPlayer.MainPlayer.RoleAttr.RoleID)
        {
            m_nHot = res.m_nHot;
        }
    }

    // 获取头衔名称
    public string GetTitleNameByID(uint nID)
    {
        string strTitleName = string.Empty;

        // Keys are one-based: nID 0 looks up Title1 and nID 4 looks up Title5.
        strTitleName = SystemTips.GetTipsContent("Title" + (nID + 1).ToString());

        return strTitleName;
    }

    // 获取社会声望名称
    public string GetPrestigeNameByPoint(uint nPoint)
    {
        string strPrestige = string.Empty;

        // The point value is appended with no offset, so a value of 3 looks up SocialPre3.
        strPrestige = SystemTips.GetTipsContent("SocialPre" + nPoint.ToString());

        return strPrestige;
    }

    // 消息通知角色vip信息改变
    void OnNotifyRoleVIPInfoChanged(GameMsgBase msg)
    {
        GameMSG_S2C_NotifyRoleVIPInfoChanged msgInfo = (GameMSG_S2C_NotifyRoleVIPInfoChanged)msg;

        // Matches on this instance's own role ID, so any player's VIP state can change here. The
        // VIP icon and animation on the NewPlayer on the same GameObject are then refreshed.
        if (this.m_nRoleID == msgInfo.m_nRoleID)
        {
            m_bIsVIP = msgInfo.m_bIsVIP;
            m_nVIPLevel = msgInfo.m_nVIPLevel;

            NewPlayer curPlayer = gameObject.GetComponent<NewPlayer>();
            curPlayer.RefreshVIPIcon();
            curPlayer.RefreshVIPAnimation();
        }
    }

    /// <summary>
    /// 修改变身ID
    /// </summary>
    public void OnRefreshTransformID(int transformId)
    {
        // Only stores the ID. Unlike OnPlayerMotionResult, it does not refresh the movement
        // animation.
        m_TransformID = transformId;
    }

	/// <summary>
	/// 角色动作结果
	/// </summary>
	void OnPlayerMotionResult(GameMsgBase baseMsg)
	{
		GameMsg_S2C_PlayerMotion recvMsg = (GameMsg_S2C_PlayerMotion)baseMsg;

		// The transform ID is stored before the PlayerStyle on the same GameObject refreshes its
		// move animation. Without a PlayerStyle, only the ID changes.
		if(recvMsg.RoleId == m_nRoleID)
		{
			m_TransformID = recvMsg.TransformId;

			PlayerStyle playerStyle = this.gameObject.GetComponent<PlayerStyle>();
			if(playerStyle != null)
			{
				playerStyle.ChangeMoveAnimation();
			}
		}
	}
}

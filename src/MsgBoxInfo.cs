using System;

/// <summary>
/// 這個對象里存的是一條消息相關的資訊 可以按需求存放資訊
/// </summary>
public class MsgBoxInfo
{
    public string m_strReserved;
	
	//消息的分类
	public MsgBoxInfoType m_Type;
	
	
    //消息是否被阅读过
    public bool m_bRead = false;

    public UIFlag m_UIFlag = UIFlag.None;

	//存的数据 如果为邮件 那就是邮件对象（OBLocalMail） 如果是任务则是任务Id
	public object m_WndData;

    public string m_strTxt;
	
	/// <summary>
	/// Holds a DateTime despite the "f" prefix; new instances start at DateTime.MinValue until set.
	/// </summary>
	public DateTime m_fRevTime;
	public UnityEngine.GameObject m_Target;
    /// <summary>
    /// Expected to hold one of the MsgBoxConst function names.
    /// </summary>
    public string m_FunctionName;
}
public class MsgBoxConst
{
    /// <summary>
    /// Static and not readonly, so any code can reassign these names at runtime.
    /// </summary>
    public static string Function_MailNew = "MailNew";     // 收到新邮件（判断是否有未读邮件）
    public static string Function_MailFull = "MailFull";    // 当前邮箱满
    public static string Function_QuestNew = "QuestNew";	// 新任务（判断是否有未读任务）
    public static string Function_QuestComplete = "QuestComplete";	// 任务到达可完成状态（判断是否有可完成任务）
    public static string Function_MailVipReissue = "VipReissue";	// 收到vip补差价的邮件


    /// <summary>
    /// 邮件数量的最大值上限
    /// </summary>
    public const int Mail_MaxNum = 100;

    /// <summary>
    /// 邮箱消息最大数量
    /// </summary>
    public const int MsgBox_MaxNum = 200;
}

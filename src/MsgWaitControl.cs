/*
 * Shows a blocking wait area while the client waits for a reply to one or more network message
 * types, and hides it when any of them, or message id 772, arrives. A single persistent instance
 * serves the static StartWaiting and StopWaiting calls. Update gives up after 30 seconds and shows
 * a time-out tips box.
 */
using UnityEngine;
using PrideLor.Client.Network;

public class MsgWaitControl : NetMonoBehaviour
{
    [SerializeField]
    private GameObject m_ShowArea = null;

    private bool m_bAreaShow = false;
    /// <summary>
    /// Seconds the area has been shown, counted with the scaled Time.deltaTime.
    /// </summary>
    private float m_fCountdown = 0;

    #region Mono

    void Awake()
    {
        s_MsgWaitControl = this;
        DontDestroyOnLoad(this.gameObject);

        m_ShowArea.SetActive(false);
    }

    public override void OnDestroyEx()
    {
        s_MsgWaitControl = null;
        base.OnDestroyEx();
    }

    void Update()
    {
        if (m_bAreaShow)
        {
            m_fCountdown += Time.deltaTime;
            // After 30 s the area is hidden, but the reply handlers stay registered, so a late
            // reply still runs NoWait.
            if (m_fCountdown > 30)
            {
                string strTips = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("All_TimeOut");
                TipsBoxControl.ShowOKTipsBox(strTips, null);
                m_bAreaShow = false;
                m_fCountdown = 0;
                m_ShowArea.SetActive(false);
            }
        }
    }
    #endregion



    public static void StartWaiting(GameMsgType msgWaiting)
    {
        StartWaiting(new GameMsgType[] { msgWaiting });
    }

    /// <summary>
    /// 开启一个等待
    /// </summary>
    public static void StartWaiting(GameMsgType msgWaiting, GameMsgType msgWaiting2)
    {
        StartWaiting(new GameMsgType[] { msgWaiting, msgWaiting2 });
    }

    public static void StartWaiting(GameMsgType[] arMsgWaiting)
    {
        if (s_MsgWaitControl != null)
        {
            s_MsgWaitControl.ToWait(arMsgWaiting);
        }
    }

    /// <summary>
    /// 停止等待
    /// </summary>
    public static void StopWaiting()
    {
        if (s_MsgWaitControl != null)
        {
            s_MsgWaitControl.NoWait();
        }
    }


    #region private Method

    private void ToWait(GameMsgType[] arMsgWaiting)
    {
        // A null array does nothing. An empty one still shows the area and waits only on id 772.
        if (arMsgWaiting != null)
        {
            // ClearNetMsgProcessor runs before the new handlers are added, and NoWait calls it
            // again when the wait ends.
            NetObserver.ClearNetMsgProcessor();
            for (int i = 0, max = arMsgWaiting.Length; i < max; ++i)
            {
                NetObserver.AddNetMsgProcessor((ushort)(arMsgWaiting[i]),
                    new NetMsgProcessor(OnMsgResponse));
            }

            NetObserver.AddNetMsgProcessor(772, new NetMsgProcessor(OnMsgResponse));

            m_bAreaShow = true;
            m_fCountdown = 0;

            m_ShowArea.SetActive(true);
        }
    }

    private void NoWait()
    {
        NetObserver.ClearNetMsgProcessor();
        m_bAreaShow = false;
        m_fCountdown = 0;
        m_ShowArea.SetActive(false);
    }

    #endregion

    #region Net

    /// <summary>
    /// Any watched reply ends the wait, whatever its content.
    /// </summary>
    void OnMsgResponse(GameMsgBase msg)
    {
        NoWait();
    }

    #endregion




    #region public static

    private static MsgWaitControl s_MsgWaitControl = null;

    #endregion
}

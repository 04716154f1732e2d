/*
 * Drives a button that shows a countdown for one TimeEggInfo. Init picks the egg by location: the
 * scene's egg by AmusementData.m_SceneId, or the first egg of the world list. InitEggInfo then
 * shows one of three things: the remaining time, an open prompt with a TIMEEGG_TIMEOVER broadcast
 * when the end time is not positive, or a no-egg text. It also sets the swing animation to match.
 * RefreshTime is subscribed to the egg's OnFinish, and OnEnable, OnDisable and OnDestroy add or
 * remove that handler.
 */
using System.Collections.Generic;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.TimeEgg;
using UnityEngine;

public class TimeEggBtn_Ctrl : MonoBehaviour
{
    [SerializeField]
    TimeEggData.TimeEggLocation m_UIType;

    [SerializeField]
    UILabel m_LabelTime;

    [SerializeField]
    SwingAnimation_Control m_TimeEggAnimation;
    TimeEggInfo m_EggInfo;

    bool m_HasTimeEggOpened;

    public void Init()
    {
        m_EggInfo = null;
        if (m_UIType == TimeEggData.TimeEggLocation.Scene)
        {
            m_EggInfo = TimeEggData.GetTimeEggByID(AmusementData.m_SceneId);
        }
        else if (m_UIType == TimeEggData.TimeEggLocation.World)
        {
            List<TimeEggInfo> timeEggList = TimeEggData.GetTimeEggList();
            if (timeEggList.Count > 0)
            {
                m_EggInfo = timeEggList[0];
            }
        }
        InitEggInfo(m_EggInfo);
    }

    public void InitEggInfo(TimeEggInfo eggInfo)
    {
        m_EggInfo = eggInfo;
        // Starts true and is cleared only in the non-positive end time branch, so the swing
        // animation plays only there.
        m_HasTimeEggOpened = true;
        if (m_EggInfo != null)
        {
            if (m_EggInfo.m_EndTime > 0.0f)
            {
                RefreshTime(m_EggInfo.m_EndTime);
            }
            else
            {
                m_LabelTime.text = SystemTips.GetTipsContent("TimeEgg_OpenEgg");
                Messenger.Broadcast("TIMEEGG_TIMEOVER", MessengerMode.DONT_REQUIRE_LISTENER);
                m_HasTimeEggOpened = false;
            }
        }
        else
        {
            m_LabelTime.text = SystemTips.GetTipsContent("TimeEgg_NoEgg");
        }
        ChangeTimeEggAni();
        AddEvent();
    }

    public void ChangeTimeEggAni()
    {
       if (m_HasTimeEggOpened)
       {
            m_TimeEggAnimation.StopSwingAni();
       }
       else
       {
           m_TimeEggAnimation.PlaySwingAni();
       }
    }

    /// <summary>
    /// On the New package type this shows a yes/no box with the package size, whose yes goes to
    /// GlobalFunc.ShowDownloadPackage. Otherwise it opens UI_TimeEggState and passes m_UIType.
    /// </summary>
    void OnClickBtnTimeEgg()
    {
        if (GlobalValue.s_PackageType == Package_Type.New)
        {
            string content = SystemTips.GetTipsContent("UpdateResource_DownWholeTips", new string[] { string.Empty, GlobalValue.PackageSize });
            TipsBoxControl.ShowYesNoTipsBox(content, GlobalFunc.ShowDownloadPackage, null);
        }
        else
        {
            UIMgr.ShowUISync(UIFlag.UI_TimeEggState, m_UIType);
        }
    }

    /// <summary>
    /// When OnFinish delivers zero or less, the egg is re-read through InitEggInfo, which can
    /// switch the label to the open prompt.
    /// </summary>
    void RefreshTime(float time)
    {
        if (time > 0.0f)
        {
            m_LabelTime.text = GetCdTime(time);
        }
        else
        {
            // Removing the handler first keeps InitEggInfo's AddEvent from attaching RefreshTime a
            // second time.
            RemoveEvent();
            InitEggInfo(m_EggInfo);
        }
    }

    /// <summary>
    /// Returns an empty string for zero or negative input, and drops the hour part under one hour.
    /// </summary>
    string GetCdTime(float times)
    {
        string str = string.Empty;
        if (times > 0.0f)
        {
            // Example: 3725 seconds gives 1 hour, 125 % 60... that is, 125 / 60 = 2 minutes and 5
            // seconds, so "01:02:05". 125 seconds gives "02:05".
            int Hour = (int)times / 3600;
            int Minute = (int)(times % 3600) / 60;
            int Second = (int)times % 60;

            if (Hour > 0)
            {
                str = Hour.ToString("D2") + ":" + Minute.ToString("D2") + ":" + Second.ToString("D2");
            }
            else
            {
                str = Minute.ToString("D2") + ":" + Second.ToString("D2");
            }
        }

        return str;
    }

    void OnDestroy()
    {
        RemoveEvent();
        m_EggInfo = null;
    }

    void OnEnable()
    {
        AddEvent();
    }

    void OnDisable()
    {
        RemoveEvent();
    }

    void AddEvent()
    {
        if (m_EggInfo != null)
        {
            m_EggInfo.OnFinish += RefreshTime;
        }
    }

    void RemoveEvent()
    {
        if (m_EggInfo != null)
        {
            m_EggInfo.OnFinish -= RefreshTime;
        }
    }
}

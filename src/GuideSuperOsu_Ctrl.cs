using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Data.Quest;

/// <summary>
/// The super osu mode's guide window (UI_GuideSuperOsu), shown as the rainbow one is: it tells the quests the guide
/// was watched, and its only action is closing, back to the world with the GuideSwitchInfo from ExData.
/// </summary>
public class GuideSuperOsu_Ctrl : UIWnd
{
    GuideSwitchInfo m_SecondFlagData = null;

    public override void OnShowWnd(WndData wndData)
    {
        if (wndData != null)
        {
            m_SecondFlagData = wndData.ExData as GuideSwitchInfo;
        }

        Messenger<uint>.Broadcast("QuestFunction", (uint)CompleteUseFunction.UF_WatchGuideSuperOsu, MessengerMode.DONT_REQUIRE_LISTENER);

        base.OnShowWnd(wndData);
    }

    void OnClickClose()
    {
        BackToWorldData btw = new BackToWorldData();
        btw.m_SecondFlagToWorld = m_SecondFlagData;
        MainGame.maingame.StartCoroutine(MainLogic.BackToWorld(UIFlag.UI_World, btw));
    }
}

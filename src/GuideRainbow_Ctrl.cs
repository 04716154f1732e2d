/*
 * A tutorial window. When shown, it stores any GuideSwitchInfo it is passed and broadcasts
 * QuestFunction with the value 28. When closed, it returns to the world scene carrying that data.
 */
using PrideLor.Client.Common.Messenger;
using UnityEngine;

   public class GuideRainbow_Ctrl : UIWnd {

    GuideSwitchInfo m_SecondFlagData = null;
    public override void OnShowWnd(WndData wndData)
    {
        if (wndData != null)
            m_SecondFlagData = wndData.ExData as GuideSwitchInfo;

        Messenger<uint>.Broadcast("QuestFunction", 28u, MessengerMode.DONT_REQUIRE_LISTENER);

        base.OnShowWnd(wndData);
    }

    void OnClickClose()
    {
        BackToWorldData btw = new BackToWorldData();
        btw.m_SecondFlagToWorld = m_SecondFlagData;
        MainGame.maingame.StartCoroutine(MainLogic.BackToWorld(UIFlag.UI_World, btw));
    }
}

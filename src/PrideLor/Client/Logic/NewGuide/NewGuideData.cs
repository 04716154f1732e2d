using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Data.Quest;

namespace PrideLor.Client.Logic.NewGuide
{
    /// <summary>
    /// Quest states the guide screens compare with: 3 waits for the goal, 4 has reached it.
    /// </summary>
    public enum GuideQuestInfo
    {
        JuduePending = 3,
    }

    public enum GuideQuestState
    {
        GetNgtStudent = 4,
    }

    public static class NewGuideQuestState
    {
        public const int Over = 4;
    }

    /// <summary>
    /// The guide quest a young role is on: its step, state and parameter as the quest table's
    /// guide part gives them, and the flags of its start and end dialogs. Set when the quest is
    /// listed or accepted, followed as its state changes.
    /// </summary>
    public class NewGuideData
    {
        public static NewGuideStep m_CurrentGuideStep = NewGuideStep.None;
        // The step whose quest was last finished; Mission_Ctrl clears the guide when it is still current.
        public static NewGuideStep m_TempGuideStep = NewGuideStep.None;
        public static ushort m_GuideQuestID = 0;
        public static int m_GuideQuestState = 0;
        public static ushort m_GuideQuestParam = 0;
        public static bool m_GuideBlocking = false;
        public static string m_GuideTips = string.Empty;

        public static bool m_HasShowDialog = false;
        public static bool m_InShowDialog = false;
        public static bool m_NeedShowEndDialog = false;
        public static bool m_GuideStepComplete = false;

        private static CQuestDocGuide s_Guide = null;

        public static void SetNewGuideStep(ushort questId, byte state, CQuestDocGuide guide, bool bAccept)
        {
            if (bAccept || questId != m_GuideQuestID)
            {
                m_HasShowDialog = false;
            }
            s_Guide = guide;
            m_GuideQuestID = questId;
            m_GuideQuestState = state;
            m_CurrentGuideStep = (NewGuideStep)guide.GuideStep;
            m_GuideQuestParam = (ushort)guide.GuideParam;
            m_GuideBlocking = guide.GuideIsForce;
            m_GuideTips = guide.GuideTips;
            Messenger.Broadcast("NewGuide_ShowGuideArrow", MessengerMode.DONT_REQUIRE_LISTENER);
        }

        /// <summary>
        /// A quest's new state: the guide quest reaching its goal asks for the end dialog, and its
        /// reward finishes the step.
        /// </summary>
        public static void CheckNewGuideStep(ushort nID, byte nState)
        {
            if (s_Guide == null || nID != m_GuideQuestID)
            {
                return;
            }
            if (m_GuideQuestState < 4 && nState >= 4)
            {
                m_HasShowDialog = false;
                m_NeedShowEndDialog = true;
            }
            m_GuideQuestState = nState;
            if (nState > 4)
            {
                m_TempGuideStep = m_CurrentGuideStep;
                m_GuideStepComplete = true;
            }
            Messenger.Broadcast("NewGuide_ShowGuideArrow", MessengerMode.DONT_REQUIRE_LISTENER);
        }

        public static void ClearNewGuideStep()
        {
            s_Guide = null;
            m_CurrentGuideStep = NewGuideStep.None;
            m_TempGuideStep = NewGuideStep.None;
            m_GuideQuestID = 0;
            m_GuideQuestState = 0;
            m_GuideQuestParam = 0;
            m_GuideBlocking = false;
            m_GuideTips = string.Empty;
            m_NeedShowEndDialog = false;
            m_GuideStepComplete = false;
        }

        public static void ShowQuestStartDialog()
        {
            if (s_Guide != null)
            {
                Messenger<string, string>.Broadcast("NewGuide_ShowGuideDialog", s_Guide.GuideStartNPCImage, s_Guide.GuideStartNPCContent, MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }

        public static void ShowQuestEndDialog()
        {
            if (s_Guide != null)
            {
                Messenger<string, string>.Broadcast("NewGuide_ShowGuideDialog", s_Guide.GuideEndNPCImage, s_Guide.GuideEndNPCContent, MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
    }
}

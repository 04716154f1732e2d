using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;

/// <summary>
/// The security questions a player can choose from when setting the answers that protect the
/// account (SecurityQuizUI_Ctrl). Question N (1 to QUIZ_COUNT) has the id N, sent back with its
/// answer, and the text of the tip "Security_Quiz_N".
/// </summary>
public class SecurityQuizData
{
	public const int QUIZ_COUNT = 6;

	private static List<SecurityQuizInfo> s_SecurityQuizInfoList = null;

	public static List<SecurityQuizInfo> SecurityQuizInfoList
	{
		get
		{
			if (s_SecurityQuizInfoList == null)
			{
				s_SecurityQuizInfoList = new List<SecurityQuizInfo>();
				for (int i = 1; i <= QUIZ_COUNT; i++)
				{
					SecurityQuizInfo info = new SecurityQuizInfo();
					info.m_QuizId = (byte)i;
					info.m_QuizContent = SystemTips.GetTipsContent("Security_Quiz_" + i);
					s_SecurityQuizInfoList.Add(info);
				}
			}
			return s_SecurityQuizInfoList;
		}
	}
}

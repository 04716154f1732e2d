namespace PrideLor.Client.Common
{
    /// <summary>
    /// A security question, or the answer to it that the player sets: its id and its text.
    /// </summary>
    public class SecurityQuizInfo
    {
        public byte m_QuizId;
        public string m_QuizContent = string.Empty;
    }
}

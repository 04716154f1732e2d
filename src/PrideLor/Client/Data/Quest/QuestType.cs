namespace PrideLor.Client.Data.Quest
{
    /// <summary>
    /// Values of CQuestDocNewBaseInfo.QuestType that the client tells apart.
    /// </summary>
    public class QuestType
    {
        // A new-player guide quest; its guide steps follow its parts in the quest data.
        public const byte Guide = 2;
    }
}

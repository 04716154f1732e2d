/// <summary>
/// The game functions a quest can ask the player to use, as told to the quests ("QuestFunction"
/// with the function's number, matched against a quest's use-function condition).
/// </summary>
public enum QuestNotifyType
{
	MallClickCount = 4,
}

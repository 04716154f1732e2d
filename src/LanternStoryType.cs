/// <summary>
/// Which lantern story is told (the story messages' m_StoryType, a byte): restoring the star dust,
/// passing into a zone (its box), a stage's start (its first visit), after a stage.
/// </summary>
public enum LanternStoryType
{
	LST_RESTORESTARDUST = 1,
	LST_PASSZONE = 2,
	STAGE_START = 3,
	LST_FIRSTSTAGE = 3,
	LST_AFTERSTAGE = 4,
}

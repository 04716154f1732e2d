/// <summary>
/// Which lantern story is told (the story messages' m_StoryType, a byte): before a stage starts,
/// a stage's first visit, after a stage, passing into a zone, restoring the star dust.
/// </summary>
public enum LanternStoryType
{
	STAGE_START = 1,
	LST_FIRSTSTAGE = 2,
	LST_AFTERSTAGE = 3,
	LST_PASSZONE = 4,
	LST_RESTORESTARDUST = 5,
}

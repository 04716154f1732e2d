/// <summary>
/// A player's place in a lantern stage's score list (LanternStageEndInfo.m_Pos): the player first,
/// the partner second.
/// </summary>
public enum TeamPosType
{
	TT_POS_FIRST = 0,
	TT_POS_SECOND = 1,
}

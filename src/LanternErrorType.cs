/// <summary>
/// Lantern errors the windows tell apart (GameMsg_S2C_EnterStageFail.m_ErrorType, numbered with
/// EnterStageFailType): too few crystals, which the stage window has already told the player.
/// </summary>
public enum LanternErrorType
{
	CRYSTAL_NOT_ENOUGH = 2,
}

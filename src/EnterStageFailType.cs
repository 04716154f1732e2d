/// <summary>
/// Why entering a lantern stage failed (GameMsg_S2C_EnterStageFail.m_ErrorType); LanternErrorType
/// names the crystal shortage in the same numbering.
/// </summary>
public enum EnterStageFailType
{
	FT_NOTFINISHPREVIOUSSTAGE = 1,
}

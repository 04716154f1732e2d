/// <summary>
/// The result of a pet upgrade (GameMsg_S2C_RequestUpgradeRes.m_nErrorType): OK, or a failure
/// told by the tip keyed with its number.
/// </summary>
public enum eRequestUpgradeResErrorType
{
	OK = 0,
}

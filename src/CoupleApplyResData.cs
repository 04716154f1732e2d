/// <summary>
/// The answer to the player's couple application: who answered, yes or no, and why.
/// </summary>
public class CoupleApplyResData
{
	public uint m_RoleId = 0;
	public string m_RoleName = string.Empty;
	public bool m_IsAgree = false;
	public string m_Reason = string.Empty;
}

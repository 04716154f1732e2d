/// <summary>
/// The other role of a couple application (sent or received).
/// </summary>
public class CoupleApplyData
{
	public uint m_RoleId = 0;
	public string m_RoleName = string.Empty;
}

/// <summary>
/// The platform an account signs in through (the login message's m_nPID): the game's own accounts
/// are 1; the third platforms ThirdLoginControl signs in with use their own numbers (2, 3, 5, 6, …).
/// </summary>
public enum ThirdPlatformType
{
	ThirdPlatform_Own = 1,
}

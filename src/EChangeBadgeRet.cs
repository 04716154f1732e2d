/// <summary>
/// The answer to saving a dance group's badge (the error code of the badge save reply).
/// </summary>
public enum EChangeBadgeRet
{
	CHANGE_BADGE_SUCCESS = 0,
	CHANGE_BADGE_FAILED = 1,
}

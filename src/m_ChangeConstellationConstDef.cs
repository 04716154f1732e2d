/// <summary>
/// The answer to changing the player's constellation (GameMsg_S2C_ChangeConstellationRes.m_nRes).
/// </summary>
public enum m_ChangeConstellationConstDef
{
	CHANGE_CONSTELLATION_RES_SUC = 0,
	CHANGE_CONSTELLATION_RES_INVALID = 1,
	CHANGE_CONSTELLATION_RES_SAME = 2,
	CHANGE_CONSTELLATION_RES_FAIL = 3,
}

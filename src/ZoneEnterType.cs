/// <summary>
/// How a lantern zone window is entered (LanternZoneWndParam.m_EnterZoneType, a byte): 1 after a
/// stage is won, passed or skipped, 2 after a story leading on to the next stage (the zone end
/// story), 3 from the world's bottle, opening the current stage's info at once.
/// </summary>
public class ZoneEnterType
{
	public const byte Type_EnterFromZoneEnd = 2;
	public const byte Type_EnterFromBottle = 3;
}

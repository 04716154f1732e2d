/// <summary>
/// A plain pair of integer bounds, BeginTime and EndTime, with no behavior.
/// </summary>
public class CTranditionShowTime
{
	public int BeginTime;
	public int EndTime;
}

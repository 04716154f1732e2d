/// <summary>
/// The mall's current price sorting of the goods shown.
/// </summary>
public static class SortStateFitler
{
	public static SortType SortState = SortType.SortType_Default;

	public static void ResetDefault()
	{
		SortState = SortType.SortType_Default;
	}
}

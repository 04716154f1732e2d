/// <summary>
/// The state of a special mall section (group buying, limited edition, auction), as the server
/// sends it; the countdown runs while NotYetOpen (to the opening) and OnSale (to the end).
/// </summary>
public enum GroupBuyingState
{
	None = 0,
	NotYetOpen = 1,
	OnSale = 2,
	Completed = 3,
}

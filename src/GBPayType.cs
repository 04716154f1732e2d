/// <summary>
/// The currency a special mall price is paid in; the values are the game's money types
/// (Money_Type: MB 1, GoldCoin 2, MBbind 3).
/// </summary>
public enum GBPayType
{
	None = 0,
	PayType_M = 1,
	PayType_Glod = 2,
	PayType_MB = 3,
}

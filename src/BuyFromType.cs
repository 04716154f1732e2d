/// <summary>
/// Where a mall purchase was made: a good bought on its own, or the mall's cart.
/// </summary>
public enum BuyFromType
{
	EM_BuyFromType_Goods = 0,
	EM_BuyFromType_MallCart = 1,
}

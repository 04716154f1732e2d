/// <summary>
/// The result of a mall purchase (GameMsg_S2C_MallMallBuyResult.nResult); any other value is a
/// failure whose text comes with the reply.
/// </summary>
public enum Mall_BuyResult
{
	RESULT_SUCCEED = 0,
}

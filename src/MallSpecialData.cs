/*
 * Caches a state, title and countdown for three special mall sections (group buying, limited
 * edition and auction) in static fields, plus one pending auction bid. SetMallSpecialState copies
 * the states and titles from a server message but leaves the countdowns as they are. UpdateCDTime
 * lowers the countdowns on each call, and ClearMallSpecialData resets every field to zero or
 * empty. StartBid and FinishBid set and reset the three pending-bid fields together.
 */
using PrideLor.Client.Network.Mall;


public class MallSpecialBuyInfo
{
	public ushort m_Index = 0;
	public uint m_ItemID = 0;
	public uint m_Price = 0;
	public byte m_Paytype = 0;
}

public class MallSpecialData
{
	public static string m_GroupBuyingTitle = string.Empty;
	public static string m_LimitedEditionTitle = string.Empty;
	public static string m_AuctionTitle = string.Empty;
	public static string m_AuctionRule = string.Empty;

	public static byte m_GroupBuyingState = 0;
	public static float m_GroupBuyingCD = 0;

	public static byte m_LimitedEditionState = 0;
	public static float m_LimitedEditionCD = 0;

	public static byte m_AuctionState = 0;
	public static float m_AuctionCD = 0;

	public static bool m_TempAuctionStartBid = false;
	public static ushort m_TempAuctionIndex = 0;
	public static uint m_TempAuctionBidPrice = 0;



	public static void SetMallSpecialState(GameMsg_S2C_RequestSpecialMallStateRes msg)
	{
		m_GroupBuyingState = msg.m_GroupBuyingState;
		m_GroupBuyingTitle = msg.m_GroupBuyingTitle;

		m_LimitedEditionState = msg.m_LimitedEditionState;
		m_LimitedEditionTitle = msg.m_LimitedEditionTitle;

		m_AuctionState = msg.m_AuctionState;
		m_AuctionTitle = msg.m_AuctionTitle;
		m_AuctionRule = msg.m_AuctionRule;
	}

	public static void ClearMallSpecialData()
	{
		m_GroupBuyingState = 0;
		m_GroupBuyingTitle = string.Empty;
		m_GroupBuyingCD = 0;

		m_LimitedEditionState = 0;
		m_LimitedEditionTitle = string.Empty;
		m_LimitedEditionCD = 0;

		m_AuctionState = 0;
		m_AuctionTitle = string.Empty;
		m_AuctionCD = 0;
		m_AuctionRule = string.Empty;

		m_TempAuctionStartBid = false;
		m_TempAuctionIndex = 0;
		m_TempAuctionBidPrice = 0;
	}

	/// <summary>
	/// A countdown drops only while its state is neither 0 nor 3 and it is still positive, and it
	/// is clamped at zero. For example, 0.5 with elapsedTime 0.8 becomes -0.3 and is then set to 0.
	/// </summary>
	public static void UpdateCDTime(float elapsedTime)
	{
		if (m_GroupBuyingState != 0 && m_GroupBuyingState != 3)
		{
			if (m_GroupBuyingCD > 0)
			{
				m_GroupBuyingCD -= elapsedTime;
				if (m_GroupBuyingCD < 0)
				{
					m_GroupBuyingCD = 0;
				}
			}
		}

		if (m_LimitedEditionState != 0 && m_LimitedEditionState != 3)
		{
			if (m_LimitedEditionCD > 0)
			{
				m_LimitedEditionCD -= elapsedTime;
				if (m_LimitedEditionCD < 0)
				{
					m_LimitedEditionCD = 0;
				}
			}
		}

		if (m_AuctionState != 0 && m_AuctionState != 3)
		{
			if (m_AuctionCD > 0)
			{
				m_AuctionCD -= elapsedTime;
				if (m_AuctionCD < 0)
				{
					m_AuctionCD = 0;
				}
			}
		}
	}

	public static void StartBid(ushort index, uint price)
	{
		// Starting a bid replaces any pending one, so only one index and price are held at a time.
		FinishBid();

		m_TempAuctionStartBid = true;
		m_TempAuctionIndex = index;
		m_TempAuctionBidPrice = price;
	}

	public static void FinishBid()
	{
		m_TempAuctionStartBid = false;
		m_TempAuctionIndex = 0;
		m_TempAuctionBidPrice = 0;
	}
}

using PrideLor.Client.Common;
using PrideLor.Client.Network.Mall;

/// <summary>
/// Shared helpers of the mall screens.
/// </summary>
public static class MallBase
{
	/// <summary>
	/// The first good of a goods map (in the order they were added), or null.
	/// </summary>
	public static MallGood GetFirstGood(XQHashtable goodMap)
	{
		if (goodMap == null)
		{
			return null;
		}
		foreach (object key in goodMap.Keys)
		{
			return goodMap[key] as MallGood;
		}
		return null;
	}
}

/*
 * Keeps the mall's hot-recommendation groups for each sex in one static dictionary that every
 * CMallCommendData instance shares. SerializeData rebuilds it from two counted blocks read in
 * order, male then female. Each entry is decoded by CHotCommend.doDecode and keyed by its position
 * 0, 1, 2 and so on. GetNextHotCommend cycles through those keys, and HasData and DestroyData
 * check and empty the same state.
 */
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network;

public class CHotCommend
{
	private string m_strName = string.Empty;
	public string CommendName 
	{
		get
		{
			return m_strName;
		}
		set
		{
			m_strName = value;
		}
	}

	private List<uint> m_listGoods = new List<uint>();
	public List<uint> ListGoods 
	{
		get
		{
			return m_listGoods;
		}
	}

	public void ClearData()
	{
		m_strName = string.Empty;
		m_listGoods.Clear();
	}

	/// <summary>
	/// Reads a name with GetPerfixString, then a ushort count, then that many uint goods IDs. IDs
	/// are appended to the existing list, so a reused object keeps its earlier IDs unless ClearData
	/// runs first.
	/// </summary>
	public bool doDecode(NetReadBuffer DataIn)
	{
		if (DataIn == null)
		{
			return false;
		}

		m_strName = DataIn.GetPerfixString();
		ushort mapArrayCount = DataIn.GetUShort();
		for (ushort i = mapArrayCount; i > 0; i--)
		{
			uint goodsID = DataIn.GetUInt();
			ListGoods.Add(goodsID);
		}
		return true;
	}

}

public class CMallCommendData
{
	private static Dictionary<Sex_Type, Dictionary<uint, CHotCommend>> s_dicHotCommendGoods= new Dictionary<Sex_Type, Dictionary<uint, CHotCommend>>();
	public bool HasData (Sex_Type sexType)
	{
		if (!s_dicHotCommendGoods.ContainsKey(sexType))
		{
			return false;
		}

		
		Dictionary<uint, CHotCommend> dicHotEve = s_dicHotCommendGoods[sexType];
		if (dicHotEve.Count == 0)
		{
			return false;
		}

		return true;
	}
    
	/// <summary>
	/// The clear must come first because Dictionary.Add throws on a key that already exists, so a
	/// second call would otherwise fail at Sex_Type.Male.
	/// </summary>
	public static void SerializeData(NetReadBuffer DataIn)
	{
		ClearData();
        //男
		Dictionary<uint, CHotCommend> dicHotEve_Male = new Dictionary<uint, CHotCommend>();
		ushort nCount = DataIn.GetUShort();
		for (ushort i = 0; i < nCount; i++)
		{
			CHotCommend goodsInfo = new CHotCommend();
			goodsInfo.doDecode(DataIn);
			dicHotEve_Male.Add(i, goodsInfo);
		}
		s_dicHotCommendGoods.Add (Sex_Type.Male, dicHotEve_Male);

        //女
		Dictionary<uint, CHotCommend> dicHotEve_Female = new Dictionary<uint, CHotCommend>();
		nCount = DataIn.GetUShort();
		for (ushort i = 0; i < nCount; i++)
		{
			CHotCommend goodsInfo = new CHotCommend();
			goodsInfo.doDecode(DataIn);
			dicHotEve_Female.Add(i, goodsInfo);
		}
		s_dicHotCommendGoods.Add (Sex_Type.Female, dicHotEve_Female);	
	}
	
	public static CHotCommend GetNextHotCommend (Sex_Type sexType, ref uint usIndex)
	{
		if (!s_dicHotCommendGoods.ContainsKey(sexType))
		{
			return null;
		}
		
		Dictionary<uint, CHotCommend> dicHotEve = s_dicHotCommendGoods[sexType];
		if (dicHotEve.Count == 0)
		{
			return null;
		}
		
		// Advances and then wraps. With 3 entries, usIndex 2 becomes 3, which is not below Count,
		// so it resets to 0 and entry 0 is returned. This relies on the keys running 0 to Count-1,
		// as SerializeData assigns them.
		usIndex += 1;
		if (usIndex < 0 || usIndex >= dicHotEve.Count)
		{
			usIndex = 0;
		}
		
		return dicHotEve[usIndex];
	}
	
	public static void DestroyData()
	{
		ClearData();
	}
	
	private static void ClearData()
	{
		foreach ( var i in s_dicHotCommendGoods.Values)
		{
			foreach (var jj in i.Values )
			{
				jj.ClearData();
			}
		}

		s_dicHotCommendGoods.Clear();
	}
}

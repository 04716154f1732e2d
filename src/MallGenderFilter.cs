using PrideLor.Client.Common;

/// <summary>
/// Whose goods the mall shows: the player's own sex until the mall's model is switched to the other
/// sex (UIMallControl); a good for either sex always shows.
/// </summary>
public class MallGenderFilter
{
	private static Sex_Type s_GenderFilter = Sex_Type.None;

	public static Sex_Type GenderFilter
	{
		get
		{
			if (s_GenderFilter == Sex_Type.None && NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleAttr != null)
			{
				return NewPlayer.MainPlayer.RoleAttr.IsBoy ? Sex_Type.Male : Sex_Type.Female;
			}
			return s_GenderFilter;
		}
		set { s_GenderFilter = value; }
	}

	public static bool IsCurrentSexGood(Sex_Type sexNeed)
	{
		return sexNeed == Sex_Type.None || sexNeed == GenderFilter;
	}
}

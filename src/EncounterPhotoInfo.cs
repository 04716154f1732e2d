/// <summary>
/// One photo of an encounter: its index, which of the two took it, and the stage it was taken on.
/// </summary>
public class EncounterPhotoInfo
{
	public int m_nIndex;
	public bool m_bMalePhoto;
	public bool m_bFemalePhoto;
	public string m_StageName = string.Empty;
}

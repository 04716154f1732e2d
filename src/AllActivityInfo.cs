/// <summary>
/// One entry of the event list: its activity type and the sprite of its picture.
/// </summary>
public class AllActivityInfo
{
	public byte m_ActivityType = 0;
	public string m_PictureName = string.Empty;
}

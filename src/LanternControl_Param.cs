/// <summary>
/// The lantern world's story types as LanternControl and LanternInfomation name them, byte values
/// of LanternStoryType: the star dust story, the story of the box that opens a zone, and the story
/// at a zone's end (told after its last stage).
/// </summary>
public class LanternControl_Param
{
	public class Lantern_Story_Type
	{
		public const byte StarDust = (byte)LanternStoryType.LST_RESTORESTARDUST;
		public const byte Box = (byte)LanternStoryType.LST_PASSZONE;
		public const byte Zone_End = (byte)LanternStoryType.LST_AFTERSTAGE;
	}
}

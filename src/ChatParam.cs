using UnityEngine;

/// <summary>
/// Sizes the chat windows lay their lines out with, in units of the base chat font (callers scale
/// by their font): the horn icons in front of horn messages, and the spaces that stand in a line
/// for something drawn over it (an emoticon, a VIP badge, a voice clip).
/// </summary>
public class ChatParam
{
	public static Vector2 BigHornScale = new Vector2(30f, 26f);
	public static Vector2 SmallHornScale = new Vector2(22f, 20f);

	// The width an emoticon takes in a line.
	private const float MOTION_SIZE = 32f;

	private static string s_MotionStr = null;
	private static float s_MotionStrWidth = 0f;

	/// <summary>
	/// The spaces that keep an emoticon's place in a line.
	/// </summary>
	public static string MotionStr
	{
		get
		{
			InitMotionStr();
			return s_MotionStr;
		}
	}

	public static float MotionStrWidth
	{
		get
		{
			InitMotionStr();
			return s_MotionStrWidth;
		}
	}

	/// <summary>
	/// The fewest spaces that are at least size wide, and their width.
	/// </summary>
	public static void CalcNeedFillString(float size, ref string str, ref float width)
	{
		float spaceWidth = 0f;
		if (GlobalValue.s_UIFont != null)
		{
			spaceWidth = GlobalValue.s_UIFont.CalculatePrintedSize(" ", false, UIFont.SymbolStyle.Uncolored).x;
		}
		if (spaceWidth <= 0f)
		{
			// Without a font a single space stands for the whole size.
			str = " ";
			width = size;
			return;
		}
		int count = Mathf.Max(1, Mathf.CeilToInt(size / spaceWidth));
		str = new string(' ', count);
		width = count * spaceWidth;
	}

	private static void InitMotionStr()
	{
		if (s_MotionStr == null)
		{
			string str = string.Empty;
			float width = 0f;
			CalcNeedFillString(MOTION_SIZE, ref str, ref width);
			s_MotionStr = str;
			s_MotionStrWidth = width;
		}
	}
}

// Stand-in for NGUI's UIAtlas and UIFont: the art is missing, so an atlas holds only the sprites its
// placeholder's layout names (PATH UIAtlas.spriteNames NAME ...), each one unit square, and a font has
// no glyphs; a font measures text plainly, one unit per character and per line.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		public float paddingRight = 0f;
	}

	[SerializeField] string[] spriteNames = new string[0];

	public Sprite GetSprite(string name)
	{
		return System.Array.IndexOf(spriteNames, name) >= 0 ? new Sprite() : null;
	}
}

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle
	{
		None,
		Uncolored,
	}

	[SerializeField] int mDynamicFontSize = 16;
	Material mDynamicMaterial;

	public int dynamicFontSize { get { return mDynamicFontSize; } }

	// The glyph texture of a dynamic font is drawn by the device; here only the material is kept.
	public void CreateDynamicFont(Material mat)
	{
		mDynamicMaterial = mat;
	}

	// Dynamic glyphs would be dropped from the device's texture; there are none here.
	public static void ClearDynamicFontImmediate()
	{
	}

	// Width is the longest line's character count, height the line count; with encoding on, colour
	// codes such as [ff0000] and [-] take no room.
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		int lines = 1, width = 0, maxWidth = 0;
		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			if (c == '\n')
			{
				++lines;
				width = 0;
				continue;
			}
			if (encoding && c == '[')
			{
				int len = ColorCodeLength(text, i);
				if (len > 0)
				{
					i += len - 1;
					continue;
				}
			}
			if (++width > maxWidth) maxWidth = width;
		}
		return new Vector2(maxWidth, lines);
	}

	// Length of the colour code "[rrggbb]" or "[-]" at index, or 0.
	static int ColorCodeLength(string text, int index)
	{
		if (index + 2 < text.Length && text[index + 1] == '-' && text[index + 2] == ']') return 3;
		if (index + 7 < text.Length && text[index + 7] == ']')
		{
			for (int i = 1; i < 7; ++i)
			{
				if (System.Uri.IsHexDigit(text[index + i]) == false) return 0;
			}
			return 8;
		}
		return 0;
	}
}

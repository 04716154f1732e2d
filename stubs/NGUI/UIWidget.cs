// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture): they keep what the game sets on
// them (text, colour, sprite names, textures); nothing is drawn, and the art they name is blank.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		Center,
	}

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;
	UIPanel mPanel;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	public Transform cachedTransform { get { return transform; } }

	// The panel that would draw this widget: the first one up the tree, or (as NGUI does) a new one on the topmost
	// parent when there is none.
	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
			if (mPanel == null) mPanel = transform.root.gameObject.AddComponent<UIPanel>();
			return mPanel;
		}
	}

	// Size in the widget's own units; a widget with blank art has none.
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	// Pixel-perfect sizing needs the art's pixel size, which is blank here: the widget keeps its scale.
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Outline,
	}

	[SerializeField] UIFont mFont;
	[SerializeField] string mText = "";
	[SerializeField] bool mEncoding = true;
	[SerializeField] UIFont.SymbolStyle mSymbols = UIFont.SymbolStyle.Uncolored;
	[SerializeField] int mLineWidth = 0;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public UIFont font { get { return mFont; } set { mFont = value; } }
	public bool supportEncoding { get { return mEncoding; } set { mEncoding = value; } }
	public UIFont.SymbolStyle symbolStyle { get { return mSymbols; } set { mSymbols = value; } }
	public int lineWidth { get { return mLineWidth; } set { mLineWidth = value; } }
	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }

	// The printed size of the text in font units, as the font measures it.
	public override Vector2 relativeSize
	{
		get { return mFont != null ? mFont.CalculatePrintedSize(mText, mEncoding, mSymbols) : Vector2.zero; }
	}
}

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";
	[SerializeField] float mFillAmount = 1f;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

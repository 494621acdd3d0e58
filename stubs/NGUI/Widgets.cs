// Replaces the NGUI UI plug-in's widgets: UIWidget, UILabel, UISprite, UITexture, and the UIAtlas and
// UIFont assets they use. Widgets hold what is set on them; nothing is drawn. A label's text is read
// back as shown, with its @{n}@ tokens replaced by the language pack's texts.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	[SerializeField] protected Color mColor = Color.white;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	/// <summary>Size in local units before the transform's scale: one unit square for most widgets.</summary>
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	/// <summary>Whole-pixel position and scale.</summary>
	public virtual void MakePixelPerfect()
	{
		Transform t = transform;
		Vector3 pos = t.localPosition;
		t.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
		Vector3 scale = t.localScale;
		t.localScale = new Vector3(Mathf.Round(scale.x), Mathf.Round(scale.y), 1f);
	}
}

public class UILabel : UIWidget
{
	[SerializeField] UIFont mFont;
	[SerializeField] string mText = "";
	[SerializeField] int mLineWidth = 0;

	public UIFont font { get { return mFont; } set { mFont = value; } }

	/// <summary>Wrap width in pixels (0: no wrapping).</summary>
	public int lineWidth { get { return mLineWidth; } set { mLineWidth = value; } }

	/// <summary>The text as shown: every @{n}@ token is replaced by the language pack's text n.</summary>
	public string text
	{
		get
		{
			string shown = mText;
			DataManager.GetSingel().itfLanguagePacksPropertLoader.AdaptationLabelLanguage(ref shown);
			return shown;
		}
		set { mText = (value != null) ? value : ""; }
	}

	/// <summary>
	/// Printed size in units of the font size: the widest line (a full-width character counts 1, an
	/// ASCII one 0.5) by the number of lines.
	/// </summary>
	public override Vector2 relativeSize
	{
		get
		{
			string[] lines = text.Split('\n');
			float width = 0f;
			foreach (string line in lines)
			{
				float w = 0f;
				foreach (char ch in line) w += (ch < 128) ? 0.5f : 1f;
				width = Mathf.Max(width, w);
			}
			return new Vector2(width, lines.Length);
		}
	}
}

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }

	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";
	[SerializeField] Type mType = Type.Simple;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = (value != null) ? value : ""; } }
	public Type type { get { return mType; } set { mType = value; } }

	/// <summary>Takes the sprite's pixel size from the atlas when the atlas knows the sprite.</summary>
	public override void MakePixelPerfect()
	{
		UIAtlas.Sprite sp = (mAtlas != null) ? mAtlas.GetSprite(mSpriteName) : null;
		if (sp != null) transform.localScale = new Vector3(sp.outer.width, sp.outer.height, 1f);
		base.MakePixelPerfect();
	}
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UIAtlas : MonoBehaviour
{
	/// <summary>One sprite of the atlas: its name and its rectangle in pixels.</summary>
	[System.Serializable]
	public class Sprite
	{
		public string name = "";
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
	}

	public List<Sprite> spriteList = new List<Sprite>();

	/// <summary>The sprite of that name, or null when the atlas has none.</summary>
	public Sprite GetSprite(string name)
	{
		foreach (Sprite sp in spriteList)
		{
			if (sp.name == name) return sp;
		}
		return null;
	}
}

public class UIFont : MonoBehaviour
{
	/// <summary>Character size in pixels (16 unless the font says otherwise).</summary>
	[SerializeField] int mSize = 16;

	public int size { get { return mSize; } }
}

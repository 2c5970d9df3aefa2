// Stand-in for NGUI 2.x: widgets, fonts and atlases. A widget's pixel size is its localScale; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour {
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public Color color = Color.white;
	public int depth;
	public Pivot pivot = Pivot.Center;
	public Texture mainTexture;
	public Transform cachedTransform => transform;
	// Size in the widget's own units, which its localScale turns into pixels.
	public virtual Vector2 relativeSize => new Vector2(1f, 1f);

	public virtual void MakePixelPerfect() {
		Transform t = cachedTransform;
		Vector3 p = t.localPosition, s = t.localScale;
		t.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
		t.localScale = new Vector3(Mathf.Round(s.x), Mathf.Round(s.y), 1f);
	}

	// Sizes are worked out when read, and nothing is drawn, so there is nothing to redo.
	public void MarkAsChanged() { }
}

public class UISprite : UIWidget {
	public UIAtlas atlas;
	public string spriteName;
	public Material material => atlas != null ? atlas.spriteMaterial : null;

	public override void MakePixelPerfect() { MakePixelPerfect(1f); }

	public void MakePixelPerfect(float scale) {
		UIAtlas.Sprite sprite = atlas != null ? atlas.GetSprite(spriteName) : null;
		Rect r = sprite != null ? sprite.outer : new Rect(0f, 0f, 1f, 1f);
		cachedTransform.localScale = new Vector3(r.width * scale, r.height * scale, 1f);
	}
}

public class UISlicedSprite : UISprite { }

public class UIFilledSprite : UISprite {
	[SerializeField] float mFillAmount = 1f;
	public float fillAmount { get => mFillAmount; set => mFillAmount = Mathf.Clamp01(value); }
}

public class UITexture : UIWidget { }

public class UILabel : UIWidget {
	public UIFont font;
	public string text = "";
	public int lineWidth;

	// lineWidth is in pixels; the label's localScale.x is its line height in pixels.
	public string processedText {
		get {
			float scale = cachedTransform.localScale.x;
			return lineWidth > 0 && scale > 0f ? UIFont.Wrap(text, lineWidth / scale) : text ?? "";
		}
	}

	public override Vector2 relativeSize => UIFont.Measure(processedText);
}

// Every glyph advances half a line height; printed sizes are in line heights.
public class UIFont : MonoBehaviour {
	public enum SymbolStyle { Uncolored }
	const float advance = 0.5f;

	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle) => Measure(text);

	internal static Vector2 Measure(string text) {
		string[] lines = (text ?? "").Split('\n');
		int longest = 0;
		foreach (string line in lines) longest = Math.Max(longest, line.Length);
		return new Vector2(longest * advance, lines.Length);
	}

	// Breaks lines between words (inside a word that is longer than a line) so no line is wider than width.
	internal static string Wrap(string text, float width) {
		int max = Math.Max(1, (int)(width / advance));
		var sb = new StringBuilder();
		string[] paragraphs = (text ?? "").Split('\n');
		for (int i = 0; i < paragraphs.Length; i++) {
			if (i > 0) sb.Append('\n');
			int col = 0;
			foreach (string w in paragraphs[i].Split(' ')) {
				string word = w;
				if (col > 0 && col + 1 + word.Length <= max) { sb.Append(' ').Append(word); col += 1 + word.Length; continue; }
				if (col > 0) sb.Append('\n');
				for (; word.Length > max; word = word.Substring(max)) sb.Append(word, 0, max).Append('\n');
				sb.Append(word);
				col = word.Length;
			}
		}
		return sb.ToString();
	}
}

public class UIAtlas : MonoBehaviour {
	[Serializable]
	public class Sprite {
		public string name;
		internal Rect outer = new Rect(0f, 0f, 1f, 1f);
	}

	[SerializeField] Material mMaterial;
	[SerializeField] List<Sprite> mSprites = new List<Sprite>();
	[SerializeField] UIAtlas mReplacement;

	// A replaced atlas hands every question on to its replacement.
	public UIAtlas replacement { get => mReplacement; set => mReplacement = value == this ? null : value; }
	public List<Sprite> spriteList => mReplacement != null ? mReplacement.spriteList : mSprites;

	public Material spriteMaterial {
		get => mReplacement != null ? mReplacement.spriteMaterial : mMaterial;
		set { if (mReplacement != null) mReplacement.spriteMaterial = value; else mMaterial = value; }
	}

	public Sprite GetSprite(string name) => spriteList.Find(s => s.name == name);
}

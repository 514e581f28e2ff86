// Stand-in for the UnityEngine engine: GUIStyle and GUIStyleState. Sizes come from a plain text metric:
// a glyph is half the font size wide (a full one for East Asian glyphs), a line is 1.25 font sizes high.
using System;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
		internal GUIStyleState Copy() { return new GUIStyleState { background = background, textColor = textColor }; }
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState();
		public GUIStyleState onActive = new GUIStyleState();
		public RectOffset border = new RectOffset();
		public RectOffset padding = new RectOffset();
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
		public bool wordWrap;
		public TextClipping clipping;
		public float fixedWidth;
		public float fixedHeight;
		public bool stretchWidth = true;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			normal = other.normal.Copy(); hover = other.hover.Copy(); active = other.active.Copy();
			onNormal = other.onNormal.Copy(); onActive = other.onActive.Copy();
			border = other.border.Copy(); padding = other.padding.Copy();
			font = other.font; fontSize = other.fontSize; alignment = other.alignment; wordWrap = other.wordWrap;
			clipping = other.clipping; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; stretchWidth = other.stretchWidth;
		}

		public Vector2 CalcSize(GUIContent content)
		{
			Vector2 v = ContentSize(content, 0);
			if (fixedWidth != 0) v.x = fixedWidth;
			if (fixedHeight != 0) v.y = fixedHeight;
			return v;
		}

		// Height of the content when word wrap breaks it at the given width (Unity's CalcHeight).
		internal float CalcHeight(GUIContent content, float width)
		{
			if (fixedHeight != 0) return fixedHeight;
			return ContentSize(content, wordWrap ? width - padding.left - padding.right : 0).y;
		}

		/// <summary>
		/// A font size of 0 is measured as 14 here, while in Unity 0 means the font's own default
		/// size.
		/// </summary>
		int Size { get { return fontSize > 0 ? fontSize : 14; } }
		internal float LineHeight { get { return (float)Math.Round(Size * 1.25f); } }
		internal float GlyphWidth(char c) { return c >= '\u1100' ? Size : Size * 0.5f; }

		// wrapWidth <= 0: no wrapping.
		Vector2 ContentSize(GUIContent content, float wrapWidth)
		{
			float w = 0, h = 0;
			string text = content == null ? null : content.text;
			if (!string.IsNullOrEmpty(text))
			{
				int lines = 1;
				float x = 0;
				foreach (char c in text)
				{
					if (c == '\n') { lines++; x = 0; continue; }
					float g = GlyphWidth(c);
					// Wrapping breaks before any glyph that would pass the width, mid-word
					// included, while Unity breaks at word boundaries.
					if (wrapWidth > 0 && x > 0 && x + g > wrapWidth) { lines++; x = 0; }
					x += g;
					if (x > w) w = x;
				}
				h = lines * LineHeight;
			}
			else if (content != null && content.image != null) { w = content.image.width; h = content.image.height; }
			else h = LineHeight;
			return new Vector2(w + padding.left + padding.right, h + padding.top + padding.bottom);
		}
	}
}

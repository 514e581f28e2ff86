// Stand-in for the UnityEngine engine: textures (Texture2D keeps real pixels for the code that edits them; nothing is drawn), Graphics, shaders and materials.
using System;

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		// the size of the blank texture that stands in for art with no file
		internal const int BlankSize = 64;
		Color[] m_Pixels;
		int m_W, m_H;

		public Texture2D(int width, int height) { m_W = width; m_H = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public override int width { get { return m_W; } set { } }
		public override int height { get { return m_H; } set { } }

		// unset pixels are clear; reads outside the texture clamp to its edge, like the engine
		public Color GetPixel(int x, int y)
		{
			if (m_Pixels == null || m_W <= 0 || m_H <= 0) return Color.clear;
			return m_Pixels[Mathf.Clamp(y, 0, m_H - 1) * m_W + Mathf.Clamp(x, 0, m_W - 1)];
		}
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_W || y >= m_H) return;
			if (m_Pixels == null) m_Pixels = new Color[m_W * m_H];
			m_Pixels[y * m_W + x] = color;
		}
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] r = new Color[Math.Max(0, blockWidth) * Math.Max(0, blockHeight)];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
			return r;
		}
		/// <summary>
		/// A colors array shorter than the block sets only the pixels it covers; Unity rejects such
		/// an array.
		/// </summary>
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					if (j * blockWidth + i < colors.Length) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		internal override Object CloneObject()
		{
			Texture2D t = (Texture2D)base.CloneObject();
			if (m_Pixels != null) t.m_Pixels = (Color[])m_Pixels.Clone();
			return t;
		}
	}

	public sealed class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
	}

	public static class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture) { }
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder) { }
	}

	public sealed class Shader : Object
	{
		/// <summary>
		/// Gives a new shader for any name; Unity gives null when no shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Material(Shader shader) { this.shader = shader; }
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		/// <summary>
		/// Only _Color is kept, as color; Unity stores any property name on the material.
		/// </summary>
		public void SetColor(string propertyName, Color color) { if (propertyName == "_Color") this.color = color; }
	}

	// a blank mesh: a unit box
	public sealed class Mesh : Object
	{
		public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
	}
}

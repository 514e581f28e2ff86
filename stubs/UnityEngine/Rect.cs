// Stand-in for the UnityEngine engine: Rect, Color, Color32, Bounds, Ray and RaycastHit.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Rect
	{
		float m_X, m_Y, m_W, m_H;
		public Rect(float x, float y, float width, float height) { m_X = x; m_Y = y; m_W = width; m_H = height; }
		public Rect(Rect r) { m_X = r.m_X; m_Y = r.m_Y; m_W = r.m_W; m_H = r.m_H; }
		public float x { get { return m_X; } set { m_X = value; } }
		public float y { get { return m_Y; } set { m_Y = value; } }
		public float width { get { return m_W; } set { m_W = value; } }
		public float height { get { return m_H; } set { m_H = value; } }
		public float xMin { get { return m_X; } set { float m = xMax; m_X = value; m_W = m - m_X; } }
		public float yMin { get { return m_Y; } set { float m = yMax; m_Y = value; m_H = m - m_Y; } }
		public float xMax { get { return m_X + m_W; } set { m_W = value - m_X; } }
		public float yMax { get { return m_Y + m_H; } set { m_H = value - m_Y; } }
		[Obsolete("use xMin")] public float left { get { return m_X; } }
		[Obsolete("use xMax")] public float right { get { return m_X + m_W; } }
		[Obsolete("use yMin")] public float top { get { return m_Y; } }
		[Obsolete("use yMax")] public float bottom { get { return m_Y + m_H; } }
		public Vector2 center { get { return new Vector2(m_X + m_W / 2f, m_Y + m_H / 2f); } set { m_X = value.x - m_W / 2f; m_Y = value.y - m_H / 2f; } }
		public Vector2 position { get { return new Vector2(m_X, m_Y); } set { m_X = value.x; m_Y = value.y; } }
		public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax) { return new Rect(xmin, ymin, xmax - xmin, ymax - ymin); }
		public bool Contains(Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }
		public bool Contains(Vector3 p) { return Contains(new Vector2(p.x, p.y)); }
		public static bool operator ==(Rect a, Rect b) { return a.m_X == b.m_X && a.m_Y == b.m_Y && a.m_W == b.m_W && a.m_H == b.m_H; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
		public override bool Equals(object o) { return o is Rect r && this == r; }
		public override int GetHashCode() { return m_X.GetHashCode() ^ (m_W.GetHashCode() << 2) ^ (m_Y.GetHashCode() >> 2) ^ (m_H.GetHashCode() >> 1); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_X, m_Y, m_W, m_H); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static Color operator +(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
		public static Color operator -(Color a, Color b) { return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }
		public static Color operator *(Color a, Color b) { return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a); }
		public static Color operator *(Color a, float f) { return new Color(a.r * f, a.g * f, a.b * f, a.a * f); }
		public static Color operator *(float f, Color a) { return a * f; }
		public static Color operator /(Color a, float f) { return new Color(a.r / f, a.g / f, a.b / f, a.a / f); }
		public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=(Color x, Color y) { return !(x == y); }
		public static implicit operator Vector4(Color c) { return new Vector4(c.r, c.g, c.b, c.a); }
		public static implicit operator Color(Vector4 v) { return new Color(v.x, v.y, v.z, v.w); }
		public override bool Equals(object o) { return o is Color c && this == c; }
		public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		static byte B(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }
		public static implicit operator Color32(Color c) { return new Color32(B(c.r), B(c.g), B(c.b), B(c.a)); }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
		public override string ToString() { return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a); }
	}

	public struct Bounds
	{
		Vector3 m_Center, m_Extents;
		public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }
		/// <summary>
		/// center and extents are read-only here, whereas Unity lets both be set; min, max,
		/// SetMinMax and Encapsulate are the only ways to change a box.
		/// </summary>
		public Vector3 center { get { return m_Center; } }
		public Vector3 size { get { return m_Extents * 2f; } }
		public Vector3 extents { get { return m_Extents; } }
		public Vector3 min { get { return m_Center - m_Extents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return m_Center + m_Extents; } set { SetMinMax(min, value); } }
		public void SetMinMax(Vector3 min, Vector3 max) { m_Extents = (max - min) * 0.5f; m_Center = min + m_Extents; }
		public void Encapsulate(Vector3 p) { SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p)); }
		public override string ToString() { return "Center: " + m_Center + ", Extents: " + m_Extents; }
	}

	public struct Ray
	{
		Vector3 m_Origin, m_Direction;
		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
		public Vector3 origin { get { return m_Origin; } }
		public Vector3 direction { get { return m_Direction; } }
		public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
		public override string ToString() { return "Origin: " + m_Origin + ", Dir: " + m_Direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		/// <summary>
		/// Gives the collider's transform; Unity gives the transform of the collider's rigidbody
		/// when there is one, and this stub has no rigidbody.
		/// </summary>
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}
}

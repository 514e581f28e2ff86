// Stand-in for the UnityEngine engine: GUILayout, GUILayoutOption and GUILayoutUtility. A one-pass layout:
// controls go one after another down a vertical group or across a horizontal one, each at the size its
// style computes (a word-wrapped one as wide as the group); FlexibleSpace takes no room.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal readonly bool m_Width;
		internal readonly float m_Value;
		internal GUILayoutOption(bool width, float value) { m_Width = width; m_Value = value; }
	}

	public static class GUILayout
	{
		sealed class Group
		{
			public Rect rect;	// rect.width is the room the group has; the height grows
			public bool horizontal;
			public float used, thick;	// along and across the direction of the group
			public bool clip;	// an area or scroll view, which pushed a GUI clip
		}
		static readonly List<Group> s_Groups = new List<Group>();
		internal static Rect s_LastRect;

		internal static void Reset() { s_Groups.Clear(); s_LastRect = new Rect(0, 0, 1, 1); }

		static Group Top
		{
			get
			{
				if (s_Groups.Count == 0) s_Groups.Add(new Group { rect = new Rect(0, 0, Screen.width, Screen.height) });
				return s_Groups[s_Groups.Count - 1];
			}
		}
		static float Room { get { Group g = Top; return g.horizontal ? Mathf.Max(0, g.rect.width - g.used) : g.rect.width; } }

		static Rect Place(float w, float h)
		{
			Group g = Top;
			Rect r = g.horizontal ? new Rect(g.rect.x + g.used, g.rect.y, w, h) : new Rect(g.rect.x, g.rect.y + g.used, w, h);
			g.used += g.horizontal ? w : h;
			g.thick = Mathf.Max(g.thick, g.horizontal ? h : w);
			s_LastRect = r;
			return r;
		}

		internal static Rect ControlRect(GUIContent content, GUIStyle style)
		{
			if (style == null) style = new GUIStyle();
			Vector2 size = style.CalcSize(content);
			if (style.wordWrap) { size.x = Room; size.y = style.CalcHeight(content, size.x); }
			return Place(size.x, size.y);
		}

		public static void Label(string text) { GUI.Label(ControlRect(new GUIContent(text), null), text); }
		public static void Label(Texture image, GUIStyle style) { GUIContent c = new GUIContent(image); GUI.Label(ControlRect(c, style), c, style); }
		public static void Label(GUIContent content, GUIStyle style) { GUI.Label(ControlRect(content, style), content, style); }
		public static bool Button(GUIContent content, GUIStyle style) { return GUI.Button(ControlRect(content, style), content, style); }
		public static void FlexibleSpace() { }

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(true, width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(false, height); }

		static void Begin(bool horizontal)
		{
			Group p = Top;
			Rect r = p.horizontal ? new Rect(p.rect.x + p.used, p.rect.y, Room, 0) : new Rect(p.rect.x, p.rect.y + p.used, p.rect.width, 0);
			s_Groups.Add(new Group { rect = r, horizontal = horizontal });
		}
		static void End()
		{
			if (s_Groups.Count == 0) return;
			Group g = Top;
			s_Groups.RemoveAt(s_Groups.Count - 1);
			if (g.clip) { GUI.PopClip(); return; }
			Place(g.horizontal ? g.used : g.rect.width, g.horizontal ? g.thick : g.used);
		}
		public static void BeginHorizontal() { Begin(true); }
		public static void EndHorizontal() { End(); }
		public static void BeginVertical(GUIStyle style) { Begin(false); }
		public static void EndVertical() { End(); }

		public static void BeginArea(Rect screenRect)
		{
			GUI.PushClip(screenRect, Vector2.zero);
			s_Groups.Add(new Group { rect = new Rect(0, 0, screenRect.width, screenRect.height), clip = true });
		}
		public static void EndArea() { End(); }

		// The scroll position is returned as given: the layout is not known before the content is placed.
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options)
		{
			float w = Room, h = Top.rect.height;
			foreach (GUILayoutOption o in options) if (o.m_Width) w = o.m_Value; else h = o.m_Value;
			Rect r = Place(w, h);
			GUI.PushClip(r, -scrollPosition);
			s_Groups.Add(new Group { rect = new Rect(0, 0, w, 0), clip = true });
			return scrollPosition;
		}
		public static void EndScrollView() { End(); }
	}

	public static class GUILayoutUtility
	{
		public static Rect GetLastRect() { return GUILayout.s_LastRect; }
		public static Rect GetRect(GUIContent content, GUIStyle style) { return GUILayout.ControlRect(content, style); }
	}
}

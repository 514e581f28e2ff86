// Stand-in for the UnityEngine engine: GUI, the immediate-mode controls. Nothing is drawn: each Repaint pass
// keeps what would be drawn (kind, screen rect after groups, scroll views and GUI.matrix, text) for
// FrameLoop.LastFrame. A finger going down on a Button, Toggle or Toolbar counts as its click; on a slider, it
// takes the slider, whose value follows the finger until it lifts.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		struct Clip { public Rect rect; public Vector2 origin; }	// both in the space before GUI.matrix
		static readonly List<Clip> s_Clips = new List<Clip>();
		static bool s_InPass, s_Recording;
		static List<FrameLoop.DrawnItem> s_Drawn = new List<FrameLoop.DrawnItem>();
		static GUISkin s_Skin;
		static Rect s_Slider;	// the screen rect of the slider the pointer holds

		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = Color.white;
		public static bool enabled = true;
		public static bool changed;
		public static GUISkin skin
		{
			get { if (ReferenceEquals(s_Skin, null)) s_Skin = new GUISkin(); return s_Skin; }
			set { s_Skin = value; }
		}

		internal static void BeginPass(bool record)
		{
			s_Clips.Clear();
			matrix = Matrix4x4.identity;
			color = Color.white;
			enabled = true;
			changed = false;
			if (!Input.GetMouseButton(0)) s_Slider = new Rect();
			GUILayout.Reset();
			s_InPass = true;
			s_Recording = record;
			if (record) s_Drawn = new List<FrameLoop.DrawnItem>();
		}
		internal static List<FrameLoop.DrawnItem> EndPass()
		{
			s_InPass = false;
			s_Clips.Clear();
			return s_Drawn;
		}
		internal static void Reset() { s_Skin = null; s_Slider = new Rect(); s_Drawn = new List<FrameLoop.DrawnItem>(); s_InPass = false; s_Clips.Clear(); }

		internal static Vector2 Unclip(Vector2 p) { return s_Clips.Count == 0 ? p : p + s_Clips[s_Clips.Count - 1].origin; }
		internal static Vector2 ScreenToGUI(Vector2 screen)
		{
			if (!s_InPass) return screen;
			Vector2 p = matrix.inverse.MultiplyPoint(screen);
			return s_Clips.Count == 0 ? p : p - s_Clips[s_Clips.Count - 1].origin;
		}

		// The rect in screen pixels, cut to the enclosing groups; false if nothing of it shows.
		static bool ToScreen(Rect local, out Rect screen)
		{
			Vector2 o = Unclip(local.position);
			Rect r = new Rect(o.x, o.y, local.width, local.height);
			if (s_Clips.Count > 0)
			{
				Rect c = s_Clips[s_Clips.Count - 1].rect;
				r = Rect.MinMaxRect(Mathf.Max(r.xMin, c.xMin), Mathf.Max(r.yMin, c.yMin), Mathf.Min(r.xMax, c.xMax), Mathf.Min(r.yMax, c.yMax));
				if (r.width <= 0 || r.height <= 0) { screen = r; return false; }
			}
			Vector3 a = matrix.MultiplyPoint(new Vector3(r.xMin, r.yMin, 0)), b = matrix.MultiplyPoint(new Vector3(r.xMax, r.yMin, 0));
			Vector3 c2 = matrix.MultiplyPoint(new Vector3(r.xMin, r.yMax, 0)), d = matrix.MultiplyPoint(new Vector3(r.xMax, r.yMax, 0));
			screen = Rect.MinMaxRect(Mathf.Min(Mathf.Min(a.x, b.x), Mathf.Min(c2.x, d.x)), Mathf.Min(Mathf.Min(a.y, b.y), Mathf.Min(c2.y, d.y)),
				Mathf.Max(Mathf.Max(a.x, b.x), Mathf.Max(c2.x, d.x)), Mathf.Max(Mathf.Max(a.y, b.y), Mathf.Max(c2.y, d.y)));
			return true;
		}

		static void Record(string kind, Rect position, string text)
		{
			if (!s_Recording || color.a <= 0) return;
			Rect s;
			if (ToScreen(position, out s)) s_Drawn.Add(new FrameLoop.DrawnItem { Kind = kind, Rect = s, Text = text ?? "" });
		}

		// A MouseDown inside the rect: the control takes (uses) the event.
		static bool Pressed(Rect position)
		{
			Event e = Event.current;
			Rect s;
			if (e.type != EventType.MouseDown || !enabled || !ToScreen(position, out s) || !s.Contains(Input.s_MouseGUIPos)) return false;
			e.type = EventType.Used;
			changed = true;
			return true;
		}

		static string Text(GUIContent content) { return content == null ? "" : content.text; }

		public static void Label(Rect position, string text) { Record("Label", position, text); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Record("Label", position, Text(content)); }

		public static void Box(Rect position, string text) { Record("Box", position, text); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text); }

		public static void DrawTexture(Rect position, Texture image)
		{
			if (image == null) return;
			Record("Texture", position, image.name);
		}

		public static bool Button(Rect position, string text) { Record("Button", position, text); return Pressed(position); }
		public static bool Button(Rect position, string text, GUIStyle style) { Record("Button", position, text); return Pressed(position); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { Record("Button", position, Text(content)); return Pressed(position); }

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, new GUIContent(text), style); }
		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style)
		{
			Record("Toggle", position, Text(content));
			return Pressed(position) ? !value : value;
		}

		public static int Toolbar(Rect position, int selected, string[] texts, GUIStyle style)
		{
			int n = texts == null ? 0 : texts.Length;
			for (int i = 0; i < n; i++)
			{
				Rect cell = new Rect(position.x + position.width * i / n, position.y, position.width / n, position.height);
				Record("Toolbar", cell, texts[i]);
				if (Pressed(cell)) selected = i;
			}
			return selected;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			Record("Slider", position, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			return Slide(position, value, leftValue, rightValue, thumb, true);
		}
		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue, GUIStyle slider, GUIStyle thumb)
		{
			Record("Slider", position, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			return Slide(position, value, topValue, bottomValue, thumb, false);
		}

		// A MouseDown inside the rect takes the slider; while the pointer is held, the value follows it
		// (the thumb's centre under the pointer) between the two ends.
		static float Slide(Rect position, float value, float start, float end, GUIStyle thumb, bool horizontal)
		{
			Rect s;
			if (!ToScreen(position, out s)) return value;
			if (Pressed(position)) s_Slider = s;
			else if (s_Slider != s) return value;
			float size = thumb == null ? 0 : horizontal ? thumb.fixedWidth * s.width / position.width : thumb.fixedHeight * s.height / position.height;
			float t = horizontal ? (Input.s_MouseGUIPos.x - s.x - size / 2) / (s.width - size) : (Input.s_MouseGUIPos.y - s.y - size / 2) / (s.height - size);
			// Following the held pointer does not set GUI.changed here. Only the press that takes
			// the slider sets it, whereas Unity sets it whenever a slider's value moves.
			return Mathf.Lerp(start, end, t);
		}

		/// <summary>
		/// The name is dropped in this stub, so no control carries it. In Unity it names the next
		/// control for focus calls such as GUI.FocusControl.
		/// </summary>
		public static void SetNextControlName(string name) { }

		public static void BeginGroup(Rect position) { PushClip(position, Vector2.zero); }
		public static void EndGroup() { PopClip(); }

		// As the engine does, the scroll position is kept within the content that does not fit.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, Mathf.Max(0, viewRect.width - position.width));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(0, viewRect.height - position.height));
			PushClip(position, -scrollPosition - viewRect.position);
			// Unlike Unity, this stub keeps no scroll bars and no input moves the view. The
			// returned position differs from the one passed in only by the clamp above, so any
			// scrolling must come from the caller.
			return scrollPosition;
		}
		public static void EndScrollView() { PopClip(); }

		internal static void PushClip(Rect position, Vector2 scroll)
		{
			Vector2 o = Unclip(position.position);
			Rect r = new Rect(o.x, o.y, position.width, position.height);
			if (s_Clips.Count > 0)
			{
				Rect c = s_Clips[s_Clips.Count - 1].rect;
				r = Rect.MinMaxRect(Mathf.Max(r.xMin, c.xMin), Mathf.Max(r.yMin, c.yMin), Mathf.Min(r.xMax, c.xMax), Mathf.Min(r.yMax, c.yMax));
			}
			s_Clips.Add(new Clip { rect = r, origin = o + scroll });
		}
		internal static void PopClip() { if (s_Clips.Count > 0) s_Clips.RemoveAt(s_Clips.Count - 1); }
	}
}
